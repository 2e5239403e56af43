/*
 * Each Start call begins its own coroutine, which waits rewardTime or adTime seconds and then has
 * Rewards bring back the free or the ad button. The wait is read when the coroutine starts, so a
 * later change to the time does not shorten a countdown that is already running.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Cooldowns of the free and the ad reward buttons.
/// </summary>
public class CountdownTimer : MonoBehaviour
{
    public static CountdownTimer instance;
    public float rewardTime = 300f;
    public float adTime = 300f;

    void Awake()
    {
        instance = this;
    }

    public void StartRewardCounting()
    {
        StartCoroutine(RewardCounting());
    }

    public void StartAdCounting()
    {
        StartCoroutine(AdCounting());
    }

    IEnumerator RewardCounting()
    {
        yield return new WaitForSeconds(rewardTime);
        Rewards.instance.ActivateRewardButton();
    }

    IEnumerator AdCounting()
    {
        yield return new WaitForSeconds(adTime);
        Rewards.instance.ActivateAdButton();
    }
}
