/*
 * Waits 3 or 4 whole seconds, lifts the object by jumpForce times the frame time, then restarts
 * the coroutine to repeat.
 */
using UnityEngine;
using System.Collections;

public class JumperTransform : MonoBehaviour {

    [SerializeField]
    private float jumpForce;
    [SerializeField]
    private bool useRandomRotation;

	void Start () {
        StartCoroutine(cr_jumping());
	}

    IEnumerator cr_jumping()
    {
        yield return new WaitForSeconds(Random.Range(3, 5));

        transform.position += Vector3.up * jumpForce * Time.deltaTime;

        StartCoroutine(cr_jumping());
    }
}
