/*
 * Spins the object around its local up axis at speed degrees per second, and runs Update only
 * while some camera renders it.
 */
using UnityEngine;

public class RotateCoin: MonoBehaviour
{
	public float speed = 20;
	public whichWayToRotate way;
	private bool visible;

	public enum whichWayToRotate
	{
		AroundX,
		AroundY,
		AroundZ
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Scaling by deltaTime makes the spin frame-rate independent; the default speed of 20
		// gives 20 degrees per second.
		transform.Rotate (Vector3.up * Time.deltaTime * speed);
	}
	void OnBecameVisible() // called when object gets in sight of the camera
	{
	    enabled = true;  // enables update function
	}
	void  OnBecameInvisible () // called when object gets out of sight of the camera 
	{
	    enabled = false; // disables update function
	}

}
