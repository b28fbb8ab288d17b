/// <summary>
/// Modes a level can be played in; Levels casts indexes 0 to 2 to them.
/// </summary>
public enum GameMode
{
    NORMAL,
    CHAOS,
    SURVIVAL
}
