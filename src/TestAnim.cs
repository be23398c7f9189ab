/*
 * Writes value into the animator's "switch" integer parameter every frame, so edits to value take
 * effect on the next frame.
 */
using UnityEngine;

public class TestAnim : MonoBehaviour
{
	public int value = 1;
	public Animator animator;
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		animator.SetInteger ("switch", value);
	}
}
