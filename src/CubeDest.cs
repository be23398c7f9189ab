/*
 * Launches one pooled debris cube with a random push. After a delay it hides the cube and moves it
 * from the manager's live list back to the inactive pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class CubeDest : MonoBehaviour
{
		public CubeDest ()
		{
		}

		public void DestSec (float time)
		{
				float force = CubeManager.Instance.force;
				float forceCoeff = CubeManager.Instance.forceCoeff;
				// The random vector uses force as its range and forceCoeff as a multiplier.
				GetComponent<Rigidbody> ().AddForce (new Vector3 (UnityEngine.Random.Range (-force, force),
						UnityEngine.Random.Range (0f, force), UnityEngine.Random.Range (-force, force)) * forceCoeff);
				this.StartCoroutine (DesTimer (time));
		}

		private IEnumerator DesTimer (float time)
		{
				yield return new WaitForSeconds (time);
					this.gameObject.SetActive(false);
					CubeManager.Instance.liveCube.Remove (this.gameObject);
					CubeManager.Instance.UnActiveCube.Add (this.gameObject);
		}
}
