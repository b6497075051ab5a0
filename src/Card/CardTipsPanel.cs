/*
 * Shows a card's tips and passes a compound request on as an event. Init stores the card id, and
 * the compound button fires Event_ShowCardCompoundDlg with that id for whatever listens to open
 * the dialog.
 */
using Shark;
using UnityEngine;

// A card's tips: its name and quality, a compound button and a close button.
public class CardTipsPanel : ComponentBase
{
    private int m_CardId;

    public void ProcessInit(object param)
    {
        UIButton compound = transform.Find("CompoundButton").GetComponent<UIButton>();
        // Each button is cleared before wiring, so calling ProcessInit again leaves one handler
        // per button.
        compound.onClick.Clear();
        compound.onClick.Add(new EventDelegate(CompoundClick));
        UIButton close = transform.Find("TipsCloseButton").GetComponent<UIButton>();
        close.onClick.Clear();
        close.onClick.Add(new EventDelegate(CloseClick));
    }

    public void Init(int cardId, bool bFromBag)
    {
        m_CardId = cardId;
        Tab_CardBase card = DataInstance<Tab_CardBase>.Instance.GetDataById(cardId);
        transform.Find("NameLabel").GetComponent<UILabel>().text = card.Name;
        // The table's Quality number is cast to the enum, so 2 shows "PURPLE".
        transform.Find("QualityLabel").GetComponent<UILabel>().text = ((CardGameData.eCardQuanlity) card.Quality).ToString();
    }

    private void CompoundClick()
    {
        CEventManager.Instance.FireEvent<int>(EEventType.Event_ShowCardCompoundDlg, m_CardId);
    }

    private void CloseClick()
    {
        gameObject.SetActive(false);
    }
}
