using System;
using System.Collections.Generic;
using ActionLib.Common.Utils;
using ActionLib.Display;
using ActionLib.UserInterface.Controls;
using Melrelix.Bundles;
using Microsoft.Xna.Framework;

namespace Melrelix.UserInterface.Controls.Scroll
{
    /// <summary>
    /// Scrolls by dragging. Built with items it lays them out one after another, itemsDistance
    /// apart, lets a drag that starts inside viewRect move them and hides those outside
    /// visibleRect; built empty it scrolls its content within its own size. It scrolls along y; a
    /// subclass picks another axis through the protected members. The roller shows the place.
    /// </summary>
    internal class ScrollContainer : ControlBase
    {
        protected bool rollerActive = true;
        protected readonly DisplayContainer container = new DisplayContainer();

        private readonly List<DisplayObject> _items = new List<DisplayObject>();
        private readonly int _itemsDistance;
        private readonly Rectangle _viewRect;
        private readonly Rectangle _visibleRect;
        private DisplayContainer _content;
        private Slice3VPanel _vScrollBar;

        private bool _dragging;
        private float _pressMousePos;
        private float _pressContainerPos;
        private float _pressMouseX;
        private float _pressContainerX;

        /// <summary>
        /// True keeps the content from moving sideways.
        /// </summary>
        public bool lockHorizontal;

        public ScrollContainer() : this(0, Rectangle.Empty, Rectangle.Empty)
        {
        }

        public ScrollContainer(int itemsDistance, Rectangle viewRect, Rectangle visibleRect)
        {
            _itemsDistance = itemsDistance;
            _viewRect = viewRect;
            _visibleRect = visibleRect;
            container.parent = this;
            containerPos = viewPos;

            addedToStageEvent += onAddedToStage;
            removedFromStageEvent += onRemovedFromStage;
            enterFrameEvent += onEnterFrame;
        }

        /// <summary>
        /// The single scrolled content of a scroll built empty.
        /// </summary>
        public DisplayContainer content
        {
            get { return _content; }
            set
            {
                if (_content != null)
                {
                    _items.Remove(_content);
                    _content.detachFromContainer();
                }
                _content = value;
                if (_content != null) addItem(_content);
            }
        }

        public Slice3VPanel vScrollBar
        {
            get { return _vScrollBar; }
            set
            {
                if (_vScrollBar != null) _vScrollBar.detachFromContainer();
                _vScrollBar = value;
                if (_vScrollBar != null) _vScrollBar.parent = this;
            }
        }

        public void addItem(DisplayObject item)
        {
            setItemPos(item, contentSize + (_items.Count > 0 ? _itemsDistance : 0));
            item.parent = container;
            _items.Add(item);
        }

        /// <summary>
        /// The drag area; by default the scroll's own size.
        /// </summary>
        protected Rectangle viewRect
        {
            get { return _viewRect.IsEmpty ? new Rectangle(0, 0, (int)size.X, (int)size.Y) : _viewRect; }
        }

        /// <summary>
        /// Items outside it are hidden; by default the view.
        /// </summary>
        protected Rectangle visibleRect
        {
            get { return _visibleRect.IsEmpty ? viewRect : _visibleRect; }
        }

        protected IEnumerable<DisplayObject> items
        {
            get { return _items; }
        }

        /// <summary>
        /// Cursor place along the axis, in app units.
        /// </summary>
        protected virtual float appMousePos
        {
            get { return Stage.input.cursorPosition.Y / Stage.root.scaleY; }
        }

        protected virtual float viewPos
        {
            get { return viewRect.Y; }
        }

        protected virtual float viewSize
        {
            get { return viewRect.Height; }
        }

        protected virtual float containerPos
        {
            get { return container.y; }
            set { container.y = value; }
        }

        protected virtual float getItemSize(DisplayObject item)
        {
            return item.height;
        }

        protected virtual void setItemPos(DisplayObject item, float value)
        {
            item.y = value;
        }

        protected virtual float getItemPos(DisplayObject item)
        {
            return item.y;
        }

        protected virtual void updateItemsVisibility()
        {
            foreach (var item in items)
            {
                var scrolledPos = container.y + item.y;
                // Items stay visible up to one item height beyond each edge.
                item.visible = MathUtil.between(scrolledPos, visibleRect.Y - item.height, visibleRect.Bottom + item.height);
            }
        }

        private float contentSize
        {
            get
            {
                if (_items.Count == 0) return 0;
                var last = _items[_items.Count - 1];
                return getItemPos(last) + getItemSize(last);
            }
        }

        private void onAddedToStage(DisplayObject obj)
        {
            Stage.input.pressEvent += onStagePress;
            Stage.input.releaseEvent += onStageRelease;
        }

        private void onRemovedFromStage(DisplayObject obj)
        {
            Stage.input.pressEvent -= onStagePress;
            Stage.input.releaseEvent -= onStageRelease;
            _dragging = false;
        }

        private void onStagePress()
        {
            if (!viewRect.Contains(globalToLocal(Stage.input.cursorPosition))) return;

            _dragging = true;
            _pressMousePos = appMousePos;
            _pressContainerPos = containerPos;
            _pressMouseX = Stage.input.cursorPosition.X / Stage.root.scaleX;
            _pressContainerX = container.x;
        }

        private void onStageRelease()
        {
            _dragging = false;
        }

        private void onEnterFrame()
        {
            if (_dragging)
            {
                // The content stops at its ends: its start at the view's start, its end at the
                // view's end when it is longer than the view.
                containerPos = MathHelper.Clamp(_pressContainerPos + appMousePos - _pressMousePos,
                                                viewPos + Math.Min(0, viewSize - contentSize), viewPos);
                if (!lockHorizontal && _content != null)
                {
                    float x = _pressContainerX + Stage.input.cursorPosition.X / Stage.root.scaleX - _pressMouseX;
                    container.x = MathHelper.Clamp(x, Math.Min(0, size.X - _content.width), 0);
                }
            }
            updateItemsVisibility();
            updateRoller();
        }

        private void updateRoller()
        {
            if (!rollerActive) return;
            if (_vScrollBar == null) vScrollBar = new Slice3VPanel(CommonBundle.scroll_roller);

            var length = contentSize;
            _vScrollBar.visible = length > viewSize;
            if (!_vScrollBar.visible) return;

            // The roller is as much shorter than the view as the view is shorter than the content.
            float width = CommonBundle.scroll_roller.width;
            _vScrollBar.size = new Vector2(width, viewSize * viewSize / length);
            _vScrollBar.position = new Vector2(viewRect.Right - width, viewPos + (viewPos - containerPos) * viewSize / length);
        }
    }
}
