/*
 * Keeps the player's gold total, copies each new value into the game screen, the stats screen and
 * every registered gold text, and saves it under the PlayerPrefs key "Gold". Start sets the value
 * once: debug builds get a fixed 500000, and other builds load the saved total or create it at 0.
 * Every write goes through the gold setter, so the UI and storage change together with the field.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Animals
{
    public class GoldController : Controller
    {
        int _gold;

        public int gold
        {
            get
            {
                return _gold;
            }
            set
            {
                // Each GUI lookup is null-checked, so setting gold before the GUI controller or
                // its screens exist still stores and saves the value.
                GUIController gui = MainController.instance.GetController<GUIController>();

                if (gui != null && gui.FindScreen<ScreenGame>())
                {
                    (gui.FindScreen<ScreenGame>() as ScreenGame).goldText.text = value.ToString();
                }

                if (gui != null && gui.FindScreen<ScreenStats>())
                {
                    (gui.FindScreen<ScreenStats>() as ScreenStats).upgradeGoldInfo.text = value.ToString();
                }

                if (gui != null && gui.GoldFields.Count > 0)
                {
                    foreach (Text item in gui.GoldFields)
                    {
                        item.text = value.ToString();
                    }
                }

                _gold = value;
                PlayerPrefs.SetInt("Gold", _gold);
            }
        }
        
        void Start()
        {
            if (Debug.isDebugBuild)
            {
                gold = 500000;
            }
            else
            {
                if (PlayerPrefs.HasKey("Gold"))
                {
                    gold = PlayerPrefs.GetInt("Gold");
                }
                else
                {
                    gold = 0;
                    PlayerPrefs.SetInt("Gold", gold);
                }
            }
        }
    }
}
