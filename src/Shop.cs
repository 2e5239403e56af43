/*
 * Runs the shop: it sells damage items, workers, healing and attack, takes payment for house,
 * tavern and mine upgrades, and shows level and cost texts for the three buildings. Each purchase
 * checks Manager's resources, deducts them and refreshes the counters through Click_Action. It
 * then flashes a short confirmation or not-enough panel through a coroutine. House and tavern
 * purchases only start a build timer in the BuildingTimeManager classes and lock their button,
 * while the mine levels up at once. On start, build buttons are locked for buildings under
 * construction or at the last costTable level.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Shop : MonoBehaviour
{
    public static Shop instance;
    public TextMeshProUGUI shopText;
    public TextMeshProUGUI houseLevelText;
    public TextMeshProUGUI tavernLevelText;
    public TextMeshProUGUI mineLevelText;
    public TextMeshProUGUI houseCost;
    public TextMeshProUGUI houseWoodCost;
    public TextMeshProUGUI houseStoneCost;
    public TextMeshProUGUI tavernCost;
    public TextMeshProUGUI tavernWoodCost;
    public TextMeshProUGUI tavernStoneCost;
    public TextMeshProUGUI mineCost;
    public TextMeshProUGUI mineWoodCost;
    public TextMeshProUGUI mineStoneCost;
    public Button houseBuildButton;
    public Button mineBuildButton;
    public Button tavernBuildButton;
    public GameObject notEnoughPanel;
    public GameObject itemBoughtPanel;
    public GameObject workerBoughtPanel;
    public GameObject buildStartedPanel;
    public GameObject fullHPPanel;
    public TextMeshProUGUI damagePerSecond;
    public TextMeshProUGUI workersAmmount;
    /// <summary>
    /// Holds the cost for each building level, indexed by the current level. With ten entries,
    /// level 9 is the last one with a price, and CheckIfBuildLevelIsMax locks the button there.
    /// </summary>
    public int[] costTable = new int[10]{1000, 10000, 50000, 100000, 300000, 500000, 1000000, 3000000, 5000000, 10000000};
    void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Restores the button locks from the build flags and levels held in Manager.
        CheckIfIsBuilding();
        CheckIfBuildLevelIsMax();
    }

    public void Fade()
    {
        StartCoroutine(FadeText());
    }

    IEnumerator FadeText()
    {
        // DOMoveY takes a world-space Y. The text slides to 230 in 0.3 s, holds for the rest of
        // the one-second wait, then slides to -230 over 2 s.
        shopText.gameObject.transform.DOMoveY(230f, 0.3f, false).SetEase(Ease.InSine);
        yield return new WaitForSeconds(1f);
        shopText.gameObject.transform.DOMoveY(-230f, 2f, false).SetEase(Ease.InSine);
       
    }

    public void UpgradeBuildingsText()
    {
        
        houseLevelText.text = "Lvl: " + Manager.instance.houseLevel.ToString();
        tavernLevelText.text = "Lvl: " + Manager.instance.tavernLevel.ToString();
        mineLevelText.text = "Lvl: " + Manager.instance.mineLevel.ToString();

        // The same table value is shown for coin, wood and stone. Example: houseLevel 2 shows
        // 50000 for each.
        houseCost.text = costTable[Manager.instance.houseLevel].ToString();
        houseWoodCost.text = costTable[Manager.instance.houseLevel].ToString();
        houseStoneCost.text = costTable[Manager.instance.houseLevel].ToString();
        tavernCost.text = costTable[Manager.instance.tavernLevel].ToString();
        tavernWoodCost.text = costTable[Manager.instance.tavernLevel].ToString();
        tavernStoneCost.text = costTable[Manager.instance.tavernLevel].ToString();

        // At mine level 0 the stone cost is shown as 0. From level 1 on, all three show the table
        // value; level 1, for example, shows 10000.
        if (Manager.instance.mineLevel == 0)
        {
            mineCost.text = costTable[Manager.instance.mineLevel].ToString();
            mineWoodCost.text = costTable[Manager.instance.mineLevel].ToString(); ;
            mineStoneCost.text = "0";
        }
        else 
        {
            mineCost.text = costTable[Manager.instance.mineLevel].ToString();
            mineWoodCost.text = costTable[Manager.instance.mineLevel].ToString();
            mineStoneCost.text = costTable[Manager.instance.mineLevel].ToString();
        }





    }

    public void ResetBuildButtons()
    {
        houseBuildButton.interactable = true;
        tavernBuildButton.interactable = true;
        mineBuildButton.interactable = true;
    }

    public void CheckIfBuildLevelIsMax()
    {
        // Level 9 is the last costTable index, and reaching it locks the button. Nothing here
        // re-enables buttons; ResetBuildButtons does that.
        if (Manager.instance.houseLevel == costTable.Length - 1)
        {
            houseBuildButton.interactable = false;
        }

        if (Manager.instance.tavernLevel == costTable.Length - 1)
        {
            tavernBuildButton.interactable = false;
        }

        if (Manager.instance.mineLevel == costTable.Length - 1)
        {
            mineBuildButton.interactable = false;
        }


    }

    /// <summary>
    /// type picks the purchase: 0 adds click damage, 1 hires a worker and adds to damagePerSecond,
    /// 2 heals by the damage amount, and 3 raises playerAttack. Diamond cost is checked in every
    /// branch, food only for workers.
    /// </summary>
    public void BuyItem(int cost, int foodCost, int damage, int woodCost, int stoneCost, int type, int diamondCost)
    {

        if (type == 0)
        {
            if (Manager.instance.money >= cost && Manager.instance.diamonds >= diamondCost)
            {
                Manager.instance.AddDamage(damage);
                Manager.instance.money -= cost;
                Manager.instance.diamonds -= diamondCost;
                Click_Action.instance.UpdateText();
                ItemBoughtPanel();
            }
            else
            {           
                NotEnoughPanel();
            }
        }

        else if (type == 1)
        {
            // Full worker slots take priority: the workers panel is shown and nothing is charged,
            // even when resources would suffice.
            if (WorkersCheck.instance.CheckSlotsForWorkers() == false)
            {
                WorkersCheck.instance.ActivateWorkersPanel();
            }
            else if (Manager.instance.money >= cost && Manager.instance.food >= foodCost && WorkersCheck.instance.CheckSlotsForWorkers() == true && Manager.instance.diamonds >= diamondCost)
            {
                Manager.instance.damagePerSecond += damage;
                Manager.instance.money -= cost;
                Manager.instance.diamonds -= diamondCost;

                Manager.instance.food -= foodCost;
                Manager.instance.workers++;
                Click_Action.instance.UpdateText();
                WorkersCheck.instance.UpdateWorkersText();
                WorkerBoughtPanel();

            }
            else
            {
                NotEnoughPanel();
            }
        }

        else if (type == 2)
        {
            // Healing needs HP below max as well as enough money and diamonds. When that fails and
            // HP equals max, the full-HP panel is shown instead of the not-enough one, whatever
            // the funds.
            if (Manager.instance.money >= cost && Manager.instance.diamonds >= diamondCost && Manager.instance.playerCurrentHp < Manager.instance.playerMaxHP)
            {
                Manager.instance.money -= cost;
                // HealPlayer clamps at playerMaxHP. Example: at 9 of 10 HP, a heal of 5 ends at 10
                // and the full cost is still deducted.
                Manager.instance.HealPlayer(damage);
                Manager.instance.diamonds -= diamondCost;
                Click_Action.instance.UpdateText();
                Click_Action.instance.UpdateHpBar();
                ItemBoughtPanel();

            }
            else if (Manager.instance.playerCurrentHp == Manager.instance.playerMaxHP)
            {
                HPIsFullPanel();
            }
            else
            {
                NotEnoughPanel();
            }
        }

        else if (type == 3)
        {
            if (Manager.instance.money >= cost && Manager.instance.diamonds >= diamondCost)
            {
                Manager.instance.playerAttack += damage;
                Manager.instance.diamonds -= diamondCost;
                Manager.instance.money -= cost;
                Click_Action.instance.UpdateText();
                ItemBoughtPanel();
            }
            else
            {
                NotEnoughPanel();
            }
        }

        // Saves after every call, whether or not anything was bought, and also for type values
        // outside 0 to 3.
        Manager.instance.Save();
    }

    /// <summary>
    /// Costs come from the caller, not from costTable. type 4 is the house, 5 the tavern and 6 the
    /// mine.
    /// </summary>
    public void BuyBuilding(int buildingCost, int buildingWoodCost, int buildingStoneCost, int type)
    {

        if (type == 4)
        {

            if(Manager.instance.money >= buildingCost && Manager.instance.wood >= buildingWoodCost && Manager.instance.stone >= buildingStoneCost)
            {
                Manager.instance.money -= buildingCost;
                Manager.instance.wood -= buildingWoodCost;
                Manager.instance.stone -= buildingStoneCost;
                Click_Action.instance.UpdateText();
                // The house level is not changed in this method, so this max-level check sees the
                // level from before the build.
                CheckIfBuildLevelIsMax();
                // Records when the house build began through BuildingTimeManager.
                BuildingTimeManager.instance.GetTimeWhenClick();
                // The button is locked right away, so a second house build cannot be paid for from
                // it.
                houseBuildButton.interactable = false;
                BuildStartedPanel();
            }
            else
            {
                NotEnoughPanel();
            }
            
        }

        else if (type == 5)
        {

            if (Manager.instance.money >= buildingCost && Manager.instance.wood >= buildingWoodCost && Manager.instance.stone >= buildingStoneCost)
            {
                Manager.instance.money -= buildingCost;
                Manager.instance.wood -= buildingWoodCost;
                Manager.instance.stone -= buildingStoneCost;
                Click_Action.instance.UpdateText();
                CheckIfBuildLevelIsMax();
                BuildingTimeManagerTavern.instance.GetTimeWhenClick();
                tavernBuildButton.interactable = false;
                BuildStartedPanel();
            }
            else
            {
                NotEnoughPanel();
            }
            // Runs whether or not the tavern purchase succeeded.
            Building.instance.IfTavernLevelIsZero();

        }

        else if (type == 6)
        {

            if (Manager.instance.money >= buildingCost && Manager.instance.wood >= buildingWoodCost && Manager.instance.stone >= buildingStoneCost)
            {
                // The mine has no build timer: its level rises at once, and the max check below
                // sees the new level.
                Manager.instance.mineLevel++;
                Manager.instance.money -= buildingCost;
                Manager.instance.wood -= buildingWoodCost;
                Manager.instance.stone -= buildingStoneCost;
                Click_Action.instance.UpdateText();
                CheckIfBuildLevelIsMax();
                BuildStartedPanel();
            }
            else
            {
                NotEnoughPanel();
            }

        }
        // Texts are refreshed for every branch, so shown costs follow any level change. For the
        // mine, going from level 0 to 1 moves the shown price from 1000 to 10000.
        UpgradeBuildingsText();
    }

    public void CheckIfIsBuilding()
    {
        // A flag value of 1 means a build is in progress; any other value leaves the button as it
        // is.
        if(Manager.instance.isBuildingHouse == 1)
        {
            houseBuildButton.interactable = false;
        }

        if(Manager.instance.isBuildingTavern == 1)
        {
            tavernBuildButton.interactable = false;
        }

    }

    public void NotEnoughPanel()
    {
        StartCoroutine(NotEnoughFade());
    }

     /// <summary>
     /// Each panel coroutine shows its panel for a fixed scaled time and then hides it. Overlapping
     /// calls start separate coroutines, and the first one to finish hides the panel.
     /// </summary>
     IEnumerator NotEnoughFade()
    {
        notEnoughPanel.SetActive(true);
        yield return new WaitForSeconds(0.6f);
        notEnoughPanel.SetActive(false);
    }
    
    public void WorkerBoughtPanel()
    {
        StartCoroutine(WorkerBoughtFade()); 
    }

     IEnumerator WorkerBoughtFade()
    {
        workerBoughtPanel.SetActive(true);
        damagePerSecond.text = Manager.instance.damagePerSecond.ToString();
        // Shows hired workers against the slot limit for the current tavern level, read from
        // WorkersCheck.maxWorkers.
        workersAmmount.text = Manager.instance.workers.ToString() + "/" + WorkersCheck.instance.maxWorkers[Manager.instance.tavernLevel].ToString();
        yield return new WaitForSeconds(1.2f);
        workerBoughtPanel.SetActive(false);
    }

    void ItemBoughtPanel()
    {
        StartCoroutine(ItemBoughtFade());
    }

    IEnumerator ItemBoughtFade()
    {
        itemBoughtPanel.SetActive(true);
        yield return new WaitForSeconds(0.8f);
        itemBoughtPanel.SetActive(false);
    }

    void BuildStartedPanel()
    {
        StartCoroutine(BuildStartedFade());
    }

    IEnumerator BuildStartedFade()
    {
        buildStartedPanel.SetActive(true);
        yield return new WaitForSeconds(0.8f);
        buildStartedPanel.SetActive(false);
    }

    void HPIsFullPanel()
    {
        StartCoroutine(HPIsFullFade());
    }

    IEnumerator HPIsFullFade()
    {
        fullHPPanel.SetActive(true);
        yield return new WaitForSeconds(0.8f);
        fullHPPanel.SetActive(false);
    }


}
