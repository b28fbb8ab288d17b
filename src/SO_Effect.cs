/*
 * An asset holding effect settings; Create builds a new Effect from them on each call, so every
 * enemy counts down its own copy.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "Effect", menuName = "ScriptableObjects/Effect")]
public class SO_Effect : ScriptableObject {
    public EffectType Type;
    public int Duration;
    public int HealthAmount;
    public int Cooldown;
    public float SpeedMultiplier;
    public GameObject particle;

    public Effect Create() {
        return new Effect(Type, Duration, HealthAmount, Cooldown, SpeedMultiplier, particle);
    }
}
