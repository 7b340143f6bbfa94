/*
 * Horizontal alignment values; lowercase center is an alias equal to CENTER.
 */
namespace ActionLib.Display
{
    public enum HAlign
    {
        LEFT,
        CENTER,
        RIGHT,
        center = CENTER
    }
}
