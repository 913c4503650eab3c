/// <summary>
/// State of a round. The first member is the default, so a fresh GameController is not running a
/// round and Manager.OnStartGame can start one.
/// </summary>
public enum StateGame
{
    EndGame,
    RunningGame,
    PauseGame
}
