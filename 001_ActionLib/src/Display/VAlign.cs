/*
 * Vertical alignment values; CENTER and MID are aliases that equal MIDDLE.
 */
namespace ActionLib.Display
{
    public enum VAlign
    {
        TOP,
        MIDDLE,
        BOTTOM,
        CENTER = MIDDLE,
        MID = MIDDLE
    }
}
