using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace ActionLib.Display
{
    /// <summary>
    /// Holds children, drawn in list order (the last on top) and touched top-down.
    /// </summary>
    public class DisplayContainer : DisplayObject
    {
        private readonly List<DisplayObject> _children = new List<DisplayObject>();

        /// <summary>
        /// A new container holding the given object.
        /// </summary>
        public static DisplayContainer createFrom(DisplayObject child)
        {
            DisplayContainer container = new DisplayContainer();
            container.addChild(child);
            return container;
        }

        public int numChildren
        {
            get { return _children.Count; }
        }

        public DisplayObject getChildAt(int index)
        {
            return _children[index];
        }

        /// <summary>
        /// Adds the child on top; a child of this container moves to the top.
        /// </summary>
        public void addChild(DisplayObject child)
        {
            addChildAt(child, _children.Count);
        }

        /// <summary>
        /// Inserts the child at the index (0 is the bottom), taking it from its former parent.
        /// </summary>
        public void addChildAt(DisplayObject child, int index)
        {
            if (child.parent == this)
            {
                setChildIndex(child, index);
                return;
            }
            child.detachFromContainer();
            _children.Insert(MathHelper.Clamp(index, 0, _children.Count), child);
            child.setParent(this);
            child.setOnStage(isOnStage);
        }

        /// <summary>
        /// Inserts the child directly below the reference child.
        /// </summary>
        public void addChildBefore(DisplayObject reference, DisplayObject child)
        {
            if (child.parent == this)
            {
                _children.Remove(child);
                _children.Insert(_children.IndexOf(reference), child);
                return;
            }
            addChildAt(child, _children.IndexOf(reference));
        }

        /// <summary>
        /// Moves a child to the index, clamped to the list (numChildren means the top).
        /// </summary>
        public void setChildIndex(DisplayObject child, int index)
        {
            if (_children.Remove(child))
            {
                _children.Insert(MathHelper.Clamp(index, 0, _children.Count), child);
            }
        }

        internal void removeChild(DisplayObject child)
        {
            _children.Remove(child);
            child.setParent(null);
            child.setOnStage(false);
        }

        /// <summary>
        /// The union of the children's bounds in this container's units.
        /// </summary>
        public override Rectangle internalBounds
        {
            get
            {
                Rectangle result = Rectangle.Empty;
                bool first = true;
                foreach (DisplayObject child in _children)
                {
                    Rectangle bounds = child.getLocalBounds();
                    result = first ? bounds : Rectangle.Union(result, bounds);
                    first = false;
                }
                return result;
            }
        }

        /// <summary>
        /// The size of the children's bounds.
        /// </summary>
        public override Vector2 size
        {
            get
            {
                Rectangle bounds = internalBounds;
                return new Vector2(bounds.Width, bounds.Height);
            }
        }

        internal override void setOnStage(bool onStage)
        {
            if (isOnStage == onStage)
            {
                return;
            }
            base.setOnStage(onStage);
            foreach (DisplayObject child in _children.ToArray())
            {
                if (child.parent == this)
                {
                    child.setOnStage(isOnStage);
                }
            }
        }

        internal override void enterFrame()
        {
            base.enterFrame();
            // Top-down by index, so children that leave during the walk do not shift the ones
            // still to come.
            for (int i = _children.Count - 1; i >= 0; i--)
            {
                if (i >= _children.Count)
                {
                    continue;
                }
                DisplayObject child = _children[i];
                if (child.isOnStage && isOnStage)
                {
                    child.enterFrame();
                }
            }
        }

        internal override IButton hitTest(Vector2 point)
        {
            if (!visible || !enabled || this is IButton)
            {
                return base.hitTest(point);
            }
            for (int i = _children.Count - 1; i >= 0; i--)
            {
                IButton hit = _children[i].hitTest(point);
                if (hit != null)
                {
                    return hit;
                }
            }
            return null;
        }

        internal override void drawChildren(DrawBatch batch)
        {
            for (int i = 0; i < _children.Count; i++)
            {
                _children[i].drawTree(batch);
            }
        }
    }
}
