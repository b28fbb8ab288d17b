using UnityEngine;

/// <summary>
/// One SimpleNode per grid cell, stored row by row; new and reset nodes start LOCKED.
/// </summary>
[CreateAssetMenu(fileName = "LevelNodes", menuName = "ScriptableObjects/LevelNodes")]
public class SO_LevelNodes : ScriptableObject
{
    public float cellSize = 2f;
    public Vector2Int gridSize;
    public SimpleNode[] nodes;

    // Gives every cell of gridSize a node, keeping the ones already there.
    public void CheckNodes()
    {
        System.Array.Resize(ref nodes, gridSize.x * gridSize.y);
        for (int i = 0; i < nodes.Length; i++) {
            if (nodes[i] == null) {
                nodes[i] = new SimpleNode();
            }
        }
    }

    public void ResetNodes()
    {
        nodes = null;
        CheckNodes();
    }

    public void SetNodeType(Vector2Int index, SimpleNode.NodeType type)
    {
        GetNode(index).type = type;
    }

    public SimpleNode GetNode(Vector2Int index)
    {
        return nodes[index.y * gridSize.x + index.x];
    }
}
