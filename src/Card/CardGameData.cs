using Shark;

// One card as the panel lists it.
public class ListCardInfo
{
    public int Id;
    public CardGameData.eCardQuanlity Quanlity;
}

// The player's card data: card kinds and qualities, read from Tab_CardBase.
public class CardGameData
{
    public enum eCardType
    {
        Limb,
        Fish
    }

    public enum eCardQuanlity
    {
        YELLOW,
        BLUE,
        PURPLE,
        ORANGE,
        RED,
        GOLD
    }

    public eCardQuanlity GetCardQuality(int cardId)
    {
        return (eCardQuanlity) DataInstance<Tab_CardBase>.Instance.GetDataById(cardId).Quality;
    }
}
