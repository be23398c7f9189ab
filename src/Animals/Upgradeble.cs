/*
 * Base for stats that are bought level by level with gold. Start loads the level from PlayerPrefs,
 * and each purchase or reset saves it again. statValue adds up the bonuses of the bought levels,
 * and costValue prices the next level or returns -1 once all are bought. Subclasses apply a level
 * change through ChangeCurrentMaxValue.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Animals
{
    /// <summary>
    /// One purchasable level: the bonus it adds and the gold it costs.
    /// </summary>
    [System.Serializable]
    public class ValueUpInfo
    {
        public int valuePerLevel;
        public int goldCost;
    }
    public abstract class Upgradeble : MonoBehaviour
    {
        [Header("Upgrade params")]
        public string PrefsKey;
        public int currentLVL;
        public List<ValueUpInfo> valuePerLevel;

        /// <summary>
        /// Example: levels giving +10, +20 and +30 with currentLVL 2: statValue is 30. It is 0 at
        /// level 0.
        /// </summary>
        public int statValue
        {
            get
            {
                int total = 0;
                for (int index = 0; index < currentLVL; index++)
                {
                    total += valuePerLevel[index].valuePerLevel;
                }
                
                return total;
            }
        }
        public int costValue
        {
            get
            {
                // Expects currentLVL between 0 and Count. At Count, -1 signals every level is
                // bought; below it, the next level's price is returned.
                if (currentLVL == valuePerLevel.Count)
                {
                    return -1;
                }
                return valuePerLevel[currentLVL].goldCost;
            }
        }
        
        public void Start()
        {
            // A null or empty key skips loading and keeps the Inspector level.
            if (PrefsKey != string.Empty && PrefsKey != null)
            {
                if (PlayerPrefs.HasKey(PrefsKey))
                {
                    currentLVL = PlayerPrefs.GetInt(PrefsKey);
                }
                else
                {
                    currentLVL = 0;
                    PlayerPrefs.SetInt(PrefsKey, currentLVL);
                }
            }
        }

        public void UpgradeStat()
        {
            GoldController goldController = MainController.instance.GetController<GoldController>();
            // Purchases stop once every configured level is bought.
            if (valuePerLevel.Count > currentLVL)
            {
                // Gold equal to the price is enough.
                if (goldController.gold >= valuePerLevel[currentLVL].goldCost)
                {
                    MainController.instance.GetController<SoundController>().PlayMonoSoundForGUI(SoundController.gameSoundType.click);
                    // Gold is deducted and the level raised before saving, so the saved level
                    // matches the one paid for.
                    goldController.gold -= valuePerLevel[currentLVL].goldCost;
                    currentLVL++;
                    PlayerPrefs.SetInt(PrefsKey, currentLVL);
                    // false keeps the current value; only the maximum and the displayed cost
                    // change.
                    ChangeCurrentMaxValue(false);
                    Debug.Log("Stat is uped");
                }
                else
                {
                    Debug.Log("Not enought money!");
                }
            }
            else
            {
                Debug.Log("Stat already maxed out!");
            }
        }
        [ContextMenu("Clear stat")]
        public void ClearStat()
        {
            // Resets the level in memory and in PlayerPrefs, then refills to the base maximum.
            currentLVL = 0;
            PlayerPrefs.SetInt(PrefsKey, 0);
            ChangeCurrentMaxValue(true);
        }

        public abstract void ChangeCurrentMaxValue(bool setCurrentToMax);
    }
}
