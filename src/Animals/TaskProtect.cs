/*
 * Protect task that points every enemy in targetsToKill at targetToProtect and keeps the arrow on
 * the nearest living enemy. The count is the number of listed enemies. Two coroutines run from
 * Init until StopUpdatingArrow: one re-sends the attack order every 15 seconds, and the other
 * retargets the arrow every second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Animals {
public class TaskProtect : Task {
    public DmgTaker targetToProtect;
    public List<DmgTaker> targetsToKill;
	
    public NavigationArrow navArrow;
    DmgDealer dd;

    public override void Init(){
        base.Init();
        if (targetToProtect!=null) {
            navArrow = MainController.instance.GetController<NavigationArrow>();
            navArrow.gameObject.SetActive(true);
            navArrow.targetPos = findClosedTarget();
            // The count is set only when targetToProtect is assigned; null entries in
            // targetsToKill still count.
            repeatAmount = targetsToKill.Count;
        }
        StartCoroutine(cr_updateTargetToHit());
        StartCoroutine(cr_UpdateArrowPosition());
    }


    IEnumerator cr_updateTargetToHit(){
        while(true){
            foreach (DmgTaker d in targetsToKill.Where(f=>f!=null)) {
                dd = d.GetComponent<DmgDealer>();
                // The order is re-sent to each enemy with a DmgDealer unless its current target is
                // its own DmgTaker, and NPCs are also switched to attack behavior.
                if (dd!=null && dd.currentTarget != d) {
                    dd.currentTarget = targetToProtect;
                    if (dd.GetComponent<NPC>()) {
                        dd.GetComponent<NPC>().currentBehaivorType = NPC.behaviorType.attack;
                    }
                }
            }
            yield return new WaitForSeconds(15);
        }

    }

    public Transform findClosedTarget() {
        if (targetsToKill.Count > 0) {

            // Starting at null means a list holding only destroyed entries gives null.
            Transform closestEnemy = null;
            float minDistance = 1e10f;
            float cDistance = 0;
            Player p = MainController.instance.GetController<AnimalController>().currentPlayer;
            foreach(DmgTaker t in targetsToKill.Where(f=>f!=null)) {
                cDistance = Vector3.Distance(p.transform.position,t.transform.position);
                if (cDistance < minDistance) {
                    minDistance = cDistance;
                    closestEnemy = t.transform;
                }
            }
            return closestEnemy;
        }
        return null;
    }


    IEnumerator cr_UpdateArrowPosition(){
        Transform newTarget = findClosedTarget();


        navArrow.targetPos = newTarget;


        yield return new WaitForSeconds(1);
        StartCoroutine(cr_UpdateArrowPosition());
    }
    public override void StopUpdatingArrow(){
        base.StopUpdatingArrow();
        StopAllCoroutines();
    }

    public bool isQuestTarget(DmgTaker dd){
        return targetsToKill.Contains(dd);
    }

}
}
