using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Moves along a baked waypoint path, holds at most one active effect per EffectType and reports
/// spawn, damage, death and path end to the listener.
/// </summary>
public class Enemy : MonoBehaviour {
    public SO_Enemy enemy;
    private SO_Waypoints waypoints;
    private IEnemyListener<Enemy> listener;

    [NonSerialized]
    public int health;

    private float speedMultiplier;

    private Effect[] effects;

    private Canvas canvas;
    private Image healthBar;
    private Vector3 target;
    private int waypointIndex;
    private bool dead;

    public static Enemy Create(GameObject obj, IEnemyListener<Enemy> callback, SO_Waypoints waypoints, SO_Enemy enemySO, int waypoint = 0)
    {
        obj.AddComponent<Enemy>().enemy = enemySO;
        return SetupEnemy(obj, callback, waypoints, waypoint);
    }

    // Use SetupEnemy if you're using any custom serialized property values (like in the Tutorial)
    public static Enemy SetupEnemy(GameObject obj, IEnemyListener<Enemy> callback, SO_Waypoints waypointsSO, int waypoint = 0)
    {
        Enemy enemy = obj.GetComponent<Enemy>();
        if (null == enemy) {
            Debug.LogError("Failed to locate Enemy component in object " + obj);
            return null;
        }
        if (null == enemy.enemy) {
            Debug.LogError("Enemy component is missing SO_Enemy in object " + obj);
            return null;
        }

        enemy.listener = callback;
        // Health is set here and again in Start, so an SO swapped in between still takes effect.
        enemy.health = enemy.enemy.enemeyMaxHealth;
        enemy.speedMultiplier = 0;
        // One slot per EffectType value, indexed by the enum's integer value, so the enum values
        // must run 0..N-1 without gaps.
        enemy.effects = new Effect[Enum.GetNames(typeof(EffectType)).Length];
        enemy.waypoints = waypointsSO;
        enemy.waypointIndex = waypoint;

        // This could be problematic if we have other Canvases
        enemy.canvas = obj.GetComponentInChildren<Canvas>();

        // This could be problematic if we have any other Images on the object
        foreach (Image image in obj.GetComponentsInChildren<Image>()) {
            if (image.tag == "HealthBar") {
                enemy.healthBar = image;
                break;
            }
        }

        if (null == enemy.healthBar) {
            Debug.LogWarning("Failed to locate child object with HealthBar tag in Enemy " + obj);
        }

        return enemy;
    }

    void Start() {
        // Throws if the starting index is past the end of Points; an empty path fails here.
        target = waypoints.Points[waypointIndex];
        health = enemy.enemeyMaxHealth; // Ensures we can seed this with the SO at runtime

        this.listener.OnSpawn(this);
        // Effects tick every EFFECT_UPDATE_RATE (0.1 s), so Duration and Cooldown count tenths of
        // a second; e.g. Duration 30 lasts about 3 s.
        InvokeRepeating("UpdateEffects", 1f/8f, Effect.EFFECT_UPDATE_RATE);
    }

    // Update is called once per frame
    void Update() {
        // speedMultiplier is additive around 1; e.g. a slow of -0.5 halves speed, and a total of
        // -1 stops the enemy.
        float enemySpeed = enemy.speed * (1f + this.speedMultiplier);

        // Move Forward
        Vector3 moveDir = target - transform.position;
        transform.Translate(moveDir.normalized * enemySpeed * Time.deltaTime, Space.World);

        // Rotate Towards Next Waypoint
        float rotateSpeed = enemySpeed * 0.9f;
        Vector3 turnDir = target - transform.position;
        if (turnDir != Vector3.zero) {
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(turnDir), Time.deltaTime * rotateSpeed);
        }

        // Do waypoint stuff
        if (Vector3.Distance(transform.position, target) <= 0.3f) {
            GetNextWaypoint();
        }

        // Rotate healthbar somewhat towards the camera
        if (canvas != null) {
            canvas.transform.rotation = Quaternion.Euler(-transform.rotation.x, -transform.rotation.y,  -transform.rotation.z);
        }
    }

    void GetNextWaypoint() {
        // Check if we're at the end of the path
        if ( waypointIndex >= waypoints.Points.Length - 1) {
            EndPath();
            return;

        }
        // Just advance the path if we're not at the end
        target = waypoints.Points[++waypointIndex];
    }

    void EndPath() {
        if (null != listener) {
            listener.OnEndPath(this);
        }

        Destroy(gameObject);
    }

    public void TakeDamage(int amount){
        // Zero damage skips the listener, sound and bar update; negative amounts heal, which is
        // how effects with a positive HealthAmount restore health.
        if (amount == 0) {
            return;
        }

        health -= amount;

        if (null != listener) {
            listener.OnTakeDamage(this);
        }

        // Die destroys the object, but the health bar below is still updated this frame.
        if (health <= 0){
            Die();
        }
        else {
            AudioManager audioManager = FindObjectOfType<AudioManager>();
            
            audioManager.Play("EnemyHurt");
        }

        if (healthBar != null) {
            // Set the health bar's fill amount
            float healthRatio = (float)health / enemy.enemeyMaxHealth;
            healthBar.fillAmount = healthRatio;
        }
    }

    void Die(){
        // A second hit or effect tick before the deferred Destroy must not report the death again.
        if (dead) {
            return;
        }
        dead = true;

        // Minions start from this enemy's current waypoint index, so they continue the same path
        // instead of restarting it.
        if(enemy.numSpawnedMinions > 0)
        {
            if(listener != null) {
                listener.SpawnMinions(transform, enemy.minionToSpawn, enemy.numSpawnedMinions, waypointIndex, waypoints);
            }
        }

        AudioManager audioManager = FindObjectOfType<AudioManager>();
        audioManager.Play("EnemyDeath");

        if (null != listener) {
            listener.OnDie(this);
        }

        Destroy(gameObject);
    }

    public void AddSpeed(float speedMultiplier) {
        this.speedMultiplier += speedMultiplier;
    }

    // If enemy is immune to EffectType, this returns false
    public bool AddEffect(Effect effect) {
        if (!enemy.immuneEffects.Contains(effect.EffectType)) {
            int index = (int) effect.EffectType;
            if (effects[index] != null) {
                effects[index].MergeWith(this, effect);
            }
            else {
                effects[index] = effect;
                effects[index].OnStartEffect(this);
            }
            return true;
        }
        return false;
    }

    void UpdateEffects() {
        for (int i = 0; i < effects.Length; i++) {
            if (effects[i] != null) {
                effects[i].Update(this);
                // Removal happens inside the loop, which is fine because it only nulls the current
                // slot.
                if (effects[i].Duration <= 0) {
                    RemoveEffect((EffectType) i);
                }
            }
        }
    }

    void RemoveEffect(EffectType effectType) {
        int index = (int) effectType;
        if (effects[index] != null) {
            effects[index].OnFinishEffect(this);
            effects[index] = null;
        }
    }

    public void SetListener(IEnemyListener<Enemy> listener) {
        this.listener = listener;
    }

    /// <summary>
    /// A negative index keeps the current waypoint position, so only the path changes.
    /// </summary>
    public void SetPath(SO_Waypoints waypoints, int waypointIndex = -1) {
        this.waypoints = waypoints;
        if (waypointIndex >= 0) {
            this.waypointIndex = waypointIndex;
        }
    }
}
