/*
 * A timed status effect on an Enemy, counted in update cycles. OnStartEffect applies the speed
 * change and attaches a particle copy, and Update ticks the countdowns and periodically changes
 * health. OnFinishEffect reverses the speed change and removes the particle, while MergeWith folds
 * a second effect of the same type into this one.
 */
using System;
using UnityEngine;

public class Effect {
    public const float EFFECT_UPDATE_RATE = 0.1f;

    public readonly EffectType EffectType;
    public int Duration; // The number of update cycles this effect lives for
    public int HealthAmount;// A negative value indicates burning effect
    public int MaxCooldown; // The max number of update cycles when HealthAmount is triggered
    public int Cooldown; // The number of update cycles until HealthAmount is triggered
    public float SpeedMultiplier;
    public GameObject particle;

    public Effect(EffectType type, int duration, int healthAmount, int cooldown, float speedMultiplier, GameObject particle) {
        this.EffectType = type;
        this.Duration = duration;
        this.HealthAmount = healthAmount;
        this.MaxCooldown = cooldown;
        this.Cooldown = cooldown;
        this.SpeedMultiplier = speedMultiplier;
        this.particle = particle;
    }

    public void MergeWith(Enemy enemy, Effect other) {
        if (other.EffectType == this.EffectType) {
            // The old speed share is removed before averaging, so the enemy carries only the
            // merged value; for example, -0.4 merged with -0.2 adds +0.4 and then -0.3.
            enemy.AddSpeed(-SpeedMultiplier);

            SpeedMultiplier = (SpeedMultiplier + other.SpeedMultiplier) / 2;

            enemy.AddSpeed(SpeedMultiplier);

            this.Duration = Mathf.Max(this.Duration, other.Duration);
            this.HealthAmount = Mathf.RoundToInt((this.HealthAmount + other.HealthAmount) / 2f);
            this.MaxCooldown = Mathf.RoundToInt((this.MaxCooldown + other.MaxCooldown) / 2f);
            this.Cooldown = Mathf.RoundToInt((this.MaxCooldown + other.MaxCooldown) / 2f);
        }
    }

    public void OnStartEffect(Enemy enemy) {
        enemy.AddSpeed(SpeedMultiplier);
        if (this.particle != null) {
            // The field now holds the spawned copy, so OnFinishEffect destroys that copy and not
            // the prefab.
            this.particle = UnityEngine.Object.Instantiate(particle, enemy.transform);
            this.particle.transform.parent = enemy.gameObject.transform;
        }
    }

    public void Update(Enemy enemy) {
        this.Duration--;
        // Cooldown fires on the tick it reaches zero and then restarts. With MaxCooldown 3, health
        // changes every third tick; with 0, it changes on every tick.
        if (--this.Cooldown <= 0) {
            OnCooldown(enemy);
            this.Cooldown = this.MaxCooldown;
        }
    }

    protected void OnCooldown(Enemy enemy) {
        // Negated so that a positive HealthAmount heals and a negative one hurts. A value of 0
        // does nothing, because TakeDamage returns early on 0.
        enemy.TakeDamage(-HealthAmount);
    }

    public void OnFinishEffect(Enemy enemy) {
        enemy.AddSpeed(-SpeedMultiplier);
        if (this.particle != null) {
            UnityEngine.Object.Destroy(this.particle);
        }
    }
}
