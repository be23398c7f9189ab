/*
 * Locks or unlocks each animal button according to DataController. Each button needs a child named
 * "Lock" and a Button component.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Animals {
	public class ScreenSelectAnimal : Screen {
		public List<ButtonAnimal> animalButtons;
		private DataController data;
		private void OnEnable () {
			AnimalButtonsUnlock();
		}
		/// <summary>
		/// Also runs in Start, so the buttons are refreshed at startup as well as on every later
		/// activation.
		/// </summary>
		private void Start () {
			AnimalButtonsUnlock();
		}

		private void AnimalButtonsUnlock () {
			data = MainController.instance.GetController<DataController>();			
			foreach (ButtonAnimal item in animalButtons) {
				if (data.dataContainsAnimal(item.buttonAnimal)) {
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
