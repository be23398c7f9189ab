/*
 * Kill task for a fixed list of DmgTaker objects. Init sets the count to the list size and keeps
 * the arrow on the nearest one still present, refreshing every second. isQuestTarget lets callers
 * check whether a given DmgTaker belongs to this task.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Animals {
public class TaskKillSpecific : Task {

    public List<DmgTaker> dmgTakers;
    public NavigationArrow navArrow;
    public bool isQuestTarget(DmgTaker dmgTaker){
        return dmgTakers.Contains(dmgTaker);
    }

    public override void Init(){
        base.Init();

        navArrow = MainController.instance.GetController<NavigationArrow>();
        navArrow.gameObject.SetActive(true);
        // Example: three entries set the count to 3; entries that are null still count.
        repeatAmount = dmgTakers.Count;
        StartCoroutine(cr_UpdateArrowPosition());

    }

    public Transform findClosedTarget() {
        if (dmgTakers.Count > 0) {

            Transform closestEnemy = dmgTakers.Find(x => x!= null).transform;
            float minDistance = 1e10f;
            float cDistance = 0;
            Player p = MainController.instance.GetController<AnimalController>().currentPlayer;
            foreach(DmgTaker t in dmgTakers) {
                // Destroyed or unassigned entries are skipped, so the arrow moves on to the
                // nearest remaining target.
                if(t==null){ continue;}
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

}
}
