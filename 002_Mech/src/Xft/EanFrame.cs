/*
 * Four ushort fields, X, Y, Width and Height, each holding a value from 0 to 65535.
 */
using UnityEngine;

namespace Xft
{
    public struct EanFrame
    {
        public ushort X;
        public ushort Y;
        public ushort Width;
        public ushort Height;
    }
}
