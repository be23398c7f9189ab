/*
 * Plays the lose sound each time this screen is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Animals {
	public class ScreenLose : Screen {
		void OnEnable() {
			MainController.instance.GetController<SoundController>().PlayMonoSoundForGUI(SoundController.gameSoundType.lose);
		}
	}
}
