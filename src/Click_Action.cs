/*
 * Copies Manager's resource counters, damage and attack into their texts, and sets the HP bar fill
 * to current over maximum HP. Nothing here refreshes on its own, so callers run UpdateText or
 * UpdateHpBar after they change Manager.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows Manager's counters and the HP bar.
/// </summary>
public class Click_Action : MonoBehaviour
{
    public static Click_Action instance;
    public TextMeshProUGUI moneyText;
    public TextMeshProUGUI woodText;
    public TextMeshProUGUI stoneText;
    public TextMeshProUGUI foodText;
    public TextMeshProUGUI diamondsText;
    public TextMeshProUGUI damageText;
    public TextMeshProUGUI playerAttackText;
    public Image hpBar;

    void Awake()
    {
        instance = this;
    }

    public void UpdateText()
    {
        moneyText.text = Manager.instance.money.ToString();
        woodText.text = Manager.instance.wood.ToString();
        stoneText.text = Manager.instance.stone.ToString();
        foodText.text = Manager.instance.food.ToString();
        diamondsText.text = Manager.instance.diamonds.ToString();
        damageText.text = Manager.instance.damage.ToString();
        playerAttackText.text = Manager.instance.playerAttack.ToString();
    }

    public void UpdateHpBar()
    {
        // Fill is the ratio of current to maximum HP; 7 of 10 HP gives 0.7, as the heal test
        // checks.
        hpBar.fillAmount = Manager.instance.playerCurrentHp / Manager.instance.playerMaxHP;
    }
}
