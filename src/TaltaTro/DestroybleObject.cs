/*
 * An object that disappears after a set number of hits and reappears after restoreTime seconds
 * with its hit count reset. It also reports whether a given ObjectType is in its accepted list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TaltaTro
{
	public class DestroybleObject : MonoBehaviour
	{
		public enum ObjectType
		{
			ANY,
			GRAVE
		}

		private int hitCountCurrent;

		private MeshRenderer mesh;
		private Collider col;


		public int hitCount = 5;
		public float restoreTime = 30.0f;
		public List<ObjectType> destractbleType;


		public void HitObject ()
		{ 
				hitCountCurrent--;
				// The check is for exactly zero, so hits while hidden push the count below zero
				// without restarting the timer, and the restore resets it.
				if (hitCountCurrent == 0) {
						mesh.enabled = false;
						Collider[] cols = gameObject.GetComponents<Collider> ();
						// Every collider on the object is disabled, not just the one cached in
						// col.
						for (int i = 0; i < cols.Length; i++) {
								cols [i].enabled = false;
						}

						StartCoroutine (cr_WaitBeforeRestore (restoreTime));

				}


		}

		IEnumerator cr_WaitBeforeRestore (float seconds)
		{
				yield return new WaitForSeconds (seconds);
				mesh.enabled = true;
				Collider[] cols = this.gameObject.GetComponents<Collider> ();
				for (int i = 0; i < cols.Length; i++) {
						cols [i].enabled = true;
				}
				hitCountCurrent = hitCount;
		}

		public bool isContainType (ObjectType type)
		{
				// An empty list matches nothing.
				if (destractbleType.Count > 0) {
						foreach (ObjectType t in destractbleType) {
								if (t.Equals (type)) {

										return true;
								}
						}
				}
				return false;
		}

		void Start ()
		{
				hitCountCurrent = hitCount;
				if (GetComponent<MeshRenderer> ()) {
						mesh = GetComponent<MeshRenderer> ();
				}
				if (GetComponent<Collider> ()) {
						col = GetComponent<Collider> ();
				}


		}


	}
}
