/*
 * Checks the framework pieces the treasure-hunt panel sits on: dictionary text, event
 * registration, UIManager's views, the OK/Cancel box and UITool's VIP limit, fifty-draw switch and
 * slot helpers. Each test starts from a fresh engine through Host.Boot or Engine.Reset. Tests run
 * one at a time because Host turns off xunit parallelism, so shared singletons are never used by
 * two tests at once.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FrameworkTests
{
    [Fact]
    public void TheDictionaryFormatsItsTextAndAnswersEmptyForAnUnknownId()
    {
        Host.Boot();
        // The two numbers fill the text in order, 40 as the money and 2 as the token count.
        Assert.Equal("Spend 40 bind money for 2 missing tokens?", StrDictionary.GetClientDictionaryString(171036, 40, 2));
        Assert.Equal("Treasure Hunt Help", StrDictionary.GetClientDictionaryString(170301));
        // An id with no entry yields the empty string, even when format arguments are supplied.
        Assert.Equal("", StrDictionary.GetClientDictionaryString(424242, 1));
    }

    [Fact]
    public void AHandlerIsRegisteredOncePerEventAndUnregisteringRemovesIt()
    {
        // Only the engine is reset, so the event manager is exercised without booting the game.
        Engine.Reset();
        var got = new List<int>();
        System.Action<int> handler = got.Add;
        CEventManager.Instance.RegisterEvent(EEventType.Event_ShowCardCompoundDlg, handler);
        CEventManager.Instance.RegisterEvent(EEventType.Event_ShowCardCompoundDlg, handler);
        // The second registration of the same delegate was ignored, so this fire calls it once.
        CEventManager.Instance.FireEvent(EEventType.Event_ShowCardCompoundDlg, 3);
        CEventManager.Instance.UnRegisterEvent(EEventType.Event_ShowCardCompoundDlg, handler);
        CEventManager.Instance.FireEvent(EEventType.Event_ShowCardCompoundDlg, 4);
        Assert.Equal(new[] { 3 }, got);
    }

    [Fact]
    public void UIManagerOpensAPlaceholderForAViewItLacksOnceAndClosesIt()
    {
        Host.Boot();
        int opened = 0;
        // The shop view has no content here, yet ShowUI still builds an empty object named after
        // the enum value under UIRoot and runs the callback.
        UIManager.ShowUI((int) eUIID.ShopMain1, delegate { opened++; });
        GameObject shop = UIManager.GetUI((int) eUIID.ShopMain1);
        Assert.Equal("ShopMain1", shop.name);
        Assert.Same(UIManager.UIRoot.transform, shop.transform.parent);
        Assert.Equal(0, shop.transform.childCount);
        // A second show reuses the same object but still runs its callback, so opened reaches 2.
        UIManager.ShowUI((int) eUIID.ShopMain1, delegate { opened++; });
        Assert.Same(shop, UIManager.GetUI((int) eUIID.ShopMain1));
        Assert.Equal(2, opened);

        UIManager.CloseUI((int) eUIID.ShopMain1);
        // Unity's bool conversion reports a destroyed object as false.
        Assert.False(shop);
        Assert.Null(UIManager.GetUI((int) eUIID.ShopMain1));
    }

    [Fact]
    public void TheBoxRunsOkOrCancelWithItsParamAndCloses()
    {
        Host.Boot();
        var got = new List<string>();
        for (int i = 0; i < 3; i++)
        {
            // The parameter is 7 + i. Pass 0 clicks OK, giving ok7. Pass 1 clicks Cancel, giving
            // cancel8. Pass 2 clicks Cancel with a null cancel callback, which adds nothing but
            // still closes the box.
            MessageBoxLogic.OpenOKCancelBox("Sure?", null, p => got.Add("ok" + p), i == 2 ? null : p => got.Add("cancel" + p), 7 + i,
                null, NGUIText.Alignment.Center, -1, -1, "OK", "Cancel");
            Assert.Equal("Sure?", Host.Text("Text"));
            Host.Click(i == 0 ? "OKButton" : "CancelButton");
            Assert.Null(Host.Find("MessageBox"));
        }

        Assert.Equal(new[] { "ok7", "cancel8" }, got);
    }

    [Fact]
    public void UIToolReadsTheVipLimitAndSwitchAndManagesSlots()
    {
        Host.Boot("VipLevel=9", "FiftyDrawOpen=false");
        Assert.Equal(0, UITool.GetDrawTimesByVIPLimit());
        Assert.False(UITool.CanDrawFifty());
        GameManager.gameManager.PlayerDataPool.VipLevel = 3;
        GameManager.gameManager.ServerCfg.CardTreasureHuntFiftyOpen = true;
        Assert.Equal(40, UITool.GetDrawTimesByVIPLimit());
        Assert.True(UITool.CanDrawFifty());

        Transform parent = new GameObject("Slots").transform;
        for (int i = 0; i < 3; i++)
        {
            new GameObject("Slot" + i).transform.SetParent(parent);
        }
        new GameObject("Mark").transform.SetParent(parent.GetChild(0));

        // With 0 the first slot stays active and the two after it are hidden.
        UITool.SetChildActiveFalse(0, parent);
        Assert.True(parent.GetChild(0).gameObject.activeSelf);
        Assert.False(parent.GetChild(1).gameObject.activeSelf);
        Assert.False(parent.GetChild(2).gameObject.activeSelf);

        Assert.Same(parent.GetChild(2).gameObject, UITool.GetOrCreateGo(2, parent, parent.GetChild(0).gameObject));
        // Index 3 has no child, so a copy of the template slot, Mark included, is appended as the
        // fourth child.
        GameObject made = UITool.GetOrCreateGo(3, parent, parent.GetChild(0).gameObject);
        Assert.Same(parent.GetChild(3).gameObject, made);
        Assert.NotNull(made.transform.Find("Mark"));
    }
}
