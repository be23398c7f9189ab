using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using CnControls;

namespace Animals {
	public class Screen : MonoBehaviour {

		public List<GameObject> canvases;
		public GUIController controller;
		public bool screenPauseGame = false;
		public bool hideOther = true;//should we hide another screen, when we show this?
		
		public virtual void Init (GUIController controller) {
			this.controller = controller;
		}

		public void Show () {//show all canvases
			foreach (var item in canvases) {
				item.SetActive (true);
			}
		}
		public void Hide () {//hide all canvases
			foreach (var item in canvases) {
				item.SetActive (false);
			}
		}
		public void ShowThisScreen() {
			controller.showScreen(this);	
		}
	}
}
