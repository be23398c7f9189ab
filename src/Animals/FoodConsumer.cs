/*
 * Finds edible objects around the player and applies them on demand. Update starts a scan whenever
 * timeToCheck is set; the scan clears the flag, picks the first non-trigger Food inside
 * foodEatRange that passes the type filter, shows or hides the eat button, then waits intervalTime
 * before re-arming. OnClickEatFood hands the chosen food to RestoreParameters, which adds each
 * listed amount to the matching stat component, advances a matching mission eat task, and destroys
 * food that is not endless.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Animals
{
    [RequireComponent(typeof(Player))]
    public class FoodConsumer : MonoBehaviour
    {
        public Thirst thirst;
        public Hunger hunger;
        public DmgTaker hp;

        public SphereCollider foodEatRange;
        public Button eatButton;
        public Food currentFood;

        /// <summary>
        /// While true, a scan that finds nothing keeps the previous target instead of clearing it.
        /// </summary>
        public bool inWaterZone;

        public float intervalTime;
        /// <summary>
        /// Only the food types of these entries are compared; an empty list accepts every Food.
        /// </summary>
        public List<Food> foodFilter;
        bool timeToCheck = true;

		public void Start ()
		{
            // Overrides inspector assignments; any missing component stays null and is skipped in
            // RestoreParameters.
            hp = GetComponent<DmgTaker>();
            hunger = GetComponent<Hunger>();
            thirst = GetComponent<Thirst>();
		}
	
		void Update ()
		{
            if (timeToCheck)
            {
                StartCoroutine(cr_CheckForFood());
            }
		}

        IEnumerator cr_CheckForFood()
        {
            // Saved before clearing so the water-zone case can put it back.
            Food tmpFood = currentFood;

            timeToCheck = false;
            // Uses the collider's radius as given, at its transform's position.
            Collider[] allColliders = Physics.OverlapSphere(foodEatRange.gameObject.transform.position, foodEatRange.radius);
            bool isFoodInZone = false;
            currentFood = null;
            foreach (Collider col in allColliders)
            {
                Food tmp = col.GetComponent<Food>();
                // && binds tighter than ||, so this reads: a non-trigger Food, and either no
                // filter or its type in the filter.
                if (tmp && !col.isTrigger && foodFilter.Count == 0 || tmp && !col.isTrigger && foodFilter.Count != 0 && isHasFoodInFilter(tmp.currentFoodType))
                {
                    currentFood = col.GetComponent<Food>();
                    isFoodInZone = true;
                    // The first collider returned wins, not necessarily the nearest.
                    break;
                }
            }
            if (isFoodInZone)
            {
                if (eatButton) {
                    eatButton.gameObject.SetActive(true);
                }
            }
            else
            {
                if (eatButton)
                {
                    eatButton.gameObject.SetActive(false);
                }
            }
            if (inWaterZone && currentFood == null) {
                currentFood = tmpFood;
            }
            yield return new WaitForSeconds(intervalTime);
            timeToCheck = true;
        }

        bool isHasFoodInFilter(Food.FoodType ft)
        {
            foreach (Food f in foodFilter) {
                if (f.currentFoodType == ft) {
                    return true;
                }
            }
            return false;
        }

        public void OnClickEatFood()
        {
            if (currentFood)
            {
                RestoreParameters(currentFood);
            }
        }

        public void RestoreParameters(Food food)
        {
            var paramsToRestore = food.paramsToRestore;

            foreach (RestoreData par in paramsToRestore) {
                
                if (par.par == Food.Parameter.HP && hp) {
                    // Amounts are added as they are, with no clamping in this method; a negative
                    // amount lowers the stat.
                    hp.currentHP += par.amount;
                }
                else if (par.par == Food.Parameter.Hunger && hunger) {
                    hunger.currentValue += par.amount;
                }
                else if (par.par == Food.Parameter.Thrust && thirst) {
                    thirst.currentValue += par.amount;
                }
            }

            // Task progress counts only in mission mode, and only when the current task is an eat
            // task for this food type.
            if(MainController.instance.GetController<DataController>().currentPlayMode == DataController.mode.MISSION)
            {
                Task currentTask = MainController.instance.GetController<MissionController>().currentMission.currentTask;
                if (currentTask && currentTask is TaskEat && ((TaskEat)currentTask).hasFoodType(food.currentFoodType))
                {
                    currentTask.Progress();
                }
            }
            
            if (!food.foodEndless)
            {
                Destroy(food.gameObject);
            }
        }
    }
}
