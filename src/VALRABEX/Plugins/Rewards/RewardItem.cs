/*
 * One wheel slot, holding how much it pays and its win chance.
 */
using UnityEngine;

namespace VALRABEX.Plugins.Rewards
{
    [System.Serializable]
    public class RewardItem
    {
        // Количество премии
        public int count;

        // Шанс вылета победы
        public int chance;
    }
}
