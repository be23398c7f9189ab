/*
 * On enable, shows the current mission's gold reward and plays the win sound, so a current mission
 * must be set before this screen opens.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Animals {
    public class ScreenVictory : Screen
    {
        public Text goldAmount;

        public void OnEnable()
        {
            goldAmount.text = MainController.instance.GetController<MissionController>().currentMission.goldForComplite.ToString();
            MainController.instance.GetController<SoundController>().PlayMonoSoundForGUI(SoundController.gameSoundType.win);
        }
    }
} 
