/*
 * Runs the tavern build the same way as the house timer, but without a sleep panel.
 * GetTimeWhenClick stamps the click in Manager, sets the tavern flag and saves. Update turns that
 * stamp into seconds left on the tavern countdown. At zero it raises the level, unlocks the build
 * button, refreshes the shop, building, tavern visibility and worker texts, and then saves.
 */
using System;
using UnityEngine;

/// <summary>
/// The timed tavern build, counted like the house's.
/// </summary>
public class BuildingTimeManagerTavern : MonoBehaviour
{
    public static BuildingTimeManagerTavern instance;
    public int buildTime = 60;
    private DateTime epochStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (Manager.instance.isBuildingTavern == 1)
        {
            int now = (int)(DateTime.UtcNow - epochStart).TotalSeconds;
            // With buildTime 60 and a click 20 seconds ago, this gives 40; any value of 0 or less
            // completes the build in this same frame.
            Manager.instance.timeLeftTavern = buildTime - (now - Manager.instance.timeWhenClickedTavern);
            Building.instance.tavernTimeText.text = Manager.instance.timeLeftTavern.ToString();

            if (Manager.instance.timeLeftTavern <= 0)
            {
                Manager.instance.tavernLevel++;
                Manager.instance.isBuildingTavern = 0;
                Manager.instance.timeLeftTavern = 0;
                Building.instance.tavernTimeText.text = "";
                Shop.instance.tavernBuildButton.interactable = true;
                Shop.instance.CheckIfBuildLevelIsMax();
                Shop.instance.UpgradeBuildingsText();
                Building.instance.UpdateBuildingsText();
                // A new tavern level shows the tavern and raises the worker cap.
                Building.instance.IfTavernLevelIsZero();
                // The cap is read from maxWorkers at the new level, so the first tavern level with
                // no workers shows "0/2".
                WorkersCheck.instance.UpdateWorkersText();
                Manager.instance.Save();
            }
        }
    }

    public void GetTimeWhenClick()
    {
        Manager.instance.timeWhenClickedTavern = (int)(DateTime.UtcNow - epochStart).TotalSeconds;
        Manager.instance.isBuildingTavern = 1;
        Manager.instance.Save();
    }
}
