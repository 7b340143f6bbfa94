/*
 * Draws one frame of a SpriteResource, or Stage.pixel when there is none, as a single quad handed
 * to Stage.drawBatch. Setting the resource resets the frame to 0 and copies the resource's size
 * and anchor. The quad getter derives a scale from the frame's textureScale and from size against
 * the natural size, crops the source rectangle to scrollRect, and then applies globalMatrix and
 * the flips. A FrameAnimation bound to this sprite moves it through the frames by writing
 * currentFrame. Pooled sprites are reset both when they are taken from the pool and when they are
 * returned.
 */
using ActionLib.Common.Utils;
using ActionLib.Engine.Resources;
using Microsoft.Xna.Framework;

namespace ActionLib.Display
{
    /// <summary>
    /// Draws one frame of a sprite resource stretched to size (the resource's size until set),
    /// with the resource's registration point as anchor. Without a resource it draws
    /// Stage.pixel stretched to size, tinted by color.
    /// </summary>
    public class Sprite : DisplayObject, IFrameAnimable
    {
        /// <summary>
        /// The factory uses the parameterless constructor, so each pooled sprite gets its own
        /// FrameAnimation.
        /// </summary>
        private static readonly ObjectPool<Sprite> _pool = new ObjectPool<Sprite> { objectFactory = () => new Sprite() };

        private readonly FrameAnimation _animation;
        private SpriteResource _resource;
        private int _currentFrame;
        private Rectangle? _scrollRect;

        public Sprite()
        {
            _animation = new FrameAnimation(this);
        }

        public Sprite(SpriteResource resource)
            : this()
        {
            this.resource = resource;
        }

        public static void initPool(int count)
        {
            _pool.precacheObjects(count);
        }

        /// <summary>
        /// A pooled sprite, reset to defaults, showing the resource.
        /// </summary>
        public static Sprite getFromPool(SpriteResource resource)
        {
            Sprite sprite = _pool.getObject();
            // Reset must come first: it clears the resource and zeroes the size, so resetting
            // after the assignment would wipe out the resource just set.
            sprite.reset();
            sprite.resource = resource;
            return sprite;
        }

        internal static void putToPool(Sprite sprite)
        {
            sprite.reset();
            _pool.putObject(sprite);
        }

        /// <summary>
        /// Setting a resource shows its first frame and takes its size and anchor.
        /// </summary>
        public SpriteResource resource
        {
            get { return _resource; }
            set
            {
                _resource = value;
                _currentFrame = 0;
                // A null resource leaves size and anchor as they were. For a non-null resource,
                // any size set earlier is overwritten, so set size after the resource.
                if (value != null)
                {
                    size = new Vector2(value.width, value.height);
                    anchor = value.anchor;
                }
            }
        }

        public int totalFrames
        {
            // With no frame list the count is 1, so currentFrame clamps to 0.
            get { return _resource == null || _resource.frames == null ? 1 : _resource.frames.Length; }
        }

        /// <summary>
        /// Clamped to the frames there are.
        /// </summary>
        public int currentFrame
        {
            get { return _currentFrame; }
            // With 4 frames, setting 7 gives 3 and setting -1 gives 0. This keeps the index used
            // by sheetFrame inside the frames array.
            set { _currentFrame = MathHelper.Clamp(value, 0, totalFrames - 1); }
        }

        public FrameAnimation animation
        {
            get { return _animation; }
        }

        public bool flipHorizontal { get; set; }

        public bool flipVertical { get; set; }

        /// <summary>
        /// The window of the image (in local units) that is shown; setting it sizes the sprite
        /// to the window.
        /// </summary>
        public Rectangle? scrollRect
        {
            get { return _scrollRect; }
            set
            {
                _scrollRect = value;
                if (value != null)
                {
                    // A later change to size then stretches the window's content. Setting null
                    // keeps the current size.
                    size = new Vector2(value.Value.Width, value.Value.Height);
                }
            }
        }

        public void setAnchorAtCenter()
        {
            setAnchorRelative(0.5f, 0.5f);
        }

        /// <summary>
        /// Puts the anchor at the given fractions of the size.
        /// </summary>
        public void setAnchorRelative(float fractionX, float fractionY)
        {
            // This uses the current size, so call it after the size is final: size (100,40) with
            // 0.5, 0.5 gives an anchor of (50,20).
            anchor = new Vector2(size.X * fractionX, size.Y * fractionY);
        }

        private SheetFrame sheetFrame
        {
            get { return _resource == null || _resource.frames == null ? Stage.pixel : _resource.frames[_currentFrame]; }
        }

        /// <summary>
        /// This sprite's current quad, in device pixels.
        /// </summary>
        protected SpriteQuad quad
        {
            get
            {
                SheetFrame frame = sheetFrame;
                Rectangle source = frame.textureBounds;
                Vector2 scale;
                if (_resource == null)
                {
                    // Stage.pixel is 1x1, so the scale equals the size: size (200,10) draws a
                    // 200x10 quad.
                    scale = size / new Vector2(source.Width, source.Height);
                }
                else
                {
                    Vector2 natural = new Vector2(_resource.width, _resource.height);
                    if (_scrollRect != null)
                    {
                        Rectangle window = _scrollRect.Value;
                        natural = new Vector2(window.Width, window.Height);
                        // The window is in local units and is divided by textureScale to get
                        // texture pixels. For example, scale 0.5 and window (10,0,20,20) give an
                        // offset of (20,0) and a 40x40 source, and Intersect then clips that to
                        // the frame.
                        source = Rectangle.Intersect(source, new Rectangle(
                            source.X + (int)(window.X / frame.textureScale), source.Y + (int)(window.Y / frame.textureScale),
                            (int)(window.Width / frame.textureScale), (int)(window.Height / frame.textureScale)));
                    }
                    // The natural > 0 guard avoids dividing by zero. Example: a 128-pixel frame at
                    // 0.5 is 64 units, and size 128 gives a scale of 0.5*2 = 1.
                    scale = new Vector2(frame.textureScale);
                    if (natural.X > 0 && natural.Y > 0)
                    {
                        scale *= size / natural;
                    }
                }
                // The scale is applied first, so it acts in local space under the object's own
                // transform.
                Matrix transform = Matrix.CreateScale(scale.X, scale.Y, 1) * globalMatrix;
                TextureFlip flip = (flipHorizontal ? TextureFlip.HORIZONTAL : TextureFlip.NONE)
                                   | (flipVertical ? TextureFlip.VERTICAL : TextureFlip.NONE);
                return createQuad(frame.texture, source, ref transform, compositeColor, flip);
            }
        }

        public override void draw()
        {
            SheetFrame frame = sheetFrame;
            // This also skips drawing while Stage.pixel does not exist yet.
            if (frame == null || frame.texture == null)
            {
                return;
            }
            SpriteQuad spriteQuad = quad;
            Stage.drawBatch.draw(frame.texture, ref spriteQuad);
        }

        internal override void reset()
        {
            base.reset();
            _animation.stop();
            // A value of 0 makes ticksPerFrame fall back to DisplayObject.defaultTicksPerFrame.
            _animation.ticksPerFrame = 0;
            _animation.completeHandler = null;
            _scrollRect = null;
            flipHorizontal = false;
            flipVertical = false;
            resource = null;
            // Setting the resource to null does not touch size, so size is cleared here
            // explicitly.
            size = Vector2.Zero;
        }
    }
}
