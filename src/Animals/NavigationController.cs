/*
 * Builds routes over a graph whose nodes are key waypoints and whose edges are the Path objects in
 * the PathsMap. GetShortPathFormAToB walks greedily from A, each step taking the unvisited
 * neighbouring key point closest in a straight line to B, and backs up at dead ends.
 * GetLongPathFromAToB expands each key-to-key hop into that Path's inner waypoints and numbers the
 * result. Weights cached on WayPoints and Path lists reversed in place are shared state, cleared
 * by ResetWeight and ResetCheckPointsArrays.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Animals
{
    public class NavigationController : Controller
    {
        public PathsMap paths;
        
        public List<WayPoint> currentPath;

        /// <summary>
        /// Editor-only inputs and results for the Find Path context menu.
        /// </summary>
        [Header("DebugOnly")]

        public WayPoint a;
        public WayPoint b;

        public List<WayPoint> shortPath;
        public List<WayPoint> longPath;

        [ContextMenu("Find Path")]
        private void FindPath()
        {
            // Computes both routes, then shows only the long route's points so it can be checked
            // in the scene.
            if (a && b)
            {
                var ignored = new List<WayPoint>();
                var correct = new List<WayPoint>();

                shortPath = GetShortPathFormAToB(a, b, ignored, correct); 
                longPath = GetLongPathFromAToB(a, b);

                TurnOffAllWaypoints();

                foreach (var item in longPath)
                {
                    item.gameObject.SetActive(true);
                }
            }
        }

        [ContextMenu("ActivateAll")]
        public void ActivateAll()
        {
            // For each path the start point is shown and the finish point hidden, so a key point
            // shared by several paths ends up as the last path touching it left it.
            foreach (Path path in paths.paths)
            {
                path.startKeyPoint.gameObject.SetActive(true);
                path.finishKeyPoint.gameObject.SetActive(false);
                foreach (WayPoint point in path.waypoints)
                {
                    point.gameObject.SetActive(true);
                }
            }
        }

        public void TurnOffAllWaypoints()
        {
            // FindObjectsOfType returns only active objects, so this hides the waypoints currently
            // shown.
            var wayPoints = FindObjectsOfType<WayPoint>();

            foreach (WayPoint point in wayPoints)
            {
                point.gameObject.SetActive(false);
            }   
        }

        public List<WayPoint> GetLongPathFromAToB(WayPoint a, WayPoint b)
        {
            // Flips any Path list whose first waypoint is farther from its start key point than its
            // last, undoing the in-place reversals made by FindPathWithPoints.
            ResetCheckPointsArrays();

            var path = new List<WayPoint>();
            var ignored = new List<WayPoint>();
            var correct = new List<WayPoint>();
            var shortPath = GetShortPathFormAToB(a, b, ignored, correct); 
            
            // Key points K0, K1, K2, with Path K0-K1 holding w1, w2 and Path K1-K2 holding w3,
            // give K0, w1, w2, K1, w3, K2; a short path of fewer than two points gives an empty
            // list.
            for (int i = 0; i < shortPath.Count-1; i++)
            {
                    var cp = FindPathWithPoints(shortPath[i], shortPath[i + 1]);
                    path.Add(shortPath[i]);
                    if (cp.Count > 0)
                    {
                        path.AddRange(cp);
                    }

                    // The final key point is added only on the last hop, so inner key points are
                    // not doubled.
                    if(i == shortPath.Count-2)
                    {
                        path.Add(shortPath[shortPath.Count-1]);
                    }
                
            }

            //сброс айдишников
            for (int i = 0; i < path.Count; i++)
            {
                // Each id becomes the point's index in this route, so the third point gets 2;
                // because the points are shared, this also changes ids seen through the Path
                // lists.
                path[i].id = i;
            }

            return path;
        }

        public List<WayPoint> GetShortPathFormAToB(WayPoint a, WayPoint b, List<WayPoint> ignoredPoints, List<WayPoint> correctPathPoints)
        {
            // The first call seeds the route with A; recursive calls pass in the growing list.
            if (correctPathPoints.Count == 0)
            {
                correctPathPoints.Add(a);
            }

            // Neighbours are the key points at the other end of every Path that touches A.
            var listaWaypoints = FindAllPointsInPaths(a, paths.paths);
            var allowedWaypoints= FindAllAlowedPoints(listaWaypoints, ignoredPoints, correctPathPoints);

            // Dead end: A is banned, its cached weight cleared, it is dropped from the route, and
            // the search resumes from the point before it.
            if (allowedWaypoints.Count == 0 && correctPathPoints.Count > 1)
            {
                ignoredPoints.Add(a);
                a.weight = 0;
                correctPathPoints.Remove(a);  
                GetShortPathFormAToB(correctPathPoints[correctPathPoints.Count - 1], b, ignoredPoints, correctPathPoints);
            }
            else if (allowedWaypoints.Count == 0 && correctPathPoints.Count <= 1)
            {
                Debug.LogError("Путо от точки A До точки B построить невозможно!!!");
            }
            else
            {
                // Reaching B ends the search and clears every cached weight before the next
                // search.
                if (allowedWaypoints.Contains(b))
                {
                    correctPathPoints.Add(b);
                    ResetWeight();
                    return correctPathPoints;
                }

                // A weight is the straight-line distance to B, computed once and cached; 0 means
                // not computed yet.
                FindWeight(allowedWaypoints, b);
                        
                // Neighbours 30 and 12 units from B make the route step to the 12-unit one.
                WayPoint pointWithLowerestWeight = FindPointWithLowerestWeight(allowedWaypoints);  
                correctPathPoints.Add(pointWithLowerestWeight); 
                GetShortPathFormAToB(correctPathPoints[correctPathPoints.Count - 1], b, ignoredPoints, correctPathPoints);
                 
            }
            
            
            // Every call adds to the same list the first caller holds, so the results of the
            // recursive calls need not be used.
            return correctPathPoints;
        } 

        [ContextMenu("Reset weight")]
        public void ResetWeight()
        {
            var allPoints = paths.keyPoints;

            foreach (WayPoint p in allPoints)
            {
                p.weight = 0;
            }
        }

        /// <summary>
        /// The strict comparison keeps the earliest of equal weights; the list must not be empty,
        /// which the caller checks first.
        /// </summary>
        public WayPoint FindPointWithLowerestWeight(List<WayPoint> allWaypoints)
        {
            var lowestWaypoint = allWaypoints[0];
            foreach (WayPoint wp in allWaypoints)
            {
                if(lowestWaypoint.weight > wp.weight)
                {
                    lowestWaypoint = wp;
                }    
            } 
            return lowestWaypoint;
        }

        public void FindWeight(List<WayPoint> waypoints, WayPoint b)
        {
            foreach (WayPoint wp in waypoints)
            {
                if (wp.weight == 0)
                {
                    wp.weight = Vector3.Distance(b.transform.position, wp.transform.position);
                }
            }
        }

        /// <summary>
        /// A point is kept only if it is neither banned nor already on the route.
        /// </summary>
        public List<WayPoint> FindAllAlowedPoints(List<WayPoint> allPoints, List<WayPoint> ignoredPoints, List<WayPoint> correctPoints)
        { 
            var allowedPoints = new List<WayPoint>();

            foreach (WayPoint wp in allPoints)
            {
                var skip = false;

                foreach (WayPoint wpi in ignoredPoints)
                { 
                    if (wp.Equals(wpi))
                    {
                        skip = true;
                        break;
                    }
                }  

                foreach (WayPoint wpc in correctPoints)
                {
                    if (wp.Equals(wpc))
                    {
                        skip = true;
                        break;
                    }
                }

                if (!skip)
                {
                    allowedPoints.Add(wp);
                }
                
               
            }
            
            return allowedPoints;

        }

        /// <summary>
        /// Paths work in both directions, since A may sit at either end; duplicate Paths give
        /// duplicate neighbours.
        /// </summary>
        public List<WayPoint> FindAllPointsInPaths(WayPoint a, List<Path> paths)
        {
            var wayPoints = new List<WayPoint>();

            foreach (Path path in paths)
            {
                if (path.startKeyPoint.Equals(a))
                {
                    wayPoints.Add(path.finishKeyPoint);
                }
                else if (path.finishKeyPoint.Equals(a))
                {
                    wayPoints.Add(path.startKeyPoint);
                }
            }

            return wayPoints;

        }

        /// <summary>
        /// Collects every Path with wp at either end.
        /// </summary>
        public List<Path> FindPathsWithPoint(WayPoint wp)
        {
            var findedpaths = new List<Path>();

            foreach (Path path in paths.paths)
            {
                if (path.startKeyPoint.Equals(wp) || path.finishKeyPoint.Equals(wp))
                {
                    findedpaths.Add(path);
                }
            }

            return findedpaths;
        }

        /// <summary>
        /// Returns the stored waypoint list itself. For a hop against the Path's direction, that
        /// stored list is reversed in place and returned, so its order stays flipped until
        /// ResetCheckPointsArrays runs. Returns null when no Path joins the two points.
        /// </summary>
        public List<WayPoint> FindPathWithPoints(WayPoint a, WayPoint b)
        {
          

            foreach (Path path in paths.paths)
            {
                if (a.Equals(path.startKeyPoint) && b.Equals(path.finishKeyPoint))
                {
                    return path.waypoints;
                } 
                else if (b.Equals(path.startKeyPoint) && a.Equals(path.finishKeyPoint)) 
                {  
                    var waypointReverse = path.waypoints;
                    waypointReverse.Reverse();
                    return waypointReverse;
                }
            } 

            return null;
        }

        [ContextMenu("Reset all ceckPoints direction")]
        public void ResetCheckPointsArrays()
        {
            foreach (Path path in paths.paths)
            {
                if (path.waypoints.Count != 0)
                {
                    if (Vector3.Distance(path.waypoints[0].transform.position, path.startKeyPoint.transform.position) > Vector3.Distance(path.waypoints[path.waypoints.Count - 1].transform.position, path.startKeyPoint.transform.position))
                    {
                        path.waypoints.Reverse();
                        Debug.Log(path.name);
                    }
                }
            }
        }
    }
}
