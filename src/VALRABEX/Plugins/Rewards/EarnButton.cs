/*
 * A button that shows a rewarded ad and adds a fixed gold reward when that ad reports completion.
 * Listeners are rebuilt in OnEnable; a press subscribes to the ad's outcome, which the outcome or
 * OnDisable removes, so only the button's own ad pays out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Animals;

namespace VALRABEX.Plugins.Rewards
{
    public class EarnButton : MonoBehaviour
    {
        public Text rewardText;

        public Text moneyText;

        Button earnButton;

        public int reward;
        // Start is called before the first frame update
        void Start()
        {
            rewardText.text = reward.ToString();
    }

    void ChangeMoneyText()
    {
        moneyText.text = RewardSpinScript.instance.Money.ToString();
    }

    void GiveReward()
    {
        Unsubscribe();
        StartCoroutine(GiveRewardCr());
    }

    IEnumerator GiveRewardCr()
    {
            // Gold is added one frame after the completion event.
            yield return null;
            MainController.instance.GetController<GoldController>().gold += reward;
    }


    void OnEnable()
    {
        earnButton = gameObject.GetComponent<Button>();

        // Clearing first keeps repeated enables from stacking click handlers.
        earnButton.onClick.RemoveAllListeners();

        earnButton.onClick.AddListener(EarnButtonHandler);


    }

    /// <summary>
    /// Each call adds another handler, so calling it twice for one ad would pay twice.
    /// </summary>
    public void Subscribe()
    {
        GMHZ_Show.IncentivizedComplited += GiveReward;
        GMHZ_Show.IncentivizedIncomplited += Unsubscribe;
    }

    void OnDisable()
    {
            Unsubscribe();
        }

        public void Unsubscribe()
        {
             GMHZ_Show.IncentivizedComplited -= GiveReward;
             GMHZ_Show.IncentivizedIncomplited -= Unsubscribe;
        }


    public void EarnButtonHandler()
    {
             Subscribe();
             GMHZ_Show.Instance.ShowIncentivized();
    }

        void Update()
        {
             earnButton.interactable = GMHZ_Show.IncentivizedAvailable;
        }

    }
}
