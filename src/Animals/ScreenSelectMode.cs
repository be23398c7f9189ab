/*
 * Sets the lock state of the mode buttons whenever the screen is enabled: survival opens, mission
 * opens only when saved data contains mission 1, and multiplayer stays locked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Animals
{
    public class ScreenSelectMode : Screen
    {
        public List<ButtonMode> modeButtons;

        private DataController data;

        void OnEnable()
        {
            ModeUnlock();
        }

        private void ModeUnlock()
        {
            data = MainController.instance.GetController<DataController>();

            foreach (var btn in modeButtons)
            {
                // Each button needs a child named "Lock" whose visibility mirrors the button's
                // non-interactable state.
                if (btn.buttonMode == DataController.mode.SURVIVLE)
                {
                    btn.transform.FindChild("Lock").transform.gameObject.SetActive(false);
                    btn.GetComponent<Button>().interactable = true;
                }
                // Presence of mission 1 in the data is the only test; the unlock level is not
                // checked here.
                if (btn.buttonMode == DataController.mode.MISSION && data.dataContainsMission(1))
                {
                    btn.transform.FindChild("Lock").transform.gameObject.SetActive(false);
                    btn.GetComponent<Button>().interactable = true;
                }
                else if (btn.buttonMode == DataController.mode.MISSION && !data.dataContainsMission(1))
                {
                    btn.transform.FindChild("Lock").transform.gameObject.SetActive(true);
                    btn.GetComponent<Button>().interactable = false;
                }
                if (btn.buttonMode == DataController.mode.MILTIPLAYER)
                {
                    btn.transform.FindChild("Lock").transform.gameObject.SetActive(true);
                    btn.GetComponent<Button>().interactable = false;
                }
            }
        }
    }
} 
