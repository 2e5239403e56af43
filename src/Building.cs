/*
 * Mirrors Manager's house, tavern and mine levels into "Lvl: n" texts, shows the tavern object
 * only while it has a level, and clears the build countdown texts and description panels. Awake
 * sets the static instance that the build timers and Shop call into.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// The village view: building levels, build countdowns and description panels.
/// </summary>
public class Building : MonoBehaviour
{
    public static Building instance;
    public TextMeshProUGUI houseLevelText;
    public TextMeshProUGUI tavernLevelText;
    public TextMeshProUGUI mineLevelText;
    public TextMeshProUGUI houseTimeText;
    public TextMeshProUGUI tavernTimeText;
    public GameObject tavern;
    public GameObject houseDescriptionPanel;
    public GameObject tavernDescriptionPanel;
    public GameObject mineDescriptionPanel;

    void Awake()
    {
        instance = this;
    }

    public void UpdateBuildingsText()
    {
        houseLevelText.text = "Lvl: " + Manager.instance.houseLevel.ToString();
        tavernLevelText.text = "Lvl: " + Manager.instance.tavernLevel.ToString();
        mineLevelText.text = "Lvl: " + Manager.instance.mineLevel.ToString();
    }

    public void IfTavernLevelIsZero()
    {
        // Level 0 hides the tavern and any other level shows it, so this call is correct both
        // after a build and after loading a save.
        tavern.SetActive(Manager.instance.tavernLevel != 0);
    }

    public void DeactivateBuildingDescriptionPanels()
    {
        houseDescriptionPanel.SetActive(false);
        tavernDescriptionPanel.SetActive(false);
        mineDescriptionPanel.SetActive(false);
    }

    public void BuildingsReset()
    {
        // Blank texts hide the countdowns; while a build runs, its timer writes the countdown text
        // again on every frame.
        houseTimeText.text = "";
        tavernTimeText.text = "";
    }
}
