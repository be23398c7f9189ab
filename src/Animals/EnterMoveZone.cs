/*
 * Counts tagged rocks that enter this trigger toward the current TaskMoveInside, and calls
 * Progress once its minAmount reaches zero.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Animals {
public class EnterMoveZone : MonoBehaviour {
    public string tagBiba;

    public void OnTriggerEnter(Collider collider){
        Task task = MainController.instance.GetController<MissionController>().currentMission.currentTask;
        if (task is TaskMoveInside) {
            TaskMoveInside tmi = task as TaskMoveInside;
            if (tmi.rocks.Contains(collider.transform) && collider.CompareTag(tagBiba) ) {
                // The rock is removed first, so one that leaves and re-enters is not counted
                // twice.
                tmi.rocks.Remove(collider.transform);
                tmi.minAmount--;
                if (tmi.minAmount == 0) {
                    task.Progress();
                }
            }
        }
    }
}
}
