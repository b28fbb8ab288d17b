/*
 * Converts between world positions and cells of a flat grid on the x-z plane, spaced cellSize
 * apart from an origin. Grid points sit at the origin plus whole multiples of cellSize.
 * PointToGrid snaps to the nearest one, PointToGridInBounds clamps into the grid first, and the
 * bounds checks test a point against the whole grid or one cell. Every method except IndexOf and
 * IndexToPoint throws ArgumentException unless cellSize is above 1.
 */
using System;
using UnityEngine;

public static class GridManager
{
    public static Vector3 PointToGrid(Vector3 point, float cellSize, Vector3 origin)
    {
        Vector3 ret = point;

        if (cellSize > 1.0f)
        {
            // Rounds to the nearest grid point relative to the origin. For example, x 5.4 with
            // origin 0 and cellSize 2 gives 2.7, which rounds to 3, so 6. Height is kept as given.
            float x = Mathf.Round((point.x - origin.x) / cellSize) * cellSize;
            float z = Mathf.Round((point.z - origin.z) / cellSize) * cellSize;
            float y = point.y;

            ret = new Vector3(x + origin.x, y, z + origin.z);
        }
        else
        {
            throw new ArgumentException("GridManager: cellSize must be greater than 1.0");
        }

        return ret;
    }

    public static Vector3 PointToGridInBounds(Vector3 point, SO_LevelNodes nodes, Vector3 origin)
    {
        if (nodes.cellSize > 1.0f)
        {
            float x = point.x;
            float y = point.y;
            float z = point.z;

            // Clamps to the last grid point, not the far edge. With gridSize.x 10 and cellSize 2,
            // x stays between origin.x and origin.x + 18.
            x = Mathf.Clamp(x, origin.x, origin.x + (nodes.gridSize.x - 1) * nodes.cellSize);
            z = Mathf.Clamp(z, origin.z, origin.z + (nodes.gridSize.y - 1) * nodes.cellSize);

            return PointToGrid(new Vector3(x, y, z), nodes.cellSize, origin);
        }

        else
        {
            throw new ArgumentException("GridManager: cellSize must be greater than 1.0");
        }
    }

    public static Vector2Int IndexOf(Vector3 point, SO_LevelNodes nodes, Vector3 origin)
    {
        // The returned x comes from world x and the returned y from world z, matching
        // IndexToPoint; e.g. x 5, cellSize 2 gives 2.
        int index_x = Mathf.FloorToInt((point.x - origin.x) / nodes.cellSize);
        int index_y = Mathf.FloorToInt((point.z - origin.z) / nodes.cellSize);

        return new Vector2Int(index_x, index_y);
    }

    public static Vector3 IndexToPoint(Vector2Int index, SO_LevelNodes nodes, Vector3 origin)
    {
        float x = origin.x + index.x * nodes.cellSize;
        // The y always comes from the origin, so callers needing a surface height must find it
        // themselves.
        float y = origin.y;
        float z = origin.z + index.y * nodes.cellSize;

        return new Vector3(x, y, z);
    }

    public static bool IsPointInGrid(Vector3 point, SO_LevelNodes nodes, Vector3 origin)
    {
        return IsPointInOrNearGrid(point, nodes, origin, 0);
    }

    public static bool IsPointInOrNearGrid(Vector3 point, SO_LevelNodes nodes, Vector3 origin, float maxDistance)
    {
        if (nodes.cellSize > 1.0f)
        {
            float minX = origin.x - maxDistance;
            // The upper edge is the full gridSize times cellSize, one cell beyond the last grid
            // point, and every edge counts as inside.
            float maxX = origin.x + nodes.gridSize.x * nodes.cellSize + maxDistance;

            float minZ = origin.z - maxDistance;
            float maxZ = origin.z + nodes.gridSize.y * nodes.cellSize + maxDistance;

            return (point.x >= minX && point.x <= maxX && point.z >= minZ && point.z <= maxZ);
        }
        else
        {
            throw new ArgumentException("GridManager: cellSize must be greater than 1.0");
        }
    }

    public static bool IsPointInCell(Vector3 point, SO_LevelNodes nodes, Vector2Int cell, Vector3 origin)
    {
        if (nodes.cellSize > 1.0f)
        {
            float minX = origin.x + cell.x * nodes.cellSize;
            float maxX = origin.x + (cell.x + 1) * nodes.cellSize;

            float minZ = origin.z + cell.y * nodes.cellSize;
            float maxZ = origin.z + (cell.y + 1) * nodes.cellSize;

            // Edges are inclusive, so a point on a shared edge lies in both neighbouring cells.
            return (point.x >= minX && point.x <= maxX && point.z >= minZ && point.z <= maxZ);
        }
        else
        {
            throw new ArgumentException("GridManager: cellSize must be greater than 1.0");
        }
    }
}
