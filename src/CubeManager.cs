/*
 * Spawns a grid of debris cubes where a building stood. It reuses inactive cubes first and
 * otherwise instantiates a random prefab under this object. Each placed cube is activated and told
 * to fly off, then return itself to the pool after desto seconds, so liveCube and UnActiveCube
 * always trade an entry together. Instance is set in Awake and read by the cube and building
 * scripts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CubeManager : MonoBehaviour
{
		public static CubeManager Instance;
		public GameObject[] cubePref;
		public List<GameObject> liveCube;
		public List<GameObject> UnActiveCube;
		public float desto = 0.5f;

		public float force = 5f;
		public float forceCoeff = 250f;

		[Serializable]
		public class Bulidxyz
		{
				public int x;
				public int y;
				public int z;
				public Vector3 offset;

				/// <summary>
				/// The constructor is private, so values come from the Inspector.
				/// </summary>
				private Bulidxyz (int xi, int yi, int zi, Vector3 iOffset)
				{
						this.x = xi;
						this.y = yi;
						this.z = zi;
						this.offset = iOffset;
				}
		}

		private void Awake ()
		{
				Instance = this;
		}

		/// <summary>
		/// The loops run from 1 to x, y and z inclusive, so zero or negative counts spawn nothing,
		/// while 2x2x1 places four cubes.
		/// </summary>
		public void CreateCube (Transform destTransform, Bulidxyz buildxyz)
		{
				for (int i = 1; i <= buildxyz.x; i++) {
						for (int j = 1; j <= buildxyz.y; j++) {
								for (int k = 1; k <= buildxyz.z; k++) {




										// findCube only peeks at the last inactive cube, so it
										// must be removed from UnActiveCube here, or the next call
										// would return it again.
										GameObject cube = findCube ();
										if (cube != null) {
											  
												UnActiveCube.Remove (cube);
												liveCube.Add (cube);
												PlaceCube (i, j, k, destTransform, buildxyz.offset, cube);
										}
										else {
												if (this.gameObject == null) {
														return;
												}

												// When the pool is empty a random prefab is created,
												// and PlaceCube needs it to carry a Rigidbody and
												// CubeDest.
												cube = Instantiate (cubePref [UnityEngine.Random.Range (0, cubePref.Length)]);
												cube.transform.SetParent (this.gameObject.transform);
												liveCube.Add (cube);
												PlaceCube (i, j, k, destTransform, buildxyz.offset, cube);
										}
								}
						}
				}
		}

	    public void CreateCubeInom (Transform destTransform, int xB, int yB, int zB, Vector3 NOffset)
		{
				for (int i = 1; i <=xB; i++) {
						for (int j = 1; j <= yB; j++) {
								for (int k = 1; k <= zB; k++) {

										GameObject cube = findCube ();
										if (cube != null) {


												UnActiveCube.Remove (cube);
												liveCube.Add (cube);
												PlaceCube (i, j, k, destTransform, NOffset, cube);
											  
										} 
										else {
												cube = Instantiate (cubePref [UnityEngine.Random.Range (0, cubePref.Length)]);
												cube.transform.SetParent (this.gameObject.transform);
												liveCube.Add (cube);
												PlaceCube (i, j, k, destTransform, NOffset, cube);
										}
								}
						}
				}
		}

		private GameObject findCube ()
		{
				if (UnActiveCube.Count > 0) {
						return UnActiveCube [UnActiveCube.Count - 1];
				}
				return null;
		}

		/// <summary>
		/// Cube (x,y,z) sits at the building position plus offset plus 1 plus (index-1)*2.4 on each
		/// world axis, so x=3 gives pos.x+offset.x+5.8. The building's rotation is only copied onto
		/// the cube, not applied to the grid.
		/// </summary>
		private void PlaceCube (int x, int y, int z, Transform buildTransform, Vector3 offset, GameObject cubeB)
		{
				cubeB.transform.position = 
						new Vector3 (
								buildTransform.position.x + offset.x + 1f + (((float)x - 1f) * 2.4f), 
								buildTransform.position.y + offset.y + 1f + (((float)y - 1f) * 2.4f), 
								buildTransform.position.z + offset.z + 1f + (((float)z - 1f) * 2.4f));
				cubeB.transform.rotation = buildTransform.rotation;
				cubeB.SetActive (true);
				cubeB.GetComponent<CubeDest> ().DestSec (desto);
			
		}
}
