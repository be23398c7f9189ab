/*
 * Activates the listed characters, then every second after a one-second delay kicks a random one
 * upward with an impulse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MissionJump : MonoBehaviour
{
		public List<GameObject> listToJump;
		int rand;

		public MissionJump ()
		{
		}

		public void Start ()
		{
				InvokeRepeating ("Jump", 1, 1);
				foreach (var item in listToJump) {
					
						item.SetActive(true);
				}


		}

		public void Jump ()
		{
				GameObject target = GetRandomNPC ();
				target.GetComponent<Rigidbody> ().AddForce (Vector3.up * 1000, ForceMode.Impulse);
		}

		GameObject GetRandomNPC ()
		{
				
				// The integer Range excludes Count, so every index is valid, but an empty list
				// throws.
				rand = UnityEngine.Random.Range (0, listToJump.Count);
				return listToJump [rand];
		}
}
