using System;
using System.Collections.Generic;
using ActionLib.Common.Utils;
using ActionLib.Display;
using ActionLib.Motion;
using Microsoft.Xna.Framework;

namespace Melrelix.UserInterface.Controls.PageScroll
{
    /// <summary>
    /// Pages side by side, pagesDistance apart, that a horizontal swipe moves one page at a time.
    /// The active page is selected, the others are not. With hideInactivePages only the active
    /// page stays visible once the pages rest.
    /// </summary>
    internal class PageScroll : DisplayContainer
    {
        private const int MOVE_DURATION = 400;
        /// <summary>
        /// A swipe this long, in app units, turns the page even when it ends nearer the old one.
        /// </summary>
        private const float SWIPE_DISTANCE = 50;

        public event Action activePageChangedEvent;

        private readonly Vector2 _pageBounds;
        private readonly float _pageStep;
        private readonly bool _hideInactivePages;
        private readonly DisplayContainer _container = new DisplayContainer();
        private readonly List<PageRendererBase> _pages = new List<PageRendererBase>();

        private int _activePageIndex = -1;
        private bool _scrollEnabled = true;
        private bool _dragging;
        private float _pressX;
        private float _pressContainerX;

        public PageScroll(Vector2 pageBounds, int pagesDistance, bool hideInactivePages = false)
        {
            _pageBounds = pageBounds;
            _pageStep = pageBounds.X + pagesDistance;
            _hideInactivePages = hideInactivePages;
            _container.parent = this;

            addedToStageEvent += onAddedToStage;
            removedFromStageEvent += onRemovedFromStage;
            enterFrameEvent += onEnterFrame;
        }

        public List<PageRendererBase> pages
        {
            get { return _pages; }
        }

        public int activePageIndex
        {
            get { return _activePageIndex; }
        }

        /// <summary>
        /// Setting another page selects it and raises activePageChangedEvent; the pages do not move
        /// until moveToActivePage.
        /// </summary>
        public PageRendererBase activePage
        {
            get { return _activePageIndex < 0 ? null : _pages[_activePageIndex]; }
            set { setActivePageIndex(_pages.IndexOf(value)); }
        }

        /// <summary>
        /// Turning it off also ends a swipe and brings the active page back in place.
        /// </summary>
        public bool scrollEnabled
        {
            get { return _scrollEnabled; }
            set
            {
                scrollEnabledWithoutMove = value;
                if (!value) moveToActivePage();
            }
        }

        /// <summary>
        /// Like scrollEnabled, but pages left mid-swipe stay where they are.
        /// </summary>
        public bool scrollEnabledWithoutMove
        {
            set
            {
                _scrollEnabled = value;
                if (!value) _dragging = false;
            }
        }

        public void addPage(PageRendererBase page)
        {
            page.pageScroll = this;
            page.position = new Vector2(_pages.Count * _pageStep, 0);
            page.parent = _container;
            _pages.Add(page);
        }

        public void moveToActivePage()
        {
            TweenUtil.removeSelfTweens(_container);
            showAllPages();
            _container.tweenSelf(MOVE_DURATION, DisplayObject.X, activePageX).onComplete(updatePagesVisibility);
        }

        public void moveToActivePageImmediately()
        {
            TweenUtil.removeSelfTweens(_container);
            _container.x = activePageX;
            updatePagesVisibility();
        }

        /// <summary>
        /// Horizontal cursor travel since the last press, in app units; a short one is a tap.
        /// </summary>
        public float cursorDeltaX()
        {
            return cursorX - _pressX;
        }

        private static float cursorX
        {
            get { return Stage.input.cursorPosition.X / Stage.root.scaleX; }
        }

        private float activePageX
        {
            get { return -Math.Max(_activePageIndex, 0) * _pageStep; }
        }

        private void setActivePageIndex(int index)
        {
            if (index == _activePageIndex) return;

            _activePageIndex = index;
            for (int i = 0; i < _pages.Count; i++)
            {
                _pages[i].selected = i == index;
            }
            EventUtil.dispatch(activePageChangedEvent);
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
            _pressX = cursorX;

            float pressY = globalToLocal(Stage.input.cursorPosition).Y;
            if (!_scrollEnabled || pressY < 0 || pressY > _pageBounds.Y) return;

            TweenUtil.removeSelfTweens(_container);
            showAllPages();
            _pressContainerX = _container.x;
            _dragging = true;
        }

        private void onEnterFrame()
        {
            if (_dragging)
            {
                _container.x = _pressContainerX + cursorDeltaX();
            }
        }

        private void onStageRelease()
        {
            if (!_dragging) return;
            _dragging = false;

            // The page nearest to the pages' place, or the next one over after a long swipe.
            int index = (int)Math.Round(-_container.x / _pageStep);
            float delta = cursorDeltaX();
            if (index == _activePageIndex && delta <= -SWIPE_DISTANCE) index++;
            if (index == _activePageIndex && delta >= SWIPE_DISTANCE) index--;

            setActivePageIndex(MathHelper.Clamp(index, 0, _pages.Count - 1));
            moveToActivePage();
        }

        private void showAllPages()
        {
            foreach (var page in _pages)
            {
                page.visible = true;
            }
        }

        private void updatePagesVisibility()
        {
            for (int i = 0; i < _pages.Count; i++)
            {
                _pages[i].visible = !_hideInactivePages || i == _activePageIndex;
            }
        }
    }
}
