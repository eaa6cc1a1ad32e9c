/*
 * Holds fixed integer lookup tables. Four are keyed by robot ID (0, red 1 to 8 and blue 101 to
 * 108), and videoFreq is keyed by 1 to 29.
 */
using System.Collections.Generic;

public class VideoRobotIDChannel
{
    /// <summary>
    /// Keys not listed, such as 9 or 109, are absent, so the indexer throws KeyNotFoundException
    /// for them. Keys 7, 8, 107 and 108 are present but map to 0.
    /// </summary>
    public static Dictionary<int, int> ChinaOffical = new Dictionary<int, int>()
    {
        {0,19},
        {1,7},
        {2,8},
        {3,9},
        {4,10},
        {5,11},
        {6,17},
        {7,0},
        {8,0},

        {101,12},
        {102,13},
        {103,14},
        {104,15},
        {105,16},
        {106,18},
        {107,0},
        {108,0},
    };

    /// <summary>
    /// Blue values mirror red in reverse: blue ID 100 + n maps to 7 - n for n from 1 to 6, so 101
    /// gives 6 and 106 gives 1.
    /// </summary>
    public static Dictionary<int, int> ChinaInoffical = new Dictionary<int, int>()
    {
        {0,19},
        {1,1},
        {2,2},
        {3,3},
        {4,4},
        {5,5},
        {6,6},
        {7,0},
        {8,0},

        {101,6},
        {102,5},
        {103,4},
        {104,3},
        {105,2},
        {106,1},
        {107,0},
        {108,0},
    };

    /// <summary>
    /// Only keys 1, 3, 4, 101, 103 and 104 map to nonzero values, apart from 0; every other key
    /// maps to 0.
    /// </summary>
    public static Dictionary<int, int> JapanOffical = new Dictionary<int, int>()
    {
        {0,19},
        {1,23},
        {2,0},
        {3,24},
        {4,25},
        {5,0},
        {6,0},
        {7,0},
        {8,0},

        {101,26},
        {102,0},
        {103,27},
        {104,28},
        {105,0},
        {106,0},
        {107,0},
        {108,0},
    };

    /// <summary>
    /// Every red key from 1 to 8 maps to 21, and every blue key from 101 to 108 maps to 22.
    /// </summary>
    public static Dictionary<int, int> JapanInoffical = new Dictionary<int, int>()
    {
        {0,19},
        {1,21},
        {2,21},
        {3,21},
        {4,21},
        {5,21},
        {6,21},
        {7,21},
        {8,21},

        {101,22},
        {102,22},
        {103,22},
        {104,22},
        {105,22},
        {106,22},
        {107,22},
        {108,22},
    };

    /// <summary>
    /// Keys run from 1 to 29 with no gaps, but the values do not rise in key order.
    /// </summary>
    public static Dictionary<int, int> videoFreq = new Dictionary<int, int>
    {
        {1,2546},
        {2,2568},
        {3,2590},
        {4,2612},
        {5,2634},
        {6,2656},
        {7,2096},
        {8,2206},
        {9,2236},
        {10,2273},
        {11,2300},
        {12,2337},
        {13,2374},
        {14,2411},
        {15,2448},
        {16,2485},
        {17,2522},
        {18,2683},
        {19,2144},
        {20,2114},
        {21,2134},
        {22,2154},
        {23,2174},
        {24,2469},
        {25,2489},
        {26,2509},
        {27,2529},
        {28,2554},
        {29,2720},
    };
}
