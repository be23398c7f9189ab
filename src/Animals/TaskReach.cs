/*
 * Runs a reach-the-goal objective along a waypoint route. Init moves the finish zone onto
 * pointFinish and hides every waypoint. It asks NavigationController for the full route from
 * pointStart, numbers and shows the route's points, places and turns the player at the first
 * point, and starts a routine that re-aims the arrow at the current waypoint every 0.4 seconds.
 * Each waypoint trigger calls NextCheckPoint with its id to advance currentId, and
 * StopUpdatingArrow ends the routine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A waypoint that can start or finish a Path; its name field is separate from the GameObject's
/// name.
/// </summary>
public class KeyWayPoint : WayPoint
{
    public string name;    
}

namespace Animals
{
    public class TaskReach : Task
    {
        public KeyWayPoint pointStart;
        public KeyWayPoint pointFinish;

        public GameObject finishPrefub;

        public List<WayPoint> wayPoints;
        public int currentId;

        public TaskReach()
        {
        }

        public override void Init()
        {
            if (finishPrefub == null)
            {
                FinishZone finish = MainController.instance.GetController<MissionController>().finish;
                if (finish != null)
                {
                    finishPrefub = finish.gameObject;
                }
                else
                {
                    Debug.LogError("MISSION CONTROLLER FINISH ZONE = NULL, POPRAV' ETO BLYD'");
                }
            }

            finishPrefub.transform.position = pointFinish.transform.position;
            finishPrefub.transform.localRotation = pointFinish.transform.localRotation;

            finishPrefub.SetActive(true);
            MainController.instance.GetController<NavigationController>().TurnOffAllWaypoints();
            wayPoints = MainController.instance.GetController<NavigationController>().GetLongPathFromAToB(pointStart, pointFinish);

            // Ids are set to list positions so that the id a triggered waypoint reports can index
            // wayPoints directly in NextCheckPoint.
            for (int i = 0; i < wayPoints.Count; i++)
            {
                wayPoints[i].id = i;
                wayPoints[i].gameObject.SetActive(true);
            }

            currentId = 0;
            StartCoroutine("FindArrow");

            AnimalController aController = MainController.instance.GetController<AnimalController>();
            if (aController && wayPoints.Count > 1)
            {
                var player = aController.currentPlayer;
                player.transform.position = wayPoints[0].transform.position;

                // Only the yaw from LookAt is kept; the saved pitch and roll are written back so
                // the player stays level.
                var rot = player.transform.localEulerAngles;

                player.transform.LookAt(wayPoints[1].transform);
                player.transform.localEulerAngles = new Vector3(rot.x, player.transform.localEulerAngles.y, rot.z);
            }

            repeatAmount = 1;
        }

        IEnumerator FindArrow()
        { 
            MainController.instance.GetController<NavigationArrow>().StartArrow(wayPoints[currentId].transform);
            yield return new WaitForSeconds(0.4f);
            // Restarts itself by name, which lets StopCoroutine("FindArrow") end the chain.
            StartCoroutine("FindArrow");
        }

        public void NextCheckPoint(int id)
        {
            // The last waypoint has no successor; with 5 points, id 4 leaves currentId and the
            // arrow target unchanged.
            if (id + 1 < wayPoints.Count)
            {
                currentId = id + 1;
                NavigationArrow.Instance.targetPos = wayPoints[currentId].transform;
            }

        }

        public override void StopUpdatingArrow()
        {
            StopCoroutine("FindArrow");
        }
    }
}
