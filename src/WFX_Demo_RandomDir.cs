/*
 * On Awake, sets a random world rotation with each Euler angle drawn between min and max; the
 * defaults vary only Y over a full turn.
 */
using UnityEngine;

/// <summary>
/// Sets the transform to random rotation in the given range.
/// </summary>
public class WFX_Demo_RandomDir : MonoBehaviour
{
	public Vector3 min = new Vector3 ( 0 , 0 , 0 ) ;
	public Vector3 max = new Vector3 ( 0 , 360 , 0 ) ;
	
	void Awake ()
	{
		transform.eulerAngles = new Vector3 ( Random.Range ( min.x , max.x ) , Random.Range ( min.y , max.y ) , Random.Range ( min.z , max.z ) ) ;
	}
}
