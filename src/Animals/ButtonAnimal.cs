/*
 * Records the chosen animal in the shared DataController, then runs the parent's show/hide toggle.
 */
using UnityEngine;

namespace Animals {
	public class ButtonAnimal : ButtonParent {
		public DataController.animal buttonAnimal = DataController.animal.WOLF;

		public override void OnButtonClick () {
			MainController.instance.GetController<DataController>().currentAnimal = buttonAnimal;
			base.OnButtonClick ();
		}
	}
}
