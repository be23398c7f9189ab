/*
 * Plays the game scenes through scripted inputs and checks that each mission's chain of tasks
 * advances, pays and fails as expected. Helpers read the MissionController's current task and the
 * progress label, start a given mission by advancing the level index and then passing the intro
 * slides, and move the player or bite a target by position. After each objective the tests assert
 * the type of the current task, which pins down the order of tasks inside a mission, along with UI
 * state such as the victory or lose screens. The final two tests call task and navigation code
 * directly to fix the counting rules and the route search.
 */
using System;
using System.Linq;
using Animals;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>Jobs 26 to 38: missions and every task type, through the game scenes and their commands.</summary>
    public class MissionTests : Play
    {
        /// <summary>
        /// Resolved through MainController.instance on each access, so it follows whichever scene
        /// is loaded.
        /// </summary>
        static MissionController Missions { get { return MainController.instance.GetController<MissionController>(); } }

        /// <summary>
        /// The task the current mission is waiting on; tests check its concrete type to tell which
        /// step of the chain is active.
        /// </summary>
        static Task Current { get { return Missions.currentMission.currentTask; } }

        /// <summary>
        /// The label reads done/required, for example 0/2 before any kill.
        /// </summary>
        static string ProgressText { get { return Get<Text>("Canvas/ScreenGame/MissionProgress").text; } }

        static int Gold { get { return MainController.instance.GetController<GoldController>().gold; } }

        /// <summary>
        /// A target counts as dead once Host.Find returns null for its name, which ends Bite's
        /// loop.
        /// </summary>
        static bool Alive(string name) { return Host.Find(name) != null; }

        /// <summary>
        /// Uses activeInHierarchy, so a screen under an inactive parent reads as hidden.
        /// </summary>
        static bool Shown(string screen) { return Obj("Canvas/" + screen).activeInHierarchy; }

        /// <summary>Starts mission N (1-based) of a game scene and reads its slides to the end.</summary>
        static void Begin(string scene, int mission)
        {
            // Each GoToNextLevel message advances the mission once, so mission N needs N-1
            // messages; the three Next clicks pass the intro slides, as Mission 1's three slides
            // show.
            Do("load " + scene, "wait 0.1");
            for (int i = 1; i < mission; i++) Do("send DataController GoToNextLevel");
            Do("wait 1", "click Next", "click Next", "click Next");
        }

        static void Move(string who, Vector3 p)
        {
            // Invariant formatting keeps the decimal point a dot under any culture, so 0.5 is
            // never written as 0,5.
            Do(FormattableString.Invariant($"move {who} {p.x} {p.y} {p.z}"));
        }

        /// <summary>Stands just behind the target (the player faces +z) and bites until it dies.</summary>
        static void Bite(string target, string player = "Wolf(Clone)")
        {
            // Re-aims before every bite because the target may move; at most 10 attempts, so a
            // target that survives ends the loop and the later assertions fail instead of the test
            // hanging.
            for (int i = 0; i < 10 && Alive(target); i++)
            {
                Move(player, Obj(target).transform.position + new Vector3(0, 0, -1.3f));
                // Attack is held for 0.04 seconds and released, then 0.5 seconds pass before the
                // next check.
                Do("axis Attack 1", "wait 0.04", "axis Attack 0", "wait 0.5");
            }
        }

        static void Jump()
        {
            // The 2-second wait lets the jump land before the next step.
            Do("axis Jump 1", "wait 0.02", "axis Jump 0", "wait 2");
        }

        // ---------------------------------------------------------------- job 26: missions

        [Fact]
        public void Mission1_SlidesThenHuntPaysGoldAndExpAndNextLevelSaves()
        {
            // Mission 1 is active on load without any GoToNextLevel, so the slides can be checked
            // one by one.
            Do("load WOLF_CITY", "wait 1");
            Assert.True(Shown("ScreenMissionText"));
            Assert.Equal("Hunt down the sheep.", Get<Text>("Canvas/ScreenMissionText/MissionText").text);
            Do("click Next");
            Assert.Equal("Two sheep graze ahead.", Get<Text>("Canvas/ScreenMissionText/MissionText").text);
            Do("click Next", "click Next");
            Assert.True(Shown("ScreenGame"));
            Assert.False(Shown("ScreenMissionText"));
            Assert.Equal("0/2", ProgressText);
            var exp = Get<Experience>("Wolf(Clone)");

            // Each sheep killed raises the counter by one; the second kill completes the mission,
            // and the 2.1-second wait lets the victory screen appear.
            Bite("HuntSheep1");
            Assert.Equal("1/2", ProgressText);
            Bite("HuntSheep2");
            Do("wait 2.1");
            Assert.True(Shown("ScreenVictory"));
            Assert.Equal("100", Get<Text>("Canvas/ScreenVictory/GoldAmount").text);
            Assert.Equal(100, Gold);
            // Victory pays 100 gold and leaves the experience component at level 1 with 20
            // experience.
            Assert.Equal((1, 20), (exp._currentLvl, exp._currentExp));

            var data = Get<DataController>("DataController");
            // NextLevel raises currentMission to 1, saves it under the current animal, location
            // and mode key, and activates Mission[2].
            Do("click NextLevel", "wait 1");
            Assert.Equal(1, data.currentMission);
            Assert.Equal(1, PlayerPrefs.GetInt(data.GetCurrentMissionProgressName(data.currentAnimal, data.currentLocation, data.currentPlayMode)));
            Assert.Equal("Mission[2]", Missions.currentMission.name);
        }

        [Fact]
        public void VictoryButtons_RestartKeepsMission_LastMissionNextGoesToMenu()
        {
            // Sending Victory straight to Mission[2] skips its tasks.
            Begin("PIG_FARM", 2);
            Do("send MissionsList/Mission[2] Victory", "wait 2.1");
            Assert.True(Shown("ScreenVictory"));
            // That mission pays 250 gold.
            Assert.Equal(250, Gold);
            Do("click Canvas/ScreenVictory/Restart", "wait 0.1");
            Assert.Equal("Mission[2]", Missions.currentMission.name);
            // NextLevel after the farm's Mission[2] goes to mainMenu, and MissionsList no longer
            // exists.
            Do("send MissionsList/Mission[2] Victory", "wait 2.1", "click Canvas/ScreenVictory/NextLevel", "wait 0.1");
            Assert.True(Printed("scene: mainMenu"));
            Assert.Null(Host.Find("MissionsList"));
        }

        // ---------------------------------------------------------------- job 27: kill tasks

        [Fact]
        public void Raid_KillSpecificAndAmounted_CountTheListedTargets()
        {
            Begin("WOLF_CITY", 4);
            // The arrow first points at the leader, the target of the opening kill task.
            Assert.Equal("BoarLeader", Obj("NavigationArrow").GetComponent<NavigationArrow>().targetPos.name);
            Bite("BoarLeader");
            Assert.IsType<TaskKillSpecificAmounted>(Current);
            Assert.Equal("0/2", ProgressText);
            Bite("RaidSheep1");
            Assert.Equal("1/2", ProgressText);
            Bite("RaidSheep2");
            // RaidSheep3 is not a listed target, so the task ends after the two listed sheep with
            // it still alive, and TaskProtect follows.
            Assert.True(Alive("RaidSheep3"));
            Assert.IsType<TaskProtect>(Current);
        }

        [Fact]
        public void PigGang_WithNpcTasks_BringHelpersIntoTheSquad()
        {
            Begin("PIG_FARM", 1);
            var squad = Get<SquadLeader>("Pig(Clone)");
            // The pig starts with two squad members; each WithNPC task adds a helper when it
            // begins, giving 3 and then 4.
            Assert.Equal(2, squad.squadMembers.Count);
            Bite("FarmSheep", "Pig(Clone)");
            Assert.IsType<TaskKillSpecificWithNPC>(Current);
            Assert.Equal(3, squad.squadMembers.Count);
            Bite("OldBoar", "Pig(Clone)");
            Assert.IsType<TaskKillSpecificAmountedWithNPC>(Current);
            Assert.Equal(4, squad.squadMembers.Count);
            Bite("Ram1", "Pig(Clone)");
            Bite("Ram2", "Pig(Clone)");
            Do("wait 2.1");
            Assert.True(Shown("ScreenVictory"));
        }

        // ---------------------------------------------------------------- jobs 28, 30, 33: the market

        [Fact]
        public void Market_CoinsAddGold_EatMeat_BiteSheepAndPig()
        {
            Begin("WOLF_CITY", 3);
            Assert.IsType<TaskPickUpItem>(Current);
            // Two coin spots are visited in turn, each adding one gold.
            Do("move Wolf(Clone) 60 0.5 -56", "wait 0.2", "move Wolf(Clone) 64 0.5 -56", "wait 0.2");
            Assert.Equal(2, Gold);
            Assert.IsType<TaskEat>(Current);
            // Standing by the meat and pressing Eat finishes the eat task.
            Do("move Wolf(Clone) 56 0.5 -57.2", "wait 0.5", "click Eat", "wait 0.2");
            Assert.IsType<TaskAttack>(Current);
            Move("Wolf(Clone)", new Vector3(56, 0.5f, -67.3f));
            // Two bites on the same sheep give only 1/2, because TaskAttack counts each animal
            // once, as BitesCountOncePerAnimal shows.
            Do("axis Attack 1", "wait 0.04", "axis Attack 0", "wait 0.6", "axis Attack 1", "wait 0.04", "axis Attack 0", "wait 0.6");
            Assert.Equal("1/2", ProgressText);
            Bite("MarketSheep2");
            Assert.IsType<TaskAttackSimple>(Current);
            Move("Wolf(Clone)", new Vector3(60, 0.5f, -71.3f));
            // TaskAttackSimple ends on one bite of the pig, which survives it, and the mission is
            // won.
            Do("axis Attack 1", "wait 0.04", "axis Attack 0", "wait 2.1");
            Assert.True(Alive("MarketPig"));
            Assert.True(Shown("ScreenVictory"));
        }

        // ---------------------------------------------------------------- jobs 29, 31, 35: the park

        [Fact]
        public void Park_BreakBench_JumpInFountain_PunchArrowAimsAtNearestPuncher()
        {
            Begin("WOLF_CITY", 5);
            Bite("Bench");
            Assert.IsType<TaskJump>(Current);
            // Jumps count only inside the fountain zone, and two are needed.
            Do("move Wolf(Clone) 70 0.5 60", "wait 0.1");
            Jump();
            Assert.Equal("1/2", ProgressText);
            Jump();
            Assert.IsType<TaskPunch>(Current);
            var arrow = Get<NavigationArrow>("NavigationArrow");
            // Puncher2 is targeted first; after the player moves near Puncher1 and more than a
            // second passes, the arrow switches to it.
            Assert.Equal("Puncher2", arrow.targetPos.name);
            Do("move Wolf(Clone) 48 0.5 65", "wait 1.1");
            Assert.Equal("Puncher1", arrow.targetPos.name);
            Do("move Wolf(Clone) 50 0.5 74.2", "wait 0.1");
            // Being punched sets isPunched and throws the player above 0.6.
            Assert.True(Get<PunchTarget>("Wolf(Clone)").isPunched);
            Assert.True(Obj("Wolf(Clone)").transform.position.y > 0.6f);
            Do("wait 2.1");
            Assert.True(Shown("ScreenVictory"));
        }

        [Fact]
        public void JumpZone_LeavingClearsThePlayer_SoJumpsOutsideDoNotCount()
        {
            Begin("WOLF_CITY", 5);
            Bite("Bench");
            // Entering and then leaving the fountain clears playerInZone, so the jump that follows
            // does not count.
            Do("move Wolf(Clone) 70 0.5 60", "wait 0.1", "move Wolf(Clone) 80 0.5 60", "wait 0.1");
            Assert.Null(Get<JumpZone>("Fountain").playerInZone);
            Jump();
            Assert.Equal("0/2", ProgressText);
        }

        // ---------------------------------------------------------------- job 32: reach

        [Fact]
        public void Trip_ArrowLeadsAlongTheRouteToTheFlag()
        {
            Begin("WOLF_CITY", 2);
            var task = (TaskReach)Current;
            // The route arrives expanded into named waypoints, with [1] appearing twice; the loop
            // walks it and, after each step, checks that the arrow points at the next waypoint,
            // which the last one lacks.
            Assert.Equal(new[] { "K0", "[1]", "K1", "[1]", "[2]", "K2" }, task.wayPoints.Select(w => w.name));
            var arrow = Get<NavigationArrow>("NavigationArrow");
            for (int i = 1; i < task.wayPoints.Count; i++)
            {
                Move("Wolf(Clone)", task.wayPoints[i].transform.position);
                Do("wait 0.5");
                if (i < task.wayPoints.Count - 1) Assert.Equal(task.wayPoints[i + 1].transform, arrow.targetPos);
            }
            Do("wait 2.1");
            Assert.True(Shown("ScreenVictory"));
        }

        [Fact]
        public void PigEscort_ReachWithHelpers_ThenGuardThePigletFromTwoFoxes()
        {
            Begin("PIG_FARM", 2);
            Assert.Equal(3, Get<SquadLeader>("Pig(Clone)").squadMembers.Count);
            // Reaching this spot ends the reach task and adds a fourth squad member for the guard
            // task.
            Do("move Pig(Clone) 30 0.5 60", "wait 0.3");
            Assert.IsType<TaskProtectEnemyAmountedWithNPC>(Current);
            Assert.Equal(4, Get<SquadLeader>("Pig(Clone)").squadMembers.Count);
            Bite("Fox1", "Pig(Clone)");
            Assert.Equal("1/2", ProgressText);
            Bite("Fox2", "Pig(Clone)");
            Do("wait 2.1");
            Assert.True(Shown("ScreenVictory"));
        }

        // ---------------------------------------------------------------- jobs 34, 36: protect and run away

        [Fact]
        public void Raid_GuardTheCub_ThenOutrunTheBear()
        {
            Begin("WOLF_CITY", 4);
            foreach (var t in new[] { "BoarLeader", "RaidSheep1", "RaidSheep2" }) Bite(t);
            Assert.IsType<TaskProtect>(Current);
            Bite("Raider1");
            Bite("Raider2");
            Assert.IsType<TaskRunAway>(Current);
            // In TaskRunAway the bear targets the player; after the player moves away it drops the
            // target, and the further wait brings victory.
            Assert.Same(Get<DmgTaker>("Wolf(Clone)"), Get<DmgDealer>("AngryBear").currentTarget);
            Do("move Wolf(Clone) 0 0.5 50", "wait 1.5");
            Assert.Null(Get<DmgDealer>("AngryBear").currentTarget);
            Do("wait 2.6");
            Assert.True(Shown("ScreenVictory"));
        }

        [Fact]
        public void Raid_TheCubsDeathLosesTheMission()
        {
            Begin("WOLF_CITY", 4);
            foreach (var t in new[] { "BoarLeader", "RaidSheep1", "RaidSheep2" }) Bite(t);
            // The nearer raider gone by other means: the arrow goes on to the other one.
            Move("Wolf(Clone)", Obj("Raider1").transform.position + new Vector3(0, 0, -2));
            Forget();
            UnityEngine.Object.Destroy(Obj("Raider1"));
            // Raider1 removed outside combat must not log an error, and the arrow goes on to
            // Raider2.
            Do("wait 1.5");
            Assert.False(Printed("error"));
            Assert.Same(Obj("Raider2").transform, Get<NavigationArrow>("NavigationArrow").targetPos);
            Bite("Cub");
            // Killing the cub shows the lose screen and sends the defend-loss analytics event.
            Assert.True(Shown("ScreenLose"));
            Assert.True(Printed("analytics: LoseMissionTaskDefend"));
        }

        // ---------------------------------------------------------------- jobs 37, 38: the quarry

        [Fact]
        public void Quarry_BlastsGoOffInTurn_ThenRocksPushedIntoThePen()
        {
            Begin("WOLF_CITY", 6);
            // The mission opens on a look-at screen; after Ok the blasts go off one at a time, the
            // second about three seconds after the first.
            Assert.True(Shown("ScreenLookAt"));
            Do("click Ok", "wait 1.1");
            Assert.True(Obj("Explosion1").activeSelf);
            Assert.False(Obj("Explosion2").activeSelf);
            Do("wait 3");
            Assert.True(Obj("Explosion2").activeSelf);
            Do("wait 2");
            Assert.IsType<TaskMoveInside>(Current);
            Do("move Rock1 0 0.5 -90", "wait 0.1");
            // One rock inside the pen leaves the push task running; victory comes only once both
            // are in.
            Assert.IsType<TaskMoveInside>(Current);
            Do("move Rock2 1 0.5 -89", "wait 2.1");
            Assert.True(Shown("ScreenVictory"));
        }

        // ---------------------------------------------------------------- rules

        [Fact]
        public void BitesCountOncePerAnimal_ForTaskAttackAndTaskAttackSimple()
        {
            Begin("WOLF_CITY", 3);
            var attack = Get<TaskAttack>("BiteSheep");
            var simple = Get<TaskAttackSimple>("BitePig");
            var sheep = Get<DmgTaker>("MarketSheep1");
            var wolf = Get<DmgDealer>("Wolf(Clone)");
            // The task is set directly and repeatAmount reset, so the counts below come only from
            // these TakeDMG calls.
            Missions.currentMission.currentTask = attack;
            attack.repeatAmount = 2;
            sheep.TakeDMG(1, wolf);
            sheep.TakeDMG(1, wolf);
            // Two wolf hits on the same sheep lower the count from 2 only to 1.
            Assert.Equal(1, attack.repeatAmount);
            Missions.currentMission.currentTask = simple;
            simple.repeatAmount = 2;
            var pig = Get<DmgTaker>("MarketPig");
            pig.TakeDMG(1, Get<DmgDealer>("MarketSheep2"));
            sheep.TakeDMG(1, wolf);
            // A hit on the pig from another animal and a wolf hit on the sheep both leave
            // TaskAttackSimple unchanged; two wolf hits on the pig then lower it only once.
            Assert.Equal(2, simple.repeatAmount);
            pig.TakeDMG(1, wolf);
            pig.TakeDMG(1, wolf);
            Assert.Equal(1, simple.repeatAmount);
        }

        [Fact]
        public void RouteSearch_GreedyStepBacksUpFromDeadEnd_AndLongPathExpandsAndNumbers()
        {
            Do("load WOLF_CITY", "wait 0.1");
            var nav = MainController.instance.GetController<NavigationController>();
            var k = nav.paths.keyPoints;
            var banned = new System.Collections.Generic.List<WayPoint>();
            var route = nav.GetShortPathFormAToB(k[0], k[2], banned, new System.Collections.Generic.List<WayPoint>());
            Assert.Equal(new[] { "K0", "K1", "K2" }, route.Select(w => w.name));
            // The greedy search records dead ends in banned: going from K0 to K2 it left K5 there
            // and backed up.
            Assert.Contains(k[5], banned);

            var back = nav.GetLongPathFromAToB(k[2], k[0]);
            // The long path expands each road into its intermediate points and renumbers ids from
            // 0 along the route; here the first intermediate point lies at 20, 0.5, 60.
            Assert.Equal(new[] { "K2", "[2]", "[1]", "K1", "[1]", "K0" }, back.Select(w => w.name));
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, back.Select(w => w.id));
            Assert.Equal(new Vector3(20, 0.5f, 60), back[1].transform.position);
            var there = nav.GetLongPathFromAToB(k[0], k[3]);
            Assert.Equal(new[] { "K0", "[1]", "K3" }, there.Select(w => w.name));
            // A route renumbers the ids; the next one still takes each road in its own direction.
            nav.GetLongPathFromAToB(k[0], k[2]);
            Assert.Equal(new[] { "K0", "[1]", "K1", "[1]", "[2]", "K2" }, nav.GetLongPathFromAToB(k[0], k[2]).Select(w => w.name));

            // From the dead end K5 with K0 banned there is no way: an error, not a crash.
            var none = nav.GetShortPathFormAToB(k[5], k[2], new System.Collections.Generic.List<WayPoint> { k[0] }, new System.Collections.Generic.List<WayPoint>());
            // With K0 banned, K5 has no way out, so the result holds only the start and an error
            // is printed.
            Assert.Equal(new[] { "K5" }, none.Select(w => w.name));
            Assert.True(Printed("error: "));
        }
    }
}
