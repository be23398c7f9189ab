/*
 * Last step of the menu choice: it stores the mode and asks DataController to load the current
 * animal, location and mode. It then reports that choice to Unity Analytics and runs the parent's
 * show/hide.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace Animals {
	public class ButtonMode : ButtonParent {
		public DataController.mode buttonMode = DataController.mode.MISSION;
		
		public override void OnButtonClick() {
			var data = MainController.instance.GetController<DataController>();
			data.currentPlayMode = buttonMode;
			// The animal and location were written earlier by ButtonAnimal and ButtonLocation, so
			// they must be picked before this button.
			data.Load(data.currentAnimal, data.currentLocation, data.currentPlayMode);
			UnityEngine.Analytics.Analytics.CustomEvent ("selectModeLocationAnimal", new Dictionary<string, object>
			                                             {
				{ "animal", data.currentAnimal.ToString()},
				{ "location", data.currentLocation.ToString()},
				{ "mode", data.currentPlayMode.ToString()}
			}
			);
			base.OnButtonClick();
		}
	}
}
