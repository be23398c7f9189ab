/*
 * Completes a TaskReach step when a non-trigger collider with the configured tag enters, then
 * disables itself so it fires only once while active.
 */
using UnityEngine;

namespace Animals {
public class FinishZone : MonoBehaviour {
    public string tag;

    void OnTriggerEnter(Collider other) {
        Task task = MainController.instance.GetController<MissionController>().currentMission.currentTask;
        if (other.CompareTag(tag) && task is TaskReach && !other.isTrigger) {
            task.Progress();
            Debug.Log("Progress");
            gameObject.SetActive(false);
        }
    }

}
}
