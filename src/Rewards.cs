/*
 * Handles the free resource reward, the ad money reward and a repeating rate-us prompt. Each
 * reward has a button that opens a panel showing the amount and a confirm step that grants it. The
 * shown and granted amounts use the same pair of formulas, which switch to larger factors above
 * level 300, so the display and grant code must change together. Countdowns are restarted through
 * CountdownTimer when a reward is taken or the ad panel is dismissed.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Rewards : MonoBehaviour
{
    public static Rewards instance;
    public GameObject rewardPanel;
    public GameObject adPanel;
    public GameObject rewardButton;
    public GameObject adButton;
    public GameObject rewardPanelButton;
    public GameObject adPanelButtonWatch;
    public GameObject adPanelButtonExit;
    public TextMeshProUGUI adRewardText;
    public TextMeshProUGUI freeRewardText;
    public int klikiReward = 0;
    


    void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(odpalRate());
    }

    /// <summary>
    /// Waits 300 scaled seconds and then offers the rate panel. It starts itself again only while
    /// never and rated are both 0, so the prompt stops repeating once either one is set.
    /// </summary>
    IEnumerator odpalRate()
    {
        yield return new WaitForSeconds(300f);
        RateUsPanel();

        if(Manager.instance.never == 0 && Manager.instance.rated == 0)
        {
            StartCoroutine(odpalRate());

        }
        
    }

    public void RateUsPanel()
    {
        if (Manager.instance.never == 0 && Manager.instance.rated == 0)
        {
            SocialMediaScripts.instance.ActivateRatePanel();
        }
    }

    public void ActivateRewardButton()
    {
        rewardButton.SetActive(true);
    }

    public void RewardButtonClick()
    {
        if (Manager.instance.level > 300)
        {
            // Uses the same formula as GiveFreeReward. Example: level 10 with estimatedReward
            // 1.02, which truncates to 1, shows 3*1 + 10*8 = 83.
            freeRewardText.text = ((20 * (int)Manager.instance.estimatedReward) + (Manager.instance.level * 45)).ToString();
        }
        else
        {
            freeRewardText.text = ((3 * (int)Manager.instance.estimatedReward) + (Manager.instance.level * 8)).ToString();
        }
        rewardButton.SetActive(false);
        rewardPanel.SetActive(true);
    }

    public void ActivateAdButton()
    {
        adButton.SetActive(true);
    }

    public void AdButtonClick()
    {
        // GiveAdReward only fills in the amount and opens the ad panel; the money itself is added
        // later in AdMoney.
        CountdownTimer.instance.StartAdCounting();
        GiveAdReward();
    }

    public void AdMoney() 
    {
        if (Manager.instance.level > 300)
        {
            // Example at level 301 with estimatedReward below 2: 40*1 + 301*20 = 6060 coins.
            Manager.instance.money += (40 * (int)Manager.instance.estimatedReward) + (Manager.instance.level * 20);
        }
        else
        {
            Manager.instance.money += (4 * (int)Manager.instance.estimatedReward) + (Manager.instance.level * 9);
        }
        Click_Action.instance.UpdateText();
        adPanel.SetActive(false);
        // Offers the rate panel after the reward, again only while never and rated are both 0.
        RateUsPanel();
    }

    public void RewardPanelButtonClick()
    {
        rewardPanel.SetActive(false);
        CountdownTimer.instance.StartRewardCounting();
        GiveFreeReward();
    }

    public void AdPanelButtonClickWatch()
    {
        // Passes a fixed string to AdManager.ShowRewarded; what happens after the ad is handled
        // there.
        AdManager.instance.ShowRewarded("hajs");
    }

    public void AdPanelButtonClickExit()
    {
        adPanel.SetActive(false);
        CountdownTimer.instance.StartAdCounting();
    }

    public void GiveFreeReward()
    {
        if (Manager.instance.level > 300)
        {
            Manager.instance.wood += (20 * (int)Manager.instance.estimatedReward) + (Manager.instance.level * 45);
        }
        else
        {
            // The free reward goes to wood, while the ad reward goes to money.
            Manager.instance.wood += (3 * (int)Manager.instance.estimatedReward) + (Manager.instance.level * 8);
        }
        Click_Action.instance.UpdateText();


    }

    public void GiveAdReward()
    {
        if (Manager.instance.level > 300)
        {
            adRewardText.text = ((40 * (int)Manager.instance.estimatedReward) + (Manager.instance.level * 20)).ToString();
        }
        else
        {
            adRewardText.text = ((4 * (int)Manager.instance.estimatedReward) + (Manager.instance.level * 9)).ToString();
        }
        adButton.SetActive(false);
        adPanel.SetActive(true);
    }
}
