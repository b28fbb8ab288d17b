/*
 * Tests the node-editor scene and GridManager's grid arithmetic, driving scenes through the
 * GameTest helpers and reading results from quad colours, Scenes.levelNodes and Scenes.editorPath.
 * Quads are looked up by name on every read, so after a reset they show the rebuilt set.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class EditorTests : GameTest
{
    static Color Red => new Color(1f, 0f, 0f, 0.5f);

    static Renderer[] Quads => Engine.objects.Where(o => o.name == "Quad").Select(o => o.GetComponent<Renderer>()).ToArray();
    /// <summary>
    /// Single throws unless exactly one quad sits at that x and z, matched by exact float equality.
    /// </summary>
    static Color QuadAt(float x, float z) => Quads.Single(q => q.transform.position.x == x && q.transform.position.z == z).material.color;

    [Fact]
    public void TheNodeEditorPaintsCellsResetsThemAndBakesWaypoints()
    {
        Load("NodeEditor");
        Assert.Equal(20, Quads.Length);
        Assert.All(Quads, q => Assert.Equal(Red, q.material.color));

        Run("key p", "click 40 20");
        Assert.Equal("p", Text("Selection"));
        // Quad (4, 2) pairs with node (2, 1), so quads sit at twice the node index here.
        Assert.Equal(new Color(0f, 0f, 0f, 0.5f), QuadAt(4f, 2f));
        Assert.Equal(SimpleNode.NodeType.PATH, Scenes.levelNodes.GetNode(new Vector2Int(2, 1)).type);

        // Just past the last column: the last column is painted.
        Run("key o", "click 95 20");
        Assert.Equal(new Color(0f, 0f, 1f, 0.5f), QuadAt(8f, 2f));
        Assert.DoesNotContain("Error", Log);

        Run("key r");
        Assert.Equal(20, Quads.Length);
        Assert.All(Quads, q => Assert.Equal(Red, q.material.color));
        Assert.All(Scenes.levelNodes.nodes, n => Assert.Equal(SimpleNode.NodeType.LOCKED, n.type));

        Run("key s");
        Assert.Equal(new[] { new Vector3(0, 0, 0), new Vector3(4, 0, 0), new Vector3(4, 0, 6), new Vector3(8, 0, 6) }, Scenes.editorPath.Points);
    }

    [Fact]
    public void GridManagerSnapsBoundsAndIndexesCellsAndRefusesCellsOfOneOrLess()
    {
        SO_LevelNodes nodes = ScriptableObject.CreateInstance<SO_LevelNodes>();
        nodes.cellSize = 2f;
        nodes.gridSize = new Vector2Int(5, 4);
        Vector3 origin = new Vector3(1f, 0f, 1f);

        // Relative to the origin the point is 1.55 and 0.95 cells, which round to 2 and 1, giving
        // 1 + 2·2 = 5 and 1 + 1·2 = 3.
        Assert.Equal(new Vector3(5f, 0f, 3f), GridManager.PointToGrid(new Vector3(4.1f, 0f, 2.9f), 2f, origin));
        // Far points clamp to the last index (4, 3), which maps to (9, 7).
        Assert.Equal(new Vector3(9f, 0f, 7f), GridManager.PointToGridInBounds(new Vector3(50f, 0f, 50f), nodes, origin));
        Assert.Equal(origin, GridManager.PointToGridInBounds(new Vector3(-50f, 0f, -50f), nodes, origin));
        Assert.Equal(new Vector2Int(4, 3), GridManager.IndexOf(new Vector3(9.9f, 0f, 7.5f), nodes, origin));
        Assert.Equal(new Vector3(9f, 0f, 7f), GridManager.IndexToPoint(new Vector2Int(4, 3), nodes, origin));
        // The grid ends at 1 + 5·2 = 11 in x, inclusive, so 11.5 is out unless the margin of 1 is
        // added.
        Assert.True(GridManager.IsPointInGrid(new Vector3(11f, 0f, 9f), nodes, origin));
        Assert.False(GridManager.IsPointInGrid(new Vector3(11.5f, 0f, 9f), nodes, origin));
        Assert.True(GridManager.IsPointInOrNearGrid(new Vector3(11.5f, 0f, 9f), nodes, origin, 1f));
        Assert.True(GridManager.IsPointInCell(new Vector3(3f, 0f, 2f), nodes, new Vector2Int(0, 0), origin));
        Assert.False(GridManager.IsPointInCell(new Vector3(3.5f, 0f, 2f), nodes, new Vector2Int(0, 0), origin));

        nodes.cellSize = 1f;
        // Direct calls throw for a cell size of 1, while the scene only logs it and builds no
        // quads.
        Assert.Throws<ArgumentException>(() => GridManager.PointToGridInBounds(origin, nodes, origin));
        Scenes.levelNodes.cellSize = 1f;
        Load("NodeEditor");
        Assert.Contains("cellSize must be greater than 1.0", Log);
        Assert.Empty(Quads);
    }
}
