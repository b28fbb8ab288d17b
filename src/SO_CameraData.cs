/*
 * Camera pan speed, edge thickness, scroll speed and X, Y, Z movement bounds.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CameraData", menuName = "ScriptableObjects/CameraData")]
public class SO_CameraData : ScriptableObject
{
    public float panSpeed = 30f;
    public float panBoarderThickness = 10f;
    public float scrollSpeed = 5f;
    public float minX, maxX;
    public float minY = 10f, maxY = 80f;
    public float minZ, maxZ;
}
