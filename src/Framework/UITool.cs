using Shark;
using UnityEngine;

public static class UITool
{
    // Tab_VIPLimit's bulk draw count for the player's VIP level; 0 without a row.
    public static int GetDrawTimesByVIPLimit()
    {
        Tab_VIPLimit row = DataInstance<Tab_VIPLimit>.Instance.GetDataById(GameManager.gameManager.PlayerDataPool.VipLevel);
        return row == null ? 0 : row.CardXunBaoTimes;
    }

    public static bool CanDrawFifty()
    {
        return GameManager.gameManager.ServerCfg.CardTreasureHuntFiftyOpen;
    }

    // Hides every child after index n.
    public static void SetChildActiveFalse(int n, Transform parent)
    {
        for (int i = n + 1; i < parent.childCount; i++)
        {
            parent.GetChild(i).gameObject.SetActive(false);
        }
    }

    // Child i, or a copy of the template added as the next child.
    public static GameObject GetOrCreateGo(int i, Transform parent, GameObject template)
    {
        if (i < parent.childCount)
        {
            return parent.GetChild(i).gameObject;
        }
        GameObject go = NGUITools.AddChild(parent.gameObject, template);
        go.name = template.name;
        return go;
    }
}
