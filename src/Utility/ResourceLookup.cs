using System.Collections.Generic;

namespace Utility
{
    /// <summary>
    /// The integer constants of the Gens and GenX AmpDim scripts.
    /// </summary>
    public static class ResourceLookup
    {
        private static readonly Dictionary<int, int> Ints = new Dictionary<int, int>
        {
            { 0, 1 }, { 1, 0 }, { 2, 4 }, { 3, 2 }, { 4, 3 }, { 6, 10 },
            { 11, 500 }, { 12, 6 }, { 13, 5 }, { 14, 8 },
            { 15, 52083 }, // the AmpDim memory bank
            { 16, 50 }, { 17, 500 }, { 18, 50 },
            { 19, 52084 }, // the Gens enabled-state bank
            { 20, 7 }, { 21, 255 },
            { 22, 52085 }, // the command bank
            { 23, 33 }, // the values command
            { 24, 1 }, // the enabled bit
            { 25, 10 },
            { 26, 3 }, // the GenX enabled byte in the AmpDim memory bank
        };

        public static int GetInt(int index)
        {
            return Ints[index];
        }
    }
}
