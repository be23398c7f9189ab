// The start: plays the engine's part and no more. It registers the scenes (built in code), loads
// "mainMenu", runs the stand-in's frame loop, and turns typed commands (standard input, one a line)
// into taps, keys and editor actions. Everything the game does comes from src/.
using System;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public const int Seed = 7;

        /// <summary>A fresh engine with the scenes registered and "mainMenu" loaded.</summary>
        public static void Boot(string prefsFile = null)
        {
            Host.Reset();
            UnityEngine.Random.InitState(Seed);
            PlayerPrefs.file = null;
            if (prefsFile != null) PlayerPrefs.Load(prefsFile);
            Host.RegisterScene("mainMenu", MainMenuScene.Build);
            foreach (string scene in new[] { "WOLF_CITY", "WOLF_FARM", "PIG_FARM", "Game" })
            {
                string name = scene;
                Host.RegisterScene(name, () => GameScene.Build(name));
            }
            Host.Load("mainMenu");
            Host.Step();
        }

        public static int Main(string[] args)
        {
            Boot(args.Length > 0 ? args[0] : null);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!Commands.Run(line)) return 0;
            }
            Host.Quit();
            return 0;
        }
    }
}
