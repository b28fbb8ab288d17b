/*
 * Callbacks an enemy sends its owner for spawning, path end, damage, death and splitting.
 */
using UnityEngine;

public interface IEnemyListener<T>
{
    void OnSpawn(T enemy);
    void OnEndPath(T enemy);
    void OnTakeDamage(T enemy);
    void OnDie(T enemy);
    void SpawnMinions(Transform transform, GameObject minion, int count, int waypointIndex, SO_Waypoints waypoints);
}
