using UnityEngine;

public struct TilePoint {
    public int x;
    public int y;

    public TilePoint(int px, int py) {
        x = px;
        y = py;
    }

    public override string ToString() {
        return "(" + x + ", " + y + ")";
    }
}


public class Data {
    // constants
    public const int tileWidth = 7;
    /// <summary>
    /// The board is 7 by 7 tiles.
    /// </summary>
    public const int tileHeight = 7;

    // enums
    // This should be the only place that exposes all possible tile types
    public enum TileTypes {
        /// <summary>
        /// Empty is 0 and Length is a count marker, not a tile. Random tile code relies on both
        /// ends.
        /// </summary>
        Empty, Red, Violet, Green, Blue, Purple, Gold, Length
    };
}
