using UnityEngine;

/// <summary>
/// The rate prompt. Its two buttons end the prompt that Rewards repeats.
/// </summary>
public class SocialMediaScripts : MonoBehaviour
{
    public static SocialMediaScripts instance;
    public GameObject ratePanel;

    void Awake()
    {
        instance = this;
    }

    public void ActivateRatePanel()
    {
        ratePanel.SetActive(true);
    }

    public void RateClick()
    {
        Manager.instance.rated = 1;
        ratePanel.SetActive(false);
        Manager.instance.Save();
    }

    public void NeverClick()
    {
        Manager.instance.never = 1;
        ratePanel.SetActive(false);
        Manager.instance.Save();
    }
}
