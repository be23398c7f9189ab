/*
 * Toggles the Light forever, holding each state until the frame times summed since the last toggle
 * pass time seconds. The timer is reset rather than carried over, so every state lasts whole
 * frames.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (Light))]
/// <summary>
/// Simple component that can turn a light on and off for a given duration.
/// </summary>
public class WFX_LightFlicker : MonoBehaviour
{
	public float time = 0.05f;

	private float timer;

	// Use this for initialization
	void Start ()
	{
		timer = time;
		StartCoroutine("Flicker");
	}

	IEnumerator Flicker()
	{
		while(true)
		{
			GetComponent<Light>().enabled = !GetComponent<Light>().enabled;
			do {
				timer -= Time.deltaTime;
				yield return null;
			}while(timer > 0);

			timer = time;
		}
	}
}
