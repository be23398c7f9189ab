/*
 * Holds the route graph that NavigationController searches. On Start, an empty paths or keyPoints
 * list is filled with every active matching object in the scene, and lists that already have
 * entries are kept as set.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Animals
{
    public class PathsMap : MonoBehaviour
    {
        public List<Path> paths;
        public List<KeyWayPoint> keyPoints;
        
        public void Start()
        {  
            if (paths.Count == 0)
            {
                paths = new List<Path>(FindObjectsOfType<Path>());
            }

            if (keyPoints.Count == 0)
            {
                keyPoints = new List<KeyWayPoint>(FindObjectsOfType<KeyWayPoint>());
            }
        }
    }
}
