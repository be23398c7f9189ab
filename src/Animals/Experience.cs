/*
 * Tracks a level and experience count and keeps both in PlayerPrefs under keys set in the
 * Inspector. Start restores the level first, then reads that level's threshold from expToReach,
 * and only then restores experience, because the experience setter compares against that
 * threshold. Assigning experience at or above the threshold subtracts it, raises the level and
 * assigns the remainder again, so one large gain can cross several levels. On an object that also
 * has a Player, changes also update the stats screen through MainController's GUI and localization
 * controllers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Animals
{
    [RequireComponent(typeof(DmgDealer))]
    public class Experience : MonoBehaviour
    {
        /// <summary>
        /// Fetched again from the GUI controller on each update rather than kept from Start.
        /// </summary>
        private ScreenStats screenStats;

        public string PrefsExp;
        public string PrefsLvl;
        
        public string LocalizationKeyLevel;
        public string LocalizationKeyExp;

        
        /// <summary>
        /// Public, but replaced from MainController in Start and whenever the level changes on a
        /// Player object.
        /// </summary>
        public LocalizationController locController;

        public int _currentLvl;
        public int _currentExp;
        public int ExpToReachLevel;
        
        /// <summary>
        /// Indexed by level: each entry is the experience needed to leave that level, and Count is
        /// the number of usable levels.
        /// </summary>
        public List<int> expToReach;
        public int currentLvl
        {
            get
            {
                return _currentLvl;
            }
            set
            {
                // A value at or past the end of expToReach is ignored: nothing is stored, saved or
                // shown.
                if (value < expToReach.Count)
                {
                    PlayerPrefs.SetInt(PrefsLvl, value);
                    
                    _currentLvl = value;
                    
                    // Unlike the experience setter, this refresh runs for any object with a
                    // Player, not only the current player.
                    if (GetComponent<Player>())
                    {
            
                        screenStats = MainController.instance.GetController<GUIController>().FindScreen<ScreenStats>() as ScreenStats;
                        locController = MainController.instance.GetController<LocalizationController>();
                    
                        if (locController && screenStats)
                        {
                            // The stored level is zero-based, so level index 0 is shown as 1.
                            screenStats.currentLevel.text = locController.currentTranslation[LocalizationKeyLevel] + ": " + (currentLvl+1);
                        }
                        
                        GMHZ_Show.Instance.ShowNow();
                    }
                }
            }
        }
        
        public int currentExp
        {
            get
            {
                return _currentExp;
            }
            set
            {
                if (currentLvl < expToReach.Count)
                {
                    // Example: threshold 100, experience set to 130: 30 is kept, the level rises,
                    // the threshold is reloaded for the new level, and 30 is assigned again so it
                    // is checked against that new threshold.
                    if (value >= ExpToReachLevel)
                    {
                        _currentExp = value - ExpToReachLevel;
                        currentLvl++;
                        // The threshold has to be reloaded before the remainder is reassigned, or
                        // the remainder would be compared with the old level's threshold.
                        ExpToReachLevel = expToReach[currentLvl];
                        currentExp = _currentExp;
                    }
                    else
                    {
                        PlayerPrefs.SetInt(PrefsExp, value);
                        
                        _currentExp = value;
                            
                        // UI text and slider are only touched when this object is the player that
                        // AnimalController currently controls.
                        if(GetComponent<Player>() && MainController.instance.GetController<AnimalController>().currentPlayer.Equals(GetComponent<Player>()) )
                        {
                            screenStats = MainController.instance.GetController<GUIController>().FindScreen<ScreenStats>() as ScreenStats;
                            
                            if (screenStats && locController)
                            {
                                screenStats.expInfo.text = locController.currentTranslation[LocalizationKeyExp] + ": " +currentExp+"/"+ExpToReachLevel;
                                // The float cast keeps the ratio from being integer division; 30
                                // of 120 gives 0.25 instead of 0.
                                screenStats.expSliderBar.value = (float) currentExp / ExpToReachLevel;
                            }
                        }
                    }
                    
                }
            }
        }
        
        void Start()
        {
            // If either key is empty nothing is loaded, and ExpToReachLevel keeps its Inspector
            // value.
            if (PrefsExp != string.Empty && PrefsLvl != string.Empty)
            {
                if (PlayerPrefs.HasKey(PrefsLvl))
                {
                    currentLvl  = PlayerPrefs.GetInt(PrefsLvl);
                }
                else
                {
                    currentLvl = 0;
                    
                    PlayerPrefs.SetInt(PrefsLvl, currentLvl);
                }

                // This runs after the level is restored so that the saved experience is measured
                // against the right threshold.
                ExpToReachLevel = expToReach[currentLvl];

                if (PlayerPrefs.HasKey(PrefsExp))
                {
                    currentExp = PlayerPrefs.GetInt(PrefsExp);
                }
                else
                {
                    currentExp = 0;
                    
                    PlayerPrefs.SetInt(PrefsExp, currentExp);
                }
                
                // The experience setter checks this field, so UI updates during the restore above
                // run only if the field was already assigned.
                locController = MainController.instance.GetController<LocalizationController>();
            }
        }
        [ContextMenu("Reset stats")]
        public void ClearData()
        {
            // Experience is zeroed before the threshold is reloaded, so that zero is checked
            // against the previous level's threshold.
            currentLvl  = 0;
            currentExp = 0;

            ExpToReachLevel = expToReach[currentLvl];
        }
    }
}
