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
            // The mission's empty activateOnStart and deactivateOnStart lists are what Target,
            // Pickup and Prop append to, so a mission has to come from here before those helpers
            // use it; the Start child's position is local to the mission object.
            var go = Go("Mission[" + number + "]", parent);
            var startPoint = Go("Start", go.transform, start);
            return Add<MultiMission>(go, m =>
            {
                m.startPosition = startPoint.transform;
                m.goldForComplite = gold;
                m.expForComplite = exp;
                m.discription = slides.ToList();
                m.activateOnStart = new List<Transform>();
                m.deactivateOnStart = new List<Transform>();
            });
        }

        static T Task<T>(MultiMission mission, string name) where T : Task
        {
            // Each task is its own child object of the mission, in creation order.
            return Add<T>(Go(name, mission.transform));
        }

        /// <summary>A scene NPC that shows up when its mission starts, standing still until something stirs it.</summary>
        static GameObject Target(MultiMission mission, string name, AnimalController.EntityTypes type, DmgTaker.Type side, int hp, int dmg, Vector3 position)
        {
            // The NPC is parented to the mission's parent, the missions root, not to the mission
            // itself; it starts inactive and is listed in the mission's activateOnStart.
            var go = Npc(name, type, side, hp, dmg, false, mission.transform.parent, position);
            go.GetComponent<NPC>().currentBehaivorType = NPC.behaviorType.standStill;
            go.SetActive(false);
            mission.activateOnStart.Add(go.transform);
            return go;
        }

        static List<AnimalController.EntityTypes> Types(params AnimalController.EntityTypes[] types) { return types.ToList(); }

        /// <summary>A pick-up: a solid body that rests on the ground, with the NPC part whose type names its sound.</summary>
        static Item Pickup(MultiMission mission, string name, Item.ItemType type, Vector3 position)
        {
            var go = Go(name, mission.transform.parent, position);
            Add<Rigidbody>(go);
            Box(go, new Vector3(0.5f, 0.5f, 0.5f));
            // The NPC part is always of type COIN whatever the item type; it stands still and uses
            // a mask with only the ground layer's bit.
            Add<NPC>(go, n => { n.type = AnimalController.EntityTypes.COIN; n.currentBehaivorType = NPC.behaviorType.standStill; n.groundLayer = 1 << GroundLayer; });
            go.SetActive(false);
            mission.activateOnStart.Add(go.transform);
            // The Item is added after the object is deactivated and listed, and is what the caller
            // gets back.
            return Add<Item>(go, i => i.currentType = type);
        }

        static GameObject Prop(MultiMission mission, string name, Vector3 position, Vector3 size, bool trigger)
        {
            // Placed under the missions root like Target, inactive and listed in activateOnStart;
            // trigger is handed on to Cube.
            var go = Cube(name, position, size, mission.transform.parent, 0, trigger);
            go.SetActive(false);
            mission.activateOnStart.Add(go.transform);
            return go;
        }

        static List<SquadMember> Helpers(int count)
        {
            // Repeats one reference: Helpers(2) is a list holding the SquadPigPrefab's SquadMember
            // twice, not two separate members; a missing key in npcs throws KeyNotFoundException.
            return Enumerable.Repeat(npcs["SquadPigPrefab"].GetComponent<SquadMember>(), count).ToList();
        }

        static KeyWayPoint Key(Transform parent, string name, Vector3 position)
        {
            var go = Go(name, parent, position);
            // Key points, like the waypoints below, are trigger spheres of radius 3.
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
            // Inner points become children named from [1] upward, in the order given.
            var waypoints = inner.Select((p, i) => Point(go.transform, "[" + (i + 1) + "]", p)).ToList();
            // Ids count from 0, so the child named [1] has id 0.
            for (int i = 0; i < waypoints.Count; i++) waypoints[i].id = i;
            // The path runs from the from key point through the inner waypoints to the to key
            // point.
            return Add<Path>(go, p => { p.startKeyPoint = from; p.finishKeyPoint = to; p.waypoints = waypoints; });
        }

        /// <summary>The route graph: key points joined by paths, as NavigationController searches it.</summary>
        static PathsMap Roads()
        {
            // Six key points and six roads: K0 reaches K2 either through K1, 40 then 30 units in
            // straight lines, or through K3, about 40 then 41, while K4 and K5 hang off K1 and K0
            // as dead ends.
            var map = Go("PathsMap");
            var k0 = Key(map.transform, "K0", new Vector3(0, 0.5f, 20));
            var k1 = Key(map.transform, "K1", new Vector3(0, 0.5f, 60));
            var k2 = Key(map.transform, "K2", new Vector3(30, 0.5f, 60));
            var k3 = Key(map.transform, "K3", new Vector3(40, 0.5f, 20));
            var k4 = Key(map.transform, "K4", new Vector3(-30, 0.5f, 60));
            var k5 = Key(map.transform, "K5", new Vector3(20, 0.5f, 45));
            var roads = new List<Path>
            {
                Road(map.transform, "K0-K1", k0, k1, new Vector3(0, 0.5f, 40)),
                Road(map.transform, "K1-K2", k1, k2, new Vector3(10, 0.5f, 60), new Vector3(20, 0.5f, 60)),
                Road(map.transform, "K0-K3", k0, k3, new Vector3(20, 0.5f, 20)),
                Road(map.transform, "K3-K2", k3, k2, new Vector3(35, 0.5f, 40)),
                Road(map.transform, "K1-K4", k1, k4, new Vector3(-15, 0.5f, 60)),
                Road(map.transform, "K0-K5", k0, k5, new Vector3(10, 0.5f, 32)),
            };
            // keyPoints runs K0 to K5, so keyPoints[0] is K0 and keyPoints[2] is K2, the indices
            // the reach tasks and navigation.a and navigation.b use.
            return Add<PathsMap>(map, m => { m.paths = roads; m.keyPoints = new List<KeyWayPoint> { k0, k1, k2, k3, k4, k5 }; });
        }

        static void Missions(bool pig)
        {
            // Set before the mission lists are built, since the reach tasks read
            // navigation.paths.keyPoints.
            navigation.paths = Roads();
            var finish = Go("FinishZone");
            Sphere(finish, 3, true);
            // Setting tag through the component tags the FinishZone object itself as Player; the
            // zone then starts inactive.
            missions.finish = Add<FinishZone>(finish, f => f.tag = "Player");
            finish.SetActive(false);

            var root = Go("MissionsList").transform;
            // pig picks the pig's two missions, otherwise the wolf's six; the first in the list
            // becomes current.
            var list = pig ? PigMissions(root) : WolfMissions(root);
            missions.missions = list;
            missions.currentMission = list[0];
        }

        /// <summary>The wolf's six missions (WOLF_CITY and WOLF_FARM): every task type without companions.</summary>
        static List<MultiMission> WolfMissions(Transform root)
        {
            var list = new List<MultiMission>();

            var hunt = Mission(root, 1, new Vector3(0, 0.5f, -20), 100, 20, "Two sheep graze ahead.", "Hunt them down.");
            // Mission 1 needs two SHEEP kills; its sheep are built directly with Npc instead of
            // Target so each can get a DropAfterDeath with meatPrefab.
            var kill = Task<TaskKill>(hunt, "KillSheep");
            kill.amount = 2;
            kill.allowedTypes = new List<AnimalController.EntityTypes> { AnimalController.EntityTypes.SHEEP };
            // Replaces the list Mission created with a new empty one before the sheep are added to
            // it.
            hunt.activateOnStart = new List<Transform>();
            for (int i = 0; i < 2; i++)
            {
                // x = -1 + 2i places the sheep at -1 and 1, at z -16, four units ahead of the
                // start point at z -20.
                var sheep = Npc("HuntSheep" + (i + 1), AnimalController.EntityTypes.SHEEP, DmgTaker.Type.neutral, 30, 0, false, root, new Vector3(-1 + 2 * i, 0.5f, -16));
                sheep.GetComponent<NPC>().currentBehaivorType = NPC.behaviorType.standStill;
                Add<DropAfterDeath>(sheep, d => d.dropedEntity = meatPrefab);
                sheep.SetActive(false);
                hunt.activateOnStart.Add(sheep.transform);
            }
            list.Add(hunt);

            var trip = Mission(root, 2, Vector3.zero, 150, 30, "Follow the arrow along the road.", "Reach the flag.");
            var reach = Task<TaskReach>(trip, "ReachFlag");
            // The trip runs from keyPoints[0] to keyPoints[2], K0 to K2 in the map from Roads.
            reach.pointStart = navigation.paths.keyPoints[0];
            reach.pointFinish = navigation.paths.keyPoints[2];
            list.Add(trip);

            var market = Mission(root, 3, new Vector3(60, 0.5f, -60), 200, 40, "The market is open.", "Pick up the coins, eat, then bite two sheep and the pig.");
            // Four tasks in order: pick up both coins, eat meat, bite two sheep with TaskAttack,
            // then bite the pig with TaskAttackSimple.
            var coins = Task<TaskPickUpItem>(market, "PickCoins");
            coins.itemType = Item.ItemType.COIN;
            // The task's items are the same Item components Pickup places, at x 60 and 64.
            coins.items = new List<Item> { Pickup(market, "Coin1", Item.ItemType.COIN, new Vector3(60, 0.5f, -56)), Pickup(market, "Coin2", Item.ItemType.COIN, new Vector3(64, 0.5f, -56)) };
            var eat = Task<TaskEat>(market, "EatMeat");
            eat.foodToEat = new List<Food.FoodType> { Food.FoodType.Meat };
            eat.amount = 1;
            var meat = Prop(market, "MarketMeat", new Vector3(56, 0.15f, -56), new Vector3(0.6f, 0.3f, 0.6f), false);
            Add<Food>(meat, f =>
            {
                f.currentFoodType = Food.FoodType.Meat;
                // The market meat restores Hunger by 30.
                f.paramsToRestore = new List<RestoreData> { new RestoreData { par = Food.Parameter.Hunger, amount = 30 } };
            });
            var bite = Task<TaskAttack>(market, "BiteSheep");
            bite.allowedTypes = Types(AnimalController.EntityTypes.SHEEP);
            bite.amount = 2;
            Target(market, "MarketSheep1", AnimalController.EntityTypes.SHEEP, DmgTaker.Type.neutral, 30, 0, new Vector3(56, 0.5f, -66));
            Target(market, "MarketSheep2", AnimalController.EntityTypes.SHEEP, DmgTaker.Type.neutral, 30, 0, new Vector3(64, 0.5f, -66));
            var nip = Task<TaskAttackSimple>(market, "BitePig");
            nip.allowedTypes = Types(AnimalController.EntityTypes.PIG);
            nip.amount = 1;
            Target(market, "MarketPig", AnimalController.EntityTypes.PIG, DmgTaker.Type.neutral, 40, 0, new Vector3(60, 0.5f, -70));
            list.Add(market);

            var raid = Mission(root, 4, new Vector3(-60, 0.5f, 60), 250, 50, "Boars raid the hills.", "Kill their leader and two of his sheep, guard the cub, then run from the bear.");
            var leader = Task<TaskKillSpecific>(raid, "KillLeader");
            // The boar leader is both the kill target and, below, a SquadLeader for two pack
            // boars.
            var boarLeader = Target(raid, "BoarLeader", AnimalController.EntityTypes.BOAR, DmgTaker.Type.enemy, 45, 5, new Vector3(-60, 0.5f, 64));
            leader.dmgTakers = new List<DmgTaker> { boarLeader.GetComponent<DmgTaker>() };
            var pack = Add<SquadLeader>(boarLeader);
            for (int i = 1; i <= 2; i++)
            {
                // 58 + 4i places the pack boars at z 62 and 66; each member points back at the
                // leader and gets Label(boar) as its text indicator.
                var boar = Target(raid, "PackBoar" + i, AnimalController.EntityTypes.BOAR, DmgTaker.Type.enemy, 30, 3, new Vector3(-52, 0.5f, 58 + 4 * i));
                pack.squadMembers.Add(Add<SquadMember>(boar, m => { m.squadLeader = pack; m.textIndicator = Label(boar); }));
            }
            var two = Task<TaskKillSpecificAmounted>(raid, "KillTwoSheep");
            two.amount = 2;
            // Three sheep at x -63, -60 and -57 are listed against an amount of 2.
            two.dmgTakers = Enumerable.Range(1, 3).Select(i => Target(raid, "RaidSheep" + i, AnimalController.EntityTypes.SHEEP, DmgTaker.Type.neutral, 30, 0, new Vector3(-66 + 3 * i, 0.5f, 70)).GetComponent<DmgTaker>()).ToList();
            var guard = Task<TaskProtect>(raid, "GuardCub");
            // The cub is an ally WOLF guarded against two enemy raiders at z 56 and 60.
            guard.targetToProtect = Target(raid, "Cub", AnimalController.EntityTypes.WOLF, DmgTaker.Type.ally, 60, 0, new Vector3(-70, 0.5f, 60)).GetComponent<DmgTaker>();
            guard.targetsToKill = Enumerable.Range(1, 2).Select(i => Target(raid, "Raider" + i, AnimalController.EntityTypes.BOAR, DmgTaker.Type.enemy, 30, 3, new Vector3(-74, 0.5f, 52 + 4 * i)).GetComponent<DmgTaker>()).ToList();
            var flee = Task<TaskRunAway>(raid, "RunFromBear");
            // The task's dealer is the bear's DmgDealer component, looked up with GetComponent
            // after Target builds it.
            flee.dmgDealers = new List<DmgDealer> { Target(raid, "AngryBear", AnimalController.EntityTypes.BEAR, DmgTaker.Type.agressor, 80, 10, new Vector3(-64, 0.5f, 48)).GetComponent<DmgDealer>() };
            list.Add(raid);

            var park = Mission(root, 5, new Vector3(60, 0.5f, 60), 300, 60, "Mischief in the park.", "Break the bench, jump twice in the fountain and find a puncher.");
            var smash = Task<TaskDestroy>(park, "BreakBench");
            smash.allowedTypes = new List<Decoration.TypeOfDecoration> { Decoration.TypeOfDecoration.Bench };
            smash.amount = 1;
            // A mission prop rather than a Building: a Bench decoration matching the task's
            // allowed type, and 30 HP.
            var bench = Prop(park, "Bench", new Vector3(60, 0.5f, 63), new Vector3(2, 1, 1), false);
            Add<Decoration>(bench, d => d.decorationsArray = new List<Decoration.TypeOfDecoration> { Decoration.TypeOfDecoration.Bench });
            Add<DmgTaker>(bench, t => { t.maxHP = 30; t.canTakeDmg = true; });
            var jump = Task<TaskJump>(park, "JumpFountain");
            jump.amount = 2;
            // Fountain is a 4 by 6 by 4 trigger box, and the task's jumpZone is the JumpZone added
            // to it.
            jump.jumpZone = Add<JumpZone>(Prop(park, "Fountain", new Vector3(70, 3, 60), new Vector3(4, 6, 4), true));
            var punch = Task<TaskPunch>(park, "GetPunched");
            punch.amount = 1;
            for (int i = 0; i < 2; i++)
            {
                // Punchers stand at x 50 and 80, each with punchForce 8 and punchFlyForce 4.
                Add<Puncher>(Prop(park, "Puncher" + (i + 1), new Vector3(50 + 30 * i, 0.5f, 75), new Vector3(1, 1, 1), false), p => { p.punchForce = 8; p.punchFlyForce = 4; });
            }
            list.Add(park);

            var show = Mission(root, 6, new Vector3(0, 0.5f, -80), 400, 80, "Fireworks over the quarry.", "Watch the blasts, then push both rocks into the pen.");
            var watch = Task<TaskLookAt>(show, "WatchBlasts");
            watch.pointsToLook = Enumerable.Range(1, 2).Select(i =>
            {
                // Blasts sit at x -10 and 10, each watched from a camera point 8 units higher at z
                // -70; explosions start inactive, with 1 second before and 2 after each.
                var blast = Go("Explosion" + i, root, new Vector3(-10 + 20 * (i - 1), 2, -60));
                Add<ParticleSystem>(blast);
                blast.SetActive(false);
                return new TaskLookAt.CameraSetup { target = Go("CameraPoint" + i, root, new Vector3(-10 + 20 * (i - 1), 10, -70)).transform, explosions = new[] { blast }, timeBeforeExplosion = 1, timeAfterExplosion = 2 };
            }).ToArray();
            var push = Task<TaskMoveInside>(show, "PushRocks");
            var pen = Cube("RockPen", new Vector3(0, 1, -90), new Vector3(6, 2, 6), root, 0, true);
            // tagBiba Rock matches the tag given to both rocks below.
            push.correctZone = Add<EnterMoveZone>(pen, z => z.tagBiba = "Rock");
            pen.SetActive(false);
            push.rocks = Enumerable.Range(1, 2).Select(i =>
            {
                // Rocks at x -4 and 4, unit cubes with a Rigidbody, starting inactive.
                var rock = Cube("Rock" + i, new Vector3(-4 + 8 * (i - 1), 0.5f, -84), Vector3.one, root);
                rock.tag = "Rock";
                Add<Rigidbody>(rock);
                rock.SetActive(false);
                return rock.transform;
            }).ToList();
            list.Add(show);
            return list;
        }

        /// <summary>The pig's two missions (PIG_FARM): the tasks that bring companions into its squad.</summary>
        static List<MultiMission> PigMissions(Transform root)
        {
            var gang = Mission(root, 1, new Vector3(0, 0.5f, -20), 150, 30, "The farm pigs gang up.", "With your helpers, kill a sheep, the old boar, and two of the three rams.");
            // Each of the three tasks gets one helper; the rams stand at x -11, -8 and -5 against
            // an amount of 2.
            var kill = Task<TaskKillWithNPC>(gang, "KillSheepTogether");
            kill.amount = 1;
            kill.allowedTypes = Types(AnimalController.EntityTypes.SHEEP);
            kill.squadMembers = Helpers(1);
            Target(gang, "FarmSheep", AnimalController.EntityTypes.SHEEP, DmgTaker.Type.neutral, 30, 0, new Vector3(0, 0.5f, -16));
            var boss = Task<TaskKillSpecificWithNPC>(gang, "KillOldBoar");
            boss.dmgTakers = new List<DmgTaker> { Target(gang, "OldBoar", AnimalController.EntityTypes.BOAR, DmgTaker.Type.enemy, 45, 3, new Vector3(10, 0.5f, -20)).GetComponent<DmgTaker>() };
            boss.squadMembers = Helpers(1);
            var rams = Task<TaskKillSpecificAmountedWithNPC>(gang, "KillTwoRams");
            rams.amount = 2;
            rams.dmgTakers = Enumerable.Range(1, 3).Select(i => Target(gang, "Ram" + i, AnimalController.EntityTypes.RAM, DmgTaker.Type.neutral, 30, 0, new Vector3(-14 + 3 * i, 0.5f, -24)).GetComponent<DmgTaker>()).ToList();
            rams.squadMembers = Helpers(1);

            var escort = Mission(root, 2, Vector3.zero, 250, 50, "Lead your friends to the flag.", "Then guard the piglet from the foxes.");
            var reach = Task<TaskReachWithNPC>(escort, "ReachFlagTogether");
            // The same K0 to K2 route as the wolf's trip, here with two helpers.
            reach.pointStart = navigation.paths.keyPoints[0];
            reach.pointFinish = navigation.paths.keyPoints[2];
            reach.squadMembers = Helpers(2);
            var guard = Task<TaskProtectEnemyAmountedWithNPC>(escort, "GuardPiglet");
            guard.amount = 2;
            guard.squadMembers = Helpers(1);
            // The piglet has 200 HP; the two foxes at x 26 and 30 match guard's amount of 2.
            guard.targetToProtect = Target(escort, "Piglet", AnimalController.EntityTypes.PIG, DmgTaker.Type.ally, 200, 0, new Vector3(30, 0.5f, 64)).GetComponent<DmgTaker>();
            guard.targetsToKill = Enumerable.Range(1, 2).Select(i => Target(escort, "Fox" + i, AnimalController.EntityTypes.FOX, DmgTaker.Type.enemy, 30, 3, new Vector3(22 + 4 * i, 0.5f, 70)).GetComponent<DmgTaker>()).ToList();
            return new List<MultiMission> { gang, escort };
        }
    }
}
