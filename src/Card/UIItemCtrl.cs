using Games.Item;
using Shark;
using UnityEngine;

namespace Games.Item
{
    // An item held: its id and count.
    public class CItem
    {
        public int ItemId;
        public int ItemCount;

        public void CleanUp()
        {
            ItemId = 0;
            ItemCount = 0;
        }
    }
}

// A square item view: the item's name and count.
public class UIItemCtrl : ComponentBase
{
    public CItem Item;

    public void ChangeItem(CItem item, int showType)
    {
        Item = item;
        transform.Find("NameLabel").GetComponent<UILabel>().text =
            DataInstance<Tab_CardBase>.Instance.GetDataById(item.ItemId).Name;
        transform.Find("CountLabel").GetComponent<UILabel>().text = item.ItemCount.ToString();
    }

    // This view has no click button and no get-path link, so there is nothing to turn off.
    public void SetBtnOnClickNoneBtnAndNoneGetPath()
    {
    }
}
