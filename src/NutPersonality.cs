//果实作用 (FEVER 为好感度)
public enum NutPersonality
{
    FEVER = 0,
    BEAUTIFUL = 1,
    CLEVER = 2,
    CUTE = 3,
    HANDSOME = 4,
    MEEK = 5,
    /// <summary>
    /// Values 1 to 6 match Personality's names and numbers; ALL is extra.
    /// </summary>
    RANDOM = 6,
    ALL = 7,
}
