//技能作用的性格
public enum SkillPersonality
{
    NONE = 0,
    BEAUTIFUL = 1,
    CLEVER = 2,
    CUTE = 3,
    HANDSOME = 4,
    MEEK = 5,
    /// <summary>
    /// ALL is 6 here, while Personality and NutPersonality use 6 for RANDOM.
    /// </summary>
    ALL = 6,
}
