/// <summary>
/// The game's scenes; each name is the scene's name.
/// </summary>
public enum GameScene
{
    Main,
    Level,
    InfiniteLevel,
    Game,
    Game_V2
}
