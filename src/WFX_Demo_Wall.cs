/*
 * On a click on this collider, casts the mouse ray against it alone and places demo's new particle
 * at the hit point, facing along the surface normal.
 */
using UnityEngine;

public class WFX_Demo_Wall : MonoBehaviour
{
	public WFX_Demo demo ;

	void OnMouseDown ()
	{
		RaycastHit hitInfo = new RaycastHit ();
		if ( GetComponent<Collider>().Raycast ( Camera.main.ScreenPointToRay ( Input.mousePosition ) , out hitInfo , 9999.0f ) )
		{
			GameObject fx ;
			fx = demo.spawnParticle () ;
			fx.transform.position = hitInfo.point ;
			fx.transform.rotation = Quaternion.FromToRotation ( Vector3.forward , hitInfo.normal ) ;
		}
	}
}
