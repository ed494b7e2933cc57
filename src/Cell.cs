/*
 * Holds one cell's tile type; for positive total, SetRandomTile picks a type from 1 to total.
 */
using UnityEngine;

public class Cell {
    public Data.TileTypes cellType;

    public bool IsEmpty {
        get {
            return cellType == Data.TileTypes.Empty;
        }
    }

    public void SetRandomTile(int total) {
        cellType = (Data.TileTypes)(Random.Range(0, total)+1);
    }
}
