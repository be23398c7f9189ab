/*
 * Refreshes the mission buttons each time the screen is enabled: it reloads saved data for the
 * current animal, location and mode, shows a button whose mission exists as playable or locked,
 * and hides buttons for missions absent from the data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Animals {
    public class ScreenSelectMission : Screen
    {

        public List<ButtonMission> missionButtons;

        private DataController data;

        void OnEnable()
        {
            HideShowButton();
        }

        private void HideShowButton()
        {
            data = MainController.instance.GetController<DataController>();
            data.Load(data.currentAnimal, data.currentLocation, data.currentPlayMode);
            int currentMissionNumber = data.levelUnloced;

            foreach (ButtonMission item in missionButtons)
            {
                if (data.dataContainsMission(item.missionNumder))
                {
                    // With levelUnloced 3, missions 1 to 3 are playable and 4 upward show the
                    // lock.
                    if (item.missionNumder <= currentMissionNumber)
                    {
                        item.gameObject.GetComponent<Button>().interactable = true;
                        item.gameObject.SetActive(true);
                        // Each button needs children named "Text" and "Lock"; their visibility is
                        // swapped between the two states.
                        item.transform.FindChild("Text").gameObject.SetActive(true);
                        item.transform.FindChild("Lock").gameObject.SetActive(false);
                    }
                    else
                    {
                        item.gameObject.SetActive(true);
                        item.gameObject.GetComponent<Button>().interactable = false;
                        item.transform.FindChild("Text").gameObject.SetActive(false);
                        item.transform.FindChild("Lock").gameObject.SetActive(true); 
                    }
                }
                else
                {
                    item.gameObject.SetActive(false);
                }
            }
        }
    }
} 
