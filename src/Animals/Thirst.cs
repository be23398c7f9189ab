/*
 * Thirst is a draining Parameter whose maximum grows with upgrade levels, and the run ends when it
 * empties. At zero it writes a log line, sends a Unity Analytics custom event in MISSION or
 * SURVIVLE play mode with animal, location, mode and mission attributes, and then shows the lose
 * screen in every mode. After an upgrade or a reset it recomputes the maximum and writes the next
 * upgrade's cost and the upgrade progress into the water controls of the stats screen, but only
 * for the object that is the current player.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Animals
{
    public class Thirst : Parameter
    {
        public override void ChangeCurrentMaxValue(bool setCurrentToMax)
        {
            // The maximum is the Inspector base plus the bonuses of bought levels, for example 80
            // + 15 + 25 = 120 after two levels; with no levels configured, maxValue stays as it
            // is.
            if (valuePerLevel.Count > 0)
            {
                maxValue = defMaxValue + statValue;
            }

            // true, as passed by ClearStat, refills the bar; false, as passed by UpgradeStat,
            // keeps the current amount under the new maximum.
            if (setCurrentToMax)
            {
                currentValue = maxValue;
            }
            
            // Updates the displayed cost and slider after every change of level.
            UpdateDataOfUpgradeCost();
        }
        public override void ValueIsZero()
        {
            Debug.Log("Lose Thirst");
            
            DataController dataController = MainController.instance.GetController<DataController>();
            // Separate event names for mission and survival play; other modes skip analytics.
            if (dataController.currentPlayMode == DataController.mode.MISSION)
            {
                var eventName = "LoseMissionThirst";
                var eventAttributes = new Dictionary<string, object>();
                eventAttributes.Add("animal", dataController.currentAnimal.ToString());
                eventAttributes.Add("location", dataController.currentLocation.ToString());
                eventAttributes.Add("mode", dataController.currentPlayMode.ToString());
                eventAttributes.Add("mission", dataController.currentMission.ToString());
                UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventAttributes);
            }
            else if (dataController.currentPlayMode == DataController.mode.SURVIVLE)
            {
                var eventName = "LoseSurvivleThirst";
                var eventAttributes = new Dictionary<string, object>();
                eventAttributes.Add("animal", dataController.currentAnimal.ToString());
                eventAttributes.Add("location", dataController.currentLocation.ToString());
                eventAttributes.Add("mode", dataController.currentPlayMode.ToString());
                eventAttributes.Add("mission", dataController.currentMission.ToString());
                UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventAttributes);
            }
            // Shown in every mode, after any analytics event.
            MainController.instance.GetController<GUIController>().showScreen<ScreenLose>();
        }

        /// <summary>
        /// Marked new and hides Parameter.Start; base.Start loads the level and starts draining
        /// before the water cost is shown.
        /// </summary>
        public new void Start()
        {
            base.Start();
            UpdateDataOfUpgradeCost();
        }

        void UpdateDataOfUpgradeCost()
        {
            // Only the Player that AnimalController holds as current updates the screen; NPCs skip
            // this.
            if (GetComponent<Player>() && MainController.instance.GetController<AnimalController>().currentPlayer.Equals(GetComponent<Player>()))
            {
                GUIController guiController = MainController.instance.GetController<GUIController>();
                ScreenStats screenStats = guiController.FindScreen<ScreenStats>() as ScreenStats;
            
                // -1 marks the last level as bought, so the cost reads "maxed", the button is
                // disabled and the slider is full.
                if (screenStats && costValue == -1)
                {
                    screenStats.upgradeWaterCost.text = "maxed";
                    screenStats.upgradeWaterButton.interactable = false;
                    screenStats.upgradeWaterSlider.value = 1;
                }
                else if (screenStats)
                {
                    screenStats.upgradeWaterCost.text = costValue.ToString();
                    // Bought levels over all levels, as floats. Example: 3 of 5 gives 0.6.
                    screenStats.upgradeWaterSlider.value = (float) currentLVL / (float) valuePerLevel.Count;
                }
            }
           
        }
    }
}
