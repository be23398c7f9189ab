/*
 * Applies per-layer cull distances to this object's Camera every frame.
 */
using UnityEngine;

public class CullDistances : MonoBehaviour {
	public float[] distances;

	void Update () {
		Camera cam = GetComponent<Camera>();
		cam.layerCullDistances = distances;
	}
}
