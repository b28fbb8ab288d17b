using UnityEngine;

/// <summary>
/// Serializable so it can be edited as a nested field in the inspector.
/// </summary>
[System.Serializable]
public class TurretBlueprint
{
    //all the buildable turret attributes
    public GameObject preFab;
    public int cost;
}
