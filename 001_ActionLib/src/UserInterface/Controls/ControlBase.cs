using ActionLib.Display;
using ActionLib.Engine.Resources;
using Microsoft.Xna.Framework;

namespace ActionLib.UserInterface.Controls
{
    /// <summary>
    /// Container with a layout size and a dimmed look while disabled. Built empty, or from a clip
    /// description whose first frame places the child instances.
    /// </summary>
    public class ControlBase : DisplayContainer
    {
        private Vector2? _size;

        /// <summary>
        /// The children built from the clip description, indexed by instance number.
        /// </summary>
        protected DisplayObject[] instances;

        private readonly MovieClipResource _resource;

        public ControlBase()
        {
        }

        public ControlBase(DisplayContainer parent)
        {
            this.parent = parent;
        }

        public ControlBase(MovieClipResource resource)
        {
            _resource = resource;
            instances = constructInstances();

            foreach (ClipPlacement placement in resource.timeline[0])
            {
                DisplayObject instance = instances[placement.instance];
                instance.position = placement.position;
                instance.scaleX = placement.scale.X;
                instance.scaleY = placement.scale.Y;
                instance.rotation = placement.rotation;
                instance.alpha = placement.alpha;
                if (placement.frame >= 0 && instance is IFrameAnimable)
                {
                    ((IFrameAnimable)instance).currentFrame = placement.frame;
                }
                addChild(instance);
            }
        }

        /// <summary>
        /// Alpha shown while the control is disabled.
        /// </summary>
        public float disabledAlpha { get; set; } = 0.5f;

        /// <summary>
        /// The layout size; until one is set, the extent of the children.
        /// </summary>
        public override Vector2 size
        {
            get
            {
                if (_size != null)
                {
                    return _size.Value;
                }
                Rectangle bounds = internalBounds;
                return new Vector2(bounds.Right, bounds.Bottom);
            }
            set { _size = value; }
        }

        public override float width
        {
            get { return size.X; }
            set { size = new Vector2(value, size.Y); }
        }

        public override float height
        {
            get { return size.Y; }
            set { size = new Vector2(size.X, value); }
        }

        /// <summary>
        /// Creates one display object per instance of the clip description: a Sprite or a MovieClip
        /// for the resource the instance names. Controls override it to supply their own parts.
        /// </summary>
        protected virtual DisplayObject[] constructInstances()
        {
            object[] depends = _resource.depends();
            DisplayObject[] result = new DisplayObject[_resource.instances.Length];
            for (int i = 0; i < result.Length; i++)
            {
                object instanceResource = depends[_resource.instances[i].resourceNum];
                if (instanceResource is MovieClipResource)
                {
                    result[i] = new MovieClip((MovieClipResource)instanceResource);
                }
                else
                {
                    result[i] = new Sprite((SpriteResource)instanceResource);
                }
            }
            return result;
        }

        protected override void onEnabledChange()
        {
            alpha = enabled ? 1 : disabledAlpha;
        }
    }
}
