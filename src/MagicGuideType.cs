//神秘喵屋引导 (存于 account.guideList[1])
public enum MagicGuideType
{
    GuideMagic = 0,
    GuideOuther = 1,
}
