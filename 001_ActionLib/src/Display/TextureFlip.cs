/*
 * Bit flags for texture flipping; HORIZONTAL and VERTICAL combine, None equals NONE.
 */
using System;

namespace ActionLib.Display
{
    [System.FlagsAttribute]
    public enum TextureFlip
    {
        NONE = 0,
        HORIZONTAL = 1,
        VERTICAL = 2,
        None = NONE,
    }
}
