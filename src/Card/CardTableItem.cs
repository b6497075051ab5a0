/*
 * Fills one card row from a ListCardInfo, taking the name from Tab_CardBase; the count and the
 * treasure-hunt background are set by separate calls.
 */
using Shark;
using UnityEngine;

// A card view: its name, quality, count and treasure-hunt background.
public class CardTableItem : ComponentBase
{
    public void Init(ListCardInfo info, bool bTreasureHunt)
    {
        transform.Find("NameLabel").GetComponent<UILabel>().text =
            DataInstance<Tab_CardBase>.Instance.GetDataById(info.Id).Name;
        // The sprite name is the quality's enum name, so quality BLUE shows sprite "BLUE".
        transform.Find("QualitySprite").GetComponent<UISprite>().spriteName = info.Quanlity.ToString();
    }

    public void SetCardLabelCount(int count)
    {
        transform.Find("NumLabel").GetComponent<UILabel>().text = count.ToString();
    }

    public void ShowTreasureHuntBg(bool show)
    {
        transform.Find("TreasureHuntBg").gameObject.SetActive(show);
    }
}
