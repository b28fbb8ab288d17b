/*
 * Ordered enemy path points; Bake copies the given transforms' world positions in order.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "Waypoints", menuName = "ScriptableObjects/Waypoints")]
public class SO_Waypoints : ScriptableObject {
    public Vector3[] Points;

    public void Bake(Transform[] points) {
        Points = points.Select(p => p.position).ToArray();
    }
}
