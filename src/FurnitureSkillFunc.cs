//家具功能 (Furniture.Func), 效果由几率各列决定
public enum FurnitureSkillFunc
{
    NONE = 0,
}
