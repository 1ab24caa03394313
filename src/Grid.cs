using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A width by height grid of square cells starting at origin; a cell is named by its x and y.
/// </summary>
public class Grid<T>
{
    float cellSize;
    Vector3 origin;

    /// <summary>
    /// The world position of every cell's corner, column by column.
    /// </summary>
    public List<Vector3> allPositions = new List<Vector3>();

    public Grid(int width, int height, float cellSize, Vector3 origin)
    {
        this.cellSize = cellSize;
        this.origin = origin;

        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                allPositions.Add(GetWorldPosition(x, y));
            }
        }
    }

    /// <summary>
    /// The corner of the cell, e.g. cell (2, 1) of 1-unit cells lies at origin + (2, 1).
    /// </summary>
    public Vector3 GetWorldPosition(int x, int y)
    {
        return origin + new Vector3(x, y) * cellSize;
    }

    /// <summary>
    /// The cell that holds the world position, counting whole cells from the origin.
    /// </summary>
    public void GetXY(Vector3 worldPosition, out int x, out int y)
    {
        x = Mathf.FloorToInt((worldPosition - origin).x / cellSize);
        y = Mathf.FloorToInt((worldPosition - origin).y / cellSize);
    }
}
