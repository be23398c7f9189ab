// The game scenes WOLF_CITY, WOLF_FARM, PIG_FARM and "Game", from one builder: layout only, as the
// editor would save it. Objects, the project's components and inspector values; all behaviour
// comes from src/. Missions are in GameMissions.cs, effects and editor tools in GameExtras.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using Animals;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    static partial class GameScene
    {
        /// <summary>
        /// Layer numbers serve both as GameObject.layer values on the Cube objects and, shifted, as
        /// masks: 1 &lt;&lt; 4 = 16 for water, 1 &lt;&lt; 8 = 256 for ground and 1 &lt;&lt; 9 = 512
        /// for biome.
        /// </summary>
        public const int WaterLayer = 4, GroundLayer = 8, BiomeLayer = 9;

        // What the builder made, for the other parts of the builder to wire up.
        static GameObject main;
        /// <summary>
        /// These static fields are set by Build and its steps and read by later steps, so each step
        /// relies on the steps before it having run. Their values stay until the next Build
        /// overwrites them.
        /// </summary>
        static GUIController gui;
        static AnimalController animals;
        static MissionController missions;
        static NavigationController navigation;
        static PullController pull;
        static SoundController sounds;
        static GameObject meatPrefab, idlePrefab;
        static WaterSource lakeWater;
        /// <summary>
        /// Holds prefab NPCs by name. Npc fills it only when prefab is true, and Pool reads it
        /// back, e.g. npcs["Sheep"]. A later prefab with the same name replaces the earlier entry.
        /// </summary>
        static readonly Dictionary<string, GameObject> npcs = new Dictionary<string, GameObject>();

        public static void Build(string sceneName)
        {
            // The dictionary is static, so it is emptied first; otherwise prefabs from an earlier
            // Build would still be listed.
            npcs.Clear();
            // Only names beginning with "PIG" select the pig, so "WOLF_CITY", "WOLF_FARM" and
            // "Game" all give the wolf.
            bool pig = sceneName.StartsWith("PIG");

            var data = Add<DataController>(Go("DataController"), d =>
            {
                d.currentAnimal = pig ? DataController.animal.PIG : DataController.animal.WOLF;
                // Only a name ending in "CITY" selects the city, so "Game" falls to the farm like
                // "WOLF_FARM" and "PIG_FARM".
                d.currentLocation = sceneName.EndsWith("CITY") ? DataController.location.CITY : DataController.location.FARM;
                // Takes a fresh copy of the same mission table the main menu gives its
                // DataController.
                d.allowedMissions = MainMenuScene.AllowedMissions();
            });
            // All controllers are created before the steps below, because World, Gui, Pool and
            // Players write into them. Each one sits on its own child of the MainController
            // object.
            main = Go("MainController");
            var mainController = Add<MainController>(main);
            gui = Add<GUIController>(Go("GUI", main.transform));
            sounds = Add<SoundController>(Go("Sound", main.transform));
            var localization = Add<LocalizationController>(Go("Localization", main.transform), l => l.csvFiles = new List<TextAsset> { Csv("ENG") });
            var gold = Add<GoldController>(Go("Gold", main.transform));
            var combat = Add<CombatController>(Go("Combat", main.transform));
            pull = Add<PullController>(Go("Pull", main.transform));
            animals = Add<AnimalController>(Go("Animals", main.transform));
            navigation = Add<NavigationController>(Go("Navigation", main.transform));
            missions = Add<MissionController>(Go("Missions", main.transform));
            // The arrow is a separate root object and starts inactive, yet it is still the last
            // entry in MainController's list.
            var arrow = Add<NavigationArrow>(Go("NavigationArrow"));
            arrow.gameObject.SetActive(false);
            // Eleven controllers, in this order.
            mainController.controllers = new List<Controller> { data, gui, sounds, localization, gold, combat, pull, animals, navigation, missions, arrow };

            // The order of the steps matters. World sets lakeWater, which Gui reads, so running
            // Gui first would throw a NullReferenceException. Prefabs sets idlePrefab and
            // meatPrefab, which every Npc call and Pool use. Pool and Players register the prefab
            // NPCs.
            World();
            Sounds();
            Gui();
            Prefabs();
            Players(pig);
            Pool();
            Squads(pig);
            Wildlife();
            Missions(pig);
            Extras();
        }

        /// <summary>
        /// Makes a named object at the given position and sets its layer before passing it to Box
        /// with the size and trigger flag. By default it uses layer 0 and a non-trigger box.
        /// </summary>
        static GameObject Cube(string name, Vector3 position, Vector3 size, Transform parent = null, int layer = 0, bool trigger = false)
        {
            var go = Go(name, parent, position);
            go.layer = layer;
            Box(go, size, trigger);
            return go;
        }

        static void World()
        {
            // A 600 by 600 slab one unit thick, centred at y -0.5, so its top face is at y 0.
            // Objects below sit half their height above that, e.g. y 0.5 for unit boxes.
            Cube("Ground", new Vector3(0, -0.5f, 0), new Vector3(600, 1, 600), null, GroundLayer);
            // A lake east of the first mission's start (0, 0.5, -20): a few steps after a right turn.
            var lake = Cube("Lake", new Vector3(9, 0, -20), new Vector3(8, 1, 8), null, WaterLayer, true);
            // The lake covers x 5 to 13 and z -24 to -16 as a trigger on the water layer. Its Food
            // is water with foodEndless set, restoring Thrust by 40.
            var water = Add<Food>(lake, f =>
            {
                f.currentFoodType = Food.FoodType.Water;
                f.foodEndless = true;
                f.paramsToRestore = new List<RestoreData> { new RestoreData { par = Food.Parameter.Thrust, amount = 40 } };
            });
            // The WaterSource points at the Food on the same object; Gui later hands it the drink
            // button.
            lakeWater = Add<WaterSource>(lake, w => w.source = water);
            // A 30 by 10 by 30 trigger on the biome layer covering x and z from -60 to -30.
            // BiomeSetUp allows only boars and takes this object's BoxCollider, so it is added
            // after Cube.
            var biome = Cube("BiomeForest", new Vector3(-45, 0, -45), new Vector3(30, 10, 30), null, BiomeLayer, true);
            Add<BiomeSetUp>(biome, b => { b.allowedTypes = new List<AnimalController.EntityTypes> { AnimalController.EntityTypes.BOAR }; b.box = biome.GetComponent<BoxCollider>(); b.gizmosColor = Color.green; });

            var camera = Go("Main Camera", null, new Vector3(0, 6, -10));
            camera.tag = "MainCamera";
            Add<Camera>(camera);
            // Both follow offsets equal the camera's own starting position, (0, 6, -10).
            Add<FollowCamera>(camera, f => { f.positionOffsetBefore = new Vector3(0, 6, -10); f.positionOffsetAfter = new Vector3(0, 6, -10); });
            // 32 entries, one per Unity layer, all left at 0.
            Add<CullDistances>(camera, c => c.distances = new float[32]);
            // The spawn point sits above the world origin, half a unit over the ground's top.
            animals.spawnPos = Go("SpawnPoint", null, new Vector3(0, 0.5f, 0)).transform;
        }

        static void Sounds()
        {
            // Three AudioSources, each on its own child of the Sound object.
            sounds.monoSource1 = Add<AudioSource>(Go("Mono1", sounds.transform));
            sounds.monoSource2 = Add<AudioSource>(Go("Mono2", sounds.transform));
            sounds.monoSource3 = Add<AudioSource>(Go("Mono3", sounds.transform));
            sounds.gameSounds = new GameSounds { ambient = Clip("ambient", 30), win = Clip("win", 2), lose = Clip("lose", 2), click = Clip("click", 0.1f) };
            // Builds one SoundGroup per name. The upper-case name must match an
            // AnimalController.EntityTypes member exactly, or Enum.Parse throws ArgumentException.
            // Its lower-case form prefixes every clip name, e.g. "FOOD_MEAT" gives
            // "food_meat_attack" through "food_meat_steps".
            sounds.npcSounds = new[] { "WOLF", "PIG", "SHEEP", "BOAR", "BEAR", "COIN", "FOOD_MEAT" }.Select(n =>
            {
                string s = n.ToLowerInvariant();
                return new SoundGroup
                {
                    type = (AnimalController.EntityTypes)Enum.Parse(typeof(AnimalController.EntityTypes), n),
                    attacking = Clip(s + "_attack"), gotHit = Clip(s + "_hit"), dying = Clip(s + "_die"), drink = Clip(s + "_drink"),
                    eating = Clip(s + "_eat"), jumping = Clip(s + "_jump"), steps = Clip(s + "_steps", 0.4f)
                };
            }).ToList();
        }

        // ---------------------------------------------------------------- GUI

        static T Screen<T>(Transform canvas, string name, bool shown) where T : Animals.Screen
        {
            var panel = UI(name, canvas, shown);
            // Each screen's canvases list holds only its own panel, and every screen points at the
            // static gui, which Build creates before Gui runs.
            return Add<T>(panel, s => { s.canvases = new List<GameObject> { panel }; s.controller = gui; });
        }

        /// <summary>
        /// The screen component sits on its panel, so the screen's transform is the panel to fill.
        /// </summary>
        static Transform Panel(Animals.Screen s) { return s.transform; }

        static GUIIndicator Indicator(Transform parent, string name)
        {
            var go = UI(name, parent);
            // The Animator shares the indicator's object, while Bar is an image on a child.
            return Add<GUIIndicator>(go, i => { i.lowValueIndicator = Add<Animator>(go); i.barIndicator = Image(go.transform, "Bar"); });
        }

        static void RestartAndMenu(Transform panel)
        {
            // Shared by the pause, victory and lose screens.
            Button(panel, "Restart", gui.RestartGame, "Restart");
            Button(panel, "MainMenu", gui.ToMainMenu, "Main menu");
        }

        static void Gui()
        {
            var canvas = UI("Canvas", null).transform;
            // Only ScreenGame starts shown; the other six start hidden.
            var game = Screen<ScreenGame>(canvas, "ScreenGame", true);
            var pause = Screen<ScreenPause>(canvas, "ScreenPause", false);
            var victory = Screen<ScreenVictory>(canvas, "ScreenVictory", false);
            var lose = Screen<ScreenLose>(canvas, "ScreenLose", false);
            var text = Screen<ScreenMissionText>(canvas, "ScreenMissionText", false);
            var stats = Screen<ScreenStats>(canvas, "ScreenStats", false);
            var lookAt = Screen<ScreenLookAt>(canvas, "ScreenLookAt", false);
            // Pause, stats, victory and lose set screenPauseGame; game, mission text and look-at
            // leave it unset.
            pause.screenPauseGame = true;
            stats.screenPauseGame = true;
            victory.screenPauseGame = true;
            lose.screenPauseGame = true;
            // Seven screens. ScreenGame is both the one shown and the active one.
            gui.screens = new List<Animals.Screen> { game, pause, victory, lose, text, stats, lookAt };
            gui.activeScreen = game;

            Transform hud = Panel(game);
            gui.avatarImage = Image(hud, "Avatar");
            gui.hpIndicator = Indicator(hud, "HP");
            gui.hungerIndicator = Indicator(hud, "Hunger");
            gui.thrustIndicator = Indicator(hud, "Thirst");
            gui.missionProgress = Text(hud, "MissionProgress");
            game.goldText = Text(hud, "Gold");
            gui.familyAvatars = new List<Image> { Image(hud, "FamilyAvatar1"), Image(hud, "FamilyAvatar2") };
            gui.eatButton = Button(hud, "Eat", animals.OnEatClick, "Eat");
            gui.drinkButton = Button(hud, "Drink", animals.OnDrinkClick, "Drink");
            // Gives the lake's WaterSource, made in World, the same drink button as the HUD.
            lakeWater.drinkButton = gui.drinkButton;
            gui.addToHeard = Button(hud, "AddToHerd", animals.OnAddToFamilyClick, "Add to herd");
            // The eat, drink and add-to-herd buttons start hidden.
            foreach (var b in new[] { gui.eatButton, gui.drinkButton, gui.addToHeard }) b.gameObject.SetActive(false);
            gui.attackButton = Add<CnControls.SimpleButton>(UI("Attack", hud));
            gui.jumpButton = Add<CnControls.SimpleButton>(UI("Jump", hud));
            gui.attackCD = Add<CDIndicator>(UI("AttackCD", hud), c => c.cdImage = Image(c.transform, "Fill"));
            gui.jumpCD = Add<CDIndicator>(UI("JumpCD", hud), c => c.cdImage = Image(c.transform, "Fill"));
            gui.blood = Image(hud, "Blood");
            gui.blood.color = Color.red;
            // The blood overlay is red and starts hidden.
            gui.blood.gameObject.SetActive(false);
            var radar = UI("Radar", canvas);
            // Enumerable.Range(1, 24) yields 1 to 24, so the radar gets Point1 to Point24, each
            // cast to RectTransform.
            var points = Enumerable.Range(1, 24).Select(i => (RectTransform)Image(radar.transform, "Point" + i).transform).ToList();
            var radarScript = Add<Radar>(radar, r => { r.radius = 30; r.radarPoints = points; });
            Button(hud, "RadarPlus", radarScript.OnClickPlus, "+");
            Button(hud, "RadarMinus", radarScript.OnClickMinus, "-");
            Button(hud, "Pause", pause.ShowThisScreen, "Pause");
            Button(hud, "Stats", stats.ShowThisScreen, "Stats");

            Transform p = Panel(pause);
            pause.missionName = Text(p, "MissionName");
            pause.missionText = Text(p, "MissionText");
            // Resume and the later Close and Ok buttons all go back through game.ShowThisScreen.
            Button(p, "Resume", game.ShowThisScreen, "Resume");
            RestartAndMenu(p);

            Transform v = Panel(victory);
            victory.goldAmount = Text(v, "GoldAmount");
            Button(v, "NextLevel", gui.NextLevel, "Next level");
            RestartAndMenu(v);

            Transform l = Panel(lose);
            RestartAndMenu(l);

            Transform t = Panel(text);
            text.missionName = Text(t, "MissionName");
            text.missionText = Text(t, "MissionText");
            Button(t, "Next", text.SetNextSlide, "Next");
            // Finds the LocalizationController that Build placed under main and gives it only the
            // mission text field of this screen.
            main.GetComponentInChildren<LocalizationController>().missionDiscription = new List<Text> { text.missionText };

            Transform s = Panel(stats);
            stats.upgradeHPCost = Text(s, "UpgradeHPCost");
            stats.upgradeHungerCost = Text(s, "UpgradeHungerCost");
            stats.upgradeWaterCost = Text(s, "UpgradeWaterCost");
            stats.upgradeHPButton = Button(s, "UpgradeHP", animals.OnUpgradeHPClick, "+HP");
            stats.upgradeHungerButton = Button(s, "UpgradeHunger", animals.OnUpgradeHungerClick, "+Hunger");
            stats.upgradeWaterButton = Button(s, "UpgradeWater", animals.OnUpgradeThrustClick, "+Thirst");
            stats.upgradeHPSlider = Slider(s, "UpgradeHPLevel");
            stats.upgradeHungerSlider = Slider(s, "UpgradeHungerLevel");
            stats.upgradeWaterSlider = Slider(s, "UpgradeWaterLevel");
            stats.upgradeGoldInfo = Text(s, "Gold");
            stats.expSliderBar = Slider(s, "Exp");
            stats.expInfo = Text(s, "ExpInfo");
            stats.currentLevel = Text(s, "Level");
            var family = UI("Family", s);
            // Three family slots, Member1 to Member3, each a hidden container with an Icon image
            // and a Name text.
            stats.familyMembers = Enumerable.Range(1, 3).Select(i =>
            {
                var member = UI("Member" + i, family.transform, false);
                return new FamilyMemberGUI { container = member.transform, animalIcon = Image(member.transform, "Icon"), familyName = Text(member.transform, "Name") };
            }).ToList();
            Button(s, "Close", game.ShowThisScreen, "Close");

            Transform a = Panel(lookAt);
            Text(a, "Notice", "Look around!");
            Button(a, "Ok", game.ShowThisScreen, "OK");
        }

        // ---------------------------------------------------------------- prefabs

        static TextIndicator Label(GameObject owner)
        {
            // The label floats 2 units above its owner and starts inactive.
            var go = Go("Label", owner.transform, new Vector3(0, 2, 0));
            var back = Add<SpriteRenderer>(go);
            var label = Add<TextIndicator>(go, t => { t.sr_back = back; t.GUItitle = Text(go.transform, "Title"); t.anim_time = 0.2f; });
            go.SetActive(false);
            return label;
        }

        static HealthIndicator HealthBar(GameObject owner)
        {
            // The bar sits 1.5 units above its owner. The back renderer is on the bar object
            // itself and the fill on a child.
            var go = Go("HealthBar", owner.transform, new Vector3(0, 1.5f, 0));
            var fill = Add<SpriteRenderer>(Go("Fill", go.transform));
            return Add<HealthIndicator>(go, h =>
            {
                h.sr_back = Add<SpriteRenderer>(go);
                h.sr_fill = fill;
                // Index 0 is the Male renderer and index 1 the Female one.
                h.gender = new[] { Add<SpriteRenderer>(Go("Male", go.transform)), Add<SpriteRenderer>(Go("Female", go.transform)) };
                h.anim_time = 0.2f;
            });
        }

        static void Prefabs()
        {
            // The idle-point prefab every NPC references as its idleBehavorPrefub.
            idlePrefab = Prefab("IdlePoint");
            Sphere(idlePrefab, 1, true);
            Add<IdleBehaivor>(idlePrefab);

            // Meat restores Hunger by 30 and HP by 10, with isDesapear set and desapearTime 60;
            // Pool makes it the sheep's drop.
            meatPrefab = Prefab("Meat");
            Box(meatPrefab, new Vector3(0.6f, 0.3f, 0.6f));
            Add<Food>(meatPrefab, f =>
            {
                f.currentFoodType = Food.FoodType.Meat;
                f.paramsToRestore = new List<RestoreData> { new RestoreData { par = Food.Parameter.Hunger, amount = 30 }, new RestoreData { par = Food.Parameter.HP, amount = 10 } };
                f.isDesapear = true;
                f.desapearTime = 60;
            });
        }

        /// <summary>
        /// Shared by NPCs and players, which differ only in the three numbers: NPCs pass 6, 3, 5
        /// and players 3, 6, 8. The jump cooldown of 1, ground mask 256 and ray length of 1 are the
        /// same for all.
        /// </summary>
        static void Movement(Entity e, float rotationSpeed, float force, float jump)
        {
            e.animator = Add<Animator>(e.gameObject);
            e.rotationSpeed = rotationSpeed;
            e.movementForce = force;
            e.jumpSpeed = jump;
            e.jumpCD = 1;
            e.groundLayer = 1 << GroundLayer;
            e.raycastLength = 1;
        }

        /// <summary>An NPC prefab: body, NPC brain, hit points and, when it deals damage, a bite.</summary>
        public static GameObject Npc(string name, AnimalController.EntityTypes type, DmgTaker.Type side, int hp, int dmg, bool prefab = true, Transform parent = null, Vector3 position = default(Vector3))
        {
            // With prefab true, the object comes from Prefab and is listed in npcs. With false, it
            // is placed in the scene at position under parent and not listed.
            var go = prefab ? Prefab(name) : Go(name, parent, position);
            go.tag = "NPC";
            Add<Rigidbody>(go);
            Box(go, Vector3.one);
            var npc = Add<NPC>(go, n =>
            {
                n.type = type;
                Movement(n, 6, 3, 5);
                n.visionDistance = 20;
                n.radius = 8;
                n.minIdleTime = 0.5f;
                n.maxIdleTime = 1.5f;
                n.minTimeBeforeTurn = 0.2f;
                n.maxTimeBeforeTurn = 0.5f;
                // Reads idlePrefab, so Prefabs must have run first or this throws a
                // NullReferenceException.
                n.idleBehavorPrefub = idlePrefab.GetComponent<IdleBehaivor>();
                n.minDistanceToRunAway = 6;
            });
            Add<DmgTaker>(go, t => { t.maxHP = hp; t.type = side; t.canTakeDmg = true; t.hpBar = HealthBar(go); });
            // Every NPC gets a DmgDealer, even one with dmg 0 like the sheep. Its trigger sphere's
            // centre is 0.8 units ahead along local z.
            Add<DmgDealer>(go, d => { d.dmg = dmg; d.attackZone = Sphere(go, 1.5f, true); d.attackZone.center = new Vector3(0, 0, 0.8f); d.autoTargetRange = 2.5f; d.attackCD = 1; });
            Add<ExpSource>(go, e => e.expForKilling = 15);
            Add<PunchTarget>(go);
            if (prefab) npcs[name] = go;
            return go;
        }

        static void Pool()
        {
            // The three pool prefabs: the sheep has 30 HP and no damage, the boar 60 HP and 8, the
            // bear 80 HP and 10. Only the sheep drops meat.
            var sheep = Npc("Sheep", AnimalController.EntityTypes.SHEEP, DmgTaker.Type.neutral, 30, 0);
            Add<DropAfterDeath>(sheep, d => d.dropedEntity = meatPrefab);
            Npc("Boar", AnimalController.EntityTypes.BOAR, DmgTaker.Type.enemy, 60, 8);
            Npc("Bear", AnimalController.EntityTypes.BEAR, DmgTaker.Type.agressor, 80, 10);

            // Masks 256, 16 and 512, matching the layers given to the ground, lake and biome cubes
            // in World.
            pull.groundLayer = 1 << GroundLayer;
            pull.waterLayer = 1 << WaterLayer;
            pull.biomeLayer = 1 << BiomeLayer;
            pull.radiusOfSpawn = 60;
            pull.radiusOfPlayerZone = 12;
            pull.pullUpdateTime = 2;
            // Amounts 4, 2 and 1 for sheep, boar and bear.
            pull.limits = new List<LimitAnimal>
            {
                new LimitAnimal { type = AnimalController.EntityTypes.SHEEP, amount = 4 },
                new LimitAnimal { type = AnimalController.EntityTypes.BOAR, amount = 2 },
                new LimitAnimal { type = AnimalController.EntityTypes.BEAR, amount = 1 },
            };
            // Looks the prefabs up by the names just passed to Npc; a mismatched name would throw
            // KeyNotFoundException.
            pull.animalsSetttings = new List<AnimalType>
            {
                new AnimalType { type = AnimalController.EntityTypes.SHEEP, animal = npcs["Sheep"] },
                new AnimalType { type = AnimalController.EntityTypes.BOAR, animal = npcs["Boar"] },
                new AnimalType { type = AnimalController.EntityTypes.BEAR, animal = npcs["Bear"] },
            };
        }

        // ---------------------------------------------------------------- the player

        static T Stat<T>(GameObject go, string prefs, int max) where T : Parameter
        {
            // Every stat gets interval 2, barDrainerVal 1 and its own Levels list.
            return Add<T>(go, p =>
            {
                p.PrefsKey = prefs;
                p.maxValue = max;
                p.interval = 2;
                p.barDrainerVal = 1;
                p.valuePerLevel = Levels();
            });
        }

        static List<ValueUpInfo> Levels()
        {
            // Returns a new list on each call, so no two components share one list. It has two
            // steps: +20 for 50 gold, then +30 for 100 gold.
            return new List<ValueUpInfo> { new ValueUpInfo { valuePerLevel = 20, goldCost = 50 }, new ValueUpInfo { valuePerLevel = 30, goldCost = 100 } };
        }

        static Player PlayerPrefab(string name, AnimalController.EntityTypes type, bool family)
        {
            var go = Prefab(name);
            go.tag = "Player";
            // A player body has mass 10 and the player moves with rotation 3, force 6 and jump 8.
            Add<Rigidbody>(go, r => r.mass = 10);
            Box(go, Vector3.one);
            var player = Add<Player>(go, p =>
            {
                p.animalType = type;
                Movement(p, 3, 6, 8);
            });
            // The upper-cased prefab name prefixes each saved key. "Wolf" gives WOLF_HP,
            // WOLF_HUNGER, WOLF_THIRST, WOLF_EXP, WOLF_LVL and WOLF_FAMILY; "Pig" gives the PIG_
            // forms.
            string key = name.ToUpperInvariant();
            Add<DmgTaker>(go, t => { t.maxHP = 100; t.type = DmgTaker.Type.ally; t.canTakeDmg = true; t.PrefsKey = key + "_HP"; t.valuePerLevel = Levels(); });
            Add<DmgDealer>(go, d => { d.dmg = 15; d.attackZone = Sphere(go, 2, true); d.attackZone.center = new Vector3(0, 0, 1); d.autoTargetRange = 3; d.attackCD = 0.5f; });
            var hunger = Stat<Hunger>(go, key + "_HUNGER", 100);
            var thirst = Stat<Thirst>(go, key + "_THIRST", 100);
            Add<FoodConsumer>(go, f => { f.foodEatRange = Sphere(go, 1.8f, true); f.intervalTime = 0.2f; f.hunger = hunger; f.thirst = thirst; });
            Add<Experience>(go, e =>
            {
                e.PrefsExp = key + "_EXP";
                e.PrefsLvl = key + "_LVL";
                e.LocalizationKeyLevel = "STATS_LEVEL";
                e.LocalizationKeyExp = "STATS_EXP";
                // Experience thresholds of 30, 60, 100 and 150.
                e.expToReach = new List<int> { 30, 60, 100, 150 };
            });
            Add<PunchTarget>(go);
            // The hat sits 0.8 units up and starts hidden.
            var costume = Go("Hat", go.transform, new Vector3(0, 0.8f, 0));
            costume.SetActive(false);
            // With family, the player leads a family: level 0 allows size 1, level 1 size 2 and
            // level 2 size 3, inside a 4-unit trigger zone. Without it, the player gets a
            // SquadLeader.
            if (family)
            {
                Add<FamilyLeader>(go, f =>
                {
                    f.player = player;
                    f.names = new List<string> { "Grey", "Luna", "Shadow" };
                    f.zoneToInteract = Sphere(Go("FamilyZone", go.transform), 4, true);
                    f.familySizeLimits = new List<LimitFamilySize> { new LimitFamilySize { level = 0, FamilySize = 1 }, new LimitFamilySize { level = 1, FamilySize = 2 }, new LimitFamilySize { level = 2, FamilySize = 3 } };
                    f.PrefsName = key + "_FAMILY";
                });
            }
            else Add<SquadLeader>(go, l => l.player = player);
            return player;
        }

        static void Players(bool pig)
        {
            // Both player prefabs are built in every scene, the wolf with a family and the pig
            // with a squad; currentType picks which one is used.
            var wolf = PlayerPrefab("Wolf", AnimalController.EntityTypes.WOLF, true);
            // AdultWolf is a prefab NPC, listed in npcs, and becomes the wolf leader's
            // AdultFamilyMemberPrefab.
            var adult = Npc("AdultWolf", AnimalController.EntityTypes.WOLF, DmgTaker.Type.ally, 60, 10);
            var member = Add<FamilyMember>(adult, m => m.textIndicator = Label(adult));
            wolf.GetComponent<FamilyLeader>().AdultFamilyMemberPrefab = adult.GetComponent<NPC>();
            var piglet = PlayerPrefab("Pig", AnimalController.EntityTypes.PIG, false);
            animals.animals = new List<PlayerAnimalType>
            {
                new PlayerAnimalType { Etype = AnimalController.EntityTypes.WOLF, animalPrefub = wolf, image = Sprite("wolf_avatar") },
                new PlayerAnimalType { Etype = AnimalController.EntityTypes.PIG, animalPrefub = piglet, image = Sprite("pig_avatar") },
            };
            animals.currentType = pig ? AnimalController.EntityTypes.PIG : AnimalController.EntityTypes.WOLF;

            // Two cubs at x -6 and x -10 (i = 0 and 1). They are scene objects and are built in
            // pig scenes too.
            for (int i = 0; i < 2; i++)
            {
                // Wandering west of the first mission's start, a few steps apart.
                var cub = Npc("WolfCub" + (i + 1), AnimalController.EntityTypes.WOLF, DmgTaker.Type.ally, 40, 5, false, null, new Vector3(-6 - 4 * i, 0.5f, -20));
                Add<PossibleFamilyMember>(cub, f => f.textIndicator = Label(cub));
            }
        }

        static void Squads(bool pig)
        {
            // Squads exist only in pig scenes.
            if (!pig) return;
            // Buddy is a scene object near the spawn point, while Helper below is a prefab, listed
            // in npcs.
            var member = Npc("SquadPig", AnimalController.EntityTypes.PIG, DmgTaker.Type.ally, 50, 8, false, null, new Vector3(4, 0.5f, -4));
            Add<SquadMember>(member, m => { m.textIndicator = Label(member); m.label = "Buddy"; });
            var squadMemberPrefab = Npc("SquadPigPrefab", AnimalController.EntityTypes.PIG, DmgTaker.Type.ally, 50, 8);
            Add<SquadMember>(squadMemberPrefab, m => { m.textIndicator = Label(squadMemberPrefab); m.label = "Helper"; });
        }
    
        // ---------------------------------------------------------------- food and patrols

        static void Wildlife()
        {
            // A snack just behind the first mission's start.
            var snack = Go("Snack", null, new Vector3(0, 0.15f, -24));
            // The snack is 0.3 high and placed at y 0.15, so it rests on the ground's top. Unlike
            // meatPrefab, it does not set isDesapear.
            Box(snack, new Vector3(0.6f, 0.3f, 0.6f));
            Add<Food>(snack, f =>
            {
                f.currentFoodType = Food.FoodType.Meat;
                f.paramsToRestore = new List<RestoreData> { new RestoreData { par = Food.Parameter.Hunger, amount = 30 }, new RestoreData { par = Food.Parameter.HP, amount = 10 } };
            });

            // The boar walks the corners of a 6 by 6 square, x 20 to 26 and z -44 to -38, as
            // patruleCircle. The sheep walks three points along x -20 as patrulePingPong.
            Patrol("PatrolBoar", AnimalController.EntityTypes.BOAR, DmgTaker.Type.enemy, NPC.behaviorType.patruleCircle,
                new Vector3(20, 0.5f, -44), new Vector3(26, 0.5f, -44), new Vector3(26, 0.5f, -38), new Vector3(20, 0.5f, -38));
            Patrol("PatrolSheep", AnimalController.EntityTypes.SHEEP, DmgTaker.Type.neutral, NPC.behaviorType.patrulePingPong,
                new Vector3(-20, 0.5f, -44), new Vector3(-20, 0.5f, -40), new Vector3(-20, 0.5f, -36));
        }

        /// <summary>An NPC walking its WayPointPatrule points (trigger spheres) in a circle or back and forth.</summary>
        static void Patrol(string name, AnimalController.EntityTypes type, DmgTaker.Type side, NPC.behaviorType behaviour, params Vector3[] points)
        {
            // Each point becomes Point1, Point2 and so on under one route object, with a trigger
            // sphere and a WayPointPatrule. The NPC starts on the first point with 40 HP and 5
            // damage whatever its type. With no points, points[0] throws IndexOutOfRangeException.
            var route = Go(name + "Route");
            var waypoints = points.Select((p, i) =>
            {
                var point = Go("Point" + (i + 1), route.transform, p);
                Sphere(point, 1, true);
                return Add<WayPointPatrule>(point);
            }).ToList();
            var npc = Npc(name, type, side, 40, 5, false, null, points[0]).GetComponent<NPC>();
            npc.currentBehaivorType = behaviour;
            npc.waypoints = waypoints;
        }
    }
}
