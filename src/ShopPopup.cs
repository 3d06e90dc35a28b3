using UnityEngine;

/// <summary>
/// The shop shows either its gems panel or its boosters panel.
/// </summary>
public class ShopPopup : MonoBehaviour
{
    public GameObject moneyPanel, boosterPanel;

    public void ChangeMoneyPanel()
    {
        moneyPanel.SetActive(true);
        boosterPanel.SetActive(false);
    }

    public void ChangeBoosterPanel()
    {
        moneyPanel.SetActive(false);
        boosterPanel.SetActive(true);
    }
}
