//新手引导步骤 (存于 account.guideList[0])
public enum NormalGuideType
{
    /// <summary>
    /// NamePanel advances to GuideBuyToy and GuideUpdateCat to GuideBuyFurn through
    /// Guide.setCurrentGuide.
    /// </summary>
    GuideNickName = 0,
    GuideBuyToy = 1,
    GuideBuyCat = 2,
    GuideBattle = 3,
    GuideUpdateCat = 4,
    GuideBuyFurn = 5,
    GuidePutCat = 6,
    GuideGarden = 7,
    GuidePlan = 8,
    GuideEat = 9,
    GuideOuther = 10,
}
