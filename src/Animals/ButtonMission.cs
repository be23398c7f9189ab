/*
 * Stores its mission index in DataController, then toggles the linked objects like any
 * ButtonParent.
 */
using UnityEngine;

namespace Animals {
	public class ButtonMission : ButtonParent {
		public int missionNumder = 0;

		public override void OnButtonClick () {
			MainController.instance.GetController<DataController>().currentMission = missionNumder;
			base.OnButtonClick ();
		}
	}
}
