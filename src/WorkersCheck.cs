using TMPro;
using UnityEngine;

/// <summary>
/// Worker slots, set by the tavern level.
/// </summary>
public class WorkersCheck : MonoBehaviour
{
    public static WorkersCheck instance;
    public GameObject workersPanel;
    public TextMeshProUGUI workersText;
    /// <summary>
    /// Indexed by tavern level: with no tavern there are no workers.
    /// </summary>
    public int[] maxWorkers = new int[10]{0, 2, 4, 6, 8, 10, 12, 14, 16, 18};

    void Awake()
    {
        instance = this;
    }

    public bool CheckSlotsForWorkers()
    {
        return Manager.instance.workers < maxWorkers[Manager.instance.tavernLevel];
    }

    public void ActivateWorkersPanel()
    {
        workersPanel.SetActive(true);
    }

    public void UpdateWorkersText()
    {
        workersText.text = Manager.instance.workers.ToString() + "/" + maxWorkers[Manager.instance.tavernLevel].ToString();
    }
}
