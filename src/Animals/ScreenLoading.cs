/*
 * Starts loading the scene named by DataController whenever this screen is enabled.
 */
using UnityEngine;

namespace Animals {
	public class ScreenLoading : Screen {
		void OnEnable () {
			Loading.LoadLevel (MainController.instance.GetController<DataController> ().GetSceneName ());
		}
	}
}
