/*
 * Hub for the fortune wheel. It holds the wheel settings and the UI handler, maps Money onto the
 * game's gold controller, and turns the last landed slot into a reward amount. On Start it
 * registers and initialises the UI handler, then polls ad availability to unlock the spin buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Animals;

namespace VALRABEX.Plugins.Rewards
{

    public class RewardSpinScript : MonoBehaviour
    {
        [Header("Контроллер интерфейса")]
        public RewardSpinUIHandler rewardSpinUIHandler;

        [Header("Настройки колеса")]
        public SpinWheelSetup spinWheelSetup;

        internal int itemNumber;

        private static RewardSpinScript _instance;
        /// <summary>
        /// Finds the scene's instance lazily on first use.
        /// </summary>
        public static RewardSpinScript instance
        {
            get
            {
                if (_instance == null)
                    _instance = FindObjectOfType<RewardSpinScript>();
                return _instance;
            }
        }

        [Header("Реклама")]
        public float delayCheck = 1f;

        public bool AdsAvailable
        {
            get
            {
                return GMHZ_Show.IncentivizedAvailable;
            }
        }

        public int Money
        {
            get
            {
                return MainController.instance.GetController<GoldController>().gold;
            }

            set
            {
                MainController.instance.GetController<GoldController>().gold = value;
            }
        }

        /// <summary>
        /// Depends on itemNumber, which SpinWheel sets before the UI reads this.
        /// </summary>
        internal int rewardCount
        {
            get
            {
                return spinWheelSetup.GetReward(itemNumber);
            }
        }

        void Awake()
        {

        }

        void Start()
        {
            if (rewardSpinUIHandler != null)
            {
                RewardSpinUIHandler.Instance = rewardSpinUIHandler;
            }

            rewardSpinUIHandler.Init();

            StartCheckAds();
        }

        public void StartCheckAds()
        {
            StartCoroutine(CheckAds());
        }

        /// <summary>
        /// Polls every delayCheck seconds and only ever enables the buttons, never disables them.
        /// The wait follows each check, so the buttons unlock one delay after ads become available;
        /// with delayCheck 1 and ads ready at the first check, they unlock after one second. Each
        /// StartCheckAds call runs its own copy.
        /// </summary>
        IEnumerator CheckAds()
        {
            WaitForSeconds wfs = new WaitForSeconds(delayCheck);

            bool _available = false;
            while (!_available)
            {
                
                _available = AdsAvailable;
                yield return wfs;
            }

            if (rewardSpinUIHandler != null)
            {
                rewardSpinUIHandler.spinWheelBtn.interactable = _available;
                rewardSpinUIHandler.spinBtn.interactable = _available;
            }
            else
            {
                Debug.LogError("Не указан контроллер интерфейсом для колеса фортуны!");
            }

            yield return 0;
        }


        public void ApplyReward()
        {

        }

        public void AddMoney(int count)
        {
            // Writes through to the gold controller.
            Money += count;

            Debug.Log("Добавлено " + count + " монет");
        }
    }

}
