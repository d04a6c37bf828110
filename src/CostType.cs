//价格类型
public enum CostType
{
    FREE = 0,
    /// <summary>
    /// The currency of furniture prices, checked by GameManager.IsMoneyEnough.
    /// </summary>
    GOLDFISH = 1,
    SILVERFISH = 2,
    CAN = 3,
    REFRESHTICKET = 4,
    ROPE = 5,
    HP = 6,
    EGGTICKET = 7,
}
