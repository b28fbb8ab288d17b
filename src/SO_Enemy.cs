using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Enemy", menuName = "ScriptableObjects/Enemy")]
public class SO_Enemy : ScriptableObject {
    public float speed;

    // Score awarded to player upon death
    public int enemeyScoreValue;

    // Damage to player upon death
    public int enemeyDmgValue;

    // How much health it has
    public int enemeyMaxHealth;

    // Might be removed in the future
    public int value;

    public int numSpawnedMinions;
    
    public GameObject minionToSpawn;

    // Contains a collection of EffectTypes that this enemy is immune too
    // E.g Air Immune, Ground Enemy
    public List<EffectType> immuneEffects;

    public List<EffectType> vulnerableEffects;

    /// <summary>
    /// The immune and vulnerable lists are stored by reference, not copied, so callers sharing a
    /// list share changes.
    /// </summary>
    public static SO_Enemy Create(int health, int dmgValue, int scoreValue, float speed, GameObject minionObj, int minionCount, List<EffectType> immune, List<EffectType> vulnerable) {
            
            // Created in memory at runtime, not saved as an asset.
            SO_Enemy e = ScriptableObject.CreateInstance<SO_Enemy>();
            e.enemeyMaxHealth = health;
            e.enemeyDmgValue = dmgValue;
            e.enemeyScoreValue = scoreValue;
            e.speed = speed;
            e.minionToSpawn = minionObj;
            e.numSpawnedMinions = minionCount;
            e.immuneEffects = immune; 
            e.vulnerableEffects = vulnerable;
            
            return e;
    }
}
