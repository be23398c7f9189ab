/*
 * Drives the wolf's city level through scripted commands and checks pause, sound sources, radar,
 * pooled debris, the lose trigger, costumes, breakable props, effects, indicators and editor menu
 * commands. Each test issues host commands (load, wait, click, axis, move, send, menu) through Do,
 * then reads objects found by hierarchy path with Obj, Get and Pos, and lines the stubs printed
 * with Printed or Count. Most tests begin with StartGame. Some seed PlayerPrefs before it so the
 * level loads with those saved values.
 */
using System;
using System.IO;
using Path = Animals.Path;
using System.Linq;
using Animals;
using UnityEngine;
using UnityEngine.UI;
using VALRABEX.Plugins.Rewards;
using Xunit;

namespace Tests
{
    /// <summary>Jobs 39 to 47: pause, sounds, radar, destroyable props, lose zone, costume, breakable object, effects and editor tools.</summary>
    public class ExtrasTests : Play
    {
        /// <summary>
        /// Name of the spawned player object, used both as a hierarchy path and inside move
        /// commands.
        /// </summary>
        const string Wolf = "Wolf(Clone)";

        /// <summary>WOLF_CITY straight from `load`, past the mission's slides: the player stands at (0, 0.5, -20) facing +z.</summary>
        static void StartGame()
        {
            // The second of waiting lets the level come up before the three Next clicks go past
            // the slides, so each test starts in play.
            Do("load WOLF_CITY", "wait 1", "click Next", "click Next", "click Next");
            Forget();
        }

        static Vector3 Pos(string path) { return Obj(path).transform.position; }

        static AudioSource Steps()
        {
            // The footstep source is taken as the last looping AudioSource on the camera; Last
            // throws if none loops, so it is only called after walking has started.
            return Obj("Main Camera").GetComponents<AudioSource>().Last(a => a.loop);
        }

        /// <summary>
        /// Counts every printed line that contains the text, so each play of a sound adds one, e.g.
        /// the two drink calls below give 2.
        /// </summary>
        static int Count(string text) { return Host.Printed.Count(l => l.Contains(text)); }

        // ---------------------------------------------------------------- 39 pause

        [Fact]
        public void Pause_StopsTimeAndLoopedSoundsAndShowsTheMission()
        {
            StartGame();
            // The Vertical axis is held at 1 and stays there until set again, so the wolf walks
            // and the looped steps sound exists before pausing.
            Do("axis Vertical 1", "wait 0.3");
            Assert.True(Printed("sound: wolf_steps (looped)"));
            Do("click Pause");
            // Captured just after pausing; with timeScale at 0 the next second of waiting must
            // leave it unchanged.
            Vector3 paused = Pos(Wolf);
            Do("wait 1");
            Assert.Equal(0, Time.timeScale);
            Assert.Equal(paused, Pos(Wolf));
            Assert.False(Steps().isPlaying);
            var mission = Get<MissionController>("MainController/Missions").currentMission;
            Assert.Equal(mission.missionName, Get<Text>("Canvas/ScreenPause/MissionName").text);
            // The pause text is expected to be every description line followed by one space, all
            // joined, e.g. lines "Eat" and "Drink" give "Eat Drink ".
            Assert.Equal(string.Join("", mission.discription.Select(s => s + " ")), Get<Text>("Canvas/ScreenPause/MissionText").text);

            // Vertical is still held at 1, so after Resume the wolf walks again and its position
            // leaves the paused one.
            Do("click Resume", "wait 0.2");
            Assert.Equal(1, Time.timeScale);
            Assert.True(Steps().isPlaying);
            Assert.True(Obj("Canvas/ScreenGame").activeSelf && !Obj("Canvas/ScreenPause").activeSelf);
            Assert.NotEqual(paused, Pos(Wolf));
        }

        [Fact]
        public void Pause_RestartReloadsThePlaceAndMainMenuLeavesIt_BothRunningTimeAgain()
        {
            StartGame();
            // Restart is pressed while paused; the reload must report analytics and still bring
            // timeScale back to 1.
            Do("click Pause", "click Canvas/ScreenPause/Restart", "wait 0.1");
            Assert.True(Printed("analytics: RestartMission"));
            Assert.True(Printed("scene: WOLF_CITY"));
            Assert.Equal(1, Time.timeScale);
            // The reload shows the slides again, so the three Next clicks are repeated before
            // pausing a second time and leaving for mainMenu.
            Do("wait 1", "click Next", "click Next", "click Next", "click Pause", "click Canvas/ScreenPause/MainMenu", "wait 0.1");
            Assert.True(Printed("scene: mainMenu"));
            Assert.Equal(1, Time.timeScale);
        }

        // ---------------------------------------------------------------- 40 sounds

        [Fact]
        public void Sounds_AnimalAndGuiSoundsOnFreeSources_WalkingLoopsUntilTheStop()
        {
            StartGame();
            // At (-1, 0.5, -18.5) the wolf stands within reach of a sheep, so a 0.1 s Attack must
            // print both the attack and the hit sound.
            Do("move " + Wolf + " -1 0.5 -18.5", "wait 0.1", "axis Attack 1", "wait 0.1", "axis Attack 0");
            Assert.True(Printed("sound: wolf_attack"));
            Assert.True(Printed("sound: sheep_hit"));
            Do("axis Vertical 1", "wait 0.5");
            // Half a second of walking must print the looped steps line once, not once per frame.
            Assert.Equal(1, Count("sound: wolf_steps (looped)"));
            Assert.True(Steps().isPlaying && Steps().clip.name == "wolf_steps");
            Do("axis Vertical 0", "wait 0.1");
            Assert.False(Steps().isPlaying);
            // Walking again takes the same looped source.
            Do("axis Vertical 1", "wait 0.3", "axis Vertical 0", "wait 0.1", "axis Vertical 1", "wait 0.3", "axis Vertical 0", "wait 0.1");
            Assert.Single(Obj("Main Camera").GetComponents<AudioSource>(), a => a.loop);
            // A drink sound, one-shot or looped.
            var sounds = Get<SoundController>("MainController/Sound");
            // The last argument chooses looped or one-shot playback; both are expected to print
            // wolf_drink, giving a count of 2.
            sounds.PlayMonoSoundForNPC(AnimalController.EntityTypes.WOLF, SoundController.npsSoundType.drink, false);
            sounds.PlayMonoSoundForNPC(AnimalController.EntityTypes.WOLF, SoundController.npsSoundType.drink, true);
            Assert.Equal(2, Count("sound: wolf_drink"));
        }

        [Fact]
        public void Sounds_AGuiSoundIsDroppedWhileAllThreeSourcesPlay()
        {
            PlayerPrefs.SetInt("Gold", 1000);
            StartGame();
            // Each tap of Pause and Resume clicks; the clip is 0.1 s of real time, which runs on while paused.
            Do("click Pause", "click Resume", "click Pause", "click Resume");
            // Four clicks but three sounds: the fourth arrives while three 0.1 s clips still fill
            // all three sources, so it is dropped.
            Assert.Equal(3, Count("sound: click"));
            Do("wait 0.2", "click Pause");
            // After 0.2 s the sources are free again, so this click is heard, making 4.
            Assert.Equal(4, Count("sound: click"));
            Do("click Resume", "wait 0.2", "click Stats", "wait 0.2", "click UpgradeHP", "wait 0.2", "click UpgradeHunger", "wait 0.2", "click UpgradeWater", "wait 0.2", "click UpgradeHP");
            // Six more clicks, each after a 0.2 s wait so a source is always free: 4 + 6 = 10. The
            // seeded gold is in place before load for the upgrade buttons.
            Assert.Equal(10, Count("sound: click"));
        }

        // ---------------------------------------------------------------- 41 radar

        static Image[] Points()
        {
            // The radar has 24 fixed point images; only the active ones count as marks.
            return Enumerable.Range(1, 24).Select(i => Get<Image>("Canvas/Radar/Point" + i)).Where(i => i.gameObject.activeSelf).ToArray();
        }

        [Fact]
        public void Radar_MarksNpcsAndItemsByKind_AndZooms()
        {
            Do("load WOLF_CITY", "wait 0.6", "click Next", "click Next", "click Next", "wait 0.2");
            var points = Points();
            // Cyan marks a possible family member.
            Assert.Contains(points, p => p.color.Equals(Color.cyan));   // a possible family member
            Vector3 offset = Pos("SpinningCoin") - Pos(Wolf);
            // At default zoom a world offset is scaled by 2, so a coin 3 units ahead on z would
            // show at local (0, 6).
            Assert.True(CoinMarked(offset * 2));
            // Two Plus clicks take the scale from 2 to 2.4, so each step is 0.2; one Minus then
            // gives 2.2.
            Do("click RadarPlus", "click RadarPlus", "wait 0.06");
            Assert.True(CoinMarked(offset * 2.4f));
            Do("click RadarMinus", "wait 0.06");
            Assert.True(CoinMarked(offset * 2.2f));
        }

        [Fact]
        public void Radar_ThingsBeyondItsRadiusAreNotMarked_AndItTurnsWithThePlayer()
        {
            Do("load WOLF_CITY", "wait 0.1", "move " + Wolf + " 100 0.5 100", "wait 0.1");
            // From (100, 0.5, 100) the coin is outside the radar's radius, so no yellow point may
            // show.
            Assert.DoesNotContain(Points(), p => p.color.Equals(Color.yellow));
            Do("move " + Wolf + " 0 0.5 0", "axis Horizontal 1", "wait 0.1", "axis Horizontal 0", "wait 0.06");
            // Points are compared in the radar's local space, so the plain world offset times 2
            // must still match after the turn; the radar's own z rotation does the turning.
            Assert.True(CoinMarked((Pos("SpinningCoin") - Pos(Wolf)) * 2));
            // The radar's z angle must equal the wolf's y angle to one decimal place, and the turn
            // must have made it nonzero.
            Assert.Equal(Obj(Wolf).transform.localEulerAngles.y, Obj("Canvas/Radar").transform.localEulerAngles.z, 1);
            Assert.NotEqual(0, Obj("Canvas/Radar").transform.localEulerAngles.z);
        }

        /// <summary>A yellow item point at the coin's offset, scaled, seen from above (x, z).</summary>
        static bool CoinMarked(Vector3 scaled)
        {
            // The world z offset maps to the point's local y, as the radar lies flat in the
            // screen; a point within 0.2 units counts.
            return Points().Any(p => p.color.Equals(Color.yellow) && Vector3.Distance(p.transform.localPosition, new Vector3(scaled.x, scaled.z, 0)) < 0.2f);
        }

        // ---------------------------------------------------------------- 42 destroyable buildings

        [Fact]
        public void DestroyableBuild_BurstsIntoDebrisThatReturnsToThePool()
        {
            StartGame();
            // Attack held for 0.8 s at (6, 0.5, -22) must destroy StreetBench and leave two active
            // debris cubes under the pool.
            Do("move " + Wolf + " 6 0.5 -22", "wait 0.1", "axis Attack 1", "wait 0.8", "axis Attack 0");
            Assert.Null(Host.Find("StreetBench"));
            var pool = Get<CubeManager>("Debris");
            Assert.Equal(2, pool.liveCube.Count);
            Assert.All(pool.liveCube, c => Assert.True(c.activeSelf && c.transform.parent == pool.transform));
            // The debris lifetime ends within this 1.1 s, so both cubes move from liveCube to
            // UnActiveCube and are deactivated.
            Do("wait 1.1");
            Assert.Empty(pool.liveCube);
            Assert.Equal(2, pool.UnActiveCube.Count);
            Assert.All(pool.UnActiveCube, c => Assert.False(c.activeSelf));
        }

        [Fact]
        public void CubeManager_ReusesPooledCubesBeforeMakingNewOnes()
        {
            StartGame();
            // Dest is sent straight to the bench, skipping the attack; the wait returns its two
            // cubes to the pool before the kiosk bursts.
            Do("send StreetBench Dest", "wait 1.1");
            var pool = Get<CubeManager>("Debris");
            var pooled = pool.UnActiveCube.ToList();
            // The kiosk needs 4 cubes: the 2 pooled ones are reused and 2 are made, so the pool
            // holds 4 children and none unused.
            Do("send Kiosk Dest");
            Assert.Equal(4, pool.liveCube.Count);
            Assert.Empty(pool.UnActiveCube);
            Assert.Equal(4, pool.transform.childCount);
            Assert.All(pooled, c => Assert.Contains(c, pool.liveCube));
            // 2 x 2 x 1 grid, 2.4 apart, from the kiosk's position plus offset plus 1.
            var ys = pool.liveCube.Select(c => c.transform.position.y).ToList();
            Assert.True(ys.Max() - ys.Min() > 2);
        }

        // ---------------------------------------------------------------- 43 lose zone

        [Fact]
        public void LoseTrigger_ThePlayerEnteringLoses_AnNpcDoesNot()
        {
            StartGame();
            // The car is moved into the zone at (-30, 0.5, -5) and must not trigger a loss; the
            // wolf entering the same spot must.
            Do("move Car -30 0.5 -5", "wait 0.2");
            Assert.False(Obj("Canvas/ScreenLose").activeSelf);
            Do("move " + Wolf + " -30 0.5 -5", "wait 0.1");
            Assert.True(Obj("Canvas/ScreenLose").activeSelf);
            Assert.True(Printed("analytics: LoseEnterToLoseTrigger {animal=WOLF, location=CITY, mode=MISSION, mission=0}"));
        }

        // ---------------------------------------------------------------- 44 costume

        [Fact]
        public void Costume_ThePlayerPicksItUpAndWearsTheChildOfThatName()
        {
            StartGame();
            // The car at the costume's spot must leave the hat in place; it is moved away before
            // the wolf arrives at (4, 0.5, -24), so only the wolf overlaps.
            Do("move Car 4 0.5 -24", "wait 0.1");
            Assert.True(Obj("Costumes/Hat").activeSelf);
            Do("move Car 20 0.5 0", "move " + Wolf + " 4 0.5 -24", "wait 0.1");
            Assert.False(Obj("Costumes/Hat").activeSelf);
            Assert.True(Obj(Wolf + "/Hat").activeSelf);
            Assert.True(Printed("log: Hat"));
        }

        // ---------------------------------------------------------------- 45 breakable object

        [Fact]
        public void DestroybleObject_HidesAfterItsHitsAndComesBack()
        {
            StartGame();
            var grave = Get<MeshRenderer>("Grave");
            // Two hits leave the grave shown; the third hides both renderer and collider, so it
            // takes three hits.
            Do("send Grave HitObject", "send Grave HitObject");
            Assert.True(grave.enabled);
            Do("send Grave HitObject");
            Assert.False(grave.enabled);
            Assert.False(Get<Collider>("Grave").enabled);
            // Still hidden at 1.8 s and back at 2.1 s, so the comeback falls between these two
            // waits.
            Do("wait 1.8");
            Assert.False(grave.enabled);
            Do("wait 0.3");
            Assert.True(grave.enabled && Get<Collider>("Grave").enabled);
        }

        [Fact]
        public void DestroybleObject_HitsWhileHiddenDoNotRestartTheTimer_AndTheCountResets()
        {
            StartGame();
            var grave = Get<TaltaTro.DestroybleObject>("Grave");
            // Three hits hide it; 1 s later three more land while hidden; 2.1 s after the first
            // hiding it must be shown, so the hidden hits neither restarted the timer nor hid it
            // again.
            Do("send Grave HitObject", "send Grave HitObject", "send Grave HitObject", "wait 1", "send Grave HitObject", "send Grave HitObject", "send Grave HitObject", "wait 1.1");
            Assert.True(Get<MeshRenderer>("Grave").enabled);
            // Once back, two hits leave it shown and the third hides it: the count starts again
            // from zero.
            Do("send Grave HitObject", "send Grave HitObject");
            Assert.True(Get<MeshRenderer>("Grave").enabled);
            Do("send Grave HitObject");
            Assert.False(Get<MeshRenderer>("Grave").enabled);
            // isContainType matches only the object's own type; ANY is not treated as matching
            // everything.
            Assert.True(grave.isContainType(TaltaTro.DestroybleObject.ObjectType.GRAVE));
            Assert.False(grave.isContainType(TaltaTro.DestroybleObject.ObjectType.ANY));
        }

        // ---------------------------------------------------------------- 46 effects and indicators

        [Fact]
        public void Effects_ExplosionsEndWithTheirParticles_TheLightFlickers()
        {
            // The level is loaded without passing the slides; after 1.6 s Explosion must be gone
            // while SmokePuff still runs.
            Do("load WOLF_CITY", "wait 1.6");
            Assert.Null(Host.Find("Effects/Explosion"));
            // SmokePuff's own particles last 1.5 s, its embers 2 s: it only deactivates after both.
            Assert.True(Obj("Effects/SmokePuff").activeSelf);
            var light = Get<Light>("FlickerLight");
            // Twenty samples 0.02 s apart span 0.4 s, and the light must be seen both on and off
            // among them.
            var states = Enumerable.Range(0, 20).Select(i => { Do("wait 0.02"); return light.enabled; }).ToList();
            Assert.Contains(true, states);
            Assert.Contains(false, states);
            // 1.6 + 0.4 + 0.6 = 2.6 s, past the 2 s the embers last, so SmokePuff is now off.
            Do("wait 0.6");
            Assert.False(Obj("Effects/SmokePuff").activeSelf);
        }

        [Fact]
        public void Effects_ATapOnTheDemoWallSpawnsItsParticleWhereTheRayHits()
        {
            StartGame();
            // The tap's ray is expected to hit the wall at (-10, 3, 24.75), and the spawned effect
            // faces -z.
            Do("click DemoWall");
            var fx = Host.SceneObjects().Single(g => g.GetComponent<WFX_Demo_DeleteAfterDelay>() != null);
            Assert.Equal(new Vector3(-10, 3, 24.75f), fx.transform.position, new Tolerance(0.1f));
            Assert.Equal(new Vector3(0, 0, -1), fx.transform.rotation * Vector3.forward, new Tolerance(0.01f));
            // The Sparks child must carry a nonzero local y angle to one decimal place.
            Assert.NotEqual(0, fx.transform.Find("Sparks").localEulerAngles.y, 1);
            Do("wait 1.1");
            Assert.True(fx == null);
        }

        [Fact]
        public void Effects_CoinCrowdsHoppersCarAnimatorAndCullDistancesRun()
        {
            StartGame();
            var dancer = Pos("RoundDance/Dancer1");
            var center = Pos("RoundDance/Center");
            Quaternion coin = Obj("SpinningCoin").transform.rotation;
            Quaternion wheel = Obj("Car/WheelFL").transform.localRotation;
            float frog = Pos("Frog").y, bouncer = Pos("Bouncer").y;
            // Five seconds let each looping prop move: coin and wheel turn, the dancer circles the
            // center at the same distance to two decimals, hoppers and the frog and bouncer rise.
            Do("wait 5");
            Assert.NotEqual(coin, Obj("SpinningCoin").transform.rotation);
            Assert.NotEqual(wheel, Obj("Car/WheelFL").transform.localRotation);
            Assert.NotEqual(dancer, Pos("RoundDance/Dancer1"));
            Assert.Equal(Vector3.Distance(dancer, center), Vector3.Distance(Pos("RoundDance/Dancer1"), center), 2);
            Assert.True(Enumerable.Range(1, 3).All(i => Obj("JumpCrowd/Hopper" + i).activeSelf));
            // A hopper counts as jumping if its vertical velocity is nonzero or it is above 1.
            Assert.Contains(Enumerable.Range(1, 3), i => Get<Rigidbody>("JumpCrowd/Hopper" + i).velocity.y != 0 || Pos("JumpCrowd/Hopper" + i).y > 1);
            Assert.True(Pos("Frog").y > frog && Pos("Bouncer").y > bouncer);
            // Within the five seconds AnimTester's switch integer must have reached 3.
            Assert.Equal(3, Get<Animator>("AnimTester").GetInteger("switch"));
            // Assert.Same checks the very same array instance, not equal contents.
            Assert.Same(Get<CullDistances>("Main Camera").distances, Get<Camera>("Main Camera").layerCullDistances);
            Do("click Car");
            // No printed line may contain the word error.
            Assert.True(Printed("tap: Car") && !Printed("error"));
        }

        [Fact]
        public void Indicators_HealthBarCooldownLabelAndHudBars()
        {
            StartGame();
            // An unknown NPC's label reads ???, and the sheep's health bar stays hidden until it
            // is hurt.
            Assert.Equal("???", Get<Text>("WolfCub1/Label/Title").text);
            Assert.False(Obj("HuntSheep1/HealthBar").activeSelf);
            // A 0.04 s attack halves the sheep's health: value 0.5, and the fill's x scale follows
            // at 0.5.
            Do("move " + Wolf + " -1 0.5 -18.5", "wait 0.1", "axis Attack 1", "wait 0.04", "axis Attack 0");
            Assert.True(Obj("HuntSheep1/HealthBar").activeSelf);
            Assert.Equal(0.5f, Get<HealthIndicator>("HuntSheep1/HealthBar").value, 2);
            Assert.Equal(0.5f, Obj("HuntSheep1/HealthBar/Fill").transform.localScale.x, 2);
            float cd = Get<Image>("Canvas/ScreenGame/AttackCD/Fill").fillAmount;
            // Just after the attack the cooldown fill is above 0.8, and 0.6 s later it is 0, so
            // the cooldown ends within that time.
            Assert.True(cd > 0.8f);
            Do("wait 0.6");
            Assert.Equal(0, Get<Image>("Canvas/ScreenGame/AttackCD/Fill").fillAmount);
            Do("wait 3");
            // Three seconds drain hunger below full without setting the LOW animator flag.
            Assert.True(Get<Image>("Canvas/ScreenGame/Hunger/Bar").fillAmount < 1);
            Assert.False(Get<Animator>("Canvas/ScreenGame/Hunger").GetBool("LOW"));
        }

        // ---------------------------------------------------------------- 47 editor tools

        [Fact]
        public void Editor_SortChildesInParent_AndPathClearData()
        {
            StartGame();
            // The sort is run twice: the second run tries to put SortedObjects under its own
            // child, which Transform.SetParent refuses with the logged error, and the first run's
            // groups stay.
            Do("menu Props Sort objects by name put in groups", "menu Props Sort objects by name put in groups");
            Assert.True(Printed("error: Cannot put SortedObjects under its own child"));
            Assert.Equal(2, Obj("Props/SortedObjects/Tree").transform.childCount);
            Assert.Equal(2, Obj("Props/SortedObjects/Rock").transform.childCount);
            Assert.NotNull(Host.Find("Props/SortedObjects/Lamp/Lamp"));

            // Trash removal strips every MultiMission and names the children by 1-based index in
            // brackets, so child 1 becomes [2].
            Do("menu Checkpoints Rename and Remove trash from checkpoints");
            Assert.Empty(Obj("Checkpoints").GetComponentsInChildren<MultiMission>());
            Assert.Equal("[2]", Obj("Checkpoints").transform.GetChild(1).name);
            Do("menu EditorRoute Sort and add checkpoints in childes");
            var path = Get<Path>("EditorRoute");
            Assert.Equal(new[] { 1, 2, 3 }, path.waypoints.Select(w => w.id));
            Assert.Equal(new[] { "[1]", "[2]", "[3]" }, path.waypoints.Select(w => w.name));
            Assert.True(path.waypoints.All(w => w.collider.isTrigger && w.collider.radius == 20));
            Do("menu EditorRoute Reverse childes");
            // After Reverse the first child must read [1] and hold id 1 (3 = 1 + 2).
            Assert.Equal("[1]", Obj("EditorRoute").transform.GetChild(0).name);
            Assert.Equal(3, Obj("EditorRoute").transform.GetChild(0).GetComponent<WayPoint>().id + 2);
            // ClearData must leave both the waypoint list and the route's children empty at once,
            // with no wait.
            Do("menu EditorRoute ClearData");
            Assert.Empty(path.waypoints);
            Assert.Equal(0, Obj("EditorRoute").transform.childCount);
        }

        [Fact]
        public void Editor_SetDestroyableObjects_TypesTheIsDynamicPropsByMesh()
        {
            StartGame();
            // The four steps run in order: find the props, set the first and second kinds, then
            // add damage takers; 4 props are found.
            Do("menu DestroyableSetup FindObjects", "menu DestroyableSetup SetEnum", "menu DestroyableSetup SetSecondEnum", "menu DestroyableSetup SetDamageTaker");
            Assert.Equal(4, Get<SetDestroyableObjects>("DestroyableSetup").Destroyable.Length);
            // Each prop gets Object first and, where its mesh shows one, a second kind; the
            // boulder gets none.
            Assert.Equal(new[] { Decoration.TypeOfDecoration.Object, Decoration.TypeOfDecoration.Tree }, Get<Decoration>("Pine").decorationsArray);
            Assert.Equal(new[] { Decoration.TypeOfDecoration.Object, Decoration.TypeOfDecoration.Hydrant }, Get<Decoration>("Hydrant").decorationsArray);
            Assert.Equal(new[] { Decoration.TypeOfDecoration.Object }, Get<Decoration>("Boulder").decorationsArray);
            var taker = Get<DmgTaker>("Bin");
            Assert.True(taker.maxHP == 1 && taker.canTakeDmg && taker.type == DmgTaker.Type.neutral);
            // RemoveDecoration deletes the component, so Get on Bin returns null.
            Do("menu DestroyableSetup RemoveDecoration");
            Assert.Null(Get<Decoration>("Bin"));
        }

        [Fact]
        public void Editor_FixHierarchyScreenshoterAndNavigationMenu()
        {
            StartGame();
            Do("menu MissionDrafts Fix");
            Assert.Equal(new[] { "Mission[1]", "Mission[2]", "Mission[3]" }, Enumerable.Range(0, 3).Select(i => Obj("MissionDrafts").transform.GetChild(i).name));

            string root = Host.DataRoot;
            // DataRoot points at a temp folder so the screenshot lands there, the stub joining the
            // root with the file name; finally restores the root and removes the folder even when
            // an assert fails.
            string temp = Directory.CreateTempSubdirectory("shots").FullName;
            try
            {
                Host.DataRoot = temp;
                Do("menu Screenshoter Screenshot");
                Assert.True(Directory.Exists(System.IO.Path.Combine(temp, "Assets", "Screenshots")));
                Assert.True(File.Exists(System.IO.Path.Combine(temp, "Assets", "Screenshots", "City.png")));
            }
            finally
            {
                Host.DataRoot = root;
                Directory.Delete(temp, true);
            }

            var nav = Get<NavigationController>("MainController/Navigation");
            Do("menu MainController/Navigation Find Path");
            // Find Path must choose the short route through K0, K1 and K2, number the long route's
            // waypoints from 0 and turn only them on, leaving K3 off.
            Assert.Equal(new[] { "K0", "K1", "K2" }, nav.shortPath.Select(w => w.name));
            Assert.Equal(Enumerable.Range(0, nav.longPath.Count), nav.longPath.Select(w => w.id));
            Assert.True(nav.longPath.All(w => w.gameObject.activeSelf));
            Assert.False(Obj("PathsMap/K3").activeSelf);
            Do("menu MainController/Navigation ActivateAll");
            Assert.True(Obj("PathsMap/K0-K3/[1]").activeSelf);
            Assert.True(nav.paths.paths.All(p => p.waypoints.All(w => w.gameObject.activeSelf)));
            Assert.True(Obj("PathsMap/K0").activeSelf && !Obj("PathsMap/K4").activeSelf);
            // The weight is set by hand to 5, so the reset can be seen bringing it back to 0.
            nav.paths.keyPoints[1].weight = 5;
            Do("menu MainController/Navigation Reset weight");
            Assert.Equal(0, nav.paths.keyPoints[1].weight);
            // Reversing path 1 by hand makes it the only path the direction reset acts on: it logs
            // K1-K2 and not K0-K1, and its order returns to [1], [2].
            nav.paths.paths[1].waypoints.Reverse();
            Do("menu MainController/Navigation Reset all ceckPoints direction");
            Assert.True(Printed("log: K1-K2") && !Printed("log: K0-K1"));
            Assert.Equal(new[] { "[1]", "[2]" }, nav.paths.paths[1].waypoints.Select(w => w.name));
        }

        [Fact]
        public void Editor_ClearAndResetItems()
        {
            PlayerPrefs.SetInt("WOLF_HP", 1);
            PlayerPrefs.SetInt("WOLF_LVL", 1);
            PlayerPrefs.SetInt("WOLF_EXP", 20);
            PlayerPrefs.SetInt("WOLF_FAMILY", 2);
            StartGame();
            var hp = Get<DmgTaker>(Wolf);
            // With the seeded saved values the wolf loads with 120 max HP; Clear stat must bring
            // it back to level 0 with 100.
            Assert.Equal(120, hp.maxHP);
            Do("menu " + Wolf + " Clear stat");
            Assert.True(hp.currentLVL == 0 && hp.maxHP == 100 && hp.currentHP == 100);
            Assert.Equal(0, PlayerPrefs.GetInt("WOLF_HP"));
            Do("menu " + Wolf + " Reset stats");
            var exp = Get<Experience>(Wolf);
            Assert.True(exp.currentLvl == 0 && exp.currentExp == 0 && exp.ExpToReachLevel == 30);
            Do("menu " + Wolf + " ClearData");
            Assert.Equal(0, PlayerPrefs.GetInt("WOLF_FAMILY"));

            var npc = Get<NPC>("WolfCub1");
            Do("menu WolfCub1 FindNextPoint");
            Assert.NotNull(npc.currentBehaivor);
            // The behaviour's object is kept so Debug clear can be checked for destroying it as
            // well as dropping the reference.
            var idle = npc.currentBehaivor.gameObject;
            Do("menu WolfCub1 Debug clear");
            Assert.Null(npc.currentBehaivor);
            Assert.True(idle == null);

            // The camera is moved to the origin first, so UpdatePos can be seen putting it back at
            // the wolf plus (0, 6, -10).
            Obj("Main Camera").transform.position = Vector3.zero;
            Do("menu Main Camera UpdatePos");
            Assert.True(Printed("menu: FollowCamera/UpdatePos"));
            Assert.Equal(Pos(Wolf) + new Vector3(0, 6, -10), Pos("Main Camera"), new Tolerance(0.01f));
            PlayerPrefs.SetInt("WOLF_HUNGER", 1);
            Do("menu " + Wolf + " Hunger/Clear stat");
            Assert.Equal(0, PlayerPrefs.GetInt("WOLF_HUNGER"));

            // The gold text is overwritten with x; updating the localization must then print no
            // error.
            Get<Text>("Canvas/ScreenGame/Gold").text = "x";
            Do("menu MainController/Localization Update Localization");
            Assert.False(Printed("error"));

            Do("menu DataController Clear Prefs");
            // Clear Prefs must remove the keys outright, not only zero them.
            Assert.False(PlayerPrefs.HasKey("WOLF_LVL"));
        }

        [Fact]
        public void Editor_MenuSceneRenameChildesAndWheelSpin()
        {
            Do("menu Canvas/ScreenSelectMission/Missions Rename buttons");
            var list = Obj("Canvas/ScreenSelectMission/Missions").transform;
            Assert.Equal("Mission [1]", list.GetChild(0).name);
            // Mission buttons are numbered from 0 but labelled from 1: child 5 holds number 5 and
            // text 6, and child 0 is named Mission [1].
            Assert.Equal(5, list.GetChild(5).GetComponent<ButtonMission>().missionNumder);
            Assert.Equal("6", list.GetChild(5).Find("Text").GetComponent<Text>().text);

            Do("click SpinWheelButton", "menu FortuneWheel Spin", "wait 0.5");
            // Half a second into the spin the close button is disabled, the wheel sound loops and
            // the wheel has turned.
            Assert.False(Get<Button>("WheelClose").interactable);
            Assert.True(Printed("sound: wheel (looped)"));
            Assert.NotEqual(0, Obj("Wheel").transform.eulerAngles.z);
        }

        /// <summary>Vector comparison within a distance.</summary>
        sealed class Tolerance : System.Collections.Generic.IEqualityComparer<Vector3>
        {
            readonly float d;
            public Tolerance(float d) { this.d = d; }
            public bool Equals(Vector3 a, Vector3 b) { return Vector3.Distance(a, b) <= d; }
            /// <summary>
            /// Each vector hashes to 0, so hashing never separates two vectors that the distance
            /// test calls equal.
            /// </summary>
            public int GetHashCode(Vector3 v) { return 0; }
        }
    }
}
