/*
 * An in-game editor for painting each grid cell of an SO_LevelNodes asset as LOCKED, PATH, GROUND
 * or WATER, and for saving waypoint paths. Awake sizes the arrays from gridSize, and Start builds
 * one colored quad per cell through ResetQuads. Update picks a mode from a key, then paints the
 * cell under the mouse while the left button is held. Painting writes the node type into the asset
 * and recolors that cell's quad, keeping both in step. R resets both, and S bakes the waypoint
 * paths.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NodeEditor : MonoBehaviour
{
    public SO_LevelNodes nodes;
    public Material nodeMaterial;
    public SO_Waypoints[] so_waypoints;
    public GameObject[] waypoints;
    public MeshCollider meshCollider;

    private GameObject[,] nodeObjects;
    private Renderer[,] nodeRenderers;
    public Canvas controlsCanvas;
    public Text currentSelection;

    public float alpha; // Must be between 0 and 1.0

    /// <summary>
    /// Holds the last mode key: '_' before any key; 'x', 'p', 'g' or 'o' for the node type to
    /// paint; or 'r' and 's' after a reset or save, which paint nothing.
    /// </summary>
    char mode;
    private LineRenderer debugLineRenderer;

    /// <summary>
    /// Filled with the current alpha in OnValidate and read by CalculateColor.
    /// </summary>
    private Color green;
    private Color blue;
    private Color black;
    private Color red;

    void Awake() {
        nodes.CheckNodes();

        mode = '_';
        nodeObjects = new GameObject[nodes.gridSize.x, nodes.gridSize.y];
        nodeRenderers = new Renderer[nodes.gridSize.x, nodes.gridSize.y];
        debugLineRenderer = GetComponent<LineRenderer>();
        // Local space makes the bounding box drawn in OnValidate follow this object, whose
        // position is also the grid origin.
        debugLineRenderer.useWorldSpace = false;
        debugLineRenderer.startWidth = 1.0f;
        debugLineRenderer.endWidth = 1.0f;
        debugLineRenderer.loop = true;
    }

    private void Start() {
        if (nodes.cellSize <= 1.0f) {
            throw new ArgumentException("NodeManager: cellSize must be greater than 1.0");
        }

        controlsCanvas.enabled = true;

        ResetQuads();
    }

    void Update(){
        // Only one key is read per frame, in this order. R and S also act at once instead of only
        // setting the mode.
        if(Input.GetKeyUp(KeyCode.X)) {
            mode = 'x';
        }
        else if (Input.GetKeyUp(KeyCode.P)) {
            mode = 'p';
        }
        else if (Input.GetKeyUp(KeyCode.G)) {
            mode = 'g';
        }
        else if (Input.GetKeyUp(KeyCode.O)) {
            mode = 'o';
        }
        else if(Input.GetKeyUp(KeyCode.R)) {
            mode = 'r';
            nodes.ResetNodes();
            ResetQuads();
        }
        else if(Input.GetKeyUp(KeyCode.S)) {
            mode = 's';
            SaveWaypoints();
        }


        currentSelection.text = mode.ToString();

        // Runs on every frame the button is held, so dragging paints each cell passed over.
        if(Input.GetMouseButton(0)){
            OnMouseDown();
        }
    }

    private void OnValidate() {
        if (this.debugLineRenderer == null) {
            this.debugLineRenderer = GetComponent<LineRenderer>();
        }

        if (this.debugLineRenderer != null) {
            List<Vector3> positions = new List<Vector3>();

            // Create a bounding box
            float halfTile = nodes.cellSize / 2.0f;
            positions.Add(new Vector3(-halfTile, 0.01f, -halfTile));
            positions.Add(new Vector3(nodes.gridSize.x * nodes.cellSize - halfTile, 0.01f, -halfTile));
            positions.Add(new Vector3(nodes.gridSize.x * nodes.cellSize - halfTile, 0.01f, nodes.gridSize.y * nodes.cellSize - halfTile));
            positions.Add(new Vector3(-halfTile, 0.01f, nodes.gridSize.y * nodes.cellSize - halfTile));

            debugLineRenderer.positionCount = positions.Count;

            debugLineRenderer.SetPositions(positions.ToArray());
            debugLineRenderer.loop = true;
        }

        alpha = Mathf.Clamp(alpha, 0.0f, 1.0f);

        green = new Color(0.0f, 1.0f, 0.0f, alpha);
        blue = new Color(0.0f, 0.0f, 1.0f, alpha);
        black = new Color(0.0f, 0.0f, 0.0f, alpha);
        red = new Color(1.0f, 0.0f, 0.0f, alpha);

        // Update all tiles with new alpha value
        if (nodeRenderers != null) {
            foreach (Renderer renderer in nodeRenderers) {
                renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, alpha);
            }
        }
    }

    void SaveWaypoints(){
        for(int i = 0, length = waypoints.Length; i < length; ++i)
        {
            // The result includes the object's own Transform first. The children that remain are
            // baked as the path in hierarchy order.
            List<Transform> path = new List<Transform>(waypoints[i].GetComponentsInChildren<Transform>());
            path.RemoveAt(0); // Remove the parent 
            // waypoints and so_waypoints are paired by index, so each waypoints entry needs an
            // SO_Waypoints at the same position.
            so_waypoints[i].Bake(path.ToArray());
        }

        Debug.Log("Waypoints saved");
    }

    // Paint the quad that was clicked on
    void OnMouseDown() {

        // Tolerance 0 accepts only hits inside the grid. The hit is then clamped and snapped to a
        // grid point before IndexOf turns it into a cell index.
        Vector3? gridPosition = GetGridPosition(Input.mousePosition, 0);

        if (gridPosition != null) {
            Vector2Int index = GridManager.IndexOf((Vector3)gridPosition, nodes, transform.position);
            
            // Any other mode leaves the node unchanged and only recolors its quad.
            switch (mode) {

                case 'x':
                    nodes.SetNodeType(index, SimpleNode.NodeType.LOCKED);
                    break;
                case 'p':
                    nodes.SetNodeType(index, SimpleNode.NodeType.PATH);
                    break;
                case 'g':
                    nodes.SetNodeType(index, SimpleNode.NodeType.GROUND);
                    break;
                case 'o':
                    nodes.SetNodeType(index, SimpleNode.NodeType.WATER);
                    break;
            }

            SimpleNode node = nodes.GetNode(index);
            nodeRenderers[index.x, index.y].material.color = CalculateColor(node);
        }
    }

    void ResetQuads() {
        if (nodeObjects != null) {
            foreach (GameObject quad in nodeObjects) {
                // The quad's own material copy is not destroyed with it.
                if (quad != null) {
                    Destroy(quad.GetComponent<Renderer>().material);
                }
                Destroy(quad);
            }
        }

        // Both arrays are rebuilt from the current gridSize on every reset.
        nodeObjects = new GameObject[nodes.gridSize.x, nodes.gridSize.y];
        nodeRenderers = new Renderer[nodes.gridSize.x, nodes.gridSize.y];

        Vector3[] areaIndicationLinePositions = new Vector3[] {
            new Vector3(-0.5f,-0.5f),
            new Vector3(0.5f, -0.5f), 
            new Vector3(0.5f,0.5f),
            new Vector3(-0.5f, 0.5f) };

        for (int x = 0; x < nodes.gridSize.x; x++) {
            for (int y = 0; y < nodes.gridSize.y; y++) {
                // Create a quad
                Vector2Int index = new Vector2Int(x, y);
                SimpleNode node = nodes.GetNode(index);
                GameObject quad = GameObject.CreatePrimitive(PrimitiveType.Quad);
                quad.transform.position = GridManager.IndexToPoint(index, nodes, transform.position);
                
                // The ray starts 50 units above the grid's y, so terrain up to that high is found.
                Ray r = new Ray(quad.transform.position + Vector3.up * 50, Vector3.down);
                RaycastHit hit;

                // get y level by ray cast to the floor
                if (meshCollider.Raycast(r, out hit, 100)) {
                    quad.transform.position = hit.point + new Vector3(0.0f, 0.2f);
                }
                // Lays the quad flat on the x-z plane, and the scale below makes it one cell wide.
                quad.transform.rotation = Quaternion.Euler(90.0f, 0, 0);
                quad.transform.localScale = new Vector3(nodes.cellSize, nodes.cellSize, 1);
                nodeObjects[x, y] = quad;
                nodeRenderers[x, y] = quad.GetComponent<Renderer>();
                nodeRenderers[x, y].material = nodeMaterial;
                nodeRenderers[x, y].material.color = CalculateColor(node);

                LineRenderer areaIndicationLine = quad.AddComponent<LineRenderer>();
                areaIndicationLine.positionCount = areaIndicationLinePositions.Length;
                // The corners are in local units, so with the quad's scale they outline the whole
                // cell.
                areaIndicationLine.SetPositions(areaIndicationLinePositions);
                areaIndicationLine.useWorldSpace = false;
                areaIndicationLine.loop = true;
                areaIndicationLine.startWidth = 0.2f;
                areaIndicationLine.startColor = Color.black;
            }
        }
    }

    Color CalculateColor(SimpleNode node) {
        switch(node.type) {
            case SimpleNode.NodeType.LOCKED: return red;
            case SimpleNode.NodeType.GROUND: return green;
            case SimpleNode.NodeType.PATH: return black;
            case SimpleNode.NodeType.WATER: return blue;
            // Any type not listed here shows grey.
            default: return Color.grey;
        }
    }

    public Vector3? GetGridPosition(Vector3 mousePosition, float tolerance){
        Vector3? gridPos = null;

        Ray ray = Camera.main.ScreenPointToRay(mousePosition);
        RaycastHit hit;

        // Only this mesh collider is tested, up to 500 units from the camera. A miss, or a hit too
        // far outside the grid, returns null.
        if (meshCollider.Raycast(ray, out hit, 500)) {
            gridPos = hit.point;

            if (GridManager.IsPointInOrNearGrid((Vector3)gridPos, nodes, transform.position, tolerance)) {
                return GridManager.PointToGridInBounds((Vector3)gridPos, nodes, transform.position);
            }
        }

        return null;
    }
}
