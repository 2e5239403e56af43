/*
 * Counts the house build down against the wall clock. GetTimeWhenClick stores the Unix second of
 * the click in Manager, sets the building flag, shows the sleep panel and saves. Each Update then
 * recomputes the seconds left from that stamp and writes them to the countdown text. At zero it
 * raises the level, unlocks the button and refreshes Shop and Building before saving.
 */
using System;
using UnityEngine;

/// <summary>
/// The timed house build. It counts from the click time saved in Manager, so a build goes on while
/// the game is closed.
/// </summary>
public class BuildingTimeManager : MonoBehaviour
{
    public static BuildingTimeManager instance;
    public GameObject sleepPanel;
    public int buildTime = 60;
    private DateTime epochStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (Manager.instance.isBuildingHouse == 1)
        {
            int now = (int)(DateTime.UtcNow - epochStart).TotalSeconds;
            // The result comes from the stored stamp, not a running counter. For example, with
            // buildTime 60, a click at second 1000 and now at 1015, the text shows 45; after a
            // 90-second close, the first Update gives -30 and the build finishes at once.
            Manager.instance.timeLeftHouse = buildTime - (now - Manager.instance.timeWhenClickedHouse);
            Building.instance.houseTimeText.text = Manager.instance.timeLeftHouse.ToString();

            if (Manager.instance.timeLeftHouse <= 0)
            {
                Manager.instance.houseLevel++;
                Manager.instance.isBuildingHouse = 0;
                Manager.instance.timeLeftHouse = 0;
                Building.instance.houseTimeText.text = "";
                sleepPanel.SetActive(false);
                Shop.instance.houseBuildButton.interactable = true;
                Shop.instance.CheckIfBuildLevelIsMax();
                Shop.instance.UpgradeBuildingsText();
                Building.instance.UpdateBuildingsText();
                Manager.instance.Save();
            }
        }
    }

    public void GetTimeWhenClick()
    {
        Manager.instance.timeWhenClickedHouse = (int)(DateTime.UtcNow - epochStart).TotalSeconds;
        Manager.instance.isBuildingHouse = 1;
        sleepPanel.SetActive(true);
        Manager.instance.Save();
    }
}
