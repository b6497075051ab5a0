/*
 * Runs a card draw panel: a card strip that scrolls by itself, a preview grid, a card tips dialog,
 * and single, TenTreaHunt and FiftyTreaHunt draws paid with a needed item or with bind money.
 * Awake binds the fields from the attribute list, registers the events and builds the strip.
 * Update then moves the strip, pauses it while a card is pressed, and refreshes the countdown. A
 * draw button checks flags, bag space and cost, sets IsClickBuy and starts DelaySendTreasure,
 * which sends the request after a charge-up. A tap during the charge-up sends it at once through
 * CheckToDragging. The server reply comes back as an event to ShowResults, which shows one card
 * directly or reveals many one by one, and the result panel buttons reset the shared Speed and
 * click flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Games.Item;
using Games.LevelPwdStage;
using Games.WorldMapTask;
using LuaInterface;
using Shark;
using UnityEngine;
using Object = UnityEngine.Object;

public class CardTreasureHuntPanel : ComponentBase
{
    /// <summary>
    /// Multiplier for the strip's auto-scroll: 1 when idle, 25 during the charge-up and 0 while
    /// results show. At Speed 1 the strip moves 100 units a second.
    /// </summary>
    private float Speed = 1;
    /// <summary>
    /// True after a press lands on a strip card or the container, and stays true until the mouse or
    /// every touch is released; Update skips the auto-scroll meanwhile.
    /// </summary>
    private bool IsDragging = false;
    /// <summary>
    /// Cleared by each press so that Update reads the scroll view's real position and clip offset
    /// once before resuming, and the auto-scroll carries on from where the drag left the strip.
    /// </summary>
    private bool IsResetTime = false;
    /// <summary>
    /// While true, CheckToDragging ignores presses on the strip. The preview panel sets it, and so
    /// do the three buy-confirm boxes; closing, cancelling or confirming clears it.
    /// </summary>
    private bool IsShowPreviewPanel = false;
    /// <summary>
    /// Seconds since the last press on the strip; the auto-scroll resumes once this passes 0.5.
    /// </summary>
    private float BeginTime = 0;
    private DateTime NowTime;
    private DateTime EndTime;
    private bool IsAutoBuy = false;
    private int nTimeId;

    private int index;
    /// <summary>
    /// Seconds part of the remaining time last written to the countdown label. It starts at -1,
    /// which no Seconds value equals, so the first call writes the label.
    /// </summary>
    private int LastSecond = -1;
    /// <summary>
    /// Set while a draw is pending. It blocks repeat draw clicks until SendXunBaoMessage clears it.
    /// </summary>
    private bool IsClickBuy = false; //是否点击购买
    /// <summary>
    /// Set when a tap during the charge-up has already sent the request. DelaySendTreasure then
    /// skips its own send, and ShowCardTipsPanel ignores the click that the same tap makes on a
    /// card.
    /// </summary>
    private bool IsTwoClickBuy = false; //是否点击不动了
    /// <summary>
    /// Makes a held press send the early request only once per draw; the result panel buttons clear
    /// it.
    /// </summary>
    private bool IsAlreadyBuy = false; //是否已经判断了点击行为
    /// <summary>
    /// Holds the TreasureHuntEnum value of the pending draw so that CheckToDragging can send the
    /// same type early.
    /// </summary>
    private int BuyType; //购买模式 1是单抽  2是一拖八抽奖

    /// <summary>
    /// Handle of the running DelaySendTreasure; an early send stops it.
    /// </summary>
    private Coroutine runCoroutine;
    /// <summary>
    /// Handle of the running DelayShowResult, kept so that a newer multi-card result can stop the
    /// reveal still in progress.
    /// </summary>
    private Coroutine showResultCoroutine;
    /// <summary>
    /// Working copies of the scroll view's local position and of its panel's clip offset. Update
    /// moves them by the same amount in opposite directions, so the clipped window stays over the
    /// moving content.
    /// </summary>
    private Vector3 offsetVe3 = new Vector3();
    private Vector2 offsetVe2 = new Vector2();
    private List<ListCardInfo> m_currentListCardInfo;
    /// <summary>
    /// Cards whose table row has CardShow == 1, in table order; the wrap content cycles through
    /// this list.
    /// </summary>
    List<ListCardInfo> showDataList = new List<ListCardInfo>();
    /// <summary>
    /// Every row of the show table; both the strip and the preview grids are built from it.
    /// </summary>
    private List<Tab_CardXunBaoShow> dataList;
    /// <summary>
    /// Row 1 of the base table. It gives the needed item id and the shop item whose PayGold prices
    /// each missing item.
    /// </summary>
    private Tab_CardXunBaoBase cardXunBaoBase;
    private Tab_ShopItem shopItem;

    private GameObject UICommonTitle1 = null;
    private GameObject OnceResultRoot = null;
    private GameObject TenResultRoot = null;
    /// <summary>
    /// First child of OnceResultRoot. It holds the single result card, its EffectRoot and the
    /// TweenScale that ShowResults replays.
    /// </summary>
    private GameObject OnceResultParent = null;


    private GameObject m_CardTableItemPrefab;
    private GameObject m_PreviewPanel;
    private GameObject m_SquareItemBigPrefab;
    private GameObject m_ResultPanel;
    private GameObject m_ShowRoot;
    private GameObject m_LuckyDrawingMask;
    private UIScrollView m_MainScrollView;
    private UIWrapContent m_UIWrapContent;
    private UIPanel m_MainScrollViewPanel;
    private UIGrid m_PreviewGrid01;
    private UIGrid m_PreviewGrid02;
    private UIScrollView m_PreviewScrollView;
    private UISprite m_PreviewTitle01;
    private UISprite m_PreviewTitle02;
    private UISprite m_NeedIcon01;
    private UISprite m_NeedIcon02;
    private UISprite m_ItemBg1;
    private UISprite m_ItemBg2;
    private UILabel m_ResidualActivityTime;
    private UILabel m_NeedCountLabel01;
    private UILabel m_NeedCountLabel02;
    private UILabel m_HaveCountLabel;

    private GameObject TreasureEffect01;
    private GameObject TreasureEffect02;
    private GameObject m_CardTipsPanel;
    private GameObject m_CardCompoundDialog;
    private GameObject m_OneRedPoint;
    private GameObject m_TenRedPoint;
    private GameObject m_FiftyRedPoint;

    // 五十抽抽抽抽抽
    private UILabel m_NeedCountLabel03;
    private UILabel m_FiftyBtnLabel;
    private UISprite m_NeedIcon03;
    /// <summary>
    /// Init and ResetTenScale expect TenResultRoot to have exactly 10 children: Init writes one
    /// entry per child, and ResetTenScale reads all 10 entries.
    /// </summary>
    private GameObject[] TenResultParentArr = new GameObject[10];
    private GameObject TenResultSV;
    /// <summary>
    /// Result panel button groups; SetBtnGroup shows exactly one of them.
    /// </summary>
    private GameObject FiftyGroup;
    private GameObject OtherGroup;
    private UILabel m_TipFiftyBtnLabel;
    /// <summary>
    /// Limits SetBtnGroup to the first result shown after the panel opens; OkBtnClick and
    /// OnceAgainBtnClick clear it.
    /// </summary>
    private bool isSetBtn = false;

    /// <summary>
    /// Number of draws the FiftyTreaHunt button offers: the count from
    /// UITool.GetDrawTimesByVIPLimit when positive, otherwise 50. That draw costs 80 percent of it
    /// in needed items.
    /// </summary>
    private int m_MoreTimes;
    
    /// <summary>
    /// SetAttributes must run first because Init reads the fields it fills. OnEnable is called here
    /// to register the events, and OnDestroy calls OnDisable to remove them.
    /// </summary>
    public override void Awake()
    {
        SetAttributes();
        OnEnable();
        Init();
    }

    private void SetAttributes()
    {
        // Fields are bound by fixed index, so the prefab's attribute lists must keep this order.
        // Game objects 15 and 16 and button 0 are not read here.
        AttributeList attrList = GetAttrList();

        m_CardTableItemPrefab = attrList.m_lstGameObj[0];
        m_MainScrollView = attrList.m_lstGameObj[1].GetComponent<UIScrollView>();
        m_MainScrollViewPanel = attrList.m_lstGameObj[1].GetComponent<UIPanel>();
        m_UIWrapContent = attrList.m_lstGameObj[2].GetComponent<UIWrapContent>();
        m_PreviewPanel = attrList.m_lstGameObj[3];
        m_SquareItemBigPrefab = attrList.m_lstGameObj[4];
        m_PreviewGrid01 = attrList.m_lstGameObj[5].GetComponent<UIGrid>();
        m_PreviewScrollView = attrList.m_lstGameObj[6].GetComponent<UIScrollView>();
        m_PreviewGrid02 = attrList.m_lstGameObj[7].GetComponent<UIGrid>();


        m_ResultPanel = attrList.m_lstGameObj[8];
        m_ShowRoot = attrList.m_lstGameObj[9];

        OnceResultRoot = attrList.m_lstGameObj[10];
        TenResultRoot = attrList.m_lstGameObj[11];
        UICommonTitle1 = attrList.m_lstGameObj[12];

        TreasureEffect01 = attrList.m_lstGameObj[13];
        TreasureEffect02 = attrList.m_lstGameObj[14];
        m_CardTipsPanel = attrList.m_lstGameObj[17];
        m_CardCompoundDialog = attrList.m_lstGameObj[18];
        m_LuckyDrawingMask = attrList.m_lstGameObj[19];
        // The charge-up mask starts hidden; DelaySendTreasure shows it and the result buttons hide
        // it again.
        m_LuckyDrawingMask.SetActive(false);
        m_OneRedPoint = attrList.m_lstGameObj[20];
        m_TenRedPoint = attrList.m_lstGameObj[21];

        OtherGroup = attrList.m_lstGameObj[22];
        FiftyGroup = attrList.m_lstGameObj[23];
        m_FiftyRedPoint = attrList.m_lstGameObj[24];

        TenResultSV = attrList.m_lstGameObj[25];

        m_PreviewTitle01 = attrList.m_lstSprite[0];
        m_PreviewTitle02 = attrList.m_lstSprite[1];
        m_NeedIcon01 = attrList.m_lstSprite[2];
        m_NeedIcon02 = attrList.m_lstSprite[3];
        m_ItemBg1 = attrList.m_lstSprite[4];
        m_ItemBg2 = attrList.m_lstSprite[5];
        m_NeedIcon03 = attrList.m_lstSprite[6];

        m_ResidualActivityTime = attrList.m_lstLabel[0];
        m_NeedCountLabel01 = attrList.m_lstLabel[1];
        m_NeedCountLabel02 = attrList.m_lstLabel[2];
        m_HaveCountLabel = attrList.m_lstLabel[3];
        m_FiftyBtnLabel = attrList.m_lstLabel[4];
        m_NeedCountLabel03 = attrList.m_lstLabel[5];
        m_TipFiftyBtnLabel = attrList.m_lstLabel[6];

        // The exchange button is hidden when FestivalShopActivityRefreshType3 equals 2.
        attrList.m_lstUIButton[1].gameObject.SetActive(GameManager.gameManager.ServerCfg.FestivalShopActivityRefreshType3 != 2);
        attrList.m_lstUIButton[1].onClick.Add(new EventDelegate(ExchangeBtnClick));
        attrList.m_lstUIButton[2].onClick.Add(new EventDelegate(PreviewBtnClick));
        attrList.m_lstUIButton[3].onClick.Add(new EventDelegate(HelpBtnClick));
        attrList.m_lstUIButton[4].onClick.Add(new EventDelegate(TreasureBtn1));
        attrList.m_lstUIButton[5].onClick.Add(new EventDelegate(TreasureBtn2));
        attrList.m_lstUIButton[6].onClick.Add(new EventDelegate(ClosePreviewBtnClick));
        attrList.m_lstUIButton[7].onClick.Add(new EventDelegate(OnceAgainBtnClick));
        attrList.m_lstUIButton[8].onClick.Add(new EventDelegate(TenAgainBtnClick));
        attrList.m_lstUIButton[9].onClick.Add(new EventDelegate(OkBtnClick));
        attrList.m_lstUIButton[10].onClick.Add(new EventDelegate(TreasureFiftyBtn));
        // Buttons 8 and 11 both repeat the TenTreaHunt draw.
        attrList.m_lstUIButton[11].onClick.Add(new EventDelegate(TenAgainBtnClick));
        attrList.m_lstUIButton[12].onClick.Add(new EventDelegate(FiftyAgainBtnClick));

        CreateUpdateTimer(UpdateTimerType.FRAME);
    }

    public override void OnEnable()
    {
        // Each registration here has a matching UnRegisterEvent with the same type arguments and
        // handler in OnDisable.
        CEventManager.Instance.RegisterEvent<int>(EEventType.Event_ShowCardCompoundDlg, ShowCardCompoundDialog);
        CEventManager.Instance.RegisterEvent(EEventType.Event_UpdateNeedItemInformation, UpdateNeedItemInformation);
        CEventManager.Instance.RegisterEvent<int, List<int>, List<int>>(EEventType.Event_ShowCardTreasureResult,
            ShowResults);
    }

    public override void OnDisable()
    {
        CEventManager.Instance.UnRegisterEvent<int>(EEventType.Event_ShowCardCompoundDlg,
            ShowCardCompoundDialog);
        CEventManager.Instance.UnRegisterEvent(EEventType.Event_UpdateNeedItemInformation, UpdateNeedItemInformation);
        CEventManager.Instance.UnRegisterEvent<int, List<int>, List<int>>(EEventType.Event_ShowCardTreasureResult,
            ShowResults);
    }

    public override void Update()
    {
        // CheckToDragging runs first, so a press in this frame stops the strip before it moves.
        CheckToDragging();
        if (IsDragging == false)
        {
            BeginTime = BeginTime + Time.deltaTime;
            // The auto-scroll waits 0.5 s after the last press. At 60 fps and Speed 1, each frame
            // moves the view left by about 1.67 units and the clip offset right by the same
            // amount.
            if (BeginTime > 0.5)
            {
                // Runs once after each press, before the copies are moved again.
                if (!IsResetTime)
                {
                    offsetVe3.x = m_MainScrollView.transform.localPosition.x;
                    offsetVe2.x = m_MainScrollViewPanel.clipOffset.x;
                    IsResetTime = true;
                }

                offsetVe3.x = offsetVe3.x - (Time.deltaTime * 100 * Speed);
                m_MainScrollView.transform.localPosition = offsetVe3;

                offsetVe2.x = offsetVe2.x + (Time.deltaTime * 100 * Speed);
                m_MainScrollViewPanel.clipOffset = offsetVe2;
            }
        }

        // Runs every frame, even while dragging; UpdateEndTime only rewrites the text when the
        // seconds value changes.
        UpdateEndTime();
    }

    public override void OnDestroy()
    {
        OnDisable();
    }

    /// <summary>
    /// Depends on SetAttributes having filled the fields. It sets up the title bar, the wrap
    /// content, the result slots and the table rows, then builds the strip.
    /// </summary>
    void Init()
    {
        UICommonTitle uiCommonTitle =
            CheckAndAddComp<UICommonTitle>(UICommonTitle1, true);
        uiCommonTitle.Init(86, true, true, MONEYTYPE.MONEYTYPE_BindMoney, MONEYTYPE.MONEYTYPE_BindYuanBao,
            MONEYTYPE.MONEYTYPE_YUANBAO, MONEYTYPE.MONEYTYPE_INVALID);
        uiCommonTitle.closeCallBack = CloseUIBtnClick;

        var UICommonTitleTransform = UICommonTitle1.transform;
        // Hides three parts of the common title found by name; Find returns null and the call
        // throws if the prefab renames them.
        UICommonTitleTransform.Find("LeftTopRoot").gameObject.SetActive(false);
        UICommonTitleTransform.Find("TopRoot").gameObject.SetActive(false);
        UICommonTitleTransform.Find("Center").gameObject.SetActive(false);

        m_UIWrapContent.IsChangeScale = true;
        m_UIWrapContent.onInitializeItem = ResetShowItem;
        // Strip items are placed 300 units apart, and ResetShowItem refills each recycled item.
        m_UIWrapContent.itemSize = 300;
        offsetVe3 = m_MainScrollView.transform.localPosition;
        offsetVe2 = Vector2.zero;

        OnceResultParent = OnceResultRoot.transform.GetChild(0).gameObject;
        Transform trans = TenResultRoot.transform;
        for (int i = 0; i < trans.childCount; i++)
        {
            TenResultParentArr[i] = trans.GetChild(i).gameObject;
        }

        dataList = DataInstance<Tab_CardXunBaoShow>.Instance.ListData;
        // Only row 1 of the base table is read, and its ShopItemId picks the shop row whose
        // PayGold prices one missing item.
        cardXunBaoBase = DataInstance<Tab_CardXunBaoBase>.Instance.GetDataById(1);
        shopItem = DataInstance<Tab_ShopItem>.Instance.GetDataById(cardXunBaoBase.ShopItemId);

        int paidTimes = UITool.GetDrawTimesByVIPLimit();
        // A count of 0 or less falls back to 50. For example, 0 gives 50, so the FiftyTreaHunt
        // draw needs 40 items, and 40 stays 40, so it needs 32.
        m_MoreTimes = paidTimes > 0 ? paidTimes : 50;
        
        // Fills the countdown label before the first Update.
        UpdateEndTime();

        InitMainPanel();
    }

    /// <summary>
    /// Built the first time PreviewBtnClick runs. Grid 1 gets the Limb cards, the second title and
    /// grid 2 are placed below it, and grid 2 gets the Fish cards; each cell shows how many of that
    /// card the backpack holds.
    /// </summary>
    void InitPreviewPanel()
    {
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].CardType == (int) CardGameData.eCardType.Limb)
            {
                GameObject itemObj = NGUITools.AddChild(m_PreviewGrid01.gameObject, m_SquareItemBigPrefab, false);
                {
                    UIItemCtrl itemCtrl = CheckAndAddComp<UIItemCtrl>(itemObj, true);
                    // Reuses the control's existing item if it has one and clears it before
                    // setting the id and count.
                    CItem item = itemCtrl.Item ?? new CItem();
                    item.CleanUp();
                    item.ItemId = dataList[i].ID;
                    item.ItemCount =
                        GameManager.gameManager.PlayerDataPool.BackPack.GetItemCountByDataId(dataList[i].ID);
                    itemCtrl.ChangeItem(item, Utils.GetBitNumOfItemShowTypeList(E_BitType.DontShowGetPath));
                    itemCtrl.SetBtnOnClickNoneBtnAndNoneGetPath();
                }
            }
        }

        // Rows of five, rounded up. For example, 12 items give 3 rows, so the background is 279
        // high and the second title sits 330 below the first.
        var item01Number = m_PreviewGrid01.transform.childCount % 5 == 0
            ? m_PreviewGrid01.transform.childCount / 5
            : m_PreviewGrid01.transform.childCount / 5 + 1;
        m_ItemBg1.height = item01Number * 93;
        m_PreviewTitle02.transform.localPosition =
            new Vector3(0, m_PreviewTitle01.transform.localPosition.y - item01Number * 100 - 30, 0);
        // Grid 2 keeps grid 1's x and starts 80 below the second title.
        m_PreviewGrid02.transform.localPosition = new Vector3(m_PreviewGrid01.transform.localPosition.x,
            m_PreviewTitle02.transform.localPosition.y - 80, 0);

        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].CardType == (int) CardGameData.eCardType.Fish)
            {
                GameObject itemObj = NGUITools.AddChild(m_PreviewGrid02.gameObject, m_SquareItemBigPrefab, false);
                {
                    UIItemCtrl itemCtrl = CheckAndAddComp<UIItemCtrl>(itemObj, true);
                    CItem item = itemCtrl.Item ?? new CItem();
                    item.CleanUp();
                    item.ItemId = dataList[i].ID;
                    item.ItemCount =
                        GameManager.gameManager.PlayerDataPool.BackPack.GetItemCountByDataId(dataList[i].ID);
                    itemCtrl.ChangeItem(item, Utils.GetBitNumOfItemShowTypeList(E_BitType.DontShowGetPath));
                    itemCtrl.SetBtnOnClickNoneBtnAndNoneGetPath();
                }
            }
        }

        // Same rounding for grid 2, at 90 per row instead of 93.
        var item02Number = m_PreviewGrid02.transform.childCount % 5 == 0
            ? m_PreviewGrid02.transform.childCount / 5
            : m_PreviewGrid02.transform.childCount / 5 + 1;
        m_ItemBg2.height = item02Number * 90;
    }

    /// <summary>
    /// Collects the cards to show, then creates exactly seven strip items for the wrap content to
    /// recycle. It reads showDataList[0] to showDataList[6], so at least seven cards must have
    /// CardShow == 1.
    /// </summary>
    void InitMainPanel()
    {
        ListCardInfo Info = null;
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].CardShow == 1)
            {
                Info = new ListCardInfo();
                Info.Id = dataList[i].ID;
                Info.Quanlity = GameManager.gameManager.PlayerDataPool.CardGameData.GetCardQuality(Info.Id);
                showDataList.Add(Info);
            }
        }

        for (int i = 0; i < 7; i++)
        {
            GameObject cardPrefab = NGUITools.AddChild(m_UIWrapContent.gameObject, m_CardTableItemPrefab, false);
            // The card id follows the underscore in the name. ShowCardTipsPanel parses it back,
            // and CheckToDragging matches the CardItem_ prefix.
            cardPrefab.gameObject.name = "CardItem_" + showDataList[i].Id;
            CardTableItem cardTableItem = CheckAndAddComp<CardTableItem>(cardPrefab, true);
            cardTableItem.Init(showDataList[i], true);
            cardTableItem.ShowTreasureHuntBg(true);
            cardPrefab.transform.Find("NumLabel").gameObject.SetActive(false);
            UIEventListener.Get(cardPrefab).onClick = ShowCardTipsPanel;
        }

        UpdateNeedItemInformation();
        // Both FiftyTreaHunt labels show m_MoreTimes.
        UIManager.SetLabel(m_FiftyBtnLabel, StrDictionary.GetClientDictionaryString(60000058, m_MoreTimes));
        UIManager.SetLabel(m_TipFiftyBtnLabel, StrDictionary.GetClientDictionaryString(60000059, m_MoreTimes));

    }


    /// <summary>
    /// Wrap content callback. It maps realIndex, which can be negative or past the end of the list,
    /// onto showDataList and refills the recycled item. With 20 cards, realIndex -3 gives 17 and
    /// realIndex 25 gives 5.
    /// </summary>
    void ResetShowItem(GameObject go, int wrapIndex, int realIndex)
    {
        if (realIndex >= 0)
        {
            index = realIndex;
        }
        else
        {
            index = showDataList.Count + realIndex;
        }

        // Still negative after adding Count, so realIndex was below -Count. The index is mirrored
        // back into range. For example, -23 gives -13, then 13, then 3, then 7.
        if (index < 0)
        {
            index *= -1;
            if (index >= (showDataList.Count - 1))
            {
                index %= showDataList.Count;
            }

            index = (showDataList.Count - index) % showDataList.Count;
        }
        else if (index >= (showDataList.Count - 1))
        {
            index %= showDataList.Count;
        }

        if (showDataList.Count > index)
        {
            CardTableItem cardTableItem = CheckAndAddComp<CardTableItem>(go, true);
            cardTableItem.Init(showDataList[index], true);
            cardTableItem.ShowTreasureHuntBg(true);
            go.gameObject.name = "CardItem_" + showDataList[index].Id;
            // Recycled items hide their count label, as the items made in InitMainPanel do.
            go.transform.Find("NumLabel").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Click handler on strip items. The card id is read from the object's name, so the name must
    /// keep the CardItem_ followed by id form.
    /// </summary>
    public void ShowCardTipsPanel(GameObject go)
    {
        // A tap that has just sent a draw early also arrives here as a click; IsTwoClickBuy makes
        // that click do nothing.
        if (IsTwoClickBuy)
        {
            //猛点一下就出来提示了
            return;
        }

        GameManager.gameManager.SoundManager.PlaySoundEffect(22003, 1.0f);
        UIAnimationUtil.AddPopUIAnimation((int) eCommonAnimaType.COMMON_ANIMA_TYPE_SMALLTOBIG,
            m_CardTipsPanel.gameObject);
        // ProcessInit runs before Init on the same tips component.
        CheckAndAddComp<CardTipsPanel>(m_CardTipsPanel).ProcessInit(null);
        CheckAndAddComp<CardTipsPanel>(m_CardTipsPanel).Init(int.Parse(go.name.Split('_')[1]), false);
    }

    /// <summary>
    /// Handler for Event_ShowCardCompoundDlg; opens the compound dialog for the given card with a
    /// pop animation.
    /// </summary>
    void ShowCardCompoundDialog(int nCardId)
    {
        CardCompoundDialog cardCompoundDialog = CheckAndAddComp<CardCompoundDialog>(m_CardCompoundDialog, true);
        UIAnimationUtil.AddPopUIAnimation((int) eCommonAnimaType.COMMON_ANIMA_TYPE_SMALLTOBIG,
            cardCompoundDialog.gameObject);
        cardCompoundDialog.ProcessInit(null);
        cardCompoundDialog.Init(null, nCardId);
    }

    /// <summary>
    /// Sets each draw button's cost. A button shows an item count when the bag holds enough needed
    /// items, and otherwise the bind money for the missing ones. With 5 items, PayGold 100 and a
    /// need of 40, the three buttons show 1 item, 300 money and 3500 money.
    /// Event_UpdateNeedItemInformation also runs this.
    /// </summary>
    private void UpdateNeedItemInformation()
    {
        int haveCount = GameManager.gameManager.PlayerDataPool.BackPack.GetItemCountByDataId(cardXunBaoBase.NeedItemId);

        UIManager.SetLabel(m_HaveCountLabel, StrDictionary.GetClientDictionaryString(171008, haveCount));
        if (haveCount >= 1)
        {
            UIManager.SetSprite(m_NeedIcon01, "TuLuXunBao");
            UIManager.SetLabel(m_NeedCountLabel01, 1.ToString());
        }
        else
        {
            UIManager.SetSprite(m_NeedIcon01, "gold_new_003");
            UIManager.SetLabel(m_NeedCountLabel01, shopItem.PayGold.ToString());
        }

        if (haveCount >= 8)
        {
            UIManager.SetSprite(m_NeedIcon02, "TuLuXunBao");
            UIManager.SetLabel(m_NeedCountLabel02, 8.ToString());
        }
        else
        {
            UIManager.SetSprite(m_NeedIcon02, "gold_new_003");
            UIManager.SetLabel(m_NeedCountLabel02, ((8 - haveCount) * shopItem.PayGold).ToString());
        }

        // The product is truncated: m_MoreTimes 50 needs 40 items and 45 needs 36.
        int fiftyNeedCount = (int) (m_MoreTimes * 0.8f);
        if (haveCount >= fiftyNeedCount)
        {
            UIManager.SetSprite(m_NeedIcon03, "TuLuXunBao");
            UIManager.SetLabel(m_NeedCountLabel03, fiftyNeedCount.ToString());
        }
        else
        {
            UIManager.SetSprite(m_NeedIcon03, "gold_new_003");
            UIManager.SetLabel(m_NeedCountLabel03, ((fiftyNeedCount - haveCount) * shopItem.PayGold).ToString());
        }

        // Each red point shows only when that draw can be paid in full with items.
        m_OneRedPoint.SetActive(haveCount > 0);
        m_TenRedPoint.SetActive(haveCount >= 8);
        m_FiftyRedPoint.SetActive(haveCount >= fiftyNeedCount);
    }

    void CloseUIBtnClick()
    {
        UIManager.CloseUI((int) eUIID.SeattleCardTreasureHunt);
    }

    /// <summary>
    /// Opens the shop only inside the configured festival window, from the start time (included) to
    /// the end time (excluded); outside it a tip is shown.
    /// </summary>
    void ExchangeBtnClick()
    {
        // CurServerTime times 10000 gives DateTime ticks, so the value is treated as milliseconds
        // (1 ms is 10000 ticks).
        DateTime nowDateTime = new DateTime(ServerTimeHelper.CurServerTime * 10000);
        if (nowDateTime >= GameManager.gameManager.ServerCfg.FestivalShopStart3
            && nowDateTime < GameManager.gameManager.ServerCfg.FestivalShopEnd3)
        {
            UIManager.ShowUI((int) eUIID.ShopMain1, delegate
            {
                CEventManager.Instance.FireEvent(EEventType.Event_OpenShop3);
            });
        }
        else
        {
            MessageTipManager.ShowTips(171009);
        }

        return;
    }

    /// <summary>
    /// Builds the preview grids the first time only, then replays the scale tween.
    /// IsShowPreviewPanel keeps presses on the preview from pausing the strip.
    /// </summary>
    void PreviewBtnClick()
    {
        GameManager.gameManager.SoundManager.PlaySoundEffect(22021, 1.0f);
        IsShowPreviewPanel = true;
        // An empty grid 1 means the preview has not been built yet.
        if (m_PreviewGrid01.transform.childCount == 0)
        {
            InitPreviewPanel();
        }

        m_PreviewPanel.SetActive(true);
        var tweenScale = m_PreviewPanel.GetComponent<TweenScale>();
        tweenScale.ResetToBeginning();
        tweenScale.PlayForward();
    }

    /// <summary>
    /// Clears every draw flag first, so that AgainTreasureBtn1's IsClickBuy guard passes, then
    /// closes the result panel and retries a single draw.
    /// </summary>
    void OnceAgainBtnClick()
    {
        IsClickBuy = false;
        IsAlreadyBuy = false;
        IsTwoClickBuy = false;
        isSetBtn = false;
        Speed = 1;

        m_ResultPanel.SetActive(false);
        m_ShowRoot.SetActive(true);
        m_LuckyDrawingMask.SetActive(false);
        AgainTreasureBtn1();
        return;
    }

    /// <summary>
    /// Unlike OnceAgainBtnClick, it leaves the result panel open and does nothing while a draw is
    /// pending.
    /// </summary>
    void TenAgainBtnClick()
    {
        if (IsClickBuy)
        {
            return;
        }

        IsAlreadyBuy = false;
        IsTwoClickBuy = false;
        // Speed is set to 0 because the result panel is already up. The draw button's own checks
        // and charge-up follow, as for a first draw.
        Speed = 0;

        m_LuckyDrawingMask.SetActive(false);
        TreasureBtn2();
        return;
    }
    /// <summary>
    /// Same as TenAgainBtnClick, for the FiftyTreaHunt draw.
    /// </summary>
    void FiftyAgainBtnClick()
    {
        if (IsClickBuy)
        {
            return;
        }

        IsAlreadyBuy = false;
        IsTwoClickBuy = false;
        Speed = 0;

        m_LuckyDrawingMask.SetActive(false);
        TreasureFiftyBtn();
        return;
    }


    /// <summary>
    /// Closes the results and returns all flags and Speed to idle, so the strip scrolls again and
    /// the next result can choose its button group.
    /// </summary>
    void OkBtnClick()
    {
        GameManager.gameManager.SoundManager.PlaySoundEffect(22021, 1.0f);
        IsClickBuy = false;
        IsAlreadyBuy = false;
        IsTwoClickBuy = false;
        isSetBtn = false;
        Speed = 1;

        m_ResultPanel.SetActive(false);
        m_LuckyDrawingMask.SetActive(false);
        m_ShowRoot.SetActive(true);
    }

    /// <summary>
    /// Resets the preview scroll view's position and clip offset to zero, so the next open starts
    /// from there.
    /// </summary>
    void ClosePreviewBtnClick()
    {
        IsShowPreviewPanel = false;
        m_PreviewPanel.SetActive(false);
        m_PreviewScrollView.ResetPosition();
        m_PreviewScrollView.transform.localPosition = Vector3.zero;
        m_PreviewScrollView.gameObject.GetComponent<UIPanel>().clipOffset = Vector2.zero;
    }

    void HelpBtnClick()
    {
        GameManager.gameManager.SoundManager.PlaySoundEffect(22021, 1.0f);
        string content = StrDictionary.GetClientDictionaryString(170300);
        HelpTipsUI.OpenWaitBox(StrDictionary.GetClientDictionaryString(170301)
            , content, NGUIText.Alignment.Center
            , 0);
    }

    /// <summary>
    /// Single draw. The checks run in order: a pending draw, the EMF_Level2PwdStage flag (which
    /// opens that UI instead), one free bag slot, then at least one needed item. Without an item it
    /// offers to pay PayGold bind money through OkCallBack1.
    /// </summary>
    void TreasureBtn1()
    {
        GameManager.gameManager.SoundManager.PlaySoundEffect(22021, 1.0f);
        if (IsClickBuy)
        {
            return;
        }

        if (GameManager.gameManager.MissionManager.Missions.GetMissionFlagById(
                EMissionFlagId.EMF_Level2PwdStage))
        {
            UIManager.ShowUI((int) eUIID.Level2PwdStage, null);
            return;
        }

        if (GameManager.gameManager.PlayerDataPool.BackPack.GetCanContainerSize() < 1)
        {
            MessageTipManager.ShowTips(11624); // 背包至少预留1个空格
            return;
        }
        if (GameManager.gameManager.PlayerDataPool.BackPack.GetItemCountByDataId(cardXunBaoBase.NeedItemId) >= 1)
        {
            IsClickBuy = true;
            runCoroutine = StartCoroutineManager.inst.ProcessFun(DelaySendTreasure(TreasureHuntEnum.OneTreaHunt));
            return;
        }

        // Set while the confirm box is open; OkCallBack1 or CancelBtnOnClick clears it.
        IsShowPreviewPanel = true;
        MessageBoxLogic.OpenOKCancelBox(
            StrDictionary.GetClientDictionaryString(171036, shopItem.PayGold, 1),
            null, OkCallBack1, CancelBtnOnClick, 1,
            null,
            NGUIText.Alignment.Center, -1, -1,
            StrDictionary.GetClientDictionaryString(1990001),
            StrDictionary.GetClientDictionaryString(1990002));
    }

    /// <summary>
    /// Retry from the result panel. It uses the same first three guards as TreasureBtn1 but has no
    /// item check and no confirm box: it requires PayGold bind money and then starts the draw.
    /// </summary>
    void AgainTreasureBtn1()
    {
        GameManager.gameManager.SoundManager.PlaySoundEffect(22021, 1.0f);
        if (IsClickBuy)
        {
            return;
        }

        if (GameManager.gameManager.MissionManager.Missions.GetMissionFlagById(
                EMissionFlagId.EMF_Level2PwdStage))
        {
            UIManager.ShowUI((int) eUIID.Level2PwdStage, null);
            return;
        }

        if (GameManager.gameManager.PlayerDataPool.BackPack.GetCanContainerSize() < 1)
        {
            MessageTipManager.ShowTips(11624); // 背包至少预留1个空格
            return;
        }

        if (GameManager.gameManager.PlayerDataPool.Money.GetMoneyByType((int) MONEYTYPE.MONEYTYPE_BindMoney) <
            shopItem.PayGold)
        {
            MessageTipManager.ShowTips(3103); // 绑定铜钱不足
            return;
        }

        IsClickBuy = true;
        runCoroutine = StartCoroutineManager.inst.ProcessFun(DelaySendTreasure(TreasureHuntEnum.OneTreaHunt));
    }

    /// <summary>
    /// Confirm handler of the single-draw box. It checks bind money against one PayGold again when
    /// the player confirms, then starts the draw.
    /// </summary>
    void OkCallBack1(object param)
    {
        IsShowPreviewPanel = false;
        if (GameManager.gameManager.PlayerDataPool.Money.GetMoneyByType((int) MONEYTYPE.MONEYTYPE_BindMoney) <
            shopItem.PayGold)
        {
            MessageTipManager.ShowTips(3103); // 绑定铜钱不足
            return;
        }

        IsClickBuy = true;
        runCoroutine = StartCoroutineManager.inst.ProcessFun(DelaySendTreasure(TreasureHuntEnum.OneTreaHunt));
    }


    /// <summary>
    /// TenTreaHunt draw. It needs 8 needed items, or bind money for the missing ones. With 3 items
    /// and PayGold 100, the box asks for 5 items costing 500.
    /// </summary>
    void TreasureBtn2()
    {
        GameManager.gameManager.SoundManager.PlaySoundEffect(22021, 1.0f);
        
        if (IsClickBuy)
        {
            return;
        }

        if (GameManager.gameManager.MissionManager.Missions.GetMissionFlagById(
                EMissionFlagId.EMF_Level2PwdStage))
        {
            UIManager.ShowUI((int) eUIID.Level2PwdStage, null);
            return;
        }

        if (GameManager.gameManager.PlayerDataPool.BackPack.GetCanContainerSize() < 1)
        {
            MessageTipManager.ShowTips(11624); // 背包至少预留1个空格
            return;
        }

        if (GameManager.gameManager.PlayerDataPool.BackPack.GetItemCountByDataId(cardXunBaoBase.NeedItemId) >= 8)
        {
            IsClickBuy = true;
            runCoroutine = StartCoroutineManager.inst.ProcessFun(DelaySendTreasure(TreasureHuntEnum.TenTreaHunt));
            return;
        }

        IsShowPreviewPanel = true;
        // At least 1 here, because the check for 8 items failed.
        int needItemCount =
            8 - GameManager.gameManager.PlayerDataPool.BackPack.GetItemCountByDataId(cardXunBaoBase.NeedItemId);
        int needMoney = needItemCount * shopItem.PayGold;
        // 金币不足
        MessageBoxLogic.OpenOKCancelBox(
            StrDictionary.GetClientDictionaryString(171036, needMoney, needItemCount),
            null, OkCallBack2, CancelBtnOnClick, needMoney,
            null,
            NGUIText.Alignment.Center, -1, -1,
            StrDictionary.GetClientDictionaryString(1990001),
            StrDictionary.GetClientDictionaryString(1990002));
    }

    /// <summary>
    /// Shared cancel handler of all three confirm boxes; it only clears the flag that blocks strip
    /// presses.
    /// </summary>
    void CancelBtnOnClick(object param)
    {
        IsShowPreviewPanel = false;
    }

    /// <summary>
    /// Unboxes needMoney from param and checks bind money against it; the cast requires the box to
    /// return the int it was given.
    /// </summary>
    void OkCallBack2(object param)
    {
        IsShowPreviewPanel = false;
        var needMoney = (int) param;
        if (GameManager.gameManager.PlayerDataPool.Money.GetMoneyByType((int) MONEYTYPE.MONEYTYPE_BindMoney) <
            needMoney)
        {
            MessageTipManager.ShowTips(3103); // 绑定铜钱不足
            return;
        }

        IsClickBuy = true;
        runCoroutine = StartCoroutineManager.inst.ProcessFun(DelaySendTreasure(TreasureHuntEnum.TenTreaHunt));
    }

    
    /// <summary>
    /// FiftyTreaHunt draw. UITool.CanDrawFifty must pass first, then the same guards as
    /// TreasureBtn2 run, with the item need set to 80 percent of m_MoreTimes.
    /// </summary>
    void TreasureFiftyBtn()
    {
        GameManager.gameManager.SoundManager.PlaySoundEffect(22021, 1.0f);

        if (IsClickBuy)
        {
            return;
        }

        if (!UITool.CanDrawFifty())
        {
            MessageTipManager.ShowTips(3112);
            return;
        }

        if (GameManager.gameManager.MissionManager.Missions.GetMissionFlagById(
                EMissionFlagId.EMF_Level2PwdStage))
        {
            UIManager.ShowUI((int) eUIID.Level2PwdStage, null);
            return;
        }

        if (GameManager.gameManager.PlayerDataPool.BackPack.GetCanContainerSize() < 1)
        {
            MessageTipManager.ShowTips(11624); // 背包至少预留1个空格
            return;
        }

        int fiftyNeedCount = (int) (m_MoreTimes * 0.8f);
        if (GameManager.gameManager.PlayerDataPool.BackPack.GetItemCountByDataId(cardXunBaoBase.NeedItemId) >= fiftyNeedCount)
        {
            IsClickBuy = true;
            runCoroutine = StartCoroutineManager.inst.ProcessFun(DelaySendTreasure(TreasureHuntEnum.FiftyTreaHunt));
            return;
        }

        // 低保的逻辑
        IsShowPreviewPanel = true;
        // With m_MoreTimes 50 and 12 items, 28 items are missing; at PayGold 100 that is 2800.
        int needItemCount = fiftyNeedCount - GameManager.gameManager.PlayerDataPool.BackPack
            .GetItemCountByDataId(cardXunBaoBase.NeedItemId);
        int needMoney = needItemCount * shopItem.PayGold;
        // 金币不足
        MessageBoxLogic.OpenOKCancelBox(
            StrDictionary.GetClientDictionaryString(171036, needMoney, needItemCount),
            null, OkCallBack3, CancelBtnOnClick, needMoney,
            null,
            NGUIText.Alignment.Center, -1, -1,
            StrDictionary.GetClientDictionaryString(1990001),
            StrDictionary.GetClientDictionaryString(1990002));
    }

    /// <summary>
    /// Same as OkCallBack2, but it starts the FiftyTreaHunt draw.
    /// </summary>
    void OkCallBack3(object param)
    {
        IsShowPreviewPanel = false;
        var needMoney = (int) param;
        if (GameManager.gameManager.PlayerDataPool.Money.GetMoneyByType((int) MONEYTYPE.MONEYTYPE_BindMoney) <
            needMoney)
        {
            MessageTipManager.ShowTips(3103); // 绑定铜钱不足
            return;
        }
        IsClickBuy = true;
        runCoroutine = StartCoroutineManager.inst.ProcessFun(DelaySendTreasure(TreasureHuntEnum.FiftyTreaHunt));
    }

    /// <summary>
    /// Plays the charge-up for 1.5 s with the strip spinning at Speed 25, then sends the request. A
    /// tap during the wait sends the request early from CheckToDragging and stops this coroutine.
    /// </summary>
    IEnumerator DelaySendTreasure(TreasureHuntEnum type)
    {
        m_LuckyDrawingMask.SetActive(true);
        EffectManager.Instance.CreateEffect("WSUIEffect/WS_UI_TuLuXunBao_03_zhuan", TreasureEffect01);
        // Multi-card draws also get a second effect, and ResetTenScale clears the previous result
        // slots before the new reply arrives.
        switch (type)
        {
            case TreasureHuntEnum.OneTreaHunt:
                GameManager.gameManager.SoundManager.PlaySoundEffect(22044, 1.0f);
                break;
            case TreasureHuntEnum.TenTreaHunt:
            case TreasureHuntEnum.FiftyTreaHunt:
                GameManager.gameManager.SoundManager.PlaySoundEffect(22045, 1.0f);
                EffectManager.Instance.CreateEffect("WSUIEffect/WS_UI_TuLuXunBao_04_Xuli", TreasureEffect02);
                ResetTenScale();
                break;
        }

        BuyType = (int) type;
        Speed = 25;
        yield return new WaitForSeconds(1.5f);
        // If a tap has already sent the request, IsTwoClickBuy is set and this send is skipped.
        if (!IsTwoClickBuy)
        {
            SendXunBaoMessage(type);
        }
    }

    void PlayTreasureSound(System.Object obj)
    {
        GameManager.gameManager.SoundManager.PlaySoundEffect(22044, 1.0f);
    }

    /// <summary>
    /// Clears IsClickBuy and restores idle speed before sending; the reply reaches ShowResults
    /// through Event_ShowCardTreasureResult. Both DelaySendTreasure and CheckToDragging call this.
    /// </summary>
    void SendXunBaoMessage(TreasureHuntEnum type)
    {
        // From here on the draw buttons accept a new click, before the reply has arrived.
        IsClickBuy = false;
        Speed = 1;
        CG_CardXunBao_Ask ask = new CG_CardXunBao_Ask();
        ask.Type = (int) type;
        NetworkSystem.Instance.SendMessage(ask);
    }

    /// <summary>
    /// Does two things each frame. A press while a draw is pending sends the request at once, and a
    /// press over a strip card or the container pauses the auto-scroll. Editor and standalone
    /// builds read the mouse; other builds read touches.
    /// </summary>
    void CheckToDragging()
    {
        if (EnvUtils.IsUnity_Editor() || EnvUtils.IsUNITY_STANDALONE()) //不是手机
        {
            if (Input.GetMouseButton(0))
            {
                if (IsClickBuy && !IsAlreadyBuy) //是点击购买事件，且没有判断过点击此行为
                {
                    IsAlreadyBuy = true;
                    IsTwoClickBuy = true;
                    // Removes the charge-up effects so that they end together with the early send.
                    if (TreasureEffect01.transform.childCount > 0)
                    {
                        GameObject.Destroy(TreasureEffect01.transform.GetChild(0).gameObject);
                    }

                    if (TreasureEffect02.transform.childCount > 0)
                    {
                        GameObject.Destroy(TreasureEffect02.transform.GetChild(0).gameObject);
                    }

                    SendXunBaoMessage((TreasureHuntEnum) BuyType);
                    if (runCoroutine != null)
                    {
                        StartCoroutineManager.inst.StopCor(runCoroutine);
                    }
                    // Both charge-up sounds are stopped, whichever draw type played.
                    GameManager.gameManager.SoundManager.StopSoundEffect(22044);
                    GameManager.gameManager.SoundManager.StopSoundEffect(22045);
                }

                Vector3 pos = Input.mousePosition;
                Ray ray = UICamera.mainCamera.ScreenPointToRay(pos);
                RaycastHit[] rayCastHit = Physics.RaycastAll(ray);
                for (int i = 0; i < rayCastHit.Length; i++)
                {
                    if (IsShowPreviewPanel)
                        break;
                    // The mouse branch matches the name Container exactly, while the touch branch
                    // accepts any name that contains Container.
                    if (rayCastHit[i].collider.gameObject.name.Contains("CardItem_") ||
                        rayCastHit[i].collider.gameObject.name == "Container")
                    {
                        IsDragging = true;
                        BeginTime = 0;
                        IsResetTime = false;
                        break; //停下来别动了
                    }
                }
            }
            else
            {
                // Releasing ends the drag. BeginTime, set to zero by the last press, now counts
                // toward the 0.5 s delay.
                IsDragging = false;
            }
        }
        else
        {
            if (Input.touchCount > 0)
            {
                if (IsClickBuy && !IsAlreadyBuy) //是点击购买事件，且没有判断过点击此行为
                {
                    IsAlreadyBuy = true;
                    IsTwoClickBuy = true;
                    if (TreasureEffect01.transform.childCount > 0)
                    {
                        GameObject.Destroy(TreasureEffect01.transform.GetChild(0).gameObject);
                    }

                    if (TreasureEffect02.transform.childCount > 0)
                    {
                        GameObject.Destroy(TreasureEffect02.transform.GetChild(0).gameObject);
                    }

                    SendXunBaoMessage((TreasureHuntEnum) BuyType);
                    if (runCoroutine != null)
                    {
                        StartCoroutineManager.inst.StopCor(runCoroutine);
                    }
                    GameManager.gameManager.SoundManager.StopSoundEffect(22044);
                    GameManager.gameManager.SoundManager.StopSoundEffect(22045);
                }

                for (int i = 0; i < Input.touchCount; i++)
                {
                    Touch touch = Input.GetTouch(i);
                    // Only touches in the Began or Canceled phase reach the raycast. The first
                    // touch in any other phase ends the whole check, so the touches after it are
                    // not examined.
                    if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Ended ||
                        touch.phase == TouchPhase.Stationary)
                    {
                        return;
                    }

                    Vector3 pos = touch.position;
                    Ray ray = UICamera.mainCamera.ScreenPointToRay(pos);
                    RaycastHit[] rayCastHit = Physics.RaycastAll(ray);
                    for (int j = 0; j < rayCastHit.Length; j++)
                    {
                        if (IsShowPreviewPanel)
                            break;
                        if (rayCastHit[j].collider.gameObject.name.Contains("CardItem_") ||
                            rayCastHit[j].collider.gameObject.name.Contains("Container"))
                        {
                            IsDragging = true;
                            BeginTime = 0;
                            IsResetTime = false;
                            break; //停下来别动了
                        }
                    }
                }
            }
            else
            {
                // With no touches the drag ends, as in the mouse branch.
                IsDragging = false;
            }
        }
    }

    /// <summary>
    /// Handler for Event_ShowCardTreasureResult. Speed 0 stops the strip behind the panel. A single
    /// result reuses or creates one card under OnceResultParent, and multi-card results start
    /// DelayShowResult. idList and countList are read by the same index, so their lengths must
    /// match.
    /// </summary>
    void ShowResults(int type, List<int> idList, List<int> countList)
    {
        Speed = 0;
        m_ResultPanel.SetActive(true);
        m_ShowRoot.SetActive(false);
        // The button group is chosen from the first result's card count and kept until OkBtnClick
        // or OnceAgainBtnClick clears isSetBtn.
        if (!isSetBtn)
        {
            SetBtnGroup(idList.Count);
            isSetBtn = true;
        }
       
        switch (type)
        {
            case (int) TreasureHuntEnum.OneTreaHunt:
                {
                    OnceResultRoot.SetActive(true);
                    TenResultSV.SetActive(false);

                    GameObject itemObj = null;
                    // More than one child means a card from an earlier single draw exists; its old
                    // quality effect is destroyed before the card is reused.
                    if (OnceResultParent.transform.childCount > 1)
                    {
                        itemObj = OnceResultParent.transform.Find("ResultCardItem").gameObject;
                        if (OnceResultParent.transform.Find("EffectRoot").transform.childCount > 0)
                        {
                            GameObject.Destroy(OnceResultParent.transform.Find("EffectRoot").GetChild(0).gameObject);
                        }
                    }

                    // Unity treats a missing or destroyed object as false, so a new card is
                    // created in that case.
                    if (!itemObj)
                    {
                        itemObj = NGUITools.AddChild(OnceResultParent.gameObject, m_CardTableItemPrefab, false);
                        itemObj.gameObject.name = "ResultCardItem";
                        itemObj.transform.localPosition = Vector3.zero;
                    }

                    ListCardInfo Info = new ListCardInfo();
                    Info.Id = idList[0];
                    Info.Quanlity = GameManager.gameManager.PlayerDataPool.CardGameData.GetCardQuality(Info.Id);
                    var cardTableItem = CheckAndAddComp<CardTableItem>(itemObj, true);

                    cardTableItem.Init(Info, true);
                    cardTableItem.SetCardLabelCount(countList[0]);
                    cardTableItem.ShowTreasureHuntBg(true);
                    var tweenScale = OnceResultParent.GetComponent<TweenScale>();
                    tweenScale.ResetToBeginning();
                    tweenScale.Play();
                    EffectManager.Instance.CreateEffect("WSUIEffect/WS_UI_TuLuXunBao_02_Boom_1",
                        OnceResultParent.gameObject, 0, "ItemEffect", 1500);
                    CreateXunBaoEffect(Info.Quanlity, OnceResultParent.transform, false);

                    break;
                }
            case (int) TreasureHuntEnum.TenTreaHunt:
            case (int) TreasureHuntEnum.FiftyTreaHunt:
                {
                    OnceResultRoot.SetActive(false);
                    TenResultSV.SetActive(true);

                    // A reveal still running from an earlier result is stopped, so that two
                    // coroutines do not fill the slots at once.
                    if (showResultCoroutine != null)
                    {
                        StartCoroutineManager.inst.StopCor(showResultCoroutine);
                    }

                    showResultCoroutine = StartCoroutineManager.inst.ProcessFun(DelayShowResult(idList, countList));


                    return;
                }
        }
    }
    /// <summary>
    /// Called during the charge-up of multi-card draws. For each of the 10 fixed slots, it destroys
    /// the first child of EffectRoot, hides the card and destroys the burst object found by name.
    /// Slots beyond the tenth, made by DelayShowResult, are not touched here.
    /// </summary>
    void ResetTenScale()
    {
        for (int i = 0; i < TenResultParentArr.Length; i++)
        {
            
            Transform effect = null;
            if (TenResultParentArr[i].transform.Find("EffectRoot").transform.childCount > 0)
            {
                GameObject.Destroy(TenResultParentArr[i].transform.Find("EffectRoot").GetChild(0).gameObject);
            }

            effect = TenResultParentArr[i].transform.Find("ResultCardItem");
            if (effect != null)
            {
                effect.gameObject.SetActive(false);
            }

            effect = TenResultParentArr[i].transform.Find("WS_UI_TuLuXunBao_02_Boom");
            if (effect != null)
            {
                GameObject.Destroy(
                    TenResultParentArr[i].transform.Find("WS_UI_TuLuXunBao_02_Boom").gameObject);
            }
        }
    }

   
    /// <summary>
    /// Reveals one card every 0.1 s after resetting the result scroll view. The first 10 cards use
    /// the fixed slots, and later ones come from UITool.GetOrCreateGo with child 0 as the template.
    /// Fifty cards take about 5 s.
    /// </summary>
    IEnumerator DelayShowResult(List<int> idList, List<int> countList)
    {
        TenResultSV.transform.localPosition = Vector3.zero;
        TenResultSV.transform.GetComponent <UIPanel>().clipOffset = Vector2.zero;

        UITool.SetChildActiveFalse(0, TenResultRoot.transform);
        GameObject vPrefab = TenResultRoot.transform.GetChild(0).gameObject;
        GameObject goItem = null;
        for (int i = 0; i < idList.Count; i++)
        {
            // The wait comes before each card, so even the first card appears after 0.1 s.
            yield return new WaitForSeconds(0.1f);
            if (i < TenResultParentArr.Length)
            {
                goItem = TenResultParentArr[i];
            }
            else
            {
                goItem = UITool.GetOrCreateGo(i, TenResultRoot.transform, vPrefab);
            }

            if (goItem != null)
            {
                goItem.SetActive(true);
                Transform resultCard = null;
                GameObject itemObj = null;
                // A slot with more than one child is searched for a ResultCardItem to reuse;
                // otherwise a new card is added to it.
                if (goItem.transform.childCount > 1)
                {
                    resultCard = goItem.transform.Find("ResultCardItem");
                }

                if (resultCard != null)
                {
                    itemObj = resultCard.gameObject;
                    itemObj.gameObject.SetActive(true);
                }
                else
                {
                    itemObj = NGUITools.AddChild(goItem, m_CardTableItemPrefab, false);
                    itemObj.gameObject.name = "ResultCardItem";
                    itemObj.transform.localPosition = Vector3.zero;
                }

                TweenScale tweenScale = goItem.GetComponent<TweenScale>();
                tweenScale.ResetToBeginning();
                tweenScale.Play();
                ListCardInfo Info = new ListCardInfo();
                Info.Id = idList[i];
                Info.Quanlity = GameManager.gameManager.PlayerDataPool.CardGameData.GetCardQuality(Info.Id);
                EffectManager.Instance.CreateEffect("WSUIEffect/WS_UI_TuLuXunBao_02_Boom", goItem.gameObject, 0,
                    "ItemEffect", 1000);



                // A quality effect left from an earlier use of the slot is destroyed before
                // CreateXunBaoEffect adds the new one.
                if (goItem.transform.Find("EffectRoot").transform.childCount > 0)
                {
                    GameObject.Destroy(goItem.transform.Find("EffectRoot").GetChild(0).gameObject);
                }

                CreateXunBaoEffect(Info.Quanlity, goItem.transform, true);
                CardTableItem cardTableItem = CheckAndAddComp<CardTableItem>(itemObj, true);
                cardTableItem.Init(Info, true);
                cardTableItem.SetCardLabelCount(countList[i]);
                cardTableItem.ShowTreasureHuntBg(true);
                // The grid is repositioned after each card so that slots made by GetOrCreateGo are
                // laid out too.
                TenResultRoot.GetComponent<UIGrid>().Reposition();
            }
        }
    }

    /// <summary>
    /// Plays a sound and adds an effect under the target's EffectRoot according to quality. YELLOW
    /// gets nothing, GOLD and RED share one sound, and ORANGE, PURPLE and BLUE share another. Only
    /// GOLD differs for multi-card slots, which get two effects instead of one; quality values not
    /// listed do nothing.
    /// </summary>
    void CreateXunBaoEffect(CardGameData.eCardQuanlity quality, Transform trans, bool isTen)
    {
        switch (quality)
        {
            case CardGameData.eCardQuanlity.YELLOW:
                break;
            case CardGameData.eCardQuanlity.GOLD:
                GameManager.gameManager.SoundManager.PlaySoundEffect(22047, 1.0f);
                if (isTen)
                {
                    EffectManager.Instance.CreateEffect("WSUIEffect/WS_UI_TuLuXunBao_02_Boom_2",
                        trans.Find("EffectRoot").gameObject, 0, "ItemEffect", 1000);
                    EffectManager.Instance.CreateEffect("WSUIEffect/WS_UI_TuLuXunBao_01_pinzhi_5",
                        trans.Find("EffectRoot").gameObject, 0, "ItemEffect", -1);
                }
                else
                {
                    EffectManager.Instance.CreateEffect("WSUIEffect/WS_UI_TuLuXunBao_02_Boom_2",
                        trans.Find("EffectRoot").gameObject, 0, "ItemEffect", -1);
                }

                break;
            case CardGameData.eCardQuanlity.RED:
                GameManager.gameManager.SoundManager.PlaySoundEffect(22047, 1.0f);
                EffectManager.Instance.CreateEffect("WSUIEffect/WS_UI_TuLuXunBao_01_pinzhi_4",
                    trans.Find("EffectRoot").gameObject, 0, "ItemEffect", -1);
                break;
            case CardGameData.eCardQuanlity.ORANGE:
                GameManager.gameManager.SoundManager.PlaySoundEffect(22046, 1.0f);
                EffectManager.Instance.CreateEffect("WSUIEffect/WS_UI_TuLuXunBao_01_pinzhi_3",
                    trans.Find("EffectRoot").gameObject, 0, "ItemEffect", -1);
                break;
            case CardGameData.eCardQuanlity.PURPLE:
                GameManager.gameManager.SoundManager.PlaySoundEffect(22046, 1.0f);
                EffectManager.Instance.CreateEffect("WSUIEffect/WS_UI_TuLuXunBao_01_pinzhi_2",
                    trans.Find("EffectRoot").gameObject, 0, "ItemEffect", -1);
                break;
            case CardGameData.eCardQuanlity.BLUE:
                GameManager.gameManager.SoundManager.PlaySoundEffect(22046, 1.0f);
                EffectManager.Instance.CreateEffect("WSUIEffect/WS_UI_TuLuXunBao_01_pinzhi_1",
                    trans.Find("EffectRoot").gameObject, 0, "ItemEffect", -1);
                break;
        }
    }

    /// <summary>
    /// Exactly one group is active: 21 or more cards show FiftyGroup, and 20 or fewer show
    /// OtherGroup.
    /// </summary>
    private void SetBtnGroup(int count)
    {
        FiftyGroup.SetActive(count > 20);
        OtherGroup.SetActive(count <= 20);
    }
    /// <summary>
    /// Formats the time left until CardTreasureHuntEndTime in two units at most: days and hours,
    /// else hours and minutes, else minutes only. For example, 1 day 3 h 20 min shows days and
    /// hours, and 45 min 10 s shows 45 minutes. After the end, a fixed dictionary string is written
    /// every frame.
    /// </summary>
    private void UpdateEndTime()
    {
        NowTime = new DateTime(ServerTimeHelper.CurServerTime * 10000);
       
        if (NowTime < GameManager.gameManager.ServerCfg.CardTreasureHuntEndTime)
        {
            var spaceTime = GameManager.gameManager.ServerCfg.CardTreasureHuntEndTime - NowTime;
            // Only the Seconds part is compared, so the text is rebuilt whenever it changes, even
            // though seconds are never shown.
            if (LastSecond != spaceTime.Seconds)
            {
                StringBuilder spaceTimeSB = MyStrBuilder.Get();
                if (spaceTime.Days != 0)
                {
                    spaceTimeSB.Append(spaceTime.Days);
                    spaceTimeSB.Append(Utils.Day);
                    spaceTimeSB.Append(spaceTime.Hours);
                    spaceTimeSB.Append(Utils.Hour);
                }
                else if (spaceTime.Hours != 0)
                {
                    spaceTimeSB.Append(spaceTime.Hours);
                    spaceTimeSB.Append(Utils.Hour);
                    spaceTimeSB.Append(spaceTime.Minutes);
                    spaceTimeSB.Append(Utils.Minute);
                }
                else
                {
                    spaceTimeSB.Append(spaceTime.Minutes);
                    spaceTimeSB.Append(Utils.Minute);
                }

                var content = spaceTimeSB.ToString();
                // The builder is returned to MyStrBuilder after ToString and must not be used
                // again here.
                MyStrBuilder.Recycle(spaceTimeSB);
                m_ResidualActivityTime.text = content;
                LastSecond = spaceTime.Seconds;
            }
        }
        else
        {
            m_ResidualActivityTime.text = StrDictionary.GetClientDictionaryString(1667049);
        }
    }
}
