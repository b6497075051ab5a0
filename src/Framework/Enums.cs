public enum eUIID
{
    SeattleCardTreasureHunt = 1,
    ShopMain1 = 2,
    Level2PwdStage = 3,
}

public enum eCommonAnimaType
{
    COMMON_ANIMA_TYPE_SMALLTOBIG
}

public enum MONEYTYPE
{
    MONEYTYPE_INVALID = -1,
    MONEYTYPE_BindMoney = 1,
    MONEYTYPE_BindYuanBao = 2,
    MONEYTYPE_YUANBAO = 3,
}

public enum E_BitType
{
    DontShowGetPath = 3
}

// The draw types: one card, ten (eight tokens), or the bulk count.
public enum TreasureHuntEnum
{
    OneTreaHunt = 1,
    TenTreaHunt = 2,
    FiftyTreaHunt = 3,
}

namespace Games.LevelPwdStage
{
    public enum EMissionFlagId
    {
        EMF_Level2PwdStage
    }
}
