using System.Collections.Generic;
using UnityEngine;

public class bullet : MonoBehaviour
{
    //finds the target to look for
    private Transform target;

    //all the bullet attributes
    public SO_BulletData bulletData;

    /// <summary>
    /// Create() is called once per listed effect on every enemy hit.
    /// </summary>
    public List<SO_Effect> effectsDataList;

    public void lookForTarget(Transform _target)
    {
        //set the target from the turrets args
        target = _target;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame 
    void Update()
    {
        // A target destroyed in flight leaves the bullet nothing to chase, so it removes itself.
        if (target == null)
        {
            Destroy(gameObject);
            return;
        }

        //get the direction vector of the bullet and target
        Vector3 direction = target.position - transform.position;

        //speed of the bullet (calculated in secound due to frame issues
        float moveSpeed = bulletData.speed * Time.deltaTime;

        //if the magnitued of the direction vetor is less then the distance the bullet has moved
        if (direction.magnitude <= moveSpeed)
        {
            // Counts as a hit when this frame's step would reach or pass the target, instead of
            // stepping past it.
            hitTarget(); //then we have hit the target
            return;
        }

        //traslate/move the bullte
        transform.Translate(direction.normalized * moveSpeed, Space.World);
    }

    void hitTarget()
    {
        //impact effect
        GameObject effectInstance = Instantiate(bulletData.impactEffect, transform.position, transform.rotation);
        // The impact effect lives 2 seconds, independent of the bullet.
        Destroy(effectInstance, 2f);

        damage(target); //deal the bullet damage
        Destroy(this.gameObject);//destroy the bullet on impact
    }

    void damage(Transform enemy)
    {
        //get the enemy script attched from the enemy
        Enemy e = enemy.GetComponent<Enemy>();

        //if the enemy has a enemy script
        if (e != null)
        {
            //then deal the damage, by logic in the enemy script
            e.TakeDamage(bulletData.damageToEnemy);
            // Effects apply only to objects with an Enemy component, after the damage.
            ApplyEffect(e);
        }
    }

    public void ApplyEffect(Enemy enemy)
    {
        if (effectsDataList.Count != 0)
        {
            foreach (SO_Effect effect in effectsDataList)
            {
                // AddEffect reports whether the effect was taken; only accepted ones are logged.
                if (enemy.AddEffect(effect.Create()))
                {
                    Debug.Log("Applied effect " + effect.name);
                }
            }
        }
    }
}
