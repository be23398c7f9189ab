/*
 * Turns every listed transform one degree per frame around AroundPoint's vertical axis, so the
 * speed follows the frame rate.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionRotate : MonoBehaviour
{
		public List<Transform> NPCs;
		public Transform AroundPoint;

		void Update ()
		{

				for (int i = 0; i < NPCs.Count; i++) {
						NPCs [i].RotateAround (AroundPoint.position, Vector3.up, 1);
				}
		}

		public MissionRotate ()
		{
		}
}
