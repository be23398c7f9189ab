/*
 * Destroys its GameObject once delay seconds of frame time have passed.
 */
using UnityEngine;

public class WFX_Demo_DeleteAfterDelay : MonoBehaviour
{
	public float delay = 1.0f ;
	
	// Update is called once per frame
	void Update ()
	{
		delay -= Time.deltaTime ;
		if ( delay < 0 )
		{
			Destroy ( gameObject ) ;
		}
	}
}
