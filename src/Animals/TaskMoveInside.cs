/*
 * Move-into-zone task with a count of 1. Init shows the zone and the rocks and, if minAmount is 0,
 * requires every rock; EnterMoveZone does the counting.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Animals {
public class TaskMoveInside : Task {
    public EnterMoveZone correctZone;
    public List<Transform> rocks;
    public int minAmount;

    public override void Init(){
        repeatAmount = 1;
        correctZone.gameObject.SetActive(true);
        foreach (Transform t in rocks) {
            t.gameObject.SetActive(true);
        }
        if (minAmount == 0) {
            minAmount = rocks.Count;
        }
    }
}
}
