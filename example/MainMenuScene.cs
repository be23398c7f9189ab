// The scene "mainMenu", as its scene file would hold it: the controllers, the menu screens (start,
// animal, location, mode, mission, loading), the gold fields, the fortune wheel, the free-gold
// button, the rating window, the store links, the notification sender and the level menu. Layout and
// inspector values only; everything the menu does comes from src/.
using System.Collections.Generic;
using Animals;
using TalroDor.VSRATE;
using UnityEngine;
using UnityEngine.UI;
using VALRABEX.Plugins.Rewards;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// Build lays out the whole menu. The helpers register each screen with the GUIController,
    /// chain screens through ButtonParent steps and list texts for localization.
    /// </summary>
    static class MainMenuScene
    {
        public static void Build()
        {
            // DataController on its own object: its Start keeps it across loads (or, for a duplicate
            // from a later visit, hands over and destroys its own object), so it comes first.
            var data = Add<DataController>(Go("DataController"), d =>
            {
                // The menu starts on the wolf; unlocked buttons are white and locked ones grey.
                d.currentAnimal = DataController.animal.WOLF;
                d.unlockedButtonColor = Color.white;
                d.lockedButtonColor = Color.grey;
            });

            // Unlike the game scene, all the menu's controllers share the one MainController
            // object.
            var main = Go("MainController");
            var mainController = Add<MainController>(main);
            var gui = Add<GUIController>(main);
            var sound = Add<SoundController>(main, s =>
            {
                s.monoSource1 = Add<AudioSource>(main);
                s.monoSource2 = Add<AudioSource>(main);
                s.monoSource3 = Add<AudioSource>(main);
                s.gameSounds = new GameSounds
                {
                    ambient = Clip("ambient", 30),
                    win = Clip("win"),
                    lose = Clip("lose"),
                    click = Clip("click", 0.1f)
                };
            });
            // Adds the ENG file to the existing csvFiles list rather than replacing it.
            var localization = Add<LocalizationController>(main, l =>
            {
                l.currentLang = LocalizationController.Language.ENG;
                l.csvFiles.Add(Csv("ENG"));
            });
            var goldController = Add<GoldController>(main);
            // Five controllers, in this order.
            mainController.controllers = new List<Controller> { data, gui, sound, localization, goldController };

            var camera = Go("MainCamera", null, new Vector3(0, 1, -10));
            camera.tag = "MainCamera";
            Add<Camera>(camera);

            var canvas = UI("Canvas", null).transform;

            // Start screen.
            var start = Screen<ScreenStart>(canvas, "ScreenStart", gui, true);
            // Field registers this Text under MENU_TITLE. The Gold text below joins GoldFields,
            // and FreeGold later adds a second gold field.
            Field(localization, "MENU_TITLE", Text(start.transform, "Title"));
            Text(start.transform, "GoldLabel", "Gold:");
            gui.GoldFields.Add(Text(start.transform, "Gold", "0"));
            Field(localization, "MENU_NEWS", Text(start.transform, "News"));
            // The Play label is empty here and is localized through its child found by the name
            // "Text". If Button makes no such child, Find returns null and GetComponent throws
            // NullReferenceException.
            var play = Button(start.transform, "Play", null, "");
            Field(localization, "MENU_PLAY", play.transform.Find("Text").GetComponent<Text>());

            // Animal, location, mode and mission screens.
            var animals = Screen<ScreenSelectAnimal>(canvas, "ScreenSelectAnimal", gui, false);
            // Each Screen call appends to gui.screens, so the list follows creation order with
            // start first; only start is shown.
            var locations = Screen<ScreenSelectLocation>(canvas, "ScreenSelectLocation", gui, false);
            var modes = Screen<ScreenSelectMode>(canvas, "ScreenSelectMode", gui, false);
            var missions = Screen<ScreenSelectMission>(canvas, "ScreenSelectMission", gui, false);
            var loading = Screen<ScreenLoading>(canvas, "ScreenLoading", gui, false);

            // Play sets the animal screen as objectToOn and start as objectToOff. Each Back button
            // below sets the reverse pair for its screen.
            Step<ButtonParent>(play, animals, start);

            Field(localization, "MENU_SELECT_ANIMAL", Text(animals.transform, "Title"));
            // Each animal choice leads on to the location screen; the four are kept in
            // animalButtons in this order.
            var wolf = Choice<ButtonAnimal>(animals, "WOLF", locations, b => b.buttonAnimal = DataController.animal.WOLF);
            var pig = Choice<ButtonAnimal>(animals, "PIG", locations, b => b.buttonAnimal = DataController.animal.PIG);
            var goat = Choice<ButtonAnimal>(animals, "GOAT", locations, b => b.buttonAnimal = DataController.animal.GOAT);
            var bear = Choice<ButtonAnimal>(animals, "BEAR", locations, b => b.buttonAnimal = DataController.animal.BEAR);
            animals.animalButtons = new List<ButtonAnimal> { wolf, pig, goat, bear };
            Step<ButtonParent>(Button(animals.transform, "AnimalBack", null, "Back"), start, animals);

            Field(localization, "MENU_SELECT_LOCATION", Text(locations.transform, "Title"));
            var city = Choice<ButtonLocation>(locations, "CITY", modes, b => b.buttonLocation = DataController.location.CITY);
            var farm = Choice<ButtonLocation>(locations, "FARM", modes, b => b.buttonLocation = DataController.location.FARM);
            locations.locationButtons = new List<ButtonLocation> { city, farm };
            Step<ButtonParent>(Button(locations.transform, "LocationBack", null, "Back"), animals, locations);

            Field(localization, "MENU_SELECT_MODE", Text(modes.transform, "Title"));
            // Missions leads to the mission list, while Survival and Multiplayer go straight to
            // loading.
            var missionMode = Choice<ButtonMode>(modes, "Missions", missions, b => b.buttonMode = DataController.mode.MISSION);
            var survival = Choice<ButtonMode>(modes, "Survival", loading, b => b.buttonMode = DataController.mode.SURVIVLE);
            var multiplayer = Choice<ButtonMode>(modes, "Multiplayer", loading, b => b.buttonMode = DataController.mode.MILTIPLAYER);
            Field(localization, "MENU_MISSIONS", missionMode.transform.Find("Text").GetComponent<Text>());
            Field(localization, "MENU_SURVIVAL", survival.transform.Find("Text").GetComponent<Text>());
            Field(localization, "MENU_MULTIPLAYER", multiplayer.transform.Find("Text").GetComponent<Text>());
            modes.modeButtons = new List<ButtonMode> { missionMode, survival, multiplayer };
            Step<ButtonParent>(Button(modes.transform, "ModeBack", null, "Back"), locations, modes);

            Field(localization, "GAME_MENU_MISSION", Text(missions.transform, "Title"));
            var missionList = UI("Missions", missions.transform);
            Add<RenameChildes>(missionList, r => r.buttonText = "Mission");
            for (int i = 1; i <= 6; i++)
            {
                // Mission1 gets missionNumder 0 and Mission6 gets 5. Each mission button leads to
                // loading and sets the missions screen as objectToOff.
                int number = i - 1;
                missions.missionButtons.Add(Choice<ButtonMission>(missionList.transform, "Mission" + i, i.ToString(), loading, missions, b => b.missionNumder = number));
            }
            Step<ButtonParent>(Button(missions.transform, "MissionBack", null, "Back"), modes, missions);

            // Loading screen: Loading's panel and progress slider.
            var loadingPanel = UI("LoadingPanel", loading.transform, false);
            Field(localization, "MENU_LOADING", Text(loadingPanel.transform, "Text"));
            var progress = Slider(loadingPanel.transform, "Progress");
            // The Loading component sits on the loading screen, with the hidden panel as Back and
            // the slider as Progress.
            Add<Loading>(loading.gameObject, l =>
            {
                l.Back = loadingPanel;
                l.Progress = progress;
            });

            // Runs after the animal and location choices exist. A WOLF entry gets the wolf button
            // and any other animal the pig button; CITY gets the city button and any other
            // location the farm button.
            data.allowedMissions = AllowedMissions();
            foreach (var entry in data.allowedMissions)
            {
                entry.animalButton = (entry.animal == DataController.animal.WOLF ? wolf : pig).GetComponent<Button>();
                entry.locationButton = (entry.location == DataController.location.CITY ? city : farm).GetComponent<Button>();
            }

            // These builders need the screens, the start screen and the localization controller
            // made above.
            LevelMenu(missions.transform, data);
            FortuneWheel(canvas, start.transform, localization);
            FreeGold(canvas, start.gameObject, gui, localization);
            Rating(canvas, start.transform);

            // Store links.
            var moreGames = Button(start.transform, "MoreGames", null, "More games");
            // The URLButton goes on the button's own object, and its method becomes the click
            // listener; the store page button follows the same pattern.
            moreGames.onClick.AddListener(Add<URLButton>(moreGames.gameObject).FreeGamesBtn);
            var storePage = Button(start.transform, "StorePage", null, "Store page");
            storePage.onClick.AddListener(Add<URLButton>(storePage.gameObject).RateUs);

            // Local notifications, kept across scenes.
            var notifications = Go("GM_Notifications");
            // The notification and GM_Notifications share one object, which GM_Notifications
            // references.
            var notification = Add<ELANNotification>(notifications, n =>
            {
                n.title = "Wild Animals";
                n.message = "Your pack is waiting for you!";
                n.delay = 86400;
            });
            Add<GM_Notifications>(notifications, g => g.notification = notification);
        }

        /// <summary>The missions each animal and place offers (DataController.allowedMissions).</summary>
        public static List<MaxMission> AllowedMissions()
        {
            // Returns a new list on each call; GameScene takes the same table. Wolf in the city
            // has 6 levels, wolf on the farm 1 and pig on the farm 2. Goat and bear have no entry.
            return new List<MaxMission>
            {
                new MaxMission { animal = DataController.animal.WOLF, location = DataController.location.CITY, levels = 6 },
                new MaxMission { animal = DataController.animal.WOLF, location = DataController.location.FARM, levels = 1 },
                new MaxMission { animal = DataController.animal.PIG, location = DataController.location.FARM, levels = 2 }
            };
        }

        /// <summary>The level menu: location and level buttons as MenuManager looks them up.</summary>
        static void LevelMenu(Transform missions, DataController data)
        {
            // The level menu hangs under missions.root, the top of the hierarchy, and starts
            // hidden. The Levels button on the missions screen opens it and sets missions as
            // objectToOff.
            var levelMenu = UI("LevelMenu", missions.root, false);
            Step<ButtonParent>(Button(missions, "Levels", null, "Levels"), levelMenu.transform, missions);
            var locationButtons = new List<LocationLevel>();
            var levelList = UI("LevelList", levelMenu.transform, false);
            string[] locations = { "Location1", "Location2" };
            for (int i = 0; i < locations.Length; i++)
            {
                var button = Button(levelMenu.transform, locations[i], null, "Location " + (i + 1));
                var mask = UI("ImageMask", button.transform);
                Image(mask.transform, "ImageBG", "location" + (i + 1));
                Image(mask.transform, "ImageLock", "lock");
                // Each location button opens the level list and leaves objectToOff null.
                Step<ButtonParent>(button, levelList.transform, (Transform)null);
                // enableOnLevel is i * 3, so Location1 gets 0 and Location2 gets 3.
                locationButtons.Add(new LocationLevel { locationButton = button.gameObject, enableOnLevel = i * 3 });
            }
            var levelLoading = UI("LevelLoading", levelMenu.transform, false);
            var levelLoadingPanel = UI("Panel", levelLoading.transform, false);
            Text(levelLoadingPanel.transform, "Text", "Loading...");
            var menu = Add<MenuManager>(levelMenu);
            menu.locationButtons = locationButtons.ToArray();
            var levels = new GameObject[6];
            for (int i = 0; i < levels.Length; i++)
            {
                // level is copied per iteration because the click lambda runs later. Capturing the
                // shared loop variable would leave every button loading 7, while the copy gives
                // Level1 to Level6 the values 1 to 6.
                int level = i + 1;
                var button = Button(levelList.transform, "Level" + level, () => menu.LoadGame(level), level.ToString());
                var mask = UI("Mask", button.transform);
                Image(mask.transform, "ImageCar", "level" + level);
                Image(mask.transform, "Lock", "lock");
                levels[i] = button.gameObject;
            }
            // The member names are plain strings, so the compiler does not check them against
            // MenuManager.
            Set(menu, "levelButtons", levels);
            Set(menu, "loadingMenu", levelLoadingPanel);
            Set(menu, "loadingCanvas", levelLoading);
            Set(menu, "dataContainer", data.gameObject);
            Step<ButtonParent>(Button(levelMenu.transform, "LevelsBack", null, "Back"), missions, levelMenu.transform);
        }

        /// <summary>The fortune wheel: its button on the start screen, the panel, the wheel and its setup asset.</summary>
        static void FortuneWheel(Transform canvas, Transform start, LocalizationController localization)
        {
            // The setup asset exists only in memory, made with ScriptableObject.CreateInstance.
            var setup = ScriptableObject.CreateInstance<SpinWheelSetup>();
            setup.name = "SpinWheelSetup";
            // Eight slots whose chances add up to 100 (2+25+15+20+15+10+10+3). Two slots pay 0
            // gold, and the 1000-gold slot has the smallest chance, 2.
            setup.rewardsList = new[]
            {
                new RewardItem { count = 1000, chance = 2 },
                new RewardItem { count = 50, chance = 25 },
                new RewardItem { count = 0, chance = 15 },
                new RewardItem { count = 100, chance = 20 },
                new RewardItem { count = 0, chance = 15 },
                new RewardItem { count = 200, chance = 10 },
                new RewardItem { count = 25, chance = 10 },
                new RewardItem { count = 500, chance = 3 }
            };
            // Speed 2, spin time between 1 and 3, with useChances set.
            setup.speed = 2;
            setup.spinDurationMin = 1;
            setup.spinDurationMax = 3;
            setup.useChances = true;

            var wheelButton = Button(start, "SpinWheelButton", null, "");
            Field(localization, "MENU_WHEEL", wheelButton.transform.Find("Text").GetComponent<Text>());

            var root = UI("FortuneWheel", canvas);
            var panel = UI("WheelPanel", root.transform, false);
            var wheel = Image(panel.transform, "Wheel", "wheel").gameObject;
            Add<SpinWheel>(wheel, w =>
            {
                w.soundWheel = Add<AudioSource>(wheel, a => a.clip = Clip("wheel", 1));
                // The main curve eases from 0 to 1. The sound curve falls linearly from 1.5 to
                // 0.5, and one more ease curve is appended to animationCurves.
                w.animationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
                w.animationCurveSound = AnimationCurve.Linear(0, 1.5f, 1, 0.5f);
                w.animationCurves.Add(AnimationCurve.EaseInOut(0, 0, 1, 1));
            });
            var money = Text(panel.transform, "WheelGold", "0");
            var spin = Button(panel.transform, "Spin", null, "Spin");
            var close = Button(panel.transform, "WheelClose", null, "Close");
            var win = UI("PopupWin", panel.transform, false);
            var title = Text(win.transform, "Title");
            var count = Text(win.transform, "Count");
            var closeWin = Button(win.transform, "CloseWin", null, "OK");
            var lose = UI("PopupLose", panel.transform, false);
            Text(lose.transform, "Text", "No luck this time!");
            var closeLose = Button(lose.transform, "CloseLose", null, "OK");

            // The handler holds every part of the wheel panel. Only close is wired here, to
            // OnCloseClick; the spin, closeWin and closeLose buttons are only handed over.
            var handler = Add<RewardSpinUIHandler>(root, h =>
            {
                h.spinWheelBtn = wheelButton;
                h.moneyText = money;
                h.spinBtn = spin;
                h.panel = panel;
                h.popupWin = win;
                h.closeWinButton = closeWin;
                h.textTitle = title;
                h.textCount = count;
                // Two format strings with a {0} placeholder for the amount won.
                h.formatTitle = new[] { "Jackpot! {0} gold!", "You won {0} gold!" };
                h.popupLose = lose;
                h.closeLoseButton = closeLose;
                h.soundCoins = Add<AudioSource>(root, a => a.clip = Clip("coins"));
                h.closeButton = close;
            });
            close.onClick.AddListener(handler.OnCloseClick);
            // Links the handler and the in-memory setup, with delayCheck 1.
            Add<RewardSpinScript>(root, r =>
            {
                r.rewardSpinUIHandler = handler;
                r.spinWheelSetup = setup;
                r.delayCheck = 1;
            });
        }

        /// <summary>The free-gold panel: a rewarded ad pays EarnButton's reward.</summary>
        static void FreeGold(Transform canvas, GameObject start, GUIController gui, LocalizationController localization)
        {
            // The panel starts hidden. The start screen's button opens it and sets start as
            // objectToOff, and Back below reverses that.
            var panel = UI("FreeGold", canvas, false);
            var open = Button(start.transform, "FreeGoldButton", null, "");
            Field(localization, "MENU_FREE_GOLD", open.transform.Find("Text").GetComponent<Text>());
            Step<ButtonParent>(open, panel.transform, start.transform);
            var gold = Text(panel.transform, "FreeGoldGold", "0");
            // The second GoldFields entry, after the start screen's.
            gui.GoldFields.Add(gold);
            var earn = Button(panel.transform, "Earn", null, "Watch an ad");
            var reward = Text(earn.transform, "Reward");
            Add<EarnButton>(earn.gameObject, e =>
            {
                e.rewardText = reward;
                e.moneyText = gold;
                // The ad reward is 100, shown through rewardText, with moneyText pointing at the
                // panel's gold field.
                e.reward = 100;
            });
            Step<ButtonParent>(Button(panel.transform, "FreeGoldBack", null, "Back"), start.transform, panel.transform);
        }

        /// <summary>The rating window with five stars, rate, mail and close buttons, and its toggle.</summary>
        static void Rating(Transform canvas, Transform start)
        {
            var window = UI("RatingWindow", canvas, false);
            // The window starts hidden; RateUsManager sits on its own visible RateUs object and
            // holds the window.
            var manager = Add<RateUsManager>(UI("RateUs", canvas), m =>
            {
                m.rateUsWindow = window;
                m.feedbackEmail = "support@wildanimals.example";
                m.emailSubject = "Wild Animals feedback";
            });

            var toggle = Button(start, "Rate", null, "");
            // The toggle's ButtonShowRatingWindows gets the toggle's own Text child, then its
            // OnClicked becomes the listener.
            var show = Add<ButtonShowRatingWindows>(toggle.gameObject, b => b.text = toggle.transform.Find("Text").GetComponent<Text>());
            toggle.onClick.AddListener(show.OnClicked);

            var starRow = UI("Stars", window.transform);
            var stars = Add<StarsManager>(starRow);
            stars.stars = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                // index is copied so each star passes its own 0 to 4 when clicked; capturing i
                // would pass 5 from every star.
                int index = i;
                stars.stars[i] = Button(starRow.transform, "Star" + (i + 1), () => stars.OnClicked(index)).gameObject;
            }
            var rateUs = Button(window.transform, "RateUsButton", null, "Rate us");
            // Each window button gets its own component on its object, whose method is wired as
            // the listener.
            rateUs.onClick.AddListener(Add<ButtonRateUs>(rateUs.gameObject).OnClikedRateUs);
            var email = Button(window.transform, "SendEmail", null, "Send feedback");
            email.onClick.AddListener(Add<ButtonSendEmail>(email.gameObject).OnClikedSendEmail);
            var close = Button(window.transform, "CloseRating", null, "Close");
            close.onClick.AddListener(Add<ButtonClose>(close.gameObject).OnClickedClose);
        }

        /// <summary>
        /// Unlike GameScene's Screen, this one appends to the component's existing canvases list
        /// and registers the screen in gui.screens itself.
        /// </summary>
        static T Screen<T>(Transform canvas, string name, GUIController gui, bool shown) where T : Animals.Screen
        {
            var go = UI(name, canvas, shown);
            var screen = Add<T>(go, s =>
            {
                s.canvases.Add(go);
                s.controller = gui;
            });
            gui.screens.Add(screen);
            return screen;
        }

        /// <summary>A menu choice: a button with its Text and Lock children and the ButtonParent that moves on.</summary>
        static T Choice<T>(Animals.Screen screen, string name, Animals.Screen next, System.Action<T> set) where T : ButtonParent
        {
            // Uses the name for both the object and its label, and the current screen as
            // objectToOff.
            return Choice(screen.transform, name, name, next, screen, set);
        }

        static T Choice<T>(Transform parent, string name, string label, Animals.Screen next, Animals.Screen current, System.Action<T> set) where T : ButtonParent
        {
            var button = Button(parent, name, null, label);
            // Every choice carries a Lock image child that starts hidden.
            Image(button.transform, "Lock", "lock").gameObject.SetActive(false);
            // set runs on the component Step has just added, after objectToOn and objectToOff are
            // filled.
            T choice = Step<T>(button, next.transform, current.transform);
            set(choice);
            return choice;
        }

        /// <summary>A ButtonParent on the button that shows one object and hides another, wired to its onClick.</summary>
        static T Step<T>(Button button, Transform on, Transform off) where T : ButtonParent
        {
            // T is ButtonParent or a subclass such as ButtonAnimal. The button's onClick gets the
            // component's OnButtonClick.
            var step = Add<T>(button.gameObject, b =>
            {
                b.objectToOn = on;
                b.objectToOff = off;
            });
            button.onClick.AddListener(step.OnButtonClick);
            return step;
        }

        static T Step<T>(Button button, Animals.Screen on, Animals.Screen off) where T : ButtonParent
        {
            // Unwraps two screens to their transforms for the overload above.
            return Step<T>(button, on.transform, off.transform);
        }

        static void Field(LocalizationController localization, string key, Text text)
        {
            // Pairs a localization key with the Text it fills, e.g. MENU_PLAY with the Play
            // button's label.
            localization.fieldForLocalization.Add(new LocalizationField { Key = key, GUITextField = text });
        }
    }
}
