using UnityEngine;
using UnityEngine.SceneManagement;

public class Turret : MonoBehaviour
{
    //Holds all the turrets attributes (will be a child)
    public SO_TurretData turretData;

    private Transform target; //target enemy for the turret
    public Transform partToRotate; //the turrets top part

    public Transform firePoint; //the point of the turret to spawn the fire from

    public GameObject range;
    private bool showRange;

    //STOP bullets from shooting every frame
    private float fireCountdown = 0f;

    void Start()
    {

        // Retargets every 0.5 s, not every frame; the first search runs immediately.
        InvokeRepeating("UpdateTarget", 0f, 0.5f);
        ShowRange(false);

        if (turretData == null)
        {
            throw new System.ArgumentNullException("turretData", "Turret component is missing SO_TurretData");
        }
    }

    void UpdateTarget()
    {

        //Add all enemys on the map to an array
        GameObject[] enemies = GameObject.FindGameObjectsWithTag(turretData.enemyTag);

        //set the turrets clostest distance
        float shortestDistance = turretData.range;

        // Starting from range means only enemies strictly closer than range are chosen. On equal
        // distance, the first one found is kept.
        GameObject closestEnemy = null; //set the closest enemy to null

        foreach (GameObject enemy in enemies)
        {
            //get the distance to the enemy calculation

            float distanceToEnemy = Vector3.Distance(transform.position, enemy.transform.position);

            //if the current enemy is closer then the shortest distance
            if (distanceToEnemy < shortestDistance)
            {
                //then set that to the new shortest distance and the new closest enemy
                shortestDistance = distanceToEnemy;
                closestEnemy = enemy;
            }
        }

        if (closestEnemy != null)
        {
            //if there is a enemy closer, then targer that enemy
            target = closestEnemy.transform;
        }
        else
        {
            // Clears the target when nothing is in range, so Update stops aiming and firing.
            target = null;
        }
    }

    // Update is called once per frame
    void Update()
    {
        //turret shooting rate calcualation
        fireCountdown -= Time.deltaTime;

        //if theres no target, then do nothing
        if (target == null)
            return;

        //calculate the angle of the turret to the target position
        Quaternion targetRotation = Quaternion.LookRotation(target.position - transform.position);

        //rotate by calcualting the angle of the turret and localization it over time
        Vector3 rotation = Quaternion.Lerp(partToRotate.rotation, targetRotation, Time.deltaTime * turretData.turretTurnSpeed).eulerAngles;
        // Only the yaw is kept so the top stays level. Quaternion.Lerp clamps its factor, so turn
        // speed times deltaTime above 1 snaps straight to the target.
        partToRotate.rotation = Quaternion.Euler(0f, rotation.y, 0f);

        //turret shooting rate calcualation
        if (fireCountdown <= 0f)
        {
            // The countdown keeps running while idle, so a turret that has waited fires at once on
            // a new target.
            Shoot();
            // A fireRate of 2 gives 0.5 s between shots. A fireRate of 0 makes the countdown
            // infinite, so no further shots are fired.
            fireCountdown = 1f / turretData.fireRate;
        }

    }

    public void OnSelect()
    {
        // Clicking a selected turret toggles the indicator.
        ShowRange(!showRange);
    }

    public void OnDeselect()
    {
        ShowRange(false);
    }

    public void ShowRange(bool showRange)
    {
        this.showRange = showRange;
        // enable/disable our child sphere
        if (range != null)
        {
            // Indicator scale is range / 10 * 2: range 15 gives scale 3 on x and z.
            float newRange = (turretData.range / 10f) * 2f;
            range.transform.localScale = new Vector3(newRange, 1f, newRange);
            // set our range visibility to our parameter
            range.SetActive(showRange);
        }
    }

    /// <summary>
    /// The bullet gets a target only if the prefab carries a bullet component. The fire sound needs
    /// an AudioManager in the scene.
    /// </summary>
    void Shoot()
    {
        // create a bullet given the bullet prefab, position, and rotation and get the bullet script on it
        bullet bullet = Instantiate(turretData.bulletPrefab, firePoint.position, firePoint.rotation).GetComponent<bullet>();

        //Player audio for cannon fire
        FindObjectOfType<AudioManager>().Play("CannonFire");



        // if create, then run the turret behavior
        if (bullet != null)
        {
            //tell the bullet what target to look for
            bullet.lookForTarget(target);
        }
    }

    void OnDrawGizmosSelected()
    {
        //show the red sphere around the selected turret
        Gizmos.color = Color.red;
        // Editor only: drawn when the turret is selected in the scene view.
        Gizmos.DrawWireSphere(transform.position, turretData.range);
    }


}
