/*
 * Holds one edge of the route graph: two key waypoints and the ordered waypoints between them.
 * Clear, run from the context menu, empties the data and immediately destroys every WayPoint
 * object under this one, including any on this object itself.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Animals
{
    public class Path : MonoBehaviour
    {
        
        public List<WayPoint> waypoints;
        public KeyWayPoint startKeyPoint;
        public KeyWayPoint finishKeyPoint;

        [ContextMenu("ClearData")]
        public void Clear()
        {
            waypoints = new List<WayPoint>();
            waypoints.Clear();
            startKeyPoint = null; 
            finishKeyPoint = null;

            WayPoint[] points = GetComponentsInChildren<WayPoint>();
            foreach (WayPoint p in points)
            {
                DestroyImmediate(p.gameObject);
            } 
            points = null;
        }
    }
}
