/*
 * Plays a click on opening and closing. In mission mode it also fills the texts with the current
 * mission's name and all description entries joined by spaces.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Animals {
	public class ScreenPause : Screen {
		public Text missionName;
		public Text missionText;//current description of the mission

		public void OnEnable () {
			MainController.instance.GetController<SoundController>().PlayMonoSoundForGUI(SoundController.gameSoundType.click);
			if (MainController.instance.GetController<DataController>().currentPlayMode == DataController.mode.MISSION) {
				var mission = MainController.instance.GetController<MissionController>();
				if (mission != null) {
					var text = string.Empty;
					if (mission.currentMission.discription != null) {
						foreach (var item in mission.currentMission.discription) {
							// Each entry is followed by one space, so the text ends with a
							// trailing space.
							text = text + item + " ";
						}
						if (missionText) {
							missionText.text = text;
						}
						if (missionName) {
							missionName.text = mission.currentMission.missionName;
						}
					}
				}
			}
		}

		public void OnDisable() {
			// Unity's object bool check is false for destroyed objects, which lets this skip the
			// sound when the controllers are already gone during scene teardown.
			if (MainController.instance && MainController.instance.GetController<SoundController>()) {
				MainController.instance.GetController<SoundController>().PlayMonoSoundForGUI(SoundController.gameSoundType.click);
			}
		}
	}
}
