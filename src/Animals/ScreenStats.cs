/*
 * Holds inspector references for the stats screen's upgrade costs, buttons and sliders, gold text,
 * experience bar and family slots, and plays a click sound on both enable and disable.
 * ChangeFamilySize shows the first amount slots, hides the rest, and writes a name into every
 * slot.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

namespace Animals {
    public class ScreenStats : Screen
    {

        #region Upgrade

        [Header("Stats upgrade")]
        public Text upgradeHPCost;
        public Text upgradeHungerCost;
        public Text upgradeWaterCost;
        
        public Button upgradeHPButton;
        public Button upgradeHungerButton;
        public Button upgradeWaterButton;

        public Slider upgradeHPSlider;
        public Slider upgradeHungerSlider;
        public Slider upgradeWaterSlider;

        #endregion

        #region GoldInfo

        [Header("Gold info")]
        public Text upgradeGoldInfo;

        #endregion

        #region ProfileInfo

        [Header("Profile info")]
        public Slider expSliderBar;
        public Text expInfo;
        public Text currentLevel;

        #endregion

        #region Family

        [Header("Family")]
        public List<FamilyMemberGUI> familyMembers;

        #endregion

        void Start()
        {
            
        }

        void OnEnable() {
            MainController.instance.GetController<SoundController>().PlayMonoSoundForGUI(SoundController.gameSoundType.click);
        }

        void OnDisable()
        {
            MainController.instance.GetController<SoundController>().PlayMonoSoundForGUI(SoundController.gameSoundType.click);
        }

		public void ChangeFamilySize(int amount, List<string> names)
		{
			// Names must match the slot count exactly, hidden slots included; otherwise no slot
			// changes and an error is logged.
			if (familyMembers.Count == names.Count) {
				for (int i = 0; i < familyMembers.Count; i++) {
					// With four slots and amount 2, slots 0 and 1 show; an amount above the count
					// shows all, and zero or less hides all.
					if (i < amount) {
						familyMembers [i].container.gameObject.SetActive (true);
					} else {
						familyMembers [i].container.gameObject.SetActive (false);
					}
					familyMembers[i].familyName.text = names[i];
				}
			} else {
				Debug.LogError("Количество имён не сопоставимо с количеством членов семьи!");
			}
		}
    }
    /// <summary>
    /// One family slot: a container toggled for visibility, an icon and the name text.
    /// </summary>
    [Serializable]
    public class FamilyMemberGUI
    {
        public Transform container;
        public Image animalIcon;
        public Text familyName;
    }
} 
