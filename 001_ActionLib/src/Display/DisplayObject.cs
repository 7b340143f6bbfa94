using System;
using ActionLib.Common.Utils;
using ActionLib.Motion.Properties;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ActionLib.Display
{
    /// <summary>
    /// Base of everything on the display list. position is where the anchor (the pivot, in
    /// unscaled local units) lands in the parent; scale and rotation (radians, clockwise on
    /// screen) turn about the anchor. Global coordinates are device pixels. Colour, alpha and
    /// brightness multiply down the tree.
    /// </summary>
    public class DisplayObject
    {
        public static readonly FloatProperty<DisplayObject> ALPHA = new FloatProperty<DisplayObject>(
            target => target.alpha, (target, value) => target.alpha = value);

        public static readonly FloatProperty<DisplayObject> ROTATION = new FloatProperty<DisplayObject>(
            target => target.rotation, (target, value) => target.rotation = value);

        public static readonly FloatProperty<DisplayObject> SCALE_XY = new FloatProperty<DisplayObject>(
            target => target.scaleXY, (target, value) => target.scaleXY = value);

        public static readonly FloatProperty<DisplayObject> X = new FloatProperty<DisplayObject>(
            target => target.x, (target, value) => target.x = value);

        public static readonly FloatProperty<DisplayObject> BRIGHTNESS = new FloatProperty<DisplayObject>(
            target => target.brightness, (target, value) => target.brightness = value);

        public static readonly VectorProperty<DisplayObject> POSITION = new VectorProperty<DisplayObject>(
            target => target.position, (target, value) => target.position = value);

        public static readonly VectorProperty<DisplayObject> ANCHOR = new VectorProperty<DisplayObject>(
            target => target.anchor, (target, value) => target.anchor = value);

        /// <summary>
        /// Stage ticks per animation frame for animations that set none of their own.
        /// </summary>
        public static int defaultTicksPerFrame = 1;

        /// <summary>
        /// The pivot in unscaled local units.
        /// </summary>
        public Vector2 anchor;

        private DisplayContainer _parent;
        private Vector2 _position;
        private Vector2 _scale = Vector2.One;
        private float _rotation;
        private float _alpha = 1;
        private float _brightness = 1;
        private Color _color = Color.White;
        private bool _enabled = true;
        private bool _isOnStage;
        private Vector2 _size;

        public event Action<DisplayObject> addedToStageEvent;
        public event Action<DisplayObject> removedFromStageEvent;

        /// <summary>
        /// Raised once per frame while the object is on stage.
        /// </summary>
        public event Action enterFrameEvent;

        public static Vector2 V(float x, float y)
        {
            return new Vector2(x, y);
        }

        public static Vector2 V(double x, double y)
        {
            return new Vector2((float)x, (float)y);
        }

        /// <summary>
        /// Setting a container adds this object on top of its children; null removes it.
        /// </summary>
        public DisplayContainer parent
        {
            get { return _parent; }
            set
            {
                if (value == null)
                {
                    detachFromContainer();
                }
                else
                {
                    value.addChild(this);
                }
            }
        }

        public bool isOnStage
        {
            get { return _isOnStage; }
        }

        public bool visible { get; set; } = true;

        public DrawOptions drawOptions { get; set; }

        public Vector2 position
        {
            get { return _position; }
            set { _position = value; }
        }

        public float x
        {
            get { return _position.X; }
            set { _position.X = value; }
        }

        public float y
        {
            get { return _position.Y; }
            set { _position.Y = value; }
        }

        public Vector2 scale
        {
            get { return _scale; }
            set { _scale = value; }
        }

        /// <summary>
        /// Reads the horizontal scale; writing sets both axes.
        /// </summary>
        public float scaleXY
        {
            get { return _scale.X; }
            set { _scale = new Vector2(value); }
        }

        public float scaleX
        {
            get { return _scale.X; }
            set { _scale.X = value; }
        }

        public float scaleY
        {
            get { return _scale.Y; }
            set { _scale.Y = value; }
        }

        public float rotation
        {
            get { return _rotation; }
            set { _rotation = value; }
        }

        public float alpha
        {
            get { return _alpha; }
            set { _alpha = value; }
        }

        /// <summary>
        /// Multiplies the colour channels of this object and its subtree (1 leaves them as they
        /// are).
        /// </summary>
        public float brightness
        {
            get { return _brightness; }
            set { _brightness = value; }
        }

        /// <summary>
        /// Tint of this object and its subtree.
        /// </summary>
        public Color color
        {
            get { return _color; }
            set { _color = value; }
        }

        /// <summary>
        /// The colour the object draws with: its tint, alpha and brightness times those of its
        /// ancestors, with straight alpha.
        /// </summary>
        public Color compositeColor
        {
            get { return new Color(compositeVector); }
        }

        private Vector4 compositeVector
        {
            get
            {
                Vector4 result = new Vector4(_color.R * _brightness, _color.G * _brightness, _color.B * _brightness, _color.A * _alpha) / 255f;
                return _parent == null ? result : result * _parent.compositeVector;
            }
        }

        /// <summary>
        /// Whether the object and its subtree take touches.
        /// </summary>
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    onEnabledChange();
                }
            }
        }

        protected virtual void onEnabledChange()
        {
        }

        /// <summary>
        /// Unscaled size of the content, which spans 0..size in local units.
        /// </summary>
        public virtual Vector2 size
        {
            get { return _size; }
            set { _size = value; }
        }

        /// <summary>
        /// Width after this object's scale.
        /// </summary>
        public virtual float width
        {
            get { return size.X * _scale.X; }
            set { size = new Vector2(value / _scale.X, size.Y); }
        }

        public virtual float height
        {
            get { return size.Y * _scale.Y; }
            set { size = new Vector2(size.X, value / _scale.Y); }
        }

        /// <summary>
        /// Bounds of the content in unscaled local units.
        /// </summary>
        public virtual Rectangle internalBounds
        {
            get { return new Rectangle(0, 0, (int)size.X, (int)size.Y); }
        }

        /// <summary>
        /// Bounds of the content in the parent's units, after position, scale and rotation.
        /// </summary>
        public Rectangle getLocalBounds()
        {
            return transformBounds(internalBounds, localMatrix);
        }

        internal static Rectangle transformBounds(Rectangle bounds, Matrix matrix)
        {
            Vector2 a = Vector2.Transform(new Vector2(bounds.Left, bounds.Top), matrix);
            Vector2 b = Vector2.Transform(new Vector2(bounds.Right, bounds.Top), matrix);
            Vector2 c = Vector2.Transform(new Vector2(bounds.Left, bounds.Bottom), matrix);
            Vector2 d = Vector2.Transform(new Vector2(bounds.Right, bounds.Bottom), matrix);
            Vector2 min = Vector2.Min(Vector2.Min(a, b), Vector2.Min(c, d));
            Vector2 max = Vector2.Max(Vector2.Max(a, b), Vector2.Max(c, d));
            int left = (int)Math.Round(min.X);
            int top = (int)Math.Round(min.Y);
            return new Rectangle(left, top, (int)Math.Round(max.X) - left, (int)Math.Round(max.Y) - top);
        }

        /// <summary>
        /// Maps local units to the parent's units.
        /// </summary>
        internal Matrix localMatrix
        {
            get
            {
                Matrix matrix = Matrix.CreateTranslation(-anchor.X, -anchor.Y, 0)
                                * Matrix.CreateScale(_scale.X, _scale.Y, 1)
                                * Matrix.CreateRotationZ(_rotation);
                matrix.M41 += _position.X;
                matrix.M42 += _position.Y;
                return matrix;
            }
        }

        /// <summary>
        /// Maps local units to device pixels.
        /// </summary>
        internal Matrix globalMatrix
        {
            get { return _parent == null ? localMatrix : localMatrix * _parent.globalMatrix; }
        }

        public Vector2 localToGlobal(Vector2 point)
        {
            return Vector2.Transform(point, globalMatrix);
        }

        public Vector2 globalToLocal(Vector2 point)
        {
            return Vector2.Transform(point, Matrix.Invert(globalMatrix));
        }

        public void detachFromContainer()
        {
            if (_parent != null)
            {
                _parent.removeChild(this);
            }
        }

        internal void setParent(DisplayContainer parent)
        {
            _parent = parent;
        }

        internal virtual void setOnStage(bool onStage)
        {
            if (_isOnStage == onStage)
            {
                return;
            }
            _isOnStage = onStage;
            EventUtil.dispatch(onStage ? addedToStageEvent : removedFromStageEvent, this);
        }

        /// <summary>
        /// Advances the frame animation and raises enterFrameEvent; containers go on to their
        /// children.
        /// </summary>
        internal virtual void enterFrame()
        {
            IFrameAnimable animable = this as IFrameAnimable;
            if (animable != null)
            {
                animable.animation.step();
            }
            EventUtil.dispatch(enterFrameEvent);
        }

        /// <summary>
        /// The topmost button whose hit area holds the global point, or null. Only buttons take
        /// touches; hidden and disabled objects and their subtrees take none.
        /// </summary>
        internal virtual IButton hitTest(Vector2 point)
        {
            IButton button = this as IButton;
            if (button == null || !visible || !_enabled)
            {
                return null;
            }
            return button.hitArea.Contains(globalToLocal(point)) ? button : null;
        }

        internal void drawTree(DrawBatch batch)
        {
            if (!visible || _alpha <= 0)
            {
                return;
            }
            DrawOptions options = drawOptions;
            if (options != null)
            {
                batch.pushOptions(options);
            }
            draw();
            drawChildren(batch);
            if (options != null)
            {
                batch.popOptions();
            }
        }

        internal virtual void drawChildren(DrawBatch batch)
        {
        }

        /// <summary>
        /// Draws the object itself (not its children) during the stage's Draw.
        /// </summary>
        public virtual void draw()
        {
        }

        /// <summary>
        /// Queues the source rectangle of a texture as one quad: scaled by textureScale and
        /// scale, turned by rotation about origin (in source pixels), placed at position in local
        /// units, tinted by the straight-alpha color.
        /// </summary>
        protected void draw(Texture2D texture, float textureScale, Rectangle source, Vector2 position, float rotation,
                            Vector2 scale, Vector2 origin, Color color, TextureFlip flip)
        {
            Matrix transform = Matrix.CreateTranslation(-origin.X, -origin.Y, 0)
                               * Matrix.CreateScale(scale.X * textureScale, scale.Y * textureScale, 1)
                               * Matrix.CreateRotationZ(rotation)
                               * Matrix.CreateTranslation(position.X, position.Y, 0)
                               * globalMatrix;
            SpriteQuad quad = createQuad(texture, source, ref transform, color, flip);
            Stage.drawBatch.draw(texture, ref quad);
        }

        /// <summary>
        /// A quad of the source rectangle, whose corners (in source pixels from its top left)
        /// the transform maps to device pixels.
        /// </summary>
        internal static SpriteQuad createQuad(Texture2D texture, Rectangle source, ref Matrix transform, Color color, TextureFlip flip)
        {
            float left = (float)source.Left / texture.Width;
            float right = (float)source.Right / texture.Width;
            float top = (float)source.Top / texture.Height;
            float bottom = (float)source.Bottom / texture.Height;
            if ((flip & TextureFlip.HORIZONTAL) != 0)
            {
                float swap = left;
                left = right;
                right = swap;
            }
            if ((flip & TextureFlip.VERTICAL) != 0)
            {
                float swap = top;
                top = bottom;
                bottom = swap;
            }
            SpriteQuad quad = new SpriteQuad();
            quad.leftTop = vertex(0, 0, left, top, ref transform);
            quad.rightTop = vertex(source.Width, 0, right, top, ref transform);
            quad.leftBottom = vertex(0, source.Height, left, bottom, ref transform);
            quad.rightBottom = vertex(source.Width, source.Height, right, bottom, ref transform);
            quad.updateColor(ref color);
            return quad;
        }

        private static VertexPositionColorTexture vertex(float x, float y, float u, float v, ref Matrix transform)
        {
            Vector2 position = Vector2.Transform(new Vector2(x, y), transform);
            return new VertexPositionColorTexture(new Vector3(position, 0), Color.White, new Vector2(u, v));
        }

        /// <summary>
        /// Puts the transform and look back to their defaults, for objects taken from a pool.
        /// </summary>
        internal virtual void reset()
        {
            detachFromContainer();
            anchor = Vector2.Zero;
            _position = Vector2.Zero;
            _scale = Vector2.One;
            _rotation = 0;
            _alpha = 1;
            _brightness = 1;
            _color = Color.White;
            visible = true;
            enabled = true;
            drawOptions = null;
        }
    }
}
