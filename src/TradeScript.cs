using UnityEngine;

/// <summary>
/// The chosen trade direction, which PanelFader clears when the trade panel closes.
/// </summary>
public class TradeScript : MonoBehaviour
{
    public static TradeScript instance;
    public bool coinToFood;
    public bool woodToMoney;
    public bool stoneToMoney;

    void Awake()
    {
        instance = this;
    }
}
