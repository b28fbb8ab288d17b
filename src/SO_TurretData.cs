/*
 * Turret settings asset: range is the targeting radius, fireRate is shots per second (cooldown
 * 1/fireRate), and enemyTag picks the objects targeted.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "TurretData", menuName = "Turrets/TurretData")]
public class SO_TurretData : ScriptableObject
{

    [Header("Atrributes")]
    public float range;
    public float fireRate;
    public float turretTurnSpeed;
    public GameObject bulletPrefab; //the turrets bullet to shoot

    [Header("Unity Setup Fields")]
    public string enemyTag = "Enemy";

}
