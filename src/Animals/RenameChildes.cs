/*
 * Numbers child buttons in order: with buttonText "Mission", the first child becomes "Mission
 * [1]", gets missionNumder 0 and shows "1" in its Text child.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Animals {
	public class RenameChildes : MonoBehaviour {
		public string buttonText;

		[ContextMenu("Rename buttons")]
		public void RenameButtons() {
			for (int i = 0; i < transform.childCount; i++) {
				
				transform.GetChild(i).name = buttonText + " [" + (i + 1) + "]";
				transform.GetChild(i).GetComponent<ButtonMission>().missionNumder = i;
				transform.GetChild(i).FindChild("Text").GetComponent<Text>().text = (i + 1).ToString();
			}
		}
	}
}
