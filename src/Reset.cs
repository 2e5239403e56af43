/*
 * Puts every Manager field it lists back to a starting value, refreshes the shop, counter, worker
 * and building displays, hides the sleep panel and saves. Manager.Load calls it when there is no
 * save file, and this is how the first save gets written.
 */
using UnityEngine;

public class Reset : MonoBehaviour
{
    public static Reset instance;
    
    void Awake()
    {
       instance = this;

    }

    /// <summary>
    /// never, rated and code are not assigned here, so they keep their current values through a
    /// reset.
    /// </summary>
    public void GameReset()
    {
        Manager.instance.damage = 30;
        Manager.instance.damagePerSecond = 0;
        Manager.instance.level = 1;
        Manager.instance.enemyLevel = 1;
        Manager.instance.money = 400;
        Manager.instance.wood = 400;
        Manager.instance.stone = 200;
        Manager.instance.food = 30;
        Manager.instance.clicks = 3;
        Manager.instance.enemyHP = 140f;
        Manager.instance.startHP = 140f;
        Manager.instance.enemy2HP = 130f;
        Manager.instance.enemy2startHP = 130f;
        Manager.instance.playerMaxHP = 10f;
        Manager.instance.playerCurrentHp = 10f;
        Manager.instance.estimatedReward = 1.02f;
        Manager.instance.estimatedRewardEnemy = 1.02f;
        Manager.instance.mineLevel = 0;
        Manager.instance.houseLevel = 0;
        Manager.instance.tavernLevel = 0;
        Manager.instance.playerAttack = 15;
        Manager.instance.workers = 0;
        Manager.instance.diamonds = 0;
        Manager.instance.timeLeftHouse = 0;
        Manager.instance.timeLeftTavern = 0;
        Manager.instance.timeWhenClosedGame = 0;
        Manager.instance.timeWhenOpenGame = 0;
        Manager.instance.isBuildingHouse = 0;
        Manager.instance.isBuildingTavern = 0;
        Manager.instance.timeWhenClickedHouse = 0;
        Manager.instance.timeWhenClickedTavern = 0;
        Manager.instance.bonusHouse = 0;
        Manager.instance.bonusTavern = 0;
        Manager.instance.day = 0;
        Manager.instance.hour = 0;
        Manager.instance.minute = 0;
        Manager.instance.cur_time = 0;
        // The UI refreshes come after all fields are set, so each one reads the new values. The
        // build buttons are re-enabled because both build flags were cleared above.
        Shop.instance.ResetBuildButtons();
        Click_Action.instance.UpdateText();
        Shop.instance.UpgradeBuildingsText();
        WorkersCheck.instance.UpdateWorkersText();
        Building.instance.BuildingsReset();
        BuildingTimeManager.instance.sleepPanel.SetActive(false);
        Building.instance.DeactivateBuildingDescriptionPanels();
        Building.instance.IfTavernLevelIsZero();
        Building.instance.UpdateBuildingsText();
        // Saving last writes the reset state to player.sav and replaces any earlier progress.
        Manager.instance.Save();
    }
}
