/*
 * Sets up an escape objective. Init makes every listed damage dealer target the player's DmgTaker
 * and switches dealers that are NPCs to attack. It then polls once a second until no surviving
 * dealer still targets the player, and calls Progress once; repeatAmount is 1, so one escape
 * completes the task.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq; 

namespace Animals
{
    public class TaskRunAway : Task
    {
        //targets
        public List<DmgDealer> dmgDealers;

        [HideInInspector]
        public DmgTaker dt;
        
        public TaskRunAway()
        {
             
        }

        public override void Init()
        {
            base.Init();

            repeatAmount = 1;

            dt = MainController.instance.GetController<AnimalController>().currentPlayer.GetComponent<DmgTaker>();

            foreach (DmgDealer dd in dmgDealers)
            {
                dd.currentTarget = dt;
                if (dd.GetComponent<NPC>())
                {
                    dd.GetComponent<NPC>().currentBehaivorType = NPC.behaviorType.attack;
                }
            }  

            StartCoroutine(cr_CheckForLoseTarget());
        }

        public bool isLosePlayer()
        {
            // Destroyed dealers are filtered out and so count as having lost the player; an empty
            // or fully destroyed list returns true on the first check.
            var notNullIEnumerable = from f in dmgDealers where f != null select f;

            foreach (DmgDealer dd in notNullIEnumerable) 
            {
                if (dd.currentTarget == dt)
                {
                    return false;
                }
            }

            return true;
        }

        IEnumerator cr_CheckForLoseTarget()
        {
            var result = false;

            while (!result)
            {
                result = isLosePlayer();
                // The wait follows the check, so Progress fires one second after the check that
                // first finds the player lost.
                yield return new WaitForSeconds(1f); 
            }

            Progress();
        }
    }
}
