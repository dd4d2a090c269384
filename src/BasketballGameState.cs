/// <summary>
/// Init is 0; Win, Lose and Exit end the game.
/// </summary>
public enum BasketballGameState
{
    Init,
    Intro,
    LevelTransition,
    Gameplay,
    WatchAdToContinue,
    Win,
    Lose,
    Exit
}
