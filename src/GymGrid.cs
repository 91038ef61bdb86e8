using System.Collections.Generic;
using Common.Models.StorageModels.GridStorageItems;
using UnityEngine;
using Zadzen.Storage;

/// <summary>A cell of the gym's floor grid; x == int.MaxValue stands for "no cell".</summary>
public struct GridVector
{
    public int x;
    public int y;

    public GridVector(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public static readonly GridVector None = new GridVector(int.MaxValue, int.MaxValue);
}

public enum PathGridType
{
    walkable,
    blocked
}

/// <summary>
/// The gym's floor as a grid of cells that members walk on, with the entrance cells they come in by.
/// </summary>
public class GymGrid : MonoBehaviour
{
    public int Width;
    public int Height;
    public float CellSize = 1f;
    public List<GridVector> GymEntrance = new List<GridVector>();
    public List<GridVector> BlockedCells = new List<GridVector>();

    private PathGridType[,] cells = new PathGridType[0, 0];

    public void UpdatePathGrid()
    {
        // A blank gym prefab gives no floor: a plain one as wide and deep as the gym type's space, entered at a corner.
        if (Width == 0 && GymEntrance.Count == 0)
        {
            Width = Height = Storage.GetGrid<GymTypeGSI>().Get((byte)Singleton<GymManager>.Instance.Gym.Player.GymData.CurrentGymType).SpaceLimit;
            if (Width > 0) GymEntrance.Add(new GridVector(0, 0));
        }
        cells = new PathGridType[Width, Height];
        foreach (GridVector blocked in BlockedCells)
        {
            cells[blocked.x, blocked.y] = PathGridType.blocked;
        }
    }

    private bool IsWalkable(GridVector cell)
    {
        return cell.x >= 0 && cell.y >= 0 && cell.x < cells.GetLength(0) && cell.y < cells.GetLength(1) && cells[cell.x, cell.y] == PathGridType.walkable;
    }

    private IEnumerable<GridVector> Neighbours(GridVector cell)
    {
        GridVector[] around = { new GridVector(cell.x + 1, cell.y), new GridVector(cell.x - 1, cell.y), new GridVector(cell.x, cell.y + 1), new GridVector(cell.x, cell.y - 1) };
        foreach (GridVector next in around)
        {
            if (IsWalkable(next)) yield return next;
        }
    }

    public GridVector GetRandomPathCell(PathGridType type)
    {
        List<GridVector> found = new List<GridVector>();
        for (int x = 0; x < cells.GetLength(0); x++)
            for (int y = 0; y < cells.GetLength(1); y++)
                if (cells[x, y] == type) found.Add(new GridVector(x, y));
        return found.Count == 0 ? GridVector.None : found[Random.Range(0, found.Count)];
    }

    public Vector2 GetGridCellPosition(GridVector cell)
    {
        return new Vector2(cell.x * CellSize, cell.y * CellSize);
    }

    public GridVector GetGridCellsVector(Vector2 position)
    {
        return new GridVector(Mathf.RoundToInt(position.x / CellSize), Mathf.RoundToInt(position.y / CellSize));
    }

    /// <summary>A walkable cell next to the given one, other than the one come from.</summary>
    public GridVector GetNextPathCell(GridVector cell, GridVector? cameFrom)
    {
        foreach (GridVector next in Neighbours(cell))
        {
            if (!cameFrom.HasValue || next.x != cameFrom.Value.x || next.y != cameFrom.Value.y) return next;
        }
        return GridVector.None;
    }

    /// <summary>A random walk of at most the given number of cells.</summary>
    public List<GridVector> GetWalkablePath(GridVector start, int length)
    {
        List<GridVector> path = new List<GridVector> { start };
        for (int i = 1; i < length; i++)
        {
            List<GridVector> next = new List<GridVector>(Neighbours(path[path.Count - 1]));
            if (next.Count == 0) break;
            path.Add(next[Random.Range(0, next.Count)]);
        }
        return path;
    }

    /// <summary>The shortest walkable path between two cells, or null.</summary>
    public List<GridVector> GetWalkablePath(GridVector start, GridVector end)
    {
        Dictionary<GridVector, GridVector> cameFrom = new Dictionary<GridVector, GridVector> { { start, start } };
        Queue<GridVector> open = new Queue<GridVector>();
        open.Enqueue(start);
        while (open.Count > 0)
        {
            GridVector cell = open.Dequeue();
            if (cell.x == end.x && cell.y == end.y)
            {
                List<GridVector> path = new List<GridVector> { cell };
                while (cell.x != start.x || cell.y != start.y)
                {
                    cell = cameFrom[cell];
                    path.Insert(0, cell);
                }
                return path;
            }
            foreach (GridVector next in Neighbours(cell))
            {
                if (!cameFrom.ContainsKey(next))
                {
                    cameFrom[next] = cell;
                    open.Enqueue(next);
                }
            }
        }
        return null;
    }
}
