/// <summary>
/// Receives the end-of-game result; WaveSpawner passes true for a win.
/// </summary>
public interface IGameListener
{
    void EndGame(bool isWin);
}
