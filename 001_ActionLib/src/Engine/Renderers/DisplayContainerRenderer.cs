using ActionLib.Display;

namespace ActionLib.Engine.Renderers
{
    /// <summary>
    /// Renderer of a container, its own one unless given.
    /// </summary>
    public class DisplayContainerRenderer : DisplayObjectRenderer
    {
        public DisplayContainerRenderer()
            : this(new DisplayContainer())
        {
        }

        public DisplayContainerRenderer(DisplayContainer container)
        {
            displayObject = container;
        }

        public DisplayContainer container
        {
            get { return (DisplayContainer)displayObject; }
        }
    }
}
