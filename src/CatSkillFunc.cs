//猫咪技能 (值为 CatSkillInfo.ID - 1, 效果由表中各列决定)
public enum CatSkillFunc
{
    CAPTAIN = 20,
}
