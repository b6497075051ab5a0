/*
 * Fills a card's compound dialog with the card's name from Tab_CardBase and its count in the bag,
 * and wires a close button that only hides the dialog, so a later Init can refill the same object.
 */
using Shark;
using UnityEngine;

// A card's compound dialog: its name, the count held and a close button.
public class CardCompoundDialog : ComponentBase
{
    public void ProcessInit(object param)
    {
        UIButton close = transform.Find("DialogCloseButton").GetComponent<UIButton>();
        // Clearing first keeps repeated ProcessInit calls from stacking duplicate close handlers.
        close.onClick.Clear();
        close.onClick.Add(new EventDelegate(CloseClick));
    }

    public void Init(object param, int cardId)
    {
        transform.Find("NameLabel").GetComponent<UILabel>().text =
            DataInstance<Tab_CardBase>.Instance.GetDataById(cardId).Name;
        // A card not in the bag shows 0.
        transform.Find("CountLabel").GetComponent<UILabel>().text =
            GameManager.gameManager.PlayerDataPool.BackPack.GetItemCountByDataId(cardId).ToString();
    }

    private void CloseClick()
    {
        gameObject.SetActive(false);
    }
}
