using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Wave
{
    public GameObject enemyPrefab;
    public SO_Enemy enemy;
    public int count;
    public float rate; // Enemies per second
}

/// <summary>
/// The survival spawner: sends the waves in turn, round after round with more enemies each round,
/// until the lives run out. It is the listener of every enemy it makes.
/// </summary>
public class WaveSpawner : MonoBehaviour, IEnemyListener<Enemy>
{
    public Wave[] waves;
    public SO_Waypoints waypoints;
    public Transform spawnPoint;
    public float timeBetweenWaves = 5f;

    [NonSerialized]
    public IGameListener gameListener;

    protected int waveNumber; // Waves started so far
    private bool gameEnded = false;
    private HashSet<Enemy> enemiesAlive = new HashSet<Enemy>();
    private float countdown = 2f;
    private int toSpawn;
    private float spawnTimer;

    void Update()
    {
        if (gameEnded) {
            return;
        }

        if (toSpawn > 0) {
            spawnTimer -= Time.deltaTime;
            if (spawnTimer <= 0f) {
                Wave wave = waves[(waveNumber - 1) % waves.Length];
                Spawn(wave.enemyPrefab, wave.enemy, spawnPoint, 0, waypoints);
                toSpawn--;
                spawnTimer = 1f / wave.rate;
            }
            return;
        }

        // The next wave waits until this one is cleared.
        if (enemiesAlive.Count > 0) {
            return;
        }

        if (AllWavesSent()) {
            EndGame(true);
            return;
        }

        countdown -= Time.deltaTime;
        if (countdown <= 0f) {
            toSpawn = WaveSize(waveNumber);
            waveNumber++;
            spawnTimer = 0f;
            countdown = timeBetweenWaves;
            Debug.Log("Wave " + waveNumber + ": " + toSpawn + " enemies");
        }
    }

    protected virtual int WaveSize(int number)
    {
        return waves[number % waves.Length].count * (1 + number / waves.Length);
    }

    protected virtual bool AllWavesSent()
    {
        return false;
    }

    void Spawn(GameObject prefab, SO_Enemy enemySO, Transform at, int waypointIndex, SO_Waypoints path)
    {
        GameObject obj = Instantiate(prefab, at.position, at.rotation);
        Enemy enemy = obj.GetComponent<Enemy>() != null
            ? Enemy.SetupEnemy(obj, this, path, waypointIndex)
            : Enemy.Create(obj, this, path, enemySO, waypointIndex);
        if (enemy != null) {
            enemiesAlive.Add(enemy);
        }
    }

    void EndGame(bool isWin)
    {
        gameEnded = true;
        gameListener.EndGame(isWin);
    }

    // Enemies are counted when they are made, so a wave is never cleared before its enemies start.
    public void OnSpawn(Enemy enemy)
    {
    }

    public void OnEndPath(Enemy enemy)
    {
        if (!enemiesAlive.Remove(enemy)) {
            return;
        }
        PlayerStats.Lives = Mathf.Max(0, PlayerStats.Lives - enemy.enemy.enemeyDmgValue);
        if (PlayerStats.Lives == 0 && !gameEnded) {
            EndGame(false);
        }
    }

    public void OnTakeDamage(Enemy enemy)
    {
    }

    // An enemy hit twice in the frame it dies reports its death once.
    public void OnDie(Enemy enemy)
    {
        if (!enemiesAlive.Remove(enemy)) {
            return;
        }
        PlayerStats.playerScore += enemy.enemy.enemeyScoreValue;
        PlayerStats.money += enemy.enemy.value;
    }

    // Only once for an enemy, however often it dies before it is gone.
    public void SpawnMinions(Transform transform, GameObject minion, int count, int waypointIndex, SO_Waypoints waypoints)
    {
        if (!enemiesAlive.Contains(transform.GetComponent<Enemy>())) {
            return;
        }
        for (int i = 0; i < count && !gameEnded; i++) {
            Spawn(minion, null, transform, waypointIndex, waypoints);
        }
    }
}
