/*
 * Asset holding a bullet's speed in units per second, impact effect prefab and damage per hit.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BulletData", menuName = "Turrets/BulletData")]
public class SO_BulletData : ScriptableObject
{
    public float speed;
    public GameObject impactEffect;
    public int damageToEnemy;
}
