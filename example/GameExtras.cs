// The game scenes' props, effects and the objects for the editor tools. Layout only.
using System.Collections.Generic;
using System.Linq;
using Animals;
using UnityEngine;
using static Example.Build;

namespace Example
{
    static partial class GameScene
    {
        static void Extras()
        {
            // Calls each part builder in turn; EditorTools reads navigation.paths.keyPoints, so
            // that map has to be set before this runs.
            Destroyables();
            Hazards();
            Effects();
            Crowds();
            EditorTools();
        }

        /// <summary>Buildings that burst into debris cubes from the CubeManager's pool.</summary>
        static void Destroyables()
        {
            // Two debris prefabs, a cube and a plank, each get a Rigidbody, a box collider sized
            // to it and CubeDest; the CubeManager on Debris holds both as its cubePref array, with
            // desto set to 1.
            var debris = Go("Debris");
            var cube = Prefab("DebrisCube");
            Add<Rigidbody>(cube);
            Box(cube, new Vector3(0.5f, 0.5f, 0.5f));
            Add<CubeDest>(cube);
            var plank = Prefab("DebrisPlank");
            Add<Rigidbody>(plank);
            Box(plank, new Vector3(0.8f, 0.2f, 0.3f));
            Add<CubeDest>(plank);
            Add<CubeManager>(debris, m => { m.cubePref = new[] { cube, plank }; m.desto = 1; });

            // The last three numbers fill buildXYZ and match the box size in whole units: the
            // bench is 2 by 1 by 1, the kiosk 2 by 2 by 2.
            Building("StreetBench", new Vector3(6, 0.5f, -20), new Vector3(2, 1, 1), 20, Decoration.TypeOfDecoration.Bench, 2, 1, 1);
            Building("Kiosk", new Vector3(-6, 1, -28), new Vector3(2, 2, 2), 40, Decoration.TypeOfDecoration.Object, 2, 2, 1);
        }

        static void Building(string name, Vector3 position, Vector3 size, int hp, Decoration.TypeOfDecoration type, int x, int y, int z)
        {
            var go = Cube(name, position, size);
            Add<MeshRenderer>(go);
            // One decoration type per building; the DmgTaker is neutral, can take damage, and has
            // hp as its maximum.
            Add<Decoration>(go, d => d.decorationsArray = new List<Decoration.TypeOfDecoration> { type });
            Add<DmgTaker>(go, t => { t.maxHP = hp; t.type = DmgTaker.Type.neutral; t.canTakeDmg = true; });
            // The offset is the same for every building: one unit along negative x and half a unit
            // down.
            Add<DestroyableBuild>(go, b => { b.buildXYZ.x = x; b.buildXYZ.y = y; b.buildXYZ.z = z; b.buildXYZ.offset = new Vector3(-1, -0.5f, 0); });
        }

        /// <summary>The lose zone, the costume pick-up and the breakable grave.</summary>
        static void Hazards()
        {
            var lose = Cube("LoseZone", new Vector3(-30, 0.5f, -5), new Vector3(4, 2, 4), null, 0, true);
            Add<LoseTrigger>(lose);

            // The pick-up is named after the player prefab's inactive costume child.
            var costumes = Go("Costumes");
            var hat = Cube("Hat", new Vector3(4, 0.3f, -24), new Vector3(0.6f, 0.6f, 0.6f), costumes.transform);
            Add<MeshRenderer>(hat);
            Add<Costume>(hat);

            var grave = Cube("Grave", new Vector3(12, 0.75f, 12), new Vector3(1, 1.5f, 0.4f));
            Add<MeshRenderer>(grave);
            Add<TaltaTro.DestroybleObject>(grave, d =>
            {
                // Three hits for the grave, a restoreTime of 2, and GRAVE as its only object type.
                d.hitCount = 3;
                d.restoreTime = 2;
                d.destractbleType = new List<TaltaTro.DestroybleObject.ObjectType> { TaltaTro.DestroybleObject.ObjectType.GRAVE };
            });
        }

        static GameObject Particle(string name, Transform parent, Vector3 position, float duration)
        {
            // Either branch gives a root object at a world position when parent is null, or a
            // child at a local position otherwise.
            var go = parent == null ? Go(name, null, position) : Go(name, parent, position);
            Add<ParticleSystem>(go, p => p.duration = duration);
            return go;
        }

        /// <summary>Explosions, a flickering light, the WFX demo wall, a spinning coin, a car with wheels and the test animator.</summary>
        static void Effects()
        {
            var fx = Go("Effects").transform;
            var explosion = Particle("Explosion", fx, new Vector3(-20, 1, 10), 1);
            Add<WFX_AutoDestructShuriken>(explosion);
            // SmokePuff lasts 1.5 seconds and carries a child Embers system lasting 2.
            var smoke = Particle("SmokePuff", fx, new Vector3(-22, 1, 10), 1.5f);
            Add<ParticleSystem>(Go("Embers", smoke.transform), p => p.duration = 2);
            // Unlike Explosion, the smoke's auto-destruct has OnlyDeactivate set.
            Add<WFX_AutoDestructShuriken>(smoke, w => w.OnlyDeactivate = true);
            var light = Go("FlickerLight", fx, new Vector3(-20, 3, 12));
            Add<Light>(light);
            Add<WFX_LightFlicker>(light, l => l.time = 0.1f);

            // DemoSpark is the prefab WFX_Demo gets as its particle: a 0.5 second system with
            // WFX_Demo_DeleteAfterDelay at a delay of 1 and a child Sparks system carrying
            // WFX_Demo_RandomDir.
            var spark = Prefab("DemoSpark");
            Add<ParticleSystem>(spark, p => p.duration = 0.5f);
            Add<WFX_Demo_DeleteAfterDelay>(spark, d => d.delay = 1);
            var sparks = Go("Sparks", spark.transform);
            Add<ParticleSystem>(sparks, p => p.duration = 0.5f);
            Add<WFX_Demo_RandomDir>(sparks);
            var demo = Add<WFX_Demo>(Go("WFXDemo", fx), d => d.particle = spark);
            var wall = Cube("DemoWall", new Vector3(-10, 3, 25), new Vector3(6, 6, 0.5f), fx);
            // The wall refers back to the demo component, so the demo is built first.
            Add<WFX_Demo_Wall>(wall, w => w.demo = demo);

            var coin = Go("SpinningCoin", null, new Vector3(6, 0.5f, 8));
            Add<Rigidbody>(coin);
            Box(coin, new Vector3(0.5f, 0.5f, 0.1f));
            // A standing COIN NPC; 1 << GroundLayer turns the layer index into a mask with only
            // that layer's bit set.
            Add<NPC>(coin, n => { n.type = AnimalController.EntityTypes.COIN; n.currentBehaivorType = NPC.behaviorType.standStill; n.groundLayer = 1 << GroundLayer; });
            Add<Item>(coin, i => i.currentType = Item.ItemType.COIN);
            Add<RotateCoin>(coin, r => { r.speed = 90; r.way = RotateCoin.whichWayToRotate.AroundY; });

            var car = Npc("Car", AnimalController.EntityTypes.CAR, DmgTaker.Type.neutral, 100, 0, false, null, new Vector3(-40, 0.5f, 20));
            // Npc builds the car; its behaviour is then overridden to stand still.
            car.GetComponent<NPC>().currentBehaivorType = NPC.behaviorType.standStill;
            // Even indices go left at x -0.5 and odd ones right at 0.5, the first two forward at z
            // 0.6: WheelFL lands at (-0.5, -0.3, 0.6) and WheelBR at (0.5, -0.3, -0.6), matching
            // the names.
            var wheels = new[] { "WheelFL", "WheelFR", "WheelBL", "WheelBR" }
                .Select((w, i) => Go(w, car.transform, new Vector3(i % 2 == 0 ? -0.5f : 0.5f, -0.3f, i < 2 ? 0.6f : -0.6f)).transform).ToList();
            Add<WheelRotator>(car, w => { w.wheels = wheels; w.axisToRotate = WheelRotator.Axis.X; w.localSpeed = 30; });

            var tester = Go("AnimTester", fx, new Vector3(-24, 0.5f, 14));
            // The Animator is added inside the setter, so TestAnim holds the Animator on its own
            // object; value is set to 3.
            Add<TestAnim>(tester, t => { t.animator = Add<Animator>(tester); t.value = 3; });
        }

        /// <summary>The round dance (MissionRotate), the jumping crowd (MissionJump) and the two hoppers.</summary>
        static void Crowds()
        {
            var dance = Go("RoundDance", null, new Vector3(-20, 0.5f, -30));
            var center = Go("Center", dance.transform);
            var dancers = Enumerable.Range(1, 3).Select(i =>
            {
                // Three dancers on a circle of radius 3, about 120 degrees apart: i=1 gives
                // roughly (-1.5, 0, 2.6), i=2 (-1.5, 0, -2.6), and i=3, close to a full turn, (3,
                // 0, 0).
                float a = i * 2.094f;
                var d = Go("Dancer" + i, dance.transform, new Vector3(3 * Mathf.Cos(a), 0, 3 * Mathf.Sin(a)));
                Add<Animator>(d);
                return d.transform;
            }).ToList();
            // AroundPoint is the Center child at the circle's middle, and NPCs holds the three
            // dancers' transforms.
            Add<MissionRotate>(dance, m => { m.NPCs = dancers; m.AroundPoint = center.transform; });

            var crowd = Go("JumpCrowd", null, new Vector3(20, 0.5f, -30));
            var hoppers = Enumerable.Range(1, 3).Select(i =>
            {
                // x = 2i - 4 spaces the hoppers at -2, 0 and 2; each has mass 200 and a unit box,
                // and starts inactive before going into MissionJump's list.
                var h = Go("Hopper" + i, crowd.transform, new Vector3(2 * i - 4, 0, 0));
                Add<Rigidbody>(h, r => r.mass = 200);
                Box(h, Vector3.one);
                h.SetActive(false);
                return h;
            }).ToList();
            Add<MissionJump>(crowd, m => m.listToJump = hoppers);

            var frog = Go("Frog", null, new Vector3(-25, 0.5f, 5));
            // The frog's Rigidbody is kinematic; jumpCD and jumpDist are set by field name through
            // reflection, so a renamed field would throw here.
            Add<Rigidbody>(frog, r => r.isKinematic = true);
            Box(frog, new Vector3(0.5f, 0.5f, 0.5f));
            Add<Jumper>(frog, j => { Set(j, "jumpCD", 5f); Set(j, "jumpDist", 2f); });
            var bouncer = Go("Bouncer", null, new Vector3(-27, 0.5f, 5));
            // The bouncer gets a collider and JumpersTransform's jumpForce, but no Rigidbody.
            Box(bouncer, new Vector3(0.5f, 0.5f, 0.5f));
            Add<JumperTransform>(bouncer, j => Set(j, "jumpForce", 10f));
        }

        static GameObject Prop(string name, Transform parent, Vector3 position)
        {
            var go = Go(name, parent, position);
            Add<MeshRenderer>(go);
            return go;
        }

        /// <summary>Objects for the editor's context-menu tools, far from the play area.</summary>
        static void EditorTools()
        {
            var props = Go("Props", null, new Vector3(-150, 0, -150));
            // The five names are not in sorted order, so sorting the children changes their
            // sibling order.
            foreach (string n in new[] { "Tree (1)", "Rock", "Tree (2)", "Rock (1)", "Lamp" }) Prop(n, props.transform, Vector3.zero);
            Add<SortChildesInParent>(props);

            var route = Go("EditorRoute", null, new Vector3(-150, 0.5f, 150));
            // Created in the order 3, 1, 2, so sibling order differs from the numbers; positions
            // follow the number at x = 10i, giving 30, 10 and 20.
            int[] order = { 3, 1, 2 };
            foreach (int i in order)
            {
                var cp = Go("Checkpoint " + i, route.transform, new Vector3(10 * i, 0, 0));
                // Only Checkpoint 2 gets a WayPoint, and the Path below starts with an empty
                // waypoint list.
                if (i == 2) Add<WayPoint>(cp);
            }
            Add<Path>(route, p => p.waypoints = new List<WayPoint>());
            Add<SortChildesInParent>(route);

            var checkpoints = Go("Checkpoints", null, new Vector3(-150, 0.5f, 100));
            // The parent and both children each carry their own MultiMission.
            Add<MultiMission>(checkpoints);
            foreach (string n in new[] { "Point A", "Point B" }) Add<MultiMission>(Go(n, checkpoints.transform));
            Add<SortChildesInParent>(checkpoints);

            var drafts = Go("MissionDrafts", null, new Vector3(150, 0, -150));
            foreach (string n in new[] { "Draft", "Draft copy", "Old mission" }) Go(n, drafts.transform);
            Add<FixHierarchy>(drafts);

            var setup = Go("DestroyableSetup", null, new Vector3(150, 0, 150));
            // Thirteen distinct mesh names; ToDictionary would throw on a repeated one.
            var names = new[] { "traffic_light", "fence", "tree_1", "tree_2", "tree_3", "bush_1", "bush_2", "bush_3", "grave_1", "grave_2", "trash", "hydrant", "bench" };
            var meshes = names.ToDictionary(n => n, n => Mesh(n));
            Add<SetDestroyableObjects>(setup, s =>
            {
                s.trafficLight = meshes["traffic_light"]; s.Fence = meshes["fence"];
                s.Tree1 = meshes["tree_1"]; s.Tree2 = meshes["tree_2"]; s.Tree3 = meshes["tree_3"];
                s.Bush1 = meshes["bush_1"]; s.Bush2 = meshes["bush_2"]; s.Bush3 = meshes["bush_3"];
                s.Graveyard1 = meshes["grave_1"]; s.Graveyard2 = meshes["grave_2"];
                s.Trash = meshes["trash"]; s.Hydrant = meshes["hydrant"]; s.Bench = meshes["bench"];
            });
            // Each pair is an object name and a mesh name; boulder is not among the thirteen, so
            // that prop gets a new mesh of its own that SetDestroyableObjects does not hold.
            var dynamic = new[] { ("Hydrant", "hydrant"), ("Pine", "tree_2"), ("Bin", "trash"), ("Boulder", "boulder") };
            for (int i = 0; i < dynamic.Length; i++)
            {
                // Props sit 3 units apart along x at 0, 3, 6 and 9; each is tagged IsDynamic and
                // gets a unit box collider.
                var go = Prop(dynamic[i].Item1, setup.transform, new Vector3(3 * i, 0.5f, 0));
                go.tag = "IsDynamic";
                Box(go, Vector3.one);
                string mesh = dynamic[i].Item2;
                Add<MeshFilter>(go, f => f.sharedMesh = meshes.ContainsKey(mesh) ? meshes[mesh] : Mesh(mesh));
            }

            Add<Screenshoter>(Go("Screenshoter"), s => s.NameScreenshotFile = "City");

            // The Find Path menu's debug inputs: from the first key point to the third.
            navigation.a = navigation.paths.keyPoints[0];
            // keyPoints[2] needs at least three key points; with the map from Roads the pair is K0
            // and K2.
            navigation.b = navigation.paths.keyPoints[2];
        }
    }
}
