/*
 * Holds the demo's particle prefab; spawnParticle returns a new instance of it for WFX_Demo_Wall
 * to place.
 */
using UnityEngine;

public class WFX_Demo : MonoBehaviour
{
	public GameObject particle;

	public GameObject spawnParticle ()
	{
		return Instantiate ( particle ) ;
	}
}
