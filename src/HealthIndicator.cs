/*
 * Sprite health bar that scales its fill along x by a 0-to-1 value and fades the back and fill
 * together. Init caches the fill's starting width, and value is measured against it, so Init must
 * come before value is set.
 */
using UnityEngine;
using System.Collections;

public class HealthIndicator : SimpleIndicator {
	public SpriteRenderer sr_fill;
	public SpriteRenderer[] gender;

	private Transform fill_trans;
	private float base_x_scale;
	private float x_scale;
	private Vector3 tmp_vect = Vector3.one;

	public override void Init () {
		if (inited) {
			return;
		}
		fill_trans = sr_fill.transform;
		base_x_scale = fill_trans.localScale.x;
		x_scale = base_x_scale;
		inited = true;
		// gender must hold at least two renderers.
		gender [0].sortingOrder = 1;
		gender [1].sortingOrder = 1;

	}

	public float value {
		get {
			return x_scale / base_x_scale;
		}
		set {
			// With a base x scale of 2, a value of 0.5 gives 1. The y and z of tmp_vect stay 1, so
			// the fill's own y and z scale become 1.
			x_scale = base_x_scale * value;
			tmp_vect.x = x_scale;
			// Only the applied scale is clamped at 0. x_scale keeps the raw product, so the getter
			// can return a negative value.
			if (tmp_vect.x < 0f) {
				tmp_vect.x = 0f;
			}
			if (fill_trans != null) {
				fill_trans.localScale = tmp_vect;
			}
		}
	}
	protected override IEnumerator cr_Show () {
		Color col = Color.white;
		float time = 0f;
		while (time < anim_time) {
			yield return null;
			time += Time.deltaTime;
			col.a = time / anim_time;
			sr_back.color = col;
			sr_fill.color = col;
		}
	}
	protected override IEnumerator cr_Hide () {
		Color col = Color.white;
		float time = anim_time;
		while (time > 0f) {
			yield return null;
			time -= Time.deltaTime;
			col.a = time / anim_time;
			sr_back.color = col;
			sr_fill.color = col;
		}
	}
}
