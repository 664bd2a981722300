/// <summary>
/// The two play modes: levels and the endless board.
/// </summary>
public enum GameMode
{
    level,
    infinite
}
