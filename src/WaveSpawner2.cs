/// <summary>
/// The spawner of NORMAL and CHAOS: sends each wave once and wins when the last one is cleared.
/// </summary>
public class WaveSpawner2 : WaveSpawner
{
    protected override int WaveSize(int number)
    {
        return waves[number].count;
    }

    protected override bool AllWavesSent()
    {
        return waveNumber >= waves.Length;
    }
}
