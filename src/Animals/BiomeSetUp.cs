/*
 * Describes a biome area by its allowed entity types. It draws its box collider as a filled cube
 * in the scene view, in gizmosColor and offset by the box center; nothing is drawn without a box.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Animals
{
    public class BiomeSetUp : MonoBehaviour
    {
        public List<AnimalController.EntityTypes> allowedTypes;

        public Color gizmosColor;
        public BoxCollider box;
         
        public void OnDrawGizmos()
        {
            if (box)
            {
                Gizmos.color = gizmosColor;
                Gizmos.DrawCube( transform.position + box.center, box.size);
            }
        }
    }
}
