/*
 * Marks an object as edible: its food type and list of parameter and amount pairs tell a consumer
 * what to restore, and a corpse flagged isDesapear destroys itself desapearTime seconds after
 * Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Animals
{
    [RequireComponent(typeof(DmgTaker))]
    public class Food : MonoBehaviour
    {
        private DmgTaker hp;
        public FoodType currentFoodType;
        public List<RestoreData> paramsToRestore;
        /// <summary>
        /// When set, eating leaves the object in place instead of destroying it.
        /// </summary>
        public bool foodEndless;
        [Header("For corpses")]
        public bool isDesapear;
        public float desapearTime = 5;

        void Start()
        {
            if (isDesapear)
            {
                StartCoroutine(cr_Destroy());
            }
        }

        IEnumerator cr_Destroy()
        {
            yield return new WaitForSeconds(desapearTime);
            Destroy(gameObject);
        }

        public enum FoodType
        {
            Meat, Carrot, Fish, Water, Plant, Flower, Mushroom, Cabbage
        }

        public enum Parameter
        {
            /// <summary>
            /// Thrust is the value matched against the Thirst component when restoring.
            /// </summary>
            HP, Hunger, Thrust
        }
    }

    [Serializable]
    public class RestoreData
    {
        public Food.Parameter par;
        public int amount;
    }
}
