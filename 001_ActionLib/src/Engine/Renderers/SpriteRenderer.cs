/*
 * Gives a renderer whose display object is a Sprite made in the constructor, with an optional
 * layer; sprite casts displayObject back, so it fails if another kind of object is set later.
 */
using ActionLib.Display;
using ActionLib.Engine.Resources;

namespace ActionLib.Engine.Renderers
{
    /// <summary>
    /// Renderer of a sprite made at construction.
    /// </summary>
    public class SpriteRenderer : DisplayObjectRenderer
    {
        public SpriteRenderer()
            : this(null)
        {
        }

        public SpriteRenderer(SpriteResource resource)
            : this(resource, null)
        {
        }

        public SpriteRenderer(SpriteResource resource, DisplayContainer layer)
        {
            displayObject = new Sprite(resource);
            // Set after the object so that the layer setter parents the sprite; a null layer
            // leaves it out.
            this.layer = layer;
        }

        public Sprite sprite
        {
            get { return (Sprite)displayObject; }
        }

        public SpriteResource resource
        {
            get { return sprite.resource; }
            set { sprite.resource = value; }
        }
    }
}
