/*
 * Gives a renderer whose display object is a MovieClip made in the constructor; clip casts
 * displayObject back, so it throws InvalidCastException if a non-clip object is set later.
 */
using ActionLib.Display;
using ActionLib.Engine.Resources;

namespace ActionLib.Engine.Renderers
{
    /// <summary>
    /// Renderer of a movie clip made at construction.
    /// </summary>
    public class MovieClipRenderer : DisplayObjectRenderer
    {
        public MovieClipRenderer()
            : this(null)
        {
        }

        public MovieClipRenderer(MovieClipResource resource)
        {
            displayObject = new MovieClip(resource);
        }

        public MovieClip clip
        {
            get { return (MovieClip)displayObject; }
        }

        public MovieClipResource resource
        {
            get { return clip.resource; }
            set { clip.resource = value; }
        }
    }
}
