/*
 * Drives the main menu scene through scripted steps and checks the screens, lock states, saved
 * preferences and printed side effects that follow. Small static helpers read the shared
 * DataController and UI components by path, so each test can assert on a button's interactability,
 * a label's text or an image's alpha after a step sequence. Several tests seed PlayerPrefs with
 * the wolf-city progress key before any step, because lock states come from that saved progress
 * when the screens open. The wheel tests first rig the reward chances so the spin result is fixed.
 * The last tests call DataController and SpinWheelSetup directly rather than through the UI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Animals;
using TalroDor.VSRATE;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VALRABEX.Plugins.Rewards;
using Xunit;

namespace Tests
{
    /// <summary>Jobs 1 to 13: the main menu and its meta features, through the scene "mainMenu".</summary>
    public class MenuTests : Play
    {
        /// <summary>
        /// PlayerPrefs key for the wolf's unlocked progress in the city in mission mode;
        /// Progress_KeysAndUpwardOnlySaving asserts that GetCurrentMissionProgressName builds
        /// exactly this string, so seeding it targets the key the game reads.
        /// </summary>
        const string WolfCity = "WOLF_CITY_MISSION_UNLOCKED_LEVEL";

        /// <summary>
        /// Evaluated on every access, with no reference cached in the test class.
        /// </summary>
        static DataController Data { get { return Get<DataController>("DataController"); } }

        /// <summary>
        /// A button counts as locked when it is not interactable; this serves both menu entries and
        /// the wheel's Close and Spin buttons.
        /// </summary>
        static bool Locked(string path) { return !Get<Button>(path).interactable; }

        static string TextOf(string path) { return Get<Text>(path).text; }

        /// <summary>
        /// Only the alpha channel is read, which the rating test uses to tell a lit star (1) from
        /// an unlit one (0).
        /// </summary>
        static float Alpha(string path) { return Get<Image>(path).color.a; }

        /// <summary>Gives every wheel slot but one a zero chance.</summary>
        static void WheelLandsOn(int slot)
        {
            // Mutates the spinWheelSetup held by the FortuneWheel's RewardSpinScript, so the rig
            // holds for every spin that follows in the same test.
            var setup = Get<RewardSpinScript>("FortuneWheel").spinWheelSetup;
            // Zeroing every chance first matters: in SpinWheelSetup_PicksSlotsByChance a
            // zero-chance slot was not picked in 4000 draws. For example, WheelLandsOn(5) leaves
            // weight 1 at index 5 and 0 everywhere else.
            foreach (var item in setup.rewardsList) item.chance = 0;
            setup.rewardsList[slot].chance = 1;
        }

        [Fact]
        public void PickAnimal_LocksAnimalsWithoutMissions()
        {
            // GOAT is refused and its Lock child is shown, while WOLF is open; picking WOLF
            // records it in DataController and swaps the animal screen for the location screen.
            Do("click Play", "click GOAT");
            Assert.True(Printed("refused: GOAT is locked"));
            Assert.True(Obj("GOAT/Lock").activeSelf);
            Assert.False(Obj("WOLF/Lock").activeSelf);
            Do("click WOLF");
            Assert.Equal(DataController.animal.WOLF, Data.currentAnimal);
            Assert.True(Obj("ScreenSelectLocation").activeSelf);
            Assert.False(Obj("ScreenSelectAnimal").activeSelf);
        }

        [Fact]
        public void PickLocation_LocksPlacesTheAnimalLacks()
        {
            // PIG has no city mission, so CITY is refused; after going back and picking WOLF, CITY
            // is interactable, so the lock follows the animal chosen.
            Do("click Play", "click PIG", "click CITY");
            Assert.True(Printed("refused: CITY is locked"));
            Do("click LocationBack", "click WOLF");
            Assert.False(Locked("CITY"));
            Do("click FARM");
            Assert.Equal(DataController.location.FARM, Data.currentLocation);
            Assert.True(Obj("ScreenSelectMode").activeSelf);
        }

        [Fact]
        public void PickMode_OpensMissionsOnlyWithASecondMission()
        {
            // Progress 2 is seeded before the menu opens; the check on levelUnloced below shows it
            // is read in when Missions is chosen.
            PlayerPrefs.SetInt(WolfCity, 2);
            Do("click Play", "click WOLF", "click FARM");
            // On FARM, Missions and Multiplayer are locked and Survival is open; switching to CITY
            // opens Missions while Multiplayer stays locked.
            Assert.True(Locked("Missions") && Locked("Multiplayer") && !Locked("Survival"));
            Do("click ModeBack", "click CITY");
            Assert.True(!Locked("Missions") && Locked("Multiplayer"));
            Do("click Missions");
            // At this point the analytics payload carries animal, location and mode but no mission
            // index yet.
            Assert.True(Printed("analytics: selectModeLocationAnimal {animal=WOLF, location=CITY, mode=MISSION}"));
            Assert.Equal(2, Data.levelUnloced);
            Assert.True(Obj("ScreenSelectMission").activeSelf);
        }

        [Fact]
        public void PickMission_UnlocksUpToSavedProgress()
        {
            PlayerPrefs.SetInt(WolfCity, 2);
            // Buttons are 1-based while currentMission is 0-based (Mission1 gives 0), so with
            // progress 2 the open buttons run through Mission3, index 2, and Mission4 is refused.
            Do("click Play", "click WOLF", "click CITY", "click Missions", "click Mission4");
            Assert.True(Printed("refused: Mission4 is locked"));
            // A locked button shows its Lock child and hides its Text child; an open one shows the
            // reverse.
            Assert.True(Obj("Mission4/Lock").activeSelf && !Obj("Mission4/Text").activeSelf);
            Assert.True(Obj("Mission3/Text").activeSelf && !Obj("Mission3/Lock").activeSelf);
            // Mission6 stays visible though locked, while PIG on FARM hides Mission3 entirely, so
            // whether a button is shown differs from whether it is locked.
            Assert.True(Obj("Mission6").activeSelf);
            Do("click MissionBack", "click ModeBack", "click LocationBack", "click PIG", "click FARM", "click Missions");
            Assert.False(Obj("Mission3").activeSelf);
            Do("click Mission1");
            Assert.Equal(0, Data.currentMission);
        }

        [Fact]
        public void Loading_ReportsShowsProgressAndLoadsThePlace()
        {
            Do("click Play", "click WOLF", "click CITY", "click Missions", "click Mission1");
            // Choosing a mission sends the same analytics event again, now with the 0-based
            // mission index added.
            Assert.True(Printed("analytics: selectModeLocationAnimal {animal=WOLF, location=CITY, mode=MISSION, mission=0}"));
            Assert.True(Obj("LoadingPanel").activeInHierarchy);
            var slider = Get<Slider>("LoadingPanel/Progress");
            var values = new List<float>();
            // Samples the loading slider once per Host.Step until the active scene changes, capped
            // at 20 steps so that a stalled load fails the scene assertion below rather than
            // looping forever.
            for (int i = 0; i < 20 && SceneManager.GetActiveScene().name == "mainMenu"; i++)
            {
                values.Add(slider.value);
                Host.Step();
            }
            // The loaded scene's name is the animal and the location joined by an underscore.
            Assert.Equal("WOLF_CITY", SceneManager.GetActiveScene().name);
            // At least one sample strictly between 0 and 1 shows the bar passed through
            // intermediate values instead of jumping straight to full.
            Assert.Contains(values, v => v > 0 && v < 1);
            Assert.Equal(DataController.animal.WOLF, Data.currentAnimal);
            // A scene without a Loading loads all the same.
            Loading.LoadLevel("mainMenu");
            Do("wait 0.2");
            Assert.Equal("mainMenu", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void LevelMenu_UnlocksByProgressAndLoadsGame()
        {
            PlayerPrefs.SetInt(WolfCity, 2);
            // Location2 is refused and shows its lock image; Location1 opens the level list, where
            // lock images and interactability follow the same saved progress as the mission
            // buttons.
            Do("click Play", "click WOLF", "click CITY", "click Missions", "click Levels", "click Location2");
            Assert.True(Printed("refused: Location2 is locked") && Get<Image>("Location2/ImageMask/ImageLock").enabled);
            Do("click Location1");
            Assert.True(Obj("LevelList").activeSelf);
            Assert.True(Get<Image>("Level4/Mask/Lock").enabled && Locked("Level4"));
            Assert.False(Get<Image>("Level3/Mask/Lock").enabled);
            // Level3 is open with progress 2 and loads the Game scene with currentMission 2, that
            // level's 0-based index.
            Do("click Level3");
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            Assert.Equal(2, Data.currentMission);
        }

        [Fact]
        public void Gold_IsShownAndKeptInPrefs()
        {
            // Gold is stored under the Gold key and read back when mainMenu loads.
            PlayerPrefs.SetInt("Gold", 300);
            Do("load mainMenu");
            Assert.Equal("300", TextOf("ScreenStart/Gold"));
            // Changing GoldController.gold refreshes both gold labels and writes the new total to
            // PlayerPrefs without an explicit save call: 300 plus 50 shows 350 in FreeGoldGold and
            // in the stored key.
            Get<GoldController>("MainController").gold += 50;
            Assert.Equal("350", TextOf("FreeGoldGold"));
            Assert.Equal(350, PlayerPrefs.GetInt("Gold"));
        }

        [Fact]
        public void Wheel_SpinsToThePickedSlotAndPays()
        {
            // The spin starts only after a rewarded ad reports watched, and the Close button stays
            // locked while the wheel turns.
            WheelLandsOn(5);
            Do("click SpinWheelButton", "click Spin");
            Assert.True(Printed("ad: rewarded (watched)") && Locked("WheelClose"));
            Do("wait 11");
            Assert.True(Obj("PopupWin").activeSelf);
            // Slot 5 pays 200 gold, which reaches the start screen's counter from a balance of 0.
            Assert.Equal("You won 200 gold!", TextOf("PopupWin/Title"));
            Assert.Equal("200", TextOf("ScreenStart/Gold"));
            // The wheel's final z rotation must be within half a degree of 225, so the visible
            // stop matches the paid slot.
            Assert.InRange(Obj("Wheel").transform.eulerAngles.z, 224.5f, 225.5f);
            Assert.False(Locked("WheelClose"));
        }

        [Fact]
        public void Wheel_EmptySlotShowsLosePopup()
        {
            // Slot 2 pays nothing: the lose popup appears instead of the win popup, and the gold
            // label stays at 0.
            WheelLandsOn(2);
            Do("click SpinWheelButton", "click Spin", "wait 11");
            Assert.True(Obj("PopupLose").activeSelf && !Obj("PopupWin").activeSelf);
            Assert.Equal("0", TextOf("ScreenStart/Gold"));
        }

        [Fact]
        public void Wheel_AdClosedEarlyDoesNotSpinAndReopens()
        {
            Do("click SpinWheelButton", "ad closed", "click Spin");
            // With the ad closed early, Spin is locked and no wheel sound plays; after the wait
            // the panel is still open and Spin is interactable again.
            Assert.True(Printed("ad: rewarded (closed early)") && Locked("Spin"));
            Do("wait 11");
            Assert.False(Printed("sound: wheel"));
            Assert.True(Obj("WheelPanel").activeSelf && !Locked("Spin"));
            Assert.Equal("0", TextOf("ScreenStart/Gold"));
            // A later ad of another button does not turn the wheel.
            Do("ad watched", "click FreeGoldButton", "click Earn", "wait 11");
            // The FreeGold ad is watched in full, yet only Earn's reward of 100 is paid and the
            // wheel does not turn.
            Assert.False(Printed("sound: wheel"));
            Assert.Equal("100", TextOf("FreeGoldGold"));
        }

        [Fact]
        public void EarnButton_PaysOnlyForACompletedAd()
        {
            // Earn pays nothing when the ad is closed early; once ads report watched, a second
            // Earn pays 100 and writes it to the Gold preference.
            Do("click FreeGoldButton", "ad closed", "click Earn");
            Assert.Equal("0", TextOf("FreeGoldGold"));
            Do("ad watched", "click Earn");
            Assert.Equal("100", TextOf("FreeGoldGold"));
            Assert.Equal(100, PlayerPrefs.GetInt("Gold"));
            // The wheel's ad, watched while the button is shown, pays the wheel's prize alone.
            WheelLandsOn(2);
            // The wheel's ad runs while the FreeGold screen is open; with slot 2 rigged the lose
            // popup shows and gold stays at 100, so Earn did not also claim that ad's reward.
            Do("click FreeGoldBack", "click SpinWheelButton", "click FreeGoldButton", "click Spin", "wait 11");
            Assert.True(Obj("PopupLose").activeSelf);
            Assert.Equal("100", TextOf("FreeGoldGold"));
        }

        [Fact]
        public void Rating_TogglesLightsStarsOpensStoreAndMail()
        {
            // Rate opens the rating window and relabels its own text; two Rate presses in a row,
            // at the end of the test, leave the window closed.
            Do("click Rate", "wait 0.02");
            Assert.True(Obj("RatingWindow").activeSelf);
            Assert.Equal("Hide Rating Windows", TextOf("Rate/Text"));
            Do("click Star3");
            // Clicking Star3 lights Star3 but not Star4.
            Assert.True(Alpha("Star3") == 1 && Alpha("Star4") == 0);
            Do("click RateUsButton", "click SendEmail");
            Assert.True(Printed("open url: market://details?id=com.evrotro.animals"));
            // The mail link carries the chosen rating URL-encoded in its body, so the 3 picked
            // above appears there as 3 out of 5.
            Assert.True(Printed("open url: mailto:support@wildanimals.example?subject=Wild%20Animals%20feedback&body=Rating%3A%203%2F5"));
            Do("click CloseRating");
            Assert.False(Obj("RatingWindow").activeSelf);
            Do("click Rate", "click Rate");
            Assert.False(Obj("RatingWindow").activeSelf);
        }

        [Fact]
        public void UrlButtons_OpenPublisherSearchAndAppPage()
        {
            // The publisher searched by More Games depends on the bundle identifier; the finally
            // block restores the identifier so later tests see the original value.
            Do("click MoreGames", "click StorePage");
            Assert.True(Printed("open url: market://search?q=pub:Publisher+One"));
            Assert.True(Printed("open url: market://details?id=com.evrotro.animals"));
            string bundle = Application.bundleIdentifier;
            try
            {
                Application.bundleIdentifier = "com.sellatia.wild.animals";
                // The menu is reloaded after the identifier changes, and the search link then
                // reflects the new value.
                Do("load mainMenu", "wait 0.1", "click MoreGames");
                Assert.True(Printed("open url: market://search?q=pub:Publisher+Two"));
            }
            finally
            {
                Application.bundleIdentifier = bundle;
            }
        }

        [Fact]
        public void Notification_IsSent()
        {
            // Sending SendNotification to GM_Notifications schedules a notification 86400 seconds,
            // one day, ahead.
            Do("send GM_Notifications SendNotification");
            Assert.True(Printed("notification in 86400 s: Wild Animals - Your pack is waiting for you!"));
        }

        [Fact]
        public void Localization_FillsFieldsMarksMissingKeysAndDescribesEveryMission()
        {
            // Text fields are filled from the current translation; a key with no entry is shown as
            // the key wrapped in percent signs, as the News label shows.
            Assert.Equal("Wild Animals", TextOf("ScreenStart/Title"));
            Assert.Equal("Play", TextOf("Play/Text"));
            Assert.Equal("%MENU_NEWS%", TextOf("ScreenStart/News"));
            var translation = Get<LocalizationController>("MainController").currentTranslation;
            Assert.True(new[] { "GAME_MENU_MISSION", "STATS_LEVEL", "STATS_EXP" }.All(translation.ContainsKey));
            // Every allowed mission needs a description key for each level, built as
            // animal_location_MISSION_n with n from 1 to its levels count (for example
            // WOLF_CITY_MISSION_1); the key is the failure message, so a miss names it.
            foreach (var m in Data.allowedMissions)
                for (int n = 1; n <= m.levels; n++)
                    Assert.True(translation.ContainsKey(m.animal + "_" + m.location + "_MISSION_" + n), m.animal + "_" + m.location + "_MISSION_" + n);
        }

        [Fact]
        public void Progress_KeysAndUpwardOnlySaving()
        {
            var data = Data;
            // The progress key is animal, location and mode followed by UNLOCKED_LEVEL, joined by
            // underscores.
            Assert.Equal(WolfCity, data.GetCurrentMissionProgressName(DataController.animal.WOLF, DataController.location.CITY, DataController.mode.MISSION));
            data.Load(DataController.animal.PIG, DataController.location.FARM, DataController.mode.SURVIVLE);
            // Loading a place with no saved progress writes 0 to its key; the -1 default would
            // show if nothing were written.
            Assert.Equal(0, PlayerPrefs.GetInt("PIG_FARM_SURVIVLE_UNLOCKED_LEVEL", -1));
            PlayerPrefs.SetInt(WolfCity, 5);
            data.currentMission = 3;
            // Save only raises the stored value: with 5 stored, currentMission 3 leaves 5, and
            // currentMission 6 raises it to 6.
            data.Save(DataController.animal.WOLF, DataController.location.CITY, DataController.mode.MISSION);
            Assert.Equal(5, PlayerPrefs.GetInt(WolfCity));
            data.currentMission = 6;
            data.Save(DataController.animal.WOLF, DataController.location.CITY, DataController.mode.MISSION);
            Assert.Equal(6, PlayerPrefs.GetInt(WolfCity));
            Debug.isDebugBuild = true;
            // With Debug.isDebugBuild set, Load gives a levelUnloced of 63 even for PIG in CITY.
            data.Load(DataController.animal.PIG, DataController.location.CITY, DataController.mode.MISSION);
            Assert.Equal(63, data.levelUnloced);
        }

        [Fact]
        public void MissionLocks_CountOnlyTheCurrentPlaceWithAnExclusiveBound()
        {
            var data = Data;
            // dataContainsMission looks only at the current animal and location, and its bound is
            // exclusive: WOLF in CITY accepts 5 but not 6.
            data.currentAnimal = DataController.animal.WOLF;
            data.currentLocation = DataController.location.CITY;
            Assert.True(data.dataContainsMission(5));
            Assert.False(data.dataContainsMission(6));
            // On FARM the wolf has no mission 1, and PIG has no CITY location at all.
            data.currentLocation = DataController.location.FARM;
            Assert.False(data.dataContainsMission(1));
            Assert.False(data.dataContainsLocation(DataController.location.CITY, DataController.animal.PIG));
        }

        [Fact]
        public void SpinWheelSetup_PicksSlotsByChance()
        {
            // A setup built outside any scene, with weights 1, 0 and 3.
            var setup = ScriptableObject.CreateInstance<SpinWheelSetup>();
            setup.rewardsList = new[] { new RewardItem { chance = 1 }, new RewardItem { chance = 0 }, new RewardItem { chance = 3 } };
            var picks = Enumerable.Range(0, 4000).Select(_ => setup.GetRandItem()).ToList();
            Assert.DoesNotContain(1, picks);
            // Over 4000 draws slot 2 should come up about three times as often as slot 0, weight 3
            // against 1; the 2.5 to 3.5 window allows for randomness.
            Assert.InRange(picks.Count(p => p == 2) / (double)picks.Count(p => p == 0), 2.5, 3.5);
            foreach (var item in setup.rewardsList) item.chance = 0;
            // With every weight at zero, GetRandItem returns 0.
            Assert.Equal(0, setup.GetRandItem());
            setup.useChances = false;
            // With useChances off the weights are ignored, so the zero-weight slot 1 shows up
            // within 100 draws.
            Assert.Contains(1, Enumerable.Range(0, 100).Select(_ => setup.GetRandItem()));
        }
    }
}
