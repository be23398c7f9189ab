/*
 * Runs a mission as an ordered list of Task children, starting one task per Step call and ending
 * with a delayed victory reward. Each task's Progress calls Step when its count reaches zero. The
 * call that starts the first task names the mission if it is unnamed, toggles the start objects
 * and shows the intro. The call made after the last task finishes stops the arrow, awards
 * experience and triggers Victory.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Animals {
public class MultiMission : MonoBehaviour {
    public List<Task> tasks;
    public string missionName;
    public List<string> discription;
    public Task currentTask;

    public Transform startPosition;
    public int goldForComplite;
    public int expForComplite;
    /// <summary>
    /// Index of the next task to start; Step increments it after every call, so it runs one ahead
    /// of the index of currentTask.
    /// </summary>
    int currentTaskId;

    MissionController controller;

    public List<Transform> activateOnStart;
    public List<Transform> deactivateOnStart;

    public void Step(){
        // An empty list is filled from child Task components in hierarchy order, so the scene
        // layout sets the task order.
        if (tasks.Count == 0) {
            tasks = new List<Task>(transform.GetComponentsInChildren<Task>());
        }
        if (currentTaskId == 0) {
            if (missionName.Equals(string.Empty)) {
                // Example: with DataController.currentMission at 2, the default name is "MISSION
                // 3".
                missionName = "MISSION "+(MainController.instance.GetController<DataController>().currentMission+1);
            }
            Debug.Log(activateOnStart.Count);
            foreach (Transform f in activateOnStart.Where(f=>f!=null)) {
                f.gameObject.SetActive(true);
            }
            foreach (Transform f in deactivateOnStart.Where(f=>f!=null)) {
                f.gameObject.SetActive(false);
            }
            GMHZ_Show.Instance.ShowNow();
        }
        // Once currentTaskId reaches tasks.Count, the previous call started the last task, so this
        // call finishes the mission instead of indexing past the list.
        if (isLast()) {
            MainController.instance.GetController<NavigationArrow>().OffArrow();
            currentTask.StopUpdatingArrow();
            Experience playerExp = MainController.instance.GetController<AnimalController>().currentPlayer.GetComponent<Experience>();
            if (playerExp != null) {
                playerExp.currentExp += expForComplite;
            }
            Victory();
        } else {
            // From the second task on, the arrow and the previous task's coroutines are stopped
            // before the next task takes over.
            if (currentTaskId > 0) {
                MainController.instance.GetController<NavigationArrow>().OffArrow();
                currentTask.StopUpdatingArrow();
            }

            currentTask = tasks[currentTaskId];

            // The player is moved to startPosition only when the first task is not a reach task.
            if (currentTaskId == 0 && !(currentTask is TaskReach )&& !(currentTask is TaskReachWithNPC)) {
                AnimalController ac = MainController.instance.GetController<AnimalController>();

                ac.currentPlayer.transform.position = startPosition.position; 
                ac.currentPlayer.transform.localRotation = startPosition.localRotation;
            }


            currentTask.Init();
        }

        currentTaskId++;
    }
    bool isLast() {
        return currentTaskId >= tasks.Count;
    }

    public void Victory() {
        if (NavigationArrow.Instance) {
            NavigationArrow.Instance.gameObject.SetActive(false);
            NavigationArrow.Instance.targetPos = null;
        }
        StartCoroutine(cr_Victory());
    }


    /// <summary>
    /// Gold is added only after the two-second wait, at the same moment the victory screen is
    /// shown.
    /// </summary>
    IEnumerator cr_Victory(){
        yield return new WaitForSeconds(2);
        MainController.instance.GetController<GoldController>().gold += goldForComplite;
        MainController.instance.GetController<GUIController>().showScreen<ScreenVictory>();
    }

    public void Lose(){
        if (NavigationArrow.Instance) {
            NavigationArrow.Instance.gameObject.SetActive(false);
            NavigationArrow.Instance.targetPos = null;
        }

        MainController.instance.GetController<GUIController>().showScreen<ScreenLose>();
    }
}
}
