/*
 * Stores the chosen location in DataController before the inherited show/hide of the linked
 * objects.
 */
using UnityEngine;

namespace Animals {
	public class ButtonLocation : ButtonParent {
		public DataController.location buttonLocation;

		public override void OnButtonClick () {
			MainController.instance.GetController<DataController>().currentLocation = buttonLocation;
			base.OnButtonClick ();
		}
	}
}
