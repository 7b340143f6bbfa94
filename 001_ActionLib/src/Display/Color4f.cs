using Microsoft.Xna.Framework;

namespace ActionLib.Display
{
    /// <summary>
    /// A colour with float channels from 0 to 1, for stepping colours by small amounts.
    /// </summary>
    public struct Color4f
    {
        public float R;
        public float G;
        public float B;
        public float A;

        public Color4f(float r, float g, float b, float a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public static Color4f fromColor(Color color)
        {
            return new Color4f(color.R / 255f, color.G / 255f, color.B / 255f, color.A / 255f);
        }

        /// <summary>
        /// Channels outside 0..1 are clamped.
        /// </summary>
        public Color toColor()
        {
            return new Color(R, G, B, A);
        }
    }
}
