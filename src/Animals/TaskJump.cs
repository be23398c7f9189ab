/*
 * Jump task that sets its count in Init and keeps the navigation arrow on the jump zone,
 * reassigning it every second until StopUpdatingArrow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Animals {
public class TaskJump : Task {
    public JumpZone jumpZone;
    public int amount;

    public NavigationArrow navArrow;

    public override void Init(){
        base.Init();
        navArrow = MainController.instance.GetController<NavigationArrow>();
        navArrow.gameObject.SetActive(true); 
        // The count is set after base.Init, so the setter refreshes the progress text with the new
        // total.
        repeatAmount = amount;

        StartCoroutine(cr_UpdateArrowPosition());
    }

    IEnumerator cr_UpdateArrowPosition(){
        Transform newTarget = jumpZone.transform;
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
