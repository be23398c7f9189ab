/*
 * Sets up a punching objective. Init shows the shared navigation arrow and uses amount as the
 * repeat count. It then either aims the arrow once at a single assigned Puncher, or collects every
 * active Puncher in the scene so that findClosedTarget can pick the one nearest the current
 * player. StopUpdatingArrow runs the base task's version before stopping the local routine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Animals
{
    public class TaskPunch : Task
    {
        public int amount;
        //target
        public Puncher puncher;

        [HideInInspector]
        public NavigationArrow navArrow;

        [HideInInspector]
        public List<Puncher> punchers;

        public TaskPunch()
        {
        }

        public override void Init()
        {
            base.Init();

            navArrow = MainController.instance.GetController<NavigationArrow>();
            navArrow.gameObject.SetActive (true);

            repeatAmount = amount;

            if (puncher != null)
            {
                navArrow.targetPos = puncher.transform;
            }
            else
            {
                punchers = new List<Puncher>(FindObjectsOfType<Puncher>());
                StartCoroutine(cr_update_arrow_pos());
            }   
        }

        public Transform findClosedTarget()
        {
            if(punchers.Count > 0)
            {
                var returnValue = punchers[0].transform;
                // Starts at 1e10 so the first puncher's distance always wins the first comparison;
                // distances 12 then 5 return the second puncher, and on a tie the earlier one
                // stays because the test is strict.
                var distance = 1e10f;
                var distanceCandidate = 0f;
                var player = MainController.instance.GetController<AnimalController>().currentPlayer;      

                foreach (Puncher p in punchers)
                {
                    distanceCandidate = Vector3.Distance(player.transform.position, p.transform.position);
                    if(distanceCandidate < distance)
                    {
                        distance = distanceCandidate;
                        returnValue = p.transform;
                    }

                }

                return returnValue;
            }

            // An empty list gives null, so callers must handle having no target.
            return null;
        }

        public override void StopUpdatingArrow()
        {
            base.StopUpdatingArrow();
            StopCoroutine(cr_update_arrow_pos());
        }

        IEnumerator cr_update_arrow_pos()
        {
            while (repeatAmount > 0)
            {
                navArrow.targetPos = findClosedTarget();
                yield return new WaitForSeconds(1f);
            }
        }
    }
}
