//性格 (1-5 对应 add/moe 下标+1)
public enum Personality
{
    NONE = 0,
    BEAUTIFUL = 1,
    CLEVER = 2,
    CUTE = 3,
    HANDSOME = 4,
    MEEK = 5,
    RANDOM = 6,
}
