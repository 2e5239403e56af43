/*
 * Shows the tutorial panel when StartTutorial is called; nothing here hides it.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    public static Tutorial instance;
    public GameObject tutorialPanel;

    void Awake()
    {
        instance = this;
    }

    public void StartTutorial()
    {
        tutorialPanel.SetActive(true);
    }
}
