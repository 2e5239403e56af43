// Stand-in for the ad service: it shows no ad, and a rewarded ad counts as watched.
using UnityEngine;

public class AdManager : MonoBehaviour
{
    public static AdManager instance;

    void Awake()
    {
        instance = this;
    }

    public void ShowRewarded(string placement)
    {
        if (placement == "hajs")
        {
            Rewards.instance.AdMoney();
        }
    }
}
