/*
 * Drives the treasure-hunt panel end to end. Each test boots a fresh game through Host.Boot, with
 * server settings appended where needed. It then reads labels, clicks buttons and runs 1/60 s
 * frames to check costs, time left, the auto-scrolling card strip and its pauses, the preview,
 * help, exchange and card tips. Strip, ViewX and CardOnScreen read the live scene, so they only
 * work after a boot.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PanelTests
{
    /// <summary>
    /// The strip's children are reusable card slots whose names change as the wrap recycles them.
    /// </summary>
    private static Transform Strip => Host.Find("WrapContent").transform;

    /// <summary>
    /// This value falls as the strip scrolls, so a smaller value later means the strip has moved.
    /// </summary>
    private static float ViewX => Host.Find("MainScrollView").transform.localPosition.x;

    private static GameObject CardOnScreen()
    {
        // Picks the first slot whose world x lies within 300 of the centre, so a press at its
        // position lands on a visible card.
        return Strip.Cast<Transform>().First(t => System.Math.Abs(t.position.x) < 300).gameObject;
    }

    [Fact]
    public void OpensWithTheFeaturedCardsCostsRedPointsBulkLabelsAndTimeLeft()
    {
        Host.Boot();
        Assert.Equal(7, Strip.childCount);
        Assert.Equal("Tokens held: 10", Host.Text("HaveCountLabel"));
        Assert.Equal("1", Host.Text("NeedCount1"));
        Assert.Equal("TuLuXunBao", Host.Find("NeedIcon1").GetComponent<UISprite>().spriteName);
        Assert.Equal("8", Host.Text("NeedCount2"));
        // 60 draws at VIP level 4 take 48 tokens; the 38 missing cost 20 each.
        Assert.Equal("760", Host.Text("NeedCount3"));
        Assert.Equal("gold_new_003", Host.Find("NeedIcon3").GetComponent<UISprite>().spriteName);
        // This matches 10 tokens covering the 1 and 8 needed for the one and ten draws, but not
        // the bulk draw.
        Assert.NotNull(Host.Find("OneRedPoint"));
        Assert.NotNull(Host.Find("TenRedPoint"));
        Assert.Null(Host.Find("FiftyRedPoint"));
        Assert.Equal("Draw 60", Host.Text("FiftyButtonLabel"));
        Assert.Equal("Draw 60 cards at once", Host.Text("FiftyTipLabel"));
        Assert.Equal("Card Treasure Hunt", Host.Text("TitleLabel"));
        Assert.Equal("5000", Host.Text("Money0"));

        Host.Boot("VipLevel=0");
        Assert.Equal("Draw 50", Host.Text("FiftyButtonLabel"));
        Assert.Equal("600", Host.Text("NeedCount3"));
    }

    [Theory]
    [InlineData(3190, "2d5h")]
    [InlineData(330, "5h29m")]
    [InlineData(42, "41m")]
    [InlineData(-1, "The event has ended")]
    public void ShowsTheTimeLeftInItsForms(int minutes, string shown)
    {
        Host.Boot("EventEndMinutes=" + minutes);
        // One second of frames has passed, so the countdown has lost a second. 3190 minutes is 2
        // days 5 hours 10 minutes, shown as 2d5h. 330 minutes less a second is 5h29m59s, shown as
        // 5h29m. 42 drops to 41m the same way. A negative end shows the ended text.
        Host.Frames(60);
        Assert.Equal(shown, Host.Text("TimeLeftLabel"));
    }

    [Fact]
    public void TheStripScrollsByItselfAndItsWrapBringsEveryFeaturedCardRound()
    {
        Host.Boot();
        float start = ViewX;
        var seen = new HashSet<string>();
        for (int i = 0; i < 20; i++)
        {
            // Twenty steps of 30 frames run ten seconds, so at 100 units a second after the first
            // half second the view moves about 950.
            Host.Frames(30);
            seen.UnionWith(Strip.Cast<Transform>().Select(t => t.name));
        }

        // 100 units a second once the first half second has passed.
        Assert.InRange(start - ViewX, 945, 955);
        // All eight ids from 2001 to 2008 appear over the run, although only seven slots exist.
        Assert.Equal(Enumerable.Range(2001, 8).Select(id => "CardItem_" + id), seen.OrderBy(n => n));
        // The wrap keeps every card within half the strip of the clip centre.
        Assert.All(Strip.Cast<Transform>(), t => Assert.InRange(t.position.x, -1050, 1050));
    }

    [Fact]
    public void APressOnACardPausesTheStripUntilHalfASecondAfterTheRelease()
    {
        Host.Boot();
        Host.Frames(40);
        Host.Press(CardOnScreen());
        float held = ViewX;
        Host.Frames(60);
        Assert.Equal(held, ViewX);
        Host.Release();
        // The release itself runs one frame, so 26 frames, about 0.43 s, have passed here. Ten
        // more reach 0.6 s, past the half-second resume delay.
        Host.Frames(25);
        Assert.Equal(held, ViewX);
        Host.Frames(10);
        Assert.True(ViewX < held);

        // A press elsewhere, or any press while the preview is open, does not pause it.
        Host.Press(Host.Find("TitleLabel"));
        float moving = ViewX;
        Host.Frames(5);
        Assert.True(ViewX < moving);
        Host.Release();
        // With the preview open, the next card press leaves the strip scrolling.
        Host.Click("PreviewButton");
        Host.Press(CardOnScreen());
        moving = ViewX;
        Host.Frames(5);
        Assert.True(ViewX < moving);
        Host.Release();
    }

    [Fact]
    public void ATouchThatBeginsOnTheStripPausesItOnAPhone()
    {
        Host.Boot();
        // The platform is set to Android so the test takes the touch path of the pause check.
        Application.platform = RuntimePlatform.Android;
        Host.Frames(10);
        Vector3 at = CardOnScreen().transform.position;
        var touch = new Touch { phase = TouchPhase.Began, position = new Vector2(at.x + 640, at.y + 360) };
        Input.SetTouches(touch);
        Host.Frames(1);
        float held = ViewX;
        Host.Frames(40);
        Assert.Equal(held, ViewX);
        // Clearing the touches ends the pause, and 40 frames is past the half-second delay.
        Input.SetTouches();
        Host.Frames(40);
        Assert.True(ViewX < held);

        // A moving touch ends the check without pausing.
        touch.phase = TouchPhase.Moved;
        Input.SetTouches(touch);
        float moving = ViewX;
        Host.Frames(5);
        Assert.True(ViewX < moving);
    }

    [Fact]
    public void ThePreviewSortsCardsByTypeWithTheirCountsAndClosingPutsTheViewBack()
    {
        Host.Boot();
        // Item 2003 gets a count of 2, which the preview shows on the first grid's second entry.
        GameManager.gameManager.PlayerDataPool.BackPack.SetItemCount(2003, 2);
        Host.Click("PreviewButton");
        Transform grid1 = Host.Find("PreviewGrid1").transform;
        Transform grid2 = Host.Find("PreviewGrid2").transform;
        // The first grid lists six cards in a fixed order, and the second holds six more, starting
        // with Coral Fin.
        Assert.Equal(new[] { "Iron Claw", "Stone Fist", "Thunder Arm", "Bronze Leg", "Jade Wing", "Ember Tail" },
            grid1.Cast<Transform>().Select(t => t.Find("NameLabel").GetComponent<UILabel>().text));
        Assert.Equal(6, grid2.childCount);
        Assert.Equal("Coral Fin", grid2.GetChild(0).Find("NameLabel").GetComponent<UILabel>().text);
        Assert.Equal("2", grid1.GetChild(1).Find("CountLabel").GetComponent<UILabel>().text);
        Assert.Equal(186, Host.Find("PreviewBg1").GetComponent<UISprite>().height);
        Assert.Equal(180, Host.Find("PreviewBg2").GetComponent<UISprite>().height);
        Assert.Equal(-10, Host.Find("PreviewTitle2").transform.localPosition.y, 3);

        GameObject view = Host.Find("PreviewScrollView");
        // The view is scrolled by hand so the checks below show that closing resets both position
        // and clip offset to zero.
        view.transform.localPosition = new Vector3(0, 240);
        view.GetComponent<UIPanel>().clipOffset = new Vector2(0, -240);
        Host.Click("ClosePreviewButton");
        Assert.Null(Host.Find("PreviewPanel"));
        Assert.Equal(Vector3.zero, view.transform.localPosition);
        Assert.Equal(Vector2.zero, view.GetComponent<UIPanel>().clipOffset);

        Host.Click("PreviewButton");
        // Reopening leaves the first grid with six entries rather than adding a second set.
        Assert.Equal(6, grid1.childCount);
    }

    [Fact]
    public void HelpOpensItsBoxWhichCloses()
    {
        Host.Boot();
        Host.Click("HelpButton");
        Assert.Equal("Treasure Hunt Help", Host.Find("HelpTips").transform.Find("Title").GetComponent<UILabel>().text);
        Assert.StartsWith("Spend draw tokens", Host.Text("Content"));
        Host.Click("HelpCloseButton");
        Assert.Null(Host.Find("HelpTips"));
    }

    [Fact]
    public void ExchangeOpensTheShopInsideItsWindowAndATipOutside()
    {
        Host.Boot();
        int opened = 0;
        System.Action onOpen = () => opened++;
        // The counter records how often the exchange click raises Event_OpenShop3, which must be
        // exactly once.
        CEventManager.Instance.RegisterEvent(EEventType.Event_OpenShop3, onOpen);
        Host.Click("ExchangeButton");
        CEventManager.Instance.UnRegisterEvent(EEventType.Event_OpenShop3, onOpen);
        Assert.NotNull(UIManager.GetUI((int) eUIID.ShopMain1));
        Assert.Equal(1, opened);

        // With the shop opening ten minutes after boot, the click shows a tip instead, and the tip
        // is gone within 2.1 s.
        Host.Boot("ShopStartMinutes=10");
        Host.Click("ExchangeButton");
        Assert.Null(UIManager.GetUI((int) eUIID.ShopMain1));
        Assert.Equal("The exchange shop is not open now", Host.Text("MessageTip"));
        Host.Seconds(2.1f);
        Assert.Null(Host.Find("MessageTip"));

        Host.Boot("ShopRefreshType=2");
        Assert.Null(Host.Find("ExchangeButton"));
    }

    [Fact]
    public void ACardClickOpensItsTipsWhoseCompoundButtonOpensItsDialog()
    {
        Host.Boot();
        GameObject card = Strip.GetChild(2).gameObject;
        // Slot names take the form CardItem_<id>, so the part after the underscore is the id used
        // to look up the card's table name.
        int id = int.Parse(card.name.Split('_')[1]);
        string name = Shark.DataInstance<Shark.Tab_CardBase>.Instance.GetDataById(id).Name;
        UICamera.Click(card);
        Assert.Equal(name, Host.Find("CardTipsPanel").transform.Find("NameLabel").GetComponent<UILabel>().text);
        Host.Click("CompoundButton");
        Assert.Equal(name, Host.Find("CardCompoundDialog").transform.Find("NameLabel").GetComponent<UILabel>().text);
        Host.Click("DialogCloseButton");
        Host.Click("TipsCloseButton");
        Assert.Null(Host.Find("CardTipsPanel"));
    }

    [Fact]
    public void TheTitleCloseButtonClosesThePanelAndItsEventsNoLongerReachIt()
    {
        GameObject panel = Host.Boot();
        GameObject dialog = panel.transform.Find("CardCompoundDialog").gameObject;
        Host.Click("CloseButton");
        Assert.False(panel);
        Assert.Null(UIManager.GetUI((int) eUIID.SeattleCardTreasureHunt));
        // Firing the compound event after the close must leave the dialog inactive, so the closed
        // panel no longer responds to it.
        CEventManager.Instance.FireEvent(EEventType.Event_ShowCardCompoundDlg, 2001);
        Assert.False(dialog.activeSelf);
    }
}
