/*
 * Runs the example game's two animal scenes end to end through the typed-command loop from Play,
 * which boots the program again before each test. Each test loads a scene with Start, drives axes,
 * sticks, clicks and waits through Do, and then reads components, UI text, fill amounts,
 * PlayerPrefs and the host's printed lines. Me, Pool and WaitUntil look up the live player and NPC
 * pool, or poll game time, so they are only meaningful after a scene has loaded. The first group
 * of tests follows one numbered job each. The second group checks the rules those jobs rely on:
 * damage reactions, upgrade costs, levels, family size, losing and pool placement.
 */
using System.Linq;
using Animals;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>Jobs 14 to 25: the animal in the game scenes, its fights, needs, growth, family, squad, NPCs and the pool.</summary>
    public class WorldTests : Play
    {
        /// <summary>Loads a game scene and closes the mission text, as a player does.</summary>
        static void Start(string scene)
        {
            // One second of game time passes before the three Next clicks close the mission text.
            // Tests that seed gold, through PlayerPrefs or the free-gold button, do so before
            // calling this.
            Do("load " + scene, "wait 1", "click Next", "click Next", "click Next");
        }

        /// <summary>
        /// This looks the player up on every read instead of caching it, because each Start or
        /// Restart brings a new spawned animal, as the tests that re-read Me after a restart show.
        /// With no AnimalController in the scene, FindObjectOfType returns null and this throws.
        /// </summary>
        static Player Me { get { return Object.FindObjectOfType<AnimalController>().currentPlayer; } }

        /// <summary>
        /// Returns null when the loaded scene has no PullController.
        /// </summary>
        static PullController Pool { get { return Object.FindObjectOfType<PullController>(); } }

        static string TextOf(string path) { return Get<Text>(path).text; }

        /// <summary>
        /// Bars and cooldown fills are read as Image.fillAmount, which runs from 0 to 1.
        /// </summary>
        static float Fill(string path) { return Get<Image>(path).fillAmount; }

        /// <summary>Lets the game run until the condition holds, at most the given seconds.</summary>
        static bool WaitUntil(System.Func<bool> condition, float seconds)
        {
            // Time advances in steps of 0.25 s and the condition is checked before each step, so a
            // 4-second limit allows at most 16 waits. The check after the loop lets a condition
            // met on the final step still count.
            for (float t = 0; t < seconds && !condition(); t += 0.25f) Do("wait 0.25");
            return condition();
        }

        // ---------------------------------------------------------------- one test a job

        [Fact]
        public void Job14_SpawnedAnimalJoinsHudCameraPoolAndSquad()
        {
            Start("WOLF_CITY");
            // The animal is spawned from a prefab, which is why Unity adds "(Clone)" to its name.
            Assert.Equal("Wolf(Clone)", Me.name);
            // Assert.Same shows the spawned animal's components were wired to the scene's existing
            // HUD objects, not to copies of them.
            Assert.Same(Get<GUIIndicator>("Canvas/ScreenGame/Hunger"), Me.GetComponent<Hunger>().indicator);
            Assert.Same(Get<Button>("Canvas/ScreenGame/Eat"), Me.GetComponent<FoodConsumer>().eatButton);
            Assert.Same(Get<Button>("Canvas/ScreenGame/AddToHerd"), Me.GetComponent<FamilyLeader>().AddToHerdButton);
            Assert.Equal("wolf_avatar", Get<Image>("Canvas/ScreenGame/Avatar").sprite.name);
            // The camera is parented under the player so that it follows the player.
            Assert.Same(Me.transform, Camera.main.transform.parent);
            // Null entries in CurrentNPCs are skipped and queued mobs are added. The total of 7
            // therefore holds whether or not every mob has been placed yet.
            Assert.Equal(7, Pool.CurrentNPCs.Count(n => n != null) + Pool.QueueOfMobs.Count);

            // Loading a second scene in the same test checks the pig scene's own wiring: the squad
            // member's leader and the family avatar.
            Start("PIG_FARM");
            Assert.Equal("Pig(Clone)", Me.name);
            Assert.Same(Me.GetComponent<SquadLeader>(), Get<SquadMember>("SquadPig").squadLeader);
            Assert.Equal("pig_avatar", Get<Image>("Canvas/ScreenGame/FamilyAvatar1").sprite.name);
        }

        [Fact]
        public void Job15_MovesTurnsAndJumpsByKeysAndStickWithSounds()
        {
            Start("WOLF_CITY");
            Vector3 start = Me.transform.position;
            // Vertical 1 for half a second, then 0.1 s to settle, must carry the wolf more than
            // one unit along +z and start the looped step sound.
            Do("axis Vertical 1", "wait 0.5", "axis Vertical 0", "wait 0.1");
            Assert.True(Me.transform.position.z > start.z + 1);
            Assert.True(Printed("sound: wolf_steps (looped)"));
            Do("stick Horizontal 1", "wait 0.3", "stick Horizontal 0");
            // The yaw after 0.3 s of right stick must land between 30 and 60 degrees.
            Assert.InRange(Me.transform.eulerAngles.y, 30f, 60f);
            Do("stick Vertical -1", "wait 0.3", "stick Vertical 0");
            // The backward stick push happens before this clear, so none of its output can satisfy
            // the jump checks that follow.
            Forget();
            Do("axis Jump 1", "wait 0.1", "axis Jump 0");
            Assert.True(Printed("sound: wolf_jump"));
            // Right after the jump, a fill between 0.5 and 0.99 shows the jump cooldown has
            // started and is not finished.
            Assert.InRange(Fill("Canvas/ScreenGame/JumpCD/Fill"), 0.5f, 0.99f);
            Do("wait 0.5");
            // Half a second in, the animal is above y 1. After 1.5 s more it is back near its
            // ground height of about 0.5, and currentJumpCD has reached 0.
            Assert.True(Me.transform.position.y > 1);
            Do("wait 1.5");
            Assert.InRange(Me.transform.position.y, 0.4f, 0.6f);
            Assert.Equal(0, Me.currentJumpCD);
            Forget();
            // Placing the wolf at y 30 puts it in the air, where pressing Jump must play no jump
            // sound.
            Do("move Wolf(Clone) 0 30 -20", "axis Jump 1", "wait 0.1", "axis Jump 0");
            Assert.False(Printed("sound: wolf_jump"));   // no jump in the air
        }

        [Fact]
        public void Job16_BiteHitsTheSheepWhichFleesWithCooldownShown()
        {
            Start("WOLF_CITY");
            // Walking forward for 0.4 s brings the wolf within reach of a sheep. Attack is held
            // for only 0.1 s, so a single bite lands.
            Do("axis Vertical 1", "wait 0.4", "axis Attack 1", "wait 0.1", "axis Attack 0", "axis Vertical 0");
            Assert.True(Printed("sound: wolf_attack") && Printed("sound: sheep_hit"));
            // Which sheep gets bitten is not fixed. Single picks the one below max HP and throws
            // if none or both were hit.
            var sheep = new[] { "HuntSheep1", "HuntSheep2" }.Select(Get<DmgTaker>).Single(s => s.currentHP < s.maxHP);
            // After one bite the sheep is at 15 HP, its HP bar is shown, and it switches to
            // running away.
            Assert.Equal(15, sheep.currentHP);
            Assert.True(sheep.hpBar.gameObject.activeSelf);
            Assert.Equal(NPC.behaviorType.runAway, sheep.GetComponent<NPC>().currentBehaivorType);
            // An attack cooldown fill between 0.1 and 0.99 means the cooldown is still running.
            Assert.InRange(Fill("Canvas/ScreenGame/AttackCD/Fill"), 0.1f, 0.99f);
        }

        [Fact]
        public void Job17_KilledSheepGivesExperienceDropsMeatAndLeavesTheLists()
        {
            Start("WOLF_CITY");
            var combat = Object.FindObjectOfType<CombatController>();
            var sheep = new[] { Get<DmgTaker>("HuntSheep1"), Get<DmgTaker>("HuntSheep2") };
            // Holding Attack for 1.6 s lets repeated bites kill one sheep.
            Do("axis Vertical 1", "wait 0.4", "axis Attack 1", "wait 1.6", "axis Attack 0", "axis Vertical 0");
            Assert.True(Printed("sound: sheep_die"));
            // The kill gives 15 experience, which Job21 shows on the stats screen as 15/30.
            Assert.Equal(15, Me.GetComponent<Experience>().currentExp);
            Assert.NotNull(Host.Find("Meat(Clone)"));
            // The dead sheep's object is gone and the other one remains, so exactly one of the two
            // names no longer resolves.
            Assert.Equal(1, new[] { "HuntSheep1", "HuntSheep2" }.Count(n => Host.Find(n) == null));
            Assert.Single(sheep, s => s.isDead);
            // ReferenceEquals shows the dead sheep's DmgTaker was removed from the combat
            // controller's list.
            Assert.DoesNotContain(combat.dmgTakers, t => ReferenceEquals(t, sheep.Single(s => s.isDead)));
            // "1/2" means one of the mission's two sheep is done.
            Assert.Equal("1/2", TextOf("Canvas/ScreenGame/MissionProgress"));
        }

        [Fact]
        public void Job18_EatsTheSnackAndDrinksAtTheLake()
        {
            Start("WOLF_CITY");
            // Walking backward for 0.8 s reaches the snack. Hunger is set to 50 only after
            // arriving, so the gain is measured from a known value: 50 + 30 = 80.
            Do("axis Vertical -1", "wait 0.8", "axis Vertical 0", "wait 0.3");
            var hunger = Me.GetComponent<Hunger>();
            hunger.currentValue = 50;
            Do("click Eat");
            Assert.True(Printed("sound: wolf_eat"));
            Assert.Equal(80, hunger.currentValue);
            // After 0.3 s the eaten snack is gone and the Eat button is hidden.
            Do("wait 0.3");
            Assert.Null(Host.Find("Snack"));
            Assert.False(Obj("Canvas/ScreenGame/Eat").activeSelf);

            // A turn to the right and a walk forward take the wolf to the lake, where the Drink
            // button appears.
            Do("axis Horizontal 1", "wait 0.6", "axis Horizontal 0", "axis Vertical 1", "wait 1.6", "axis Vertical 0", "wait 0.3");
            Assert.True(Obj("Canvas/ScreenGame/Drink").activeSelf);
            var thirst = Me.GetComponent<Thirst>();
            thirst.currentValue = 50;
            Do("click Drink");
            Assert.True(Printed("sound: wolf_drink"));
            // One drink raises thirst by 40, from 50 to 90.
            Assert.Equal(90, thirst.currentValue);
            // A second drink from 90 would go past the maximum. The bar reading exactly 1 shows it
            // stops at full.
            Do("click Drink", "wait 0.1");
            Assert.Equal(1, Fill("Canvas/ScreenGame/Thirst/Bar"));
        }

        [Fact]
        public void Job19_HungerAndThirstDrainOverTime()
        {
            Start("WOLF_CITY");
            Do("wait 4");
            // Four seconds from the start drains hunger into the range 90 to 98, and the thirst
            // bar drains similarly.
            Assert.InRange(Me.GetComponent<Hunger>().currentValue, 90, 98);
            Assert.InRange(Fill("Canvas/ScreenGame/Thirst/Bar"), 0.9f, 0.98f);
            // Switched off and on, it drains at the same rate.
            var hunger = Me.GetComponent<Hunger>();
            // Disabling and re-enabling runs OnDisable and OnEnable. After that, exactly 2 points
            // must drain in 4.1 s, so a doubled or stopped drain fails the test.
            hunger.enabled = false;
            hunger.enabled = true;
            int before = hunger.currentValue;
            Do("wait 4.1");
            Assert.Equal(before - 2, hunger.currentValue);
        }

        [Fact]
        public void Job20_UpgradesBoughtWithGoldOnTheStatsScreen()
        {
            // The free gold is claimed on the menu before the scene loads, so the scene starts
            // with 100 gold.
            Do("click FreeGoldButton", "click Earn");
            Start("WOLF_CITY");
            Assert.Equal("100", TextOf("Canvas/ScreenGame/Gold"));
            // The first HP upgrade raises max HP to 120 and costs 50 (100 − 50 = 50 gold left).
            // The next one is priced at 100, and the slider at 0.5 shows one of two levels bought.
            Do("click Stats", "click UpgradeHP");
            Assert.Equal(120, Me.GetComponent<DmgTaker>().maxHP);
            Assert.Equal("100", TextOf("Canvas/ScreenStats/UpgradeHPCost"));
            Assert.Equal("50", TextOf("Canvas/ScreenStats/Gold"));
            Assert.Equal(0.5f, Get<Slider>("Canvas/ScreenStats/UpgradeHPLevel").value);
            // With 50 gold the Hunger upgrade goes through (max 120, leaving 0), so the Water
            // upgrade right after it is refused for lack of money.
            Do("click UpgradeHunger", "click UpgradeWater");
            Assert.True(Printed("log: Not enought money!"));
            Assert.Equal(120, Me.GetComponent<Hunger>().maxValue);
            // The HP level is saved as 1 under WOLF_HP.
            Assert.Equal(1, PlayerPrefs.GetInt("WOLF_HP"));
            Do("click Close");
            // After Close the time scale must be back at 1, so the game runs again.
            Assert.Equal(1, Time.timeScale);
            // Reloading the scene after an upgrade must print no line containing "error".
            Do("load WOLF_CITY");
            Assert.False(Printed("error"));
        }

        [Fact]
        public void Job21_ExperienceFromAKillShowsOnStatsAndIsKept()
        {
            Start("WOLF_CITY");
            // This is the same kill as Job17, followed by the stats screen: 15 of 30 experience,
            // which is a slider value of 0.5.
            Do("axis Vertical 1", "wait 0.4", "axis Attack 1", "wait 1.6", "axis Attack 0", "axis Vertical 0", "click Stats");
            Assert.Equal("Experience: 15/30", TextOf("Canvas/ScreenStats/ExpInfo"));
            Assert.Equal(0.5f, Get<Slider>("Canvas/ScreenStats/Exp").value);
            // Restarting from the pause screen reloads the scene, and the 15 experience must
            // survive the reload.
            Do("click Close", "click Pause", "click ScreenPause/Restart", "wait 0.1");
            Assert.Equal(15, Me.GetComponent<Experience>().currentExp);
        }

        [Fact]
        public void Job22_FamilyTakesTheCubNamesItAndBringsItBack()
        {
            Start("WOLF_CITY");
            // After 0.2 s the cub is in range for AddToHerd. The second click adds nothing, as the
            // inactive Member2 below shows.
            Do("wait 0.2", "click AddToHerd", "click AddToHerd");
            var cub = Get<FamilyMember>("WolfCub1");
            // The cub is named "Grey", shows the name in its title text, and loses its
            // PossibleFamilyMember component.
            Assert.Equal("Grey", cub.label);
            Assert.Equal("Grey", TextOf("WolfCub1/Label/Title"));
            Assert.Null(Obj("WolfCub1").GetComponent<PossibleFamilyMember>());
            Vector3 at = Obj("WolfCub1").transform.position;
            Do("wait 0.2");
            // With the family full at this level, the AddToHerd button hides.
            Assert.False(Obj("Canvas/ScreenGame/AddToHerd").activeSelf);
            Do("click Stats");
            Assert.True(Obj("Canvas/ScreenStats/Family/Member1").activeSelf);
            Assert.False(Obj("Canvas/ScreenStats/Family/Member2").activeSelf);
            Assert.Equal("Grey", TextOf("Canvas/ScreenStats/Family/Member1/Name"));
            Do("click Close", "wait 2");
            // After 2 s the cub has moved more than 0.5 units from where it joined, following the
            // player.
            Assert.True(Vector3.Distance(at, Obj("WolfCub1").transform.position) > 0.5f);
            Do("click Pause", "click ScreenPause/Restart", "wait 0.1");
            // After a restart the family count of 1 is kept, and the cub comes back as an adult
            // wolf clone led by the player's FamilyLeader, still named "Grey".
            Assert.Equal(1, PlayerPrefs.GetInt("WOLF_FAMILY"));
            var adult = Get<FamilyMember>("AdultWolf(Clone)");
            Assert.Same(Me.GetComponent<FamilyLeader>(), adult.squadLeader);
            Assert.Equal("Grey", adult.label);
        }

        [Fact]
        public void Job23_SquadMemberIsLabelledFollowsAndJoinsTheAttack()
        {
            Start("PIG_FARM");
            // The squad pig carries its label "Buddy" from the moment the scene starts.
            Assert.Equal("Buddy", TextOf("SquadPig/Label/Title"));
            // Teleported far away, the squad pig is pulled back to within 25 units of the player
            // in 1.2 s.
            Do("move SquadPig 100 0.5 100", "wait 1.2");
            Assert.True(Vector3.Distance(Obj("SquadPig").transform.position, Me.transform.position) < 25);
            // With the pig placed near the farm sheep, the player's bite makes the squad member
            // target FarmSheep and either attack or chase it.
            Do("move SquadPig 3 0.5 -20", "axis Vertical 1", "wait 0.4", "axis Attack 1", "wait 0.1", "axis Attack 0", "axis Vertical 0");
            Assert.True(Printed("sound: sheep_hit"));
            Assert.Same(Get<DmgTaker>("FarmSheep"), Get<DmgDealer>("SquadPig").currentTarget);
            Assert.Contains(Get<NPC>("SquadPig").currentBehaivorType, new[] { NPC.behaviorType.attack, NPC.behaviorType.chase });
            // Far from any ground, the pull-back finds no place and gives up.
            var run = new System.Threading.Thread(() => Do("move Pig(Clone) 1000 0.5 1000", "move SquadPig 1000 0.5 1100", "wait 1.2")) { IsBackground = true };
            run.Start();
            Assert.True(run.Join(30000));
            // A distance over 50 shows the pig stayed where it was put, because the pull-back gave
            // up.
            Assert.True(Vector3.Distance(Obj("SquadPig").transform.position, Me.transform.position) > 50);
        }

        [Fact]
        public void Job24_NpcsWanderAndPatrolInACircleAndBackAndForth()
        {
            Start("WOLF_CITY");
            // The first non-null pool NPC serves as the wanderer and must already have a behaviour
            // assigned.
            var wanderer = Pool.CurrentNPCs.First(n => n != null).GetComponent<NPC>();
            Assert.NotNull(wanderer.currentBehaivor);
            var circle = Get<NPC>("PatrolBoar");
            var pingPong = Get<NPC>("PatrolSheep");
            // The circle patroller only moves forward through its points, from Point2 to Point3.
            // The ping-pong patroller reaches Point3 and then turns back to Point2.
            Assert.Equal("Point2", circle.nextWayPoint.name);
            Assert.True(WaitUntil(() => pingPong.nextWayPoint.name == "Point3", 4));
            Assert.True(WaitUntil(() => pingPong.nextWayPoint.name == "Point2", 6));
            Assert.Equal("Point3", circle.nextWayPoint.name);
            // A new idle point restarts the waits: the old ones no longer set the cub off early.
            var cub = Get<NPC>("WolfCub2");
            // The chained assignment sets all four times to one second, which makes the cub's
            // timing predictable.
            cub.minTimeBeforeTurn = cub.maxTimeBeforeTurn = cub.minIdleTime = cub.maxIdleTime = 1;
            Do("menu WolfCub2 FindNextPoint", "wait 1.5", "menu WolfCub2 FindNextPoint");
            Vector3 still = cub.transform.position;
            // Less than a second after the second FindNextPoint, still inside its new one-second
            // idle, the cub must not have moved.
            Do("wait 0.9");
            Assert.True(Vector3.Distance(still, cub.transform.position) < 0.1f);
        }

        [Fact]
        public void Job25_PoolKeepsTheSetNumbersAroundThePlayerAndRemovesFarOnes()
        {
            Start("WOLF_CITY");
            var spawned = Pool.CurrentNPCs.Where(n => n != null).ToList();
            // The first limit is 4. The sheep total checked at the end must come back to 4 as
            // well.
            Assert.Equal(4, Pool.limits[0].amount);
            foreach (var npc in spawned)
            {
                // Placed around where the animal spawned, before the mission moved it to its start.
                Assert.True(Vector3.Distance(npc.position, Obj("SpawnPoint").transform.position) <= 64);
                // The height is set to 0 so that the lake box is tested by horizontal position
                // only.
                Assert.False(Get<BoxCollider>("Lake").bounds.Contains(new Vector3(npc.position.x, 0, npc.position.z)));
            }
            var far = spawned.First(n => n.GetComponent<NPC>().type == AnimalController.EntityTypes.SHEEP);
            // Moving the sheep to (250, 0.5, 250) puts it far from the player. Unity's overloaded
            // == makes a destroyed Transform equal null, so the wait ends once the pool removes
            // it.
            far.position = new Vector3(250, 0.5f, 250);
            Assert.True(WaitUntil(() => far == null, 4));
            // Live sheep plus queued sheep must be back at 4, so the removed sheep was replaced or
            // queued.
            Assert.Equal(4, Pool.CurrentNPCs.Count(n => n != null && n.GetComponent<NPC>().type == AnimalController.EntityTypes.SHEEP)
                + Pool.QueueOfMobs.Count(t => t == AnimalController.EntityTypes.SHEEP));
        }

        // ---------------------------------------------------------------- the rules the jobs rest on

        [Fact]
        public void Damage_ReactionByTypeAndPlayerDeath()
        {
            Start("WOLF_CITY");
            var bite = Me.GetComponent<DmgDealer>();
            var boar = Get<DmgTaker>("PatrolBoar");
            // A bitten boar fights back against the player, while a bitten sheep runs away and
            // remembers who bit it.
            boar.TakeDMG(10, bite);
            Assert.Equal(NPC.behaviorType.attack, boar.GetComponent<NPC>().currentBehaivorType);
            Assert.Same(Me.GetComponent<DmgTaker>(), boar.GetComponent<DmgDealer>().currentTarget);

            var sheep = Get<DmgTaker>("PatrolSheep");
            sheep.TakeDMG(10, bite);
            Assert.Equal(NPC.behaviorType.runAway, sheep.GetComponent<NPC>().currentBehaivorType);
            Assert.Same(bite, sheep.GetComponent<NPC>().getDmgFrom);

            var cub = Get<DmgTaker>("WolfCub1");
            // With canTakeDmg false, the cub keeps full HP after the bite.
            cub.canTakeDmg = false;
            cub.TakeDMG(10, bite);
            Assert.Equal(cub.maxHP, cub.currentHP);

            var me = Me.GetComponent<DmgTaker>();
            me.TakeDMG(30, boar.GetComponent<DmgDealer>());
            Assert.True(Obj("Canvas/ScreenGame/Blood").activeSelf);
            // 30 damage leaves the bar at 0.7, which fits 70 of 100 HP. The comparison uses 2
            // decimal places.
            Assert.Equal(0.7f, Fill("Canvas/ScreenGame/HP/Bar"), 2);
            Do("wait 0.6");
            Forget();
            // The wolf bites the pool's bear, which bites it to death, and the lose screen pauses the game: one loss.
            me.currentHP = 5;
            // The wolf is left at 5 HP two units from the pool's bear, and a 1-point bite starts
            // the fight. Five seconds are enough for the bear to win.
            Do("move Wolf(Clone) 100 0.5 100", "move Bear(Clone) 100 0.5 102");
            Get<DmgTaker>("Bear(Clone)").TakeDMG(1, bite);
            Do("wait 5");
            Assert.True(me.isDead);
            Assert.True(Printed("analytics: LoseMissionHP {animal=") && Printed("ad: interstitial") && Printed("sound: wolf_die"));
            // Exactly one LoseMissionHP line shows that the death is reported once.
            Assert.Equal(1, Host.Printed.Count(l => l.StartsWith("analytics: LoseMissionHP")));
            Do("screen");
            Assert.True(Printed("screens: ScreenLose"));
            Forget();
            // Damage after death must not report a second loss.
            me.TakeDMG(30, boar.GetComponent<DmgDealer>());
            Assert.False(Printed("LoseMissionHP"));
        }

        [Fact]
        public void Upgrade_CostsCapAndGold()
        {
            // The gold is seeded before Start. Two HP upgrades cost 50 + 100, so 400 − 150 = 250
            // is left, and max HP goes 100 → 120 → 150, after which the cost reads "maxed".
            PlayerPrefs.SetInt("Gold", 400);
            Start("WOLF_CITY");
            Do("click Stats", "click UpgradeHP", "click UpgradeHP");
            Assert.Equal(150, Me.GetComponent<DmgTaker>().maxHP);
            Assert.Equal("maxed", TextOf("Canvas/ScreenStats/UpgradeHPCost"));
            Assert.Equal("250", TextOf("Canvas/ScreenStats/Gold"));
            Forget();
            // The third click is refused because the button is locked, and calling UpgradeStat
            // directly only logs that the stat is maxed.
            Do("click UpgradeHP");
            Assert.True(Printed("refused: UpgradeHP is locked"));
            Me.GetComponent<DmgTaker>().UpgradeStat();
            Assert.True(Printed("log: Stat already maxed out!"));
            // Hunger costs the same 150 for its two levels, so 250 − 150 = 100 is left. Water's
            // first level then costs 50, and its second level at 100 is refused with 50 gold,
            // which stays saved.
            Do("click UpgradeHunger", "click UpgradeHunger");
            Assert.Equal("maxed", TextOf("Canvas/ScreenStats/UpgradeHungerCost"));
            Assert.Equal(150, Me.GetComponent<Hunger>().maxValue);
            Assert.Equal(100, Object.FindObjectOfType<GoldController>().gold);
            Forget();
            Do("click UpgradeWater", "click UpgradeWater");
            Assert.True(Printed("log: Not enought money!"));
            Assert.Equal(1, Me.GetComponent<Thirst>().currentLVL);
            Assert.Equal(50, PlayerPrefs.GetInt("Gold"));
            // Without a stats screen the last level is bought all the same.
            var gui = MainController.instance.GetController<GUIController>();
            // With ScreenStats removed from the GUI's list and 100 gold, an upgrade from level 1
            // must still raise the level to 2.
            gui.screens.Remove(gui.FindScreen<ScreenStats>());
            Object.FindObjectOfType<GoldController>().gold = 100;
            var hunger = Me.GetComponent<Hunger>();
            hunger.currentLVL = 1;
            hunger.UpgradeStat();
            Assert.Equal(2, hunger.currentLVL);
        }

        [Fact]
        public void Experience_LevelsUpAndIsSaved()
        {
            Start("WOLF_CITY");
            var exp = Me.GetComponent<Experience>();
            Forget();
            // With a threshold of 30 at level 0, adding 35 moves the animal to level 1 with 5
            // over, and the next threshold becomes 60. Both values are saved, the stats screen
            // shows the level as "Level: 2", and an interstitial ad is printed.
            exp.currentExp += 35;
            Assert.Equal(1, exp.currentLvl);
            Assert.Equal(5, exp.currentExp);
            Assert.Equal(60, exp.ExpToReachLevel);
            Assert.Equal(1, PlayerPrefs.GetInt("WOLF_LVL"));
            Assert.Equal(5, PlayerPrefs.GetInt("WOLF_EXP"));
            Assert.Equal("Level: 2", TextOf("Canvas/ScreenStats/Level"));
            Assert.Equal("Experience: 5/60", TextOf("Canvas/ScreenStats/ExpInfo"));
            Assert.True(Printed("ad: interstitial"));
            // Adding 10 more gives 15, which must survive the restart.
            exp.currentExp += 10;
            Do("click Pause", "click ScreenPause/Restart", "wait 0.1");
            exp = Me.GetComponent<Experience>();
            Assert.Equal(1, exp.currentLvl);
            Assert.Equal(15, exp.currentExp);
            // The last level stays the last.
            exp.currentExp += 1000;
            Assert.Equal(3, exp.currentLvl);
            Assert.Equal(3, PlayerPrefs.GetInt("WOLF_LVL"));
        }

        [Fact]
        public void Family_SizeFollowsTheLevel()
        {
            Start("WOLF_CITY");
            // With one cub already taken and WolfCub2 placed beside the player, AddToHerd stays
            // hidden at level 0. Gaining 30 experience levels the animal up and shows the button
            // again.
            Do("wait 0.2", "click AddToHerd", "move WolfCub2 -3 0.5 -20", "wait 0.3");
            Assert.False(Obj("Canvas/ScreenGame/AddToHerd").activeSelf);
            Me.GetComponent<Experience>().currentExp += 30;
            Do("wait 0.3");
            Assert.True(Obj("Canvas/ScreenGame/AddToHerd").activeSelf);
            Do("click AddToHerd", "wait 0.3");
            // The second cub is named "Luna", the saved family count becomes 2, and the stats list
            // shows a second member.
            Assert.Equal("Luna", Get<FamilyMember>("WolfCub2").label);
            Assert.Equal(2, PlayerPrefs.GetInt("WOLF_FAMILY"));
            Assert.True(Obj("Canvas/ScreenStats/Family/Member2").activeSelf);
        }

        [Fact]
        public void Needs_AtZeroShowTheLoseScreenWithAnalytics()
        {
            Start("WOLF_CITY");
            // Hunger at 1 reaches zero within 2.1 s, which logs the loss, sends hunger analytics
            // and shows the lose screen.
            Me.GetComponent<Hunger>().currentValue = 1;
            Do("wait 2.1", "screen");
            Assert.True(Printed("log: Lose hunger") && Printed("analytics: LoseMissionHunger {animal="));
            Assert.True(Printed("screens: ScreenLose"));
            Do("click ScreenLose/Restart", "wait 0.1");
            Forget();
            // Setting thirst to 0 directly prints its analytics without any wait.
            Me.GetComponent<Thirst>().currentValue = 0;
            Assert.True(Printed("analytics: LoseMissionThirst {animal="));
        }

        [Fact]
        public void Pool_KeepsWaterFreeAndBiomesToTheirTypes()
        {
            Start("WOLF_CITY");
            var pool = Pool;
            // With a 3-unit radius and a 1-unit dead zone around a player standing on the lake,
            // there is no dry place, so the sheep is queued instead of placed.
            pool.radiusOfSpawn = 3;
            pool.deadZone.radius = 1;
            int count = pool.CurrentNPCs.Count;
            Me.transform.position = Obj("Lake").transform.position;
            pool.Spawn(AnimalController.EntityTypes.SHEEP);
            Assert.Equal(count, pool.CurrentNPCs.Count);
            Assert.Contains(AnimalController.EntityTypes.SHEEP, pool.QueueOfMobs);

            Me.transform.position = Obj("BiomeForest").transform.position;
            pool.QueueOfMobs.Clear();
            // In the forest biome the bear is queued, while the boar is placed inside the forest
            // box.
            pool.Spawn(AnimalController.EntityTypes.BEAR);
            Assert.Equal(new[] { AnimalController.EntityTypes.BEAR }, pool.QueueOfMobs);
            pool.Spawn(AnimalController.EntityTypes.BOAR);
            Assert.Equal(count + 1, pool.CurrentNPCs.Count);
            Assert.Equal(AnimalController.EntityTypes.BOAR, pool.CurrentNPCs.Last().GetComponent<NPC>().type);
            Assert.True(Get<BoxCollider>("BiomeForest").bounds.Contains(pool.CurrentNPCs.Last().position));

            // Nothing is placed inside the player's dead zone.
            pool.radiusOfSpawn = 20;
            // On open ground, with a 20-unit radius and a 12-unit dead zone, all 8 sheep are
            // placed (count + 1 boar + 8). Skip(count + 1) checks only those new sheep against the
            // dead zone.
            pool.deadZone.radius = 12;
            Me.transform.position = new Vector3(100, 0.5f, 100);
            for (int i = 0; i < 8; i++) pool.Spawn(AnimalController.EntityTypes.SHEEP);
            Assert.Equal(count + 9, pool.CurrentNPCs.Count);
            Assert.DoesNotContain(pool.CurrentNPCs.Skip(count + 1), n => pool.deadZone.bounds.Contains(n.position));
        }

        [Fact]
        public void Squad_KilledNpcLeaderHandsOverToAMember()
        {
            // Mission 4's boar pack: BoarLeader leads PackBoar1 and PackBoar2.
            Do("load WOLF_CITY", "wait 0.1", "send DataController GoToNextLevel", "send DataController GoToNextLevel", "send DataController GoToNextLevel", "wait 1");
            // 100 damage kills the leader. After 0.1 s it is gone, PackBoar1 has become the
            // SquadLeader, and PackBoar2 now follows it.
            Get<DmgTaker>("BoarLeader").TakeDMG(100, Me.GetComponent<DmgDealer>());
            Do("wait 0.1");
            Assert.Null(Host.Find("BoarLeader"));
            var heir = Get<SquadLeader>("PackBoar1");
            Assert.NotNull(heir);
            Assert.Null(Get<SquadMember>("PackBoar1"));
            Assert.Same(heir, Get<SquadMember>("PackBoar2").squadLeader);
            // The leader's kill gives the player the same 15 experience as a sheep.
            Assert.Equal(15, Me.GetComponent<Experience>().currentExp);
        }
    }
}
