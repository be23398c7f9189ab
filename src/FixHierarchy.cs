/*
 * Editor context-menu helper that renames direct children by order: the first becomes
 * "Mission[1]".
 */
using UnityEngine;

public class FixHierarchy : MonoBehaviour {

	[ContextMenu("Fix")]
	public void FixFixFix () {
		for (int i=0;i<transform.childCount;i++) {
			int j = i+1;
			transform.GetChild(i).name = string.Format("Mission[{0}]",j);
		}
	}
	
}
