/*
 * Waits 3 or 4 whole seconds, since the integer Random.Range excludes 5, then nudges the object up
 * by jumpCD times the frame time and restarts the coroutine, repeating for the object's lifetime.
 */
using UnityEngine;
using System.Collections;

public class Jumper : MonoBehaviour
{
    [SerializeField]
    private float jumpCD;
    [SerializeField]
    private float jumpDist;
    [SerializeField]
    private bool useRandomRotation;
    private float currentJumpCD;
    private Rigidbody rb;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        StartCoroutine(cr_jumping());
    }

    IEnumerator cr_jumping()
    {
        yield return new WaitForSeconds(Random.Range(3, 5));

        Transform origPos = transform;

        float timer = jumpCD;

        transform.position += Vector3.up * jumpCD * Time.deltaTime;

        StartCoroutine(cr_jumping());
    }
}
