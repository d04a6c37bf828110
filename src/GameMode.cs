/// <summary>
/// Lists four modes, OUTSIDE, HOUSE, GARDEN and FIGHT, numbered 0 to 3.
/// </summary>
public enum GameMode
{
    OUTSIDE,
    HOUSE,
    GARDEN,
    FIGHT,
}
