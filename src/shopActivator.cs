/*
 * Each Activate call switches the CanvasGroup's GameObject between active and inactive.
 */
using UnityEngine;

public class shopActivator : MonoBehaviour
{

public CanvasGroup uiElement;

    public void Activate()
    {
        uiElement.gameObject.SetActive(!uiElement.gameObject.activeSelf);
    }

}
