//猫咪需求
public enum CatNeedType
{
    /// <summary>
    /// Values start at 1, so 0 matches no need.
    /// </summary>
    FOOD = 1,
    SHIT = 2,
    SHOWER = 3,
}
