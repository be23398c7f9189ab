/*
 * Parents the camera to a player target and aims it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Animals {
	public class FollowCamera : MonoBehaviour {
		public Player target;
		public bool orbitY;
		public Vector3 positionOffsetBefore = Vector3.zero;
		public Vector3 positionOffsetAfter = Vector3.zero;

		void Start () {
			if (target) {
				Init();
			}
		}

		public void Init() {
			UpdatePos();
		}

		[ContextMenu("UpdatePos")]
		public void UpdatePos() {
			if (positionOffsetBefore == Vector3.zero) {
				positionOffsetBefore = transform.position - target.transform.position;
			}
			transform.parent = target.transform;
			transform.position = target.transform.position + positionOffsetBefore;
			transform.LookAt(target.transform);
			transform.position = target.transform.position + positionOffsetAfter;
		}
	}
}
