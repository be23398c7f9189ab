/*
 * Base menu button: a click activates one object and deactivates another, and either may be left
 * null.
 */
using UnityEngine;

namespace Animals {
	public class ButtonParent : MonoBehaviour {

		public Transform objectToOn;
		public Transform objectToOff;

		/// <summary>
		/// Subclasses write their choice into DataController first and call this last.
		/// </summary>
		public virtual void OnButtonClick() {
			if (objectToOn != null) {
				objectToOn.gameObject.SetActive (true);
			}
			if (objectToOff != null) {
				objectToOff.gameObject.SetActive (false);
			}
		}
	}
}
