/*
 * Base for world-space indicators. They turn toward the main camera on yaw only, at most every
 * 0.05 s, and fade the back sprite in or out over anim_time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SimpleIndicator : MonoBehaviour {
	public SpriteRenderer sr_back;
	public float anim_time;
	protected bool inited = false;
	bool canUpdatePos = true;

	public virtual void Init () {
		if (inited) {
			return;
		}
		inited = true;
	}

	public void Update() {
		if(canUpdatePos) {		
			// The flag lets only one facing coroutine run at a time, so each update starts at
			// least 0.05 s after the last.
			StartCoroutine(UpdatePos());
		}
	}

	private IEnumerator UpdatePos() {
		canUpdatePos = false;
		transform.LookAt(Camera.main.transform);
		// Keeps only the y rotation, so the indicator stays upright while facing the camera.
		transform.rotation = Quaternion.Euler(0f, transform.eulerAngles.y, 0f);
		yield return new WaitForSeconds(0.05f);
		canUpdatePos = true;
	}

	public void Show () {
		StartCoroutine("cr_Show");
	}
	public void Hide () {
		StartCoroutine("cr_Hide");
	}
	protected virtual IEnumerator cr_Show () {
		Color col = Color.white;
		float time = 0f;
		while (time < anim_time) {
			yield return null;
			time += Time.deltaTime;
			// Alpha climbs from 0 to 1 over anim_time. With anim_time 0 the loop never runs, and
			// the colour's tint is replaced by white.
			col.a = time / anim_time;
			sr_back.color = col;
		}
	}
	protected virtual IEnumerator cr_Hide () {
		Color col = Color.white;
		float time = anim_time;
		while (time > 0f) {
			yield return null;
			time -= Time.deltaTime;
			col.a = time / anim_time;
			sr_back.color = col;
		}
	}
}
