/*
 * Plays the card treasure-hunt panel through Host: Boot starts it with settings such as Tokens,
 * BindMoney or FreeBagSlots, and the tests click buttons, advance frames or seconds, then check
 * tokens, bind money, prompts, effects, sounds and result slots. Every draw the panel asks for
 * arrives as Event_ShowCardTreasureResult, and its id list piles up in m_Results. The asserts
 * imply 10 tokens and 5000 bind money by default, and 20 bind money per missing token.
 */
using System.Collections.Generic;
using System.Linq;
using Shark;
using UnityEngine;
using Xunit;

public class DrawTests
{
    private readonly List<List<int>> m_Results = new List<List<int>>();

    /// <summary>
    /// m_Results is cleared after booting, so the lists checked come only from draws made since
    /// this boot.
    /// </summary>
    private GameObject Boot(params string[] settings)
    {
        GameObject panel = Host.Boot(settings);
        m_Results.Clear();
        // Only the id list is kept; the type and count lists are ignored.
        CEventManager.Instance.RegisterEvent<int, List<int>, List<int>>(EEventType.Event_ShowCardTreasureResult,
            (type, ids, counts) => m_Results.Add(ids));
        return panel;
    }

    private static SoundManager Sound => GameManager.gameManager.SoundManager;

    private static int BindMoney =>
        GameManager.gameManager.PlayerDataPool.Money.GetMoneyByType((int) MONEYTYPE.MONEYTYPE_BindMoney);

    private static GameObject Slot(int i) => Host.Find("TenResultRoot").transform.GetChild(i).gameObject;

    private static float ViewX => Host.Find("MainScrollView").transform.localPosition.x;

    /// <summary>
    /// Lets the strip scroll for 40 frames, then presses an item within 300 units of the centre and
    /// expects the view not to move over five held frames.
    /// </summary>
    private static void AssertTheStripPausesOnAPress()
    {
        Host.Frames(40);
        Host.Press(Host.Find("WrapContent").transform.Cast<Transform>().First(t => System.Math.Abs(t.position.x) < 300).gameObject);
        float held = ViewX;
        Host.Frames(5);
        Assert.Equal(held, ViewX);
        Host.Release();
    }

    [Fact]
    public void DrawOneSpinsAskesAndShowsTheCardWithItsCountAndRarityEffect()
    {
        Boot();
        Host.Click("DrawOneButton");
        Assert.NotNull(Host.Find("LuckyDrawingMask"));
        Assert.NotNull(Host.Find("DrawEffectRoot1").transform.Find("WS_UI_TuLuXunBao_03_zhuan"));
        Assert.True(Sound.IsPlaying(22044));
        // The result is asked for between 1.45 and 1.55 seconds after the click, and the token is
        // taken only then: 10 before, 9 after.
        Host.Seconds(1.45f);
        Assert.Empty(m_Results);
        Assert.Equal(10, Host.Tokens);
        Host.Seconds(0.1f);

        int id = Assert.Single(Assert.Single(m_Results));
        Assert.Equal(9, Host.Tokens);
        Assert.Null(Host.Find("ShowRoot"));
        Transform card = Host.Find("OnceResultParent").transform.Find("ResultCardItem");
        Assert.Equal(DataInstance<Tab_CardBase>.Instance.GetDataById(id).Name, card.Find("NameLabel").GetComponent<UILabel>().text);
        Assert.Equal("1", card.Find("NumLabel").GetComponent<UILabel>().text);
        // Quality picks the effect: 0 shows none, 1 to 4 the pinzhi effect of that number, and 5
        // Boom_2. For example, quality 3 expects one child ending in pinzhi_3.
        var effect = new[] { null, "pinzhi_1", "pinzhi_2", "pinzhi_3", "pinzhi_4", "Boom_2" }[DataInstance<Tab_CardBase>.Instance.GetDataById(id).Quality];
        Transform effects = Host.Find("OnceResultParent").transform.Find("EffectRoot");
        Assert.Equal(effect == null ? 0 : 1, effects.childCount);
        Assert.True(effect == null || effects.GetChild(0).name.EndsWith(effect));
        Assert.NotNull(Host.Find("WS_UI_TuLuXunBao_02_Boom_1"));
        Host.Seconds(1.6f);
        Assert.Null(Host.Find("WS_UI_TuLuXunBao_02_Boom_1"));
    }

    [Fact]
    public void DrawOneWithoutATokenAsksToPayAndChecksTheMoney()
    {
        Boot("Tokens=0");
        Host.Click("DrawOneButton");
        // With no tokens, one card costs 1 × 20 bind money, so 5000 drops to 4980. With only 10
        // bind money, OK refuses and nothing is drawn.
        Assert.Equal("Spend 20 bind money for 1 missing tokens?", Host.Text("Text"));
        Host.Click("OKButton");
        Host.Seconds(1.6f);
        Assert.Single(m_Results);
        Assert.Equal(4980, BindMoney);

        Boot("Tokens=0", "BindMoney=10");
        Host.Click("DrawOneButton");
        Host.Click("OKButton");
        Assert.Equal("Not enough bind money", Host.Text("MessageTip"));
        Host.Seconds(2);
        Assert.Empty(m_Results);
    }

    [Fact]
    public void EveryDrawIsRefusedWithAFullBagAndGoesToThePasswordStageWhenItsFlagIsSet()
    {
        Boot("FreeBagSlots=0");
        foreach (string button in new[] { "DrawOneButton", "DrawEightButton", "FiftyDrawButton" })
        {
            Host.Click(button);
            Assert.Equal("Keep at least one free bag slot", Host.Text("MessageTip"));
            Host.Seconds(2.1f);
        }

        // With this flag set, the eight-card draw opens the password stage instead, draws nothing
        // and shows no payment box.
        Boot("Level2PwdStage=true");
        Host.Click("DrawEightButton");
        Assert.NotNull(UIManager.GetUI((int) eUIID.Level2PwdStage));
        Host.Seconds(2);
        Assert.Empty(m_Results);
        Assert.Null(Host.Find("MessageBox"));
    }

    [Fact]
    public void DrawEightRevealsTenCardsOneEveryTenthOfASecond()
    {
        Boot();
        Host.Click("DrawEightButton");
        Assert.True(Sound.IsPlaying(22045));
        Assert.NotNull(Host.Find("DrawEffectRoot2").transform.Find("WS_UI_TuLuXunBao_04_Xuli"));
        while (m_Results.Count == 0)
        {
            Host.Frames(1);
        }

        // The eight-card button yields ten ids while taking 8 of the 10 tokens.
        Assert.Equal(10, m_Results[0].Count);
        Assert.Equal(2, Host.Tokens);
        // Slots appear one every tenth of a second: five of the ten are active at 0.55 s, and by
        // 1.05 s each shows the name for its id, in order.
        Host.Seconds(0.55f);
        Assert.Equal(5, Enumerable.Range(0, 10).Count(i => Slot(0).transform.parent.GetChild(i).gameObject.activeSelf));
        Host.Seconds(0.5f);
        for (int i = 0; i < 10; i++)
        {
            Assert.Equal(DataInstance<Tab_CardBase>.Instance.GetDataById(m_Results[0][i]).Name,
                Slot(i).transform.Find("ResultCardItem/NameLabel").GetComponent<UILabel>().text);
        }

        Assert.NotNull(Host.Find("OtherGroup"));
        Assert.Null(Host.Find("FiftyGroup"));
    }

    [Fact]
    public void APaidDrawsBoxDrawsOnOkAndItsCancelLeavesTheStripsPressCheckWorking()
    {
        Boot("Tokens=3");
        Host.Click("DrawEightButton");
        // 3 tokens against the 8 needed leave 5 missing, and 5 × 20 = 100 bind money, so OK later
        // takes 5000 down to 4900.
        Assert.Equal("Spend 100 bind money for 5 missing tokens?", Host.Text("Text"));
        // Cancelling must leave the strip pausing on a press; this is checked for both paid
        // prompts.
        Host.Click("CancelButton");
        AssertTheStripPausesOnAPress();
        Host.Click("DrawEightButton");
        Host.Click("OKButton");
        Host.Seconds(1.6f);
        Assert.Equal(10, Assert.Single(m_Results).Count);
        Assert.Equal(4900, BindMoney);

        Boot("Tokens=0");
        Host.Click("DrawOneButton");
        Host.Click("CancelButton");
        AssertTheStripPausesOnAPress();
        Host.Seconds(2);
        Assert.Empty(m_Results);
    }

    [Fact]
    public void TheBulkDrawNeedsTheSwitchTakesEightyPercentAndMakesMoreSlots()
    {
        Boot("FiftyDrawOpen=false");
        Host.Click("FiftyDrawButton");
        Assert.Equal("Bulk draws are not open", Host.Text("MessageTip"));

        Boot("Tokens=50");
        Assert.NotNull(Host.Find("FiftyRedPoint"));
        Host.Click("FiftyDrawButton");
        Host.Seconds(1.6f);
        // The bulk draw gives 60 ids for 48 tokens, which is 80 percent of 60. 50 tokens leave 2,
        // and no bind money is spent.
        Assert.Equal(60, Assert.Single(m_Results).Count);
        Assert.Equal(2, Host.Tokens);
        Assert.Equal(5000, BindMoney);
        Host.Seconds(6.1f);
        Assert.Equal(60, Host.Find("TenResultRoot").transform.childCount);
        Assert.NotNull(Slot(59).transform.Find("ResultCardItem"));
        Assert.NotNull(Host.Find("FiftyGroup"));
        Assert.Null(Host.Find("OtherGroup"));
    }

    [Fact]
    public void APressDuringTheChargeUpAsksAtOnceAndOnlyOnce()
    {
        Boot();
        Host.Click("DrawEightButton");
        // A press ten frames into the charge-up asks for the result at once, empties both effect
        // roots and stops both sounds. Nothing more is asked later.
        Host.Frames(10);
        Host.Press(Host.Find("TitleLabel"));
        Host.Release();
        Assert.Single(m_Results);
        Transform show = GameObject.Find("SeattleCardTreasureHunt").transform.Find("ShowRoot");
        Assert.Equal(0, show.Find("DrawEffectRoot1").childCount);
        Assert.Equal(0, show.Find("DrawEffectRoot2").childCount);
        Assert.False(Sound.IsPlaying(22044) || Sound.IsPlaying(22045));
        Host.Seconds(2);
        Assert.Single(m_Results);
        Assert.Equal(2, Host.Tokens);

        UICamera.Click(show.Find("MainScrollView/WrapContent").GetChild(0).gameObject);
        Assert.Null(Host.Find("CardTipsPanel"));
    }

    [Fact]
    public void TheResultButtonsDrawAgainAndOkGoesBackToTheStrip()
    {
        // Tokens go from 11 to 10 and 9 after two single draws, then to 1 after the ten-card draw.
        Boot("Tokens=11");
        Host.Click("DrawOneButton");
        Host.Seconds(1.6f);
        Host.Click("OnceAgainButton");
        Assert.NotNull(Host.Find("ShowRoot"));
        Host.Seconds(1.6f);
        Assert.Equal(2, m_Results.Count);
        Assert.Equal(9, Host.Tokens);

        Host.Click("TenAgainButton");
        Host.Seconds(1.6f);
        Assert.Equal(10, m_Results[2].Count);
        Assert.Equal(1, Host.Tokens);
        Host.Click("OkButton");
        Assert.Null(Host.Find("ResultPanel"));
        Assert.Null(Host.Find("LuckyDrawingMask"));
        Assert.NotNull(Host.Find("ShowRoot"));

        // The bulk result shows the large group, whose buttons draw again as the draw buttons do:
        // short of tokens, they ask first.
        Host.Click("FiftyDrawButton");
        Host.Click("OKButton");
        Host.Seconds(1.6f);
        Host.Click("FiftyAgainButton");
        Host.Click("OKButton");
        Host.Seconds(1.6f);
        // Index 4 is the bulk repeat, after two singles, a ten-card draw and the first bulk draw.
        Assert.Equal(60, m_Results[4].Count);
        Host.Click("LargeTenAgainButton");
        Host.Click("OKButton");
        Host.Seconds(1.6f);
        Assert.Equal(10, m_Results[5].Count);
        // With 1 token, the bulk draw pays for 47 missing tokens, its repeat for 48 and the
        // ten-card repeat for 8, at 20 each, so bind money ends at 2940.
        Assert.Equal(5000 - 47 * 20 - 48 * 20 - 8 * 20, BindMoney);
        Host.Click("OkButton");
        Assert.NotNull(Host.Find("ShowRoot"));
    }

    [Fact]
    public void TheCostsAndRedPointsFollowTheTokensADrawTakes()
    {
        Boot("Tokens=8");
        Assert.NotNull(Host.Find("TenRedPoint"));
        Host.Click("DrawEightButton");
        Host.Seconds(1.6f);
        Host.Click("OkButton");
        // With 0 tokens each cost shows in bind money at 20 a token: 1, 8 and 48 tokens give 20,
        // 160 and 960, and neither red point shows.
        Assert.Equal("Tokens held: 0", Host.Text("HaveCountLabel"));
        Assert.Equal("20", Host.Text("NeedCount1"));
        Assert.Equal("gold_new_003", Host.Find("NeedIcon1").GetComponent<UISprite>().spriteName);
        Assert.Equal("160", Host.Text("NeedCount2"));
        Assert.Equal("960", Host.Text("NeedCount3"));
        Assert.Null(Host.Find("OneRedPoint"));
        Assert.Null(Host.Find("TenRedPoint"));
    }
}
