// The game scenes' missions: MissionController.missions, each a MultiMission with its tasks on
// child objects, a start position and description slides. Layout only.
using System.Collections.Generic;
using System.Linq;
using Animals;
using UnityEngine;
using static Example.Build;

namespace Example
{
    static partial class GameScene
    {
        static MultiMission Mission(Transform parent, int number, Vector3 start, int gold, int exp, params string[] slides)
        {
            var go = Go("Mission[" + number + "]", parent);
            var startPoint = Go("Start", go.transform, start);
            return Add<MultiMission>(go, m =>
            {
                m.startPosition = startPoint.transform;
                m.goldForComplite = gold;
                m.expForComplite = exp;
                m.discription = slides.ToList();
            });
        }

        static T Task<T>(MultiMission mission, string name) where T : Task
        {
            return Add<T>(Go(name, mission.transform));
        }

        static KeyWayPoint Key(Transform parent, string name, Vector3 position)
        {
            var go = Go(name, parent, position);
            Sphere(go, 3, true);
            return Add<KeyWayPoint>(go, k => k.name = name);
        }

        static WayPoint Point(Transform parent, string name, Vector3 position)
        {
            var go = Go(name, parent, position);
            Sphere(go, 3, true);
            return Add<WayPoint>(go);
        }

        static Path Road(Transform parent, string name, KeyWayPoint from, KeyWayPoint to, params Vector3[] inner)
        {
            var go = Go(name, parent);
            var waypoints = inner.Select((p, i) => Point(go.transform, "[" + (i + 1) + "]", p)).ToList();
            for (int i = 0; i < waypoints.Count; i++) waypoints[i].id = i;
            return Add<Path>(go, p => { p.startKeyPoint = from; p.finishKeyPoint = to; p.waypoints = waypoints; });
        }

        /// <summary>The route graph: key points joined by paths, as NavigationController searches it.</summary>
        static PathsMap Roads()
        {
            var map = Go("PathsMap");
            var k0 = Key(map.transform, "K0", new Vector3(0, 0.5f, 20));
            var k1 = Key(map.transform, "K1", new Vector3(0, 0.5f, 60));
            var k2 = Key(map.transform, "K2", new Vector3(30, 0.5f, 60));
            var k3 = Key(map.transform, "K3", new Vector3(40, 0.5f, 20));
            var k4 = Key(map.transform, "K4", new Vector3(-30, 0.5f, 60));
            var roads = new List<Path>
            {
                Road(map.transform, "K0-K1", k0, k1, new Vector3(0, 0.5f, 40)),
                Road(map.transform, "K1-K2", k1, k2, new Vector3(15, 0.5f, 60)),
                Road(map.transform, "K0-K3", k0, k3, new Vector3(20, 0.5f, 20)),
                Road(map.transform, "K3-K2", k3, k2, new Vector3(35, 0.5f, 40)),
                Road(map.transform, "K1-K4", k1, k4, new Vector3(-15, 0.5f, 60)),
            };
            return Add<PathsMap>(map, m => { m.paths = roads; m.keyPoints = new List<KeyWayPoint> { k0, k1, k2, k3, k4 }; });
        }

        static void Missions(bool pig)
        {
            navigation.paths = Roads();
            var finish = Go("FinishZone");
            Sphere(finish, 3, true);
            missions.finish = Add<FinishZone>(finish, f => f.tag = "Player");
            finish.SetActive(false);

            var root = Go("MissionsList").transform;
            var list = new List<MultiMission>();

            var hunt = Mission(root, 1, new Vector3(0, 0.5f, -20), 100, 20, "Two sheep graze ahead.", "Hunt them down.");
            var kill = Task<TaskKill>(hunt, "KillSheep");
            kill.amount = 2;
            kill.allowedTypes = new List<AnimalController.EntityTypes> { AnimalController.EntityTypes.SHEEP };
            hunt.activateOnStart = new List<Transform>();
            for (int i = 0; i < 2; i++)
            {
                var sheep = Npc("HuntSheep" + (i + 1), AnimalController.EntityTypes.SHEEP, DmgTaker.Type.neutral, 30, 0, false, root, new Vector3(-1 + 2 * i, 0.5f, -16));
                sheep.GetComponent<NPC>().currentBehaivorType = NPC.behaviorType.standStill;
                Add<DropAfterDeath>(sheep, d => d.dropedEntity = meatPrefab);
                sheep.SetActive(false);
                hunt.activateOnStart.Add(sheep.transform);
            }
            list.Add(hunt);

            var trip = Mission(root, 2, Vector3.zero, 150, 30, "Follow the arrow along the road.", "Reach the flag.");
            var reach = Task<TaskReach>(trip, "ReachFlag");
            reach.pointStart = navigation.paths.keyPoints[0];
            reach.pointFinish = navigation.paths.keyPoints[2];
            list.Add(trip);

            missions.missions = list;
            missions.currentMission = list[0];
        }
    }
}
