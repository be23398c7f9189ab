/*
 * Locks or unlocks each location button for the currently chosen animal. Each button needs a child
 * "Lock" and a Button.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Animals {
	public class ScreenSelectLocation : Screen {
		public List<ButtonLocation> locationButtons;
		private DataController data;
		
		private void OnEnable () {
			LocationButtonsUnlock();
		}

		private void LocationButtonsUnlock () {
			data = MainController.instance.GetController<DataController>();			
			foreach (ButtonLocation item in locationButtons) {
				// Depends on currentAnimal, so the animal must be chosen before this screen is
				// enabled. Reopening re-evaluates the buttons.
				if (data.dataContainsLocation(item.buttonLocation, data.currentAnimal)) {
					item.transform.FindChild ("Lock").transform.gameObject.SetActive (false);
					item.GetComponent<Button>().interactable = true;
				} else {
					item.transform.FindChild ("Lock").transform.gameObject.SetActive (true);
					item.GetComponent<Button>().interactable = false;
				}
			}
		}
	}
}
