/*
 * Base class for a mission step that counts down repeatAmount and tells its MultiMission to Step
 * when the count hits zero. The repeatAmount setter raises initialAmount whenever the value goes
 * up, and refreshes the on-screen "done/total" text while this is the current task, except for
 * reach tasks. Subclasses set the count in Start or Init and call Progress once per completed
 * action.
 */
using UnityEngine;

namespace Animals {
[System.Serializable]
public class Task : MonoBehaviour {
    [SerializeField]
    MultiMission mission;
    [HideInInspector]
    public int _repeatAmount;
    /// <summary>
    /// Example: with initialAmount 5, setting repeatAmount to 3 shows "2/5"; setting it to 7 makes
    /// initialAmount 7 and shows "0/7".
    /// </summary>
    public int repeatAmount { 
        get{ return _repeatAmount; }
        set{
            if (value>_repeatAmount) {
                initialAmount = value;
            }
            _repeatAmount = value;
            if (MainController.instance.GetController<MissionController>() != null &&
                MainController.instance.GetController<MissionController>().currentMission != null &&
                MainController.instance.GetController<MissionController>().currentMission.currentTask != null &&
                MainController.instance.GetController<MissionController>().currentMission.currentTask == this && !(MainController.instance.GetController<MissionController>().currentMission.currentTask is TaskReach)  && !(MainController.instance.GetController<MissionController>().currentMission.currentTask is TaskReachWithNPC)) {
                
                MainController.instance.GetController<GUIController>().missionProgress.text = (initialAmount-repeatAmount)+"/"+initialAmount;
            }
        }
    }
    [HideInInspector]
    public int initialAmount;

    public void Awake(){
        // Without an assigned mission, the parent object's MultiMission is used, so the task's
        // parent decides which mission it reports to.
        if (mission == null) {
            mission = transform.parent.GetComponent<MultiMission>();
        }
        initialAmount = repeatAmount;
    }
    public void Progress(){
        Debug.Log("Progress of task!");
        // Falls back to the mission controller's current mission if none was found in Awake.
        if (!mission) {
            mission = MainController.instance.GetController<MissionController>().currentMission;
        }
        repeatAmount--;
        // Progress writes the text itself as well, so the counter updates even for reach tasks
        // that the setter skips.
        MainController.instance.GetController<GUIController>().missionProgress.text = (initialAmount-repeatAmount)+"/"+initialAmount;
        // The check is for exactly zero; a further Progress call drops the count below zero and
        // does not Step again.
        if (repeatAmount == 0) {
            mission.Step();
        }
    }
    public virtual void Init(){
        if (MainController.instance.GetController<MissionController>() != null &&
            MainController.instance.GetController<MissionController>().currentMission != null &&
            MainController.instance.GetController<MissionController>().currentMission.currentTask != null &&
            MainController.instance.GetController<MissionController>().currentMission.currentTask == this && !(MainController.instance.GetController<MissionController>().currentMission.currentTask is TaskReach)  && !(MainController.instance.GetController<MissionController>().currentMission.currentTask is TaskReachWithNPC)) {

            
            Debug.Log("Inside of init of task");
            MainController.instance.GetController<GUIController>().missionProgress.text = (initialAmount-repeatAmount)+"/"+initialAmount;
        }
    }



    public virtual void StopUpdatingArrow(){
        
    }
}



}
