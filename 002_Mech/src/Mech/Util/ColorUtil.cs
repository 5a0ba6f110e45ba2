/*
 * Converts between Color32 and a packed 0xRRGGBB int, with -1 standing for DEFAULT_COLOR both
 * ways; alpha is 255 going in and ignored going out.
 */
using UnityEngine;

namespace Mech.Util
{
    public static class ColorUtil
    {
        public static Color32 DEFAULT_COLOR = new Color32(127, 127, 127, 255);
        
        public static Color32 ToColor32(this int color)
        {
            if (color == -1) return DEFAULT_COLOR;
            
            // Peels bytes from low to high: 0x336699 gives b=0x99, then g=0x66, then r=0x33.
            byte b = (byte)(color % 256);
            color /= 256;

            byte g = (byte)(color % 256);
            color /= 256;

            byte r = (byte)(color % 256);

            return new Color32(r, g, b, 255);
        }
        
        public static int ToInt(this Color32 color)
        {
            // A colour equal to DEFAULT_COLOR returns -1, not its packed value.
            if (color.Equals(DEFAULT_COLOR)) return -1;
            
            byte r = color.r;
            byte g = color.g;
            byte b = color.b;

            return (((r * 256) + g) * 256) + b;
        }
    }
}
