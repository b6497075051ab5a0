/*
 * Draws a title bar whose four money slots follow the player's money. Init records the types and
 * fills the slots, then registers UpdateMoney so each item or money change redraws them; OnDestroy
 * removes that handler.
 */
using System;
using UnityEngine;

// The title bar: the title text, the player's money of up to four types and a close button.
public class UICommonTitle : ComponentBase
{
    public Action closeCallBack;
    /// <summary>
    /// Slot i maps to child MoneyRoot/Money{i}, so index 0 fills Money0.
    /// </summary>
    private MONEYTYPE[] m_MoneyTypes;

    public void Init(int titleStrId, bool bShowMoney, bool bShowClose, MONEYTYPE money0, MONEYTYPE money1,
        MONEYTYPE money2, MONEYTYPE money3)
    {
        transform.Find("TitleLabel").GetComponent<UILabel>().text =
            StrDictionary.GetClientDictionaryString(titleStrId);
        m_MoneyTypes = new[] { money0, money1, money2, money3 };
        // UpdateMoney runs before registration, so the slots are right at once; a second Init
        // still leaves one registration, since the event manager holds a handler once.
        UpdateMoney();
        UIButton closeButton = transform.Find("CloseButton").GetComponent<UIButton>();
        closeButton.onClick.Clear();
        closeButton.onClick.Add(new EventDelegate(CloseClick));
        // Draws spend money, so the amounts follow the player's money.
        CEventManager.Instance.RegisterEvent(EEventType.Event_UpdateNeedItemInformation, UpdateMoney);
    }

    public override void OnDestroy()
    {
        CEventManager.Instance.UnRegisterEvent(EEventType.Event_UpdateNeedItemInformation, UpdateMoney);
    }

    private void UpdateMoney()
    {
        for (int i = 0; i < m_MoneyTypes.Length; i++)
        {
            Transform money = transform.Find("MoneyRoot/Money" + i);
            // A MONEYTYPE_INVALID slot is hidden, which lets callers show fewer than four amounts.
            money.gameObject.SetActive(m_MoneyTypes[i] != MONEYTYPE.MONEYTYPE_INVALID);
            money.GetComponent<UILabel>().text =
                GameManager.gameManager.PlayerDataPool.Money.GetMoneyByType((int) m_MoneyTypes[i]).ToString();
        }
    }

    private void CloseClick()
    {
        // With no callback set, the close button does nothing.
        closeCallBack?.Invoke();
    }
}
