/*
 * Configures a prize wheel as a ScriptableObject asset holding rewards, spin speed and duration
 * bounds. GetRandItem picks a slot index, either by weighted chance or uniformly, and GetReward
 * turns an index into that slot's reward count.
 */
using UnityEngine;

namespace VALRABEX.Plugins.Rewards
{
    public class SpinWheelSetup : ScriptableObject
    {

    
        [Header("Награды")]
        public RewardItem[] rewardsList;

        [Header("Скорость вращения")]
        public int speed;

        [Header("Границы продолжительности вращения")]
        public int spinDurationMin;
        public int spinDurationMax;

        [Header("Использовать ли шансы")]
        public bool useChances=true;

        /// <summary>
        /// Clamps the index into the list, so 7 on a five-slot list reads slot 4 and -1 reads slot
        /// 0.
        /// </summary>
        public int GetReward(int id)
        {
            return rewardsList[Mathf.Clamp(id, 0, rewardsList.Length - 1)].count;
        }
        public int GetRandItem()
        {
            if (useChances)
            {
                //Определяем случайное целое число от 0 до максимального.
                int randomResult = Random.Range(0, GetTotalChanceSum());
                int chanceSum = 0;
                // Each slot owns the half-open range from chanceSum up to chanceSum plus its
                // chance: with chances 10, 30, 60 and a roll of 35, slot 0 covers 0 to 9 and slot
                // 1 covers 10 to 39, so slot 1 wins.
                for (int i = 0; i < rewardsList.Length; i++)
                {
                    if (chanceSum <= randomResult && randomResult < chanceSum + rewardsList[i].chance)
                    {
                        return i;
                    }
                    chanceSum += rewardsList[i].chance;
                }

            }
            else
            {
                return Random.Range(0, rewardsList.Length);
            }
            // Reached when no range matched, for instance when every chance is zero, and yields
            // slot 0.
            return 0;
        }

        // Get the total sum of all chances of items
        int GetTotalChanceSum()
        {
            int result = 0;
            for (int i = 0; i < rewardsList.Length; i++)
            {
                result += rewardsList[i].chance;
            }
            return result;
        }
    }
}
