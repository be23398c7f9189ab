/*
 * In mission mode, Start picks the mission whose index DataController holds, advances it one step
 * and saves the current animal, location and mode. Half a second later it opens the mission text
 * screen. Outside mission mode Start does nothing here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace Animals
{
    public class MissionController : Controller
    {
        GUIController gui;
        NavigationController navigation;
        public List<MultiMission> missions;
        public MultiMission currentMission;
        public AnimalController.EntityTypes type;
        public FinishZone finish;

        void Start()
        {
            DataController dc = MainController.instance.GetController<DataController>();
            if (dc.currentPlayMode == DataController.mode.MISSION)
            {
                // The stored mission index must lie within the missions list, or the list access
                // throws.
                currentMission = missions[MainController.instance.GetController<DataController>().currentMission];
                currentMission.Step();
                dc.Save(dc.currentAnimal, dc.currentLocation, dc.currentPlayMode);
                StartCoroutine(cr_ShowMissionDiscription());
            }
        }

        IEnumerator cr_ShowMissionDiscription()
        {
            yield return new WaitForSeconds(.5f);
            MainController.instance.GetController<GUIController>().showScreen<ScreenMissionText>();
        }
    }
}
