using ActionLib.Engine.Resources;

namespace ActionLib.Display
{
    /// <summary>
    /// A font resource drawn at a scale of its base size (FontResource.BASE_SIZE).
    /// </summary>
    public class DisplayFont
    {
        public FontResource resource;
        public float scale = 1;
    }
}
