//玩具技能 (值为 ToySkillInfo.ID - 1)
public enum ToySkillFunc
{
    ATTRACT = 0,
    HAPPY = 1,
    RARE = 2,
    LUCKY = 3,
}
