/*
 * Editor context-menu tools that reorganise a GameObject's direct children. They group duplicates
 * by cleaned name under SortedObjects, reverse and renumber waypoints, strip MultiMission
 * components, and rebuild numbered checkpoints with fresh WayPoints and trigger colliders for a
 * Path. They work on snapshots of the child list because reparenting and reordering shift live
 * indices.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class SortChildesInParent : MonoBehaviour {

	[ContextMenu("Sort objects by name put in groups")]
	public void SortObjects() {
		List<Transform> allChildren = GetChildrens(this.transform);
		Transform groupParent = FindGameObjectInOtherObject("SortedObjects", this.transform);
		foreach (Transform t in allChildren) {
			Regex digits = new Regex(@" \(+[\d-]+\)");
			string newNameClean = digits.Replace(t.gameObject.name, string.Empty);
			t.name = newNameClean;
			Transform newParent = FindGameObjectInOtherObject(newNameClean, groupParent);
			t.gameObject.transform.SetParent(newParent.transform);
			Debug.Log(newNameClean);
		}
	}

	/// <summary>
	/// Searches direct children only and returns the first exact name match; otherwise it creates
	/// and parents a new empty object.
	/// </summary>
	Transform FindGameObjectInOtherObject(string objectName, Transform parent) {
		List<Transform> childrens = GetChildrens(parent.transform);
		foreach (Transform child in childrens) {
			if (child.name == objectName) {
				return child;
			}
		}
		Transform newGameObject = new GameObject(objectName).transform;
		newGameObject.transform.SetParent(parent);
		return newGameObject;
	}

	List<Transform> GetChildesOnly(Transform[] all, Transform parent) {
		List<Transform> childrens = new List<Transform>();
		for (int i = 0; i < all.Length; i++) {
			if (!all[i].Equals(parent)) {
				childrens.Add(all[i]);
			}
		}
		return childrens;
	}

	List<Transform> GetChildrens(Transform parent) {
		List<Transform> childrens = new List<Transform>();
		for (int i = 0; i < parent.childCount; i++) {
			childrens.Add(parent.GetChild(i));
		}
		return childrens;
	}

	[ContextMenu("Reverse childes")]
	public void ReverseChildes() {
		
		List<Transform> childrens = GetChildrens(this.transform);
		childrens.Reverse();
		for (int indx = 0; indx < childrens.Count; indx++) {
			childrens[indx].SetSiblingIndex(indx);
			childrens[indx].name = "[" + (indx + 1).ToString() + "]";
			WayPoint wp = childrens[indx].GetComponent<WayPoint>();
			wp.id = indx + 1;
		}
	}

	[ContextMenu("Rename and Remove trash from checkpoints")]
	public void RanameAndRemoveTrashFromCheckpoints() {
		if(transform.GetComponent<Animals.MultiMission>()) {
			DestroyImmediate(transform.GetComponent<Animals.MultiMission>());
		}
		int checkpointsCount = transform.childCount;
		for (int checkpointIndx = 0; checkpointIndx < checkpointsCount; checkpointIndx++) {
			
			transform.GetChild(checkpointIndx).name = "[" + (checkpointIndx + 1) + "]";
			if (transform.GetChild(checkpointIndx).transform.GetComponent<Animals.MultiMission>()) {
				DestroyImmediate(transform.GetChild(checkpointIndx).transform.GetComponent<Animals.MultiMission>());
			}
		}
	}

	[ContextMenu("Sort and add checkpoints in childes")]
	public void SortAndAddCheckPointsInChildren() {
			if (transform.GetComponent<Animals.MultiMission>()) {
				DestroyImmediate(transform.GetComponent<Animals.MultiMission>());
			}
			List<Transform> childrens = GetChildrens(this.transform);
			for (int indx = 0; indx < childrens.Count; indx++) {
				Transform currentChild = childrens[indx];
				// Keeps only the digits of the name, so "Checkpoint 07" gives "07", id 7 and the
				// name [07]; ids count from 1, as the other tools here number them, and a name
				// without digits makes int.Parse throw.
				string new_id = CleanName(currentChild.gameObject.name);
				int id = int.Parse(new_id);
				currentChild.SetAsFirstSibling();
				// The child is moved to sibling index id - 1, then fetched again at that index
				// before its components are rebuilt.
				currentChild.SetSiblingIndex(id - 1);
				currentChild.gameObject.name = "[" + new_id + "]" ;
				currentChild = transform.GetChild(id - 1);
				// Old WayPoint and MultiMission components on the child and its descendants are
				// removed before a fresh WayPoint is added.
				WayPoint[] mests = currentChild.GetComponentsInChildren<WayPoint>();
				foreach (var mest in mests) {
					if (mest != null) {
						DestroyImmediate(mest);
					}
				}
				Animals.MultiMission[] tasks = currentChild.GetComponentsInChildren<Animals.MultiMission>();
				foreach (var task in tasks) {
					if (task != null) {
						DestroyImmediate(task);
					}
				}
				currentChild.gameObject.AddComponent<WayPoint>();
				currentChild.gameObject.GetComponent<WayPoint>().id = id;

				SphereCollider collider = currentChild.GetComponent<SphereCollider>();
				if (collider == null) {
					collider = currentChild.gameObject.AddComponent<SphereCollider>();
				}
				collider.isTrigger = true;
				collider.radius = 20.0f;
				currentChild.gameObject.GetComponent<WayPoint>().collider = collider;
				currentChild.gameObject.tag = "Untagged";
				Debug.Log(currentChild.gameObject.name);
			}
		// Waypoints are collected in the final sibling order and assigned to Path only when one is
		// present.
		List<WayPoint> newWayPoints = ConvertListOfTransformsToListOfWayPoints(GetChildrens(this.transform));
		if (transform.GetComponent<Animals.Path>()) {
			transform.GetComponent<Animals.Path>().waypoints = newWayPoints;
		}
	}

	public List<WayPoint> ConvertListOfTransformsToListOfWayPoints(List<Transform> transforms) {
		List<WayPoint> wayPoints = new List<WayPoint>();
		foreach (Transform t in transforms) {
			if (t.GetComponent<WayPoint>()) {
				wayPoints.Add(t.GetComponent<WayPoint>());
			}
		}
		return wayPoints;
	}

	/// <summary>
	/// Removes every non-digit character, so "A1b2" gives "12".
	/// </summary>
	private string CleanName (string name) {
		Regex nonDigits = new Regex(@"[^\d]");
		return nonDigits.Replace(name, string.Empty);
	}
}
