/*
 * Bursts this building into debris cubes, using its Inspector grid size and offset.
 */
using UnityEngine;

public class DestroyableBuild : MonoBehaviour
{

		public CubeManager.Bulidxyz buildXYZ;


		public DestroyableBuild ()
		{
				
		}

		public void Dest ()
		{
				CubeManager.Instance.CreateCube (this.gameObject.transform, buildXYZ);
		}

}
