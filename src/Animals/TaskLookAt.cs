/*
 * Scripted sequence task that steps through pointsToLook in order. For each entry it waits
 * timeBeforeExplosion, activates that entry's explosion objects, waits timeAfterExplosion, then
 * moves to the next entry. After the last entry it calls Progress once, but only if it is still
 * the mission's current task.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Animals {
public class TaskLookAt : Task {
    [Header("TaskLookAt Settings")]
    public CameraSetup[] pointsToLook;

    int currentCamera = 0;

    Camera MainCamera;

    public override void Init() {
        // The whole sequence counts as a single step of progress.
        repeatAmount = 1;

        MultiMission multiMission = GetComponent<MultiMission>();
        MainCamera = Camera.main;

        SetupCamera();
    }

    private void SetupCamera() {
        Debug.Log("Explosion " + currentCamera);

        // A missing target stops the sequence at this entry, so Progress is never reached.
        if (pointsToLook[currentCamera].target == null) {
            Debug.LogError("Camera target not set!!!");
            return;
        }

        StartCoroutine (cr_timeBeforeExplosion (pointsToLook[currentCamera].timeBeforeExplosion, pointsToLook[currentCamera]));
    }

    /// <summary>
    /// Example: with the default delays of 3 and 8 seconds, each entry takes 11 seconds before the
    /// next one begins.
    /// </summary>
    IEnumerator cr_timeBeforeExplosion(float delay, CameraSetup camSetup) {
        yield return new WaitForSeconds (delay);
        if (camSetup.explosions.Length > 0) {
            foreach (var item in camSetup.explosions) {
                item.SetActive (true);
            }
        }

        StartCoroutine (cr_timeAfterExplosion (camSetup.timeAfterExplosion, camSetup));
    }

    IEnumerator cr_timeAfterExplosion(float delay, CameraSetup camSetup) {
        yield return new WaitForSeconds (delay);
        currentCamera++;
        if (currentCamera < pointsToLook.Length) {
            SetupCamera ();
        } else {
            Task currentTask = MainController.instance.GetController<MissionController> ().currentMission.currentTask;

            // Prevents progressing a task that the mission has already moved past during the
            // waits.
            if (currentTask.Equals (this)) {
                currentTask.Progress ();
            }
        }
    }

    [System.Serializable]
    public class CameraSetup {
        public Transform target;
        public GameObject[] explosions;
        public float timeBeforeExplosion = 3;
        public float timeAfterExplosion = 8;

        public float hightOffset = 2;
        public float height = 40;
    }
}
}
