/*
 * Opens and closes the game's sliding and popping UI panels with DOTween and keeps each panel's
 * state in a bool flag. Each Click method toggles by reading its flag. The shop, options and
 * social panels move between two anchor objects over one second, and the trade panel scales
 * between zero and full size over half a second. The hungry panel is switched on and off directly.
 * Flags change at once, when a tween starts, not when it ends.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelFader : MonoBehaviour
{
    public static PanelFader instance;
    public GameObject panel;
    public GameObject tradePanel;
    public GameObject hungryPanel;
    public GameObject optionsPanel;
    public GameObject socialPanel;
    /// <summary>
    /// fadeIn tracks the shop panel; every other flag tracks the panel named in it.
    /// </summary>
    public bool fadeIn, fadeInTrade = false, fadeInGameOver = false, fadeInHungry = false, fadeInOptions = false, fadeInSocial = false;
    public GameObject firstTrade;
    public Button hungryButton1;
    public Button hungryButton2;
    /// <summary>
    /// Anchor pairs: each panel moves to one object's position when opening and to the other's when
    /// closing. For the options panel, the anchor without the 1 suffix is the open one.
    /// </summary>
    public GameObject shopFadeTransform;
    public GameObject shopFadeTransform1;
    public GameObject tradeFadeTransform;
    public GameObject tradeFadeTransform1;
    public GameObject optionsFadeTransform;
    public GameObject optionsFadeTransform1;
    public GameObject socialFadeTransform;
    public GameObject socialFadeTransform1;


    private void Awake()
    {
        instance = this;
    }

    public void SocialClick()
    {
        if (fadeInSocial == true)
        {
            SocialPanelFadeOut();
        }
        else
        {
            SocialPanelFadeIn();
        }
    }

    public void OptionsClick()
    {
        if (fadeInOptions == true)
        {
            OptionPanelFadeOut();
        }
        else
        {
            OptionPanelFadeIn();
        }
    }

    public void TradeClick()
    {
        if (fadeInTrade == true)
        {
            TradePanelFadeOut();
        }

        else
        {
            TradePanelFadeIn();
        }
    }

    public void shopClick()
    {
        // Building texts are refreshed before the shop opens or closes, so it shows current levels
        // and costs.
        Shop.instance.UpgradeBuildingsText();
        if (fadeIn == true)
        {
            panelFadeOut();
            // Closing the shop also shrinks the trade panel and clears its flag, even if that
            // panel was not open.
            TradePanelFadeOut();
        }
        else
        {
            panelFadeIn();
        }
    }

    public void SocialPanelFadeIn()
    {
        // The false argument turns off integer snapping; transform.position is tweened in world
        // space over one second.
        socialPanel.transform.DOMove(socialFadeTransform1.transform.position, 1f, false);
        fadeInSocial = true;
    }

    public void SocialPanelFadeOut()
    {
        socialPanel.transform.DOMove(socialFadeTransform.transform.position, 1f, false);
        fadeInSocial = false;
    }

    public void panelFadeIn()
    {
        panel.transform.DOMove(shopFadeTransform1.transform.position, 1f, false);
        fadeIn = true;


    }

    public void panelFadeOut()
    {
        panel.transform.DOMove(shopFadeTransform.transform.position, 1f, false);
        fadeIn = false;

    }

    public void OptionPanelFadeIn()
    {
        optionsPanel.transform.DOMove(optionsFadeTransform.transform.position, 1f, false);
        fadeInOptions = true;

    }

    public void OptionPanelFadeOut()
    {
        optionsPanel.transform.DOMove(optionsFadeTransform1.transform.position, 1f, false);
        fadeInOptions = false;

    }

    public void TradePanelFadeIn()
    {

        // The panel is scaled rather than moved: at scale zero it cannot be seen but stays active.
        tradePanel.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
        fadeInTrade = true;

    }

    public void TradePanelFadeOut()
    {

        tradePanel.transform.DOScale(new Vector3(0, 0, 0), 0.5f);
        fadeInTrade = false;
    }

    public void TradePanelFadeOutOnChange()
    {

        tradePanel.transform.DOScale(new Vector3(0, 0, 0), 0.5f);
        // Also clears the three TradeScript conversion flags, so no trade choice survives the
        // close.
        TradeScript.instance.coinToFood = false;
        TradeScript.instance.woodToMoney = false;
        TradeScript.instance.stoneToMoney = false;
        fadeInTrade = false;
    }

    public void Hungry()
    {
        if (fadeInHungry == true)
        {
            panelFadeOutHungry();
        }
        else
        {
            panelFadeInHungry();
        }
    }

    public void panelFadeInHungry()
    {
        hungryPanel.SetActive(true);
        fadeInHungry = true;
        // Both buttons start locked, and Wait unlocks them two seconds later.
        hungryButton1.interactable = false;
        hungryButton2.interactable = false;
        StartCoroutine(Wait(hungryButton1, hungryButton2));

    }

    public void panelFadeOutHungry()
    {
        hungryPanel.SetActive(false);
        fadeInHungry = false;

    }

    IEnumerator Wait(Button adButton, Button okButton)
    {
        // A realtime wait ignores Time.timeScale, so the unlock still happens while the game is
        // paused or slowed.
        yield return new WaitForSecondsRealtime(2f);
        adButton.interactable = true;
        okButton.interactable = true;

    }

    IEnumerator WaitForTrade()
    {

        // A scaled wait stalls while Time.timeScale is zero; once it ends, the trade panel is
        // toggled.
        yield return new WaitForSeconds(0.2f);
        TradeClick();
    }
}
