/*
 * Drives the fortune wheel screen through a rewarded ad. Opening the wheel shows the panel and
 * restarts ad polling, while pressing spin locks that button, subscribes to the ad outcome and
 * shows the ad. A completed ad starts the wheel, and an incomplete one reopens the panel,
 * restarts polling and drops the ad subscriptions. When the wheel stops, SpinWheel calls
 * SpinCompleted, which shows the result, polls ads again and drops the ad subscriptions. The close
 * button stays locked while the wheel turns.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VALRABEX.Plugins.Rewards
{
    public class RewardSpinUIHandler : MonoBehaviour
    {
        [Header("Кнопка колеса фортуны")]
        public Button spinWheelBtn;

        [Header("Деньги")]
        public Text moneyText;

        [Header("Кнопка вращения")]
        public Button spinBtn;


        [Header("Главная панель")]
        public GameObject panel;

        [Header("Окно выигрыша")]
        public GameObject popupWin;
        public Button closeWinButton;
        public Text textTitle;
        public Text textCount;
        public string[] formatTitle;

        [Header("Окно проигрыша")]
        public GameObject popupLose;
        public Button closeLoseButton;

        [Header("Звук монет")]
        public AudioSource soundCoins;

        [Header("Кнопка закрыть")]
        public Button closeButton;

        private static RewardSpinUIHandler _instance;
        public static RewardSpinUIHandler Instance
        {
            get
            {
                if (_instance == null)
                    _instance = FindObjectOfType<RewardSpinUIHandler>();
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }

       

        /// <summary>
        /// Adds listeners without clearing them, so it must run once; RewardSpinScript calls it
        /// from Start.
        /// </summary>
        public void Init()
        {
            moneyText.text = RewardSpinScript.instance.Money.ToString();

            if (spinWheelBtn)
	        {
                spinWheelBtn.onClick.AddListener(InitSpin);
                spinWheelBtn.interactable = RewardSpinScript.instance.AdsAvailable;
            }

            if (spinBtn)
            {
                spinBtn.onClick.AddListener(OnClickSpin);
                spinBtn.interactable = RewardSpinScript.instance.AdsAvailable;
            }

            closeWinButton.onClick.AddListener(()=> { 
                popupWin.SetActive(false);
            });

            closeLoseButton.onClick.AddListener(() => {
                popupLose.SetActive(false);
            });
        }

        void OnDestroy()
        {
            GMHZ_Show.IncentivizedComplited -= ActivateSpin;
            GMHZ_Show.IncentivizedIncomplited -= InitSpin;
        }

        /// <summary>
        /// Resets itemNumber, so rewardCount reflects the first slot until a spin lands, and drops
        /// the ad subscriptions of an earlier spin press.
        /// </summary>
        void InitSpin()
        {
            SetActive(true);

            RewardSpinScript.instance.StartCheckAds();

            RewardSpinScript.instance.itemNumber = 0;

            GMHZ_Show.IncentivizedComplited -= ActivateSpin;
            GMHZ_Show.IncentivizedIncomplited -= InitSpin;
        }
        
        public void OnClickSpin()
        {
            // The button stays locked until ad polling re-enables it after the spin.
            spinBtn.interactable = false;

            // Both handlers stay subscribed until InitSpin (an incomplete ad), SpinCompleted,
            // OnCloseClick or OnDestroy removes them.
            GMHZ_Show.IncentivizedComplited += ActivateSpin;
            GMHZ_Show.IncentivizedIncomplited += InitSpin;

            GMHZ_Show.Instance.ShowIncentivized();
        }

        public void OnCloseClick()
        {
            SetActive(false);

            GMHZ_Show.IncentivizedComplited -= ActivateSpin;
            GMHZ_Show.IncentivizedIncomplited -= InitSpin;
        }

        [ContextMenu("Spin")]
        public void ActivateSpin()
        {
            // Closing is blocked so the panel stays open until SpinCompleted.
            closeButton.interactable = false;

            SpinWheel.instance.StartSpin();
        }

        public void SpinCompleted()
        {
            closeButton.interactable = true;

            // Re-enables the spin button once another ad is ready.
            RewardSpinScript.instance.StartCheckAds();

            SetReward(RewardSpinScript.instance.itemNumber, RewardSpinScript.instance.rewardCount);

            GMHZ_Show.IncentivizedComplited -= ActivateSpin;
            GMHZ_Show.IncentivizedIncomplited -= InitSpin;
        }

        void OnEnable()
        {
            moneyText.text = RewardSpinScript.instance.Money.ToString();
        }

        public void AddMoney(int count)
        {
            RewardSpinScript.instance.AddMoney(count);

            moneyText.text = RewardSpinScript.instance.Money.ToString();
        }

        public void SetReward(int idItem, int count)
        {
            // A zero-value slot shows the lose popup instead.
            if (count == 0)
            {
                popupWin.SetActive(false);
                popupLose.SetActive(true);
            }
            else
            {
                // formatTitle[0] is used for slot 0 and out-of-range ids, and formatTitle[1] for
                // slots 1 to Length-1, so the array needs two entries. With eight slots, slot 3
                // and count 50 format formatTitle[1] with 50 as {0}.
                int idTitle = 0;

                if (idItem > 0 && idItem < RewardSpinScript.instance.spinWheelSetup.rewardsList.Length)
                {
                    idTitle = 1;
                }

                textTitle.text = string.Format(formatTitle[idTitle], count);
                textCount.text = count.ToString();

                popupWin.SetActive(true);

                popupLose.SetActive(false);

                soundCoins.Play();
            }

        }

        /// <summary>
        /// Hiding closes an open popup first and only hides the panel when no popup is shown, so
        /// closing over a result takes two presses.
        /// </summary>
        public void SetActive(bool active)
        {
            if (active)
            {
                panel.SetActive(true);
            } else
            {
                if (popupWin.activeSelf || popupLose.activeSelf)
                {
                    popupWin.SetActive(false);
                    popupLose.SetActive(false);
                } else
                {
                    panel.SetActive(false);
                }
            }
        }
    }
}
