/*
 * Binds one display object to one layer for an engine component. The displayObject and layer
 * setters keep the object's container up to date, onInitialize adds it to the layer if it is not
 * there yet, and onDispose detaches it. synchronize copies renderPosition and renderRotation onto
 * the object; setting either makes the component updatable so that onUpdate repeats the copy every
 * step. Transform and frame properties forward to the object, and the object's animation end is
 * passed on through playCompleteHandler.
 */
using System;
using ActionLib.Common.Utils;
using ActionLib.Display;
using ActionLib.Engine.Core;
using ActionLib.Engine.Data;
using Microsoft.Xna.Framework;

namespace ActionLib.Engine.Renderers
{
    /// <summary>
    /// Shows a display object in a layer for a component of the engine. The object is in the
    /// layer as soon as both are set and while the component is attached; each update copies
    /// renderPosition and renderRotation, when set, onto it. Frame animation calls go to the
    /// object.
    /// </summary>
    public class DisplayObjectRenderer : Component, IFrameAnimable
    {
        private DisplayObject _displayObject;
        private DisplayContainer _layer;
        private Position _renderPosition;
        private Rotation _renderRotation;
        /// <summary>
        /// Kept so that an object set later gets the same visibility.
        /// </summary>
        private bool _visible = true;

        /// <summary>
        /// Called with this renderer when a play to the end reaches the last frame.
        /// </summary>
        public Action<DisplayObjectRenderer> playCompleteHandler { get; set; }

        /// <summary>
        /// Replaces any handler already set; only one is held.
        /// </summary>
        public void onPlayComplete(Action<DisplayObjectRenderer> handler)
        {
            playCompleteHandler = handler;
        }

        /// <summary>
        /// Setting another object takes the former one out of the layer.
        /// </summary>
        public DisplayObject displayObject
        {
            get { return _displayObject; }
            set
            {
                if (_displayObject != null)
                {
                    _displayObject.detachFromContainer();
                }
                _displayObject = value;
                if (value == null)
                {
                    return;
                }
                // Visibility and position are applied before the object goes into the layer.
                value.visible = _visible;
                IFrameAnimable animable = value as IFrameAnimable;
                if (animable != null)
                {
                    // Overwrites whatever completeHandler the animation had.
                    animable.animation.completeHandler = dispatchPlayComplete;
                }
                synchronize();
                if (_layer != null)
                {
                    _layer.addChild(value);
                }
            }
        }

        /// <summary>
        /// Setting a layer puts the object on top of it at once; null takes it out.
        /// </summary>
        public DisplayContainer layer
        {
            get { return _layer; }
            set
            {
                _layer = value;
                if (_displayObject != null)
                {
                    _displayObject.parent = value;
                }
            }
        }

        public Position renderPosition
        {
            get { return _renderPosition; }
            set
            {
                _renderPosition = value;
                // Copies the new position now and keeps copying each update.
                keepSynchronized();
            }
        }

        public Rotation renderRotation
        {
            get { return _renderRotation; }
            set
            {
                _renderRotation = value;
                keepSynchronized();
            }
        }

        public bool visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
                if (_displayObject != null)
                {
                    _displayObject.visible = value;
                }
            }
        }

        /// <summary>
        /// These forward to the object and throw NullReferenceException while none is set.
        /// </summary>
        public Vector2 position
        {
            get { return _displayObject.position; }
            set { _displayObject.position = value; }
        }

        public float rotation
        {
            get { return _displayObject.rotation; }
            set { _displayObject.rotation = value; }
        }

        public float scaleXY
        {
            get { return _displayObject.scaleXY; }
            set { _displayObject.scaleXY = value; }
        }

        public float scaleX
        {
            get { return _displayObject.scaleX; }
            set { _displayObject.scaleX = value; }
        }

        public float scaleY
        {
            get { return _displayObject.scaleY; }
            set { _displayObject.scaleY = value; }
        }

        public int currentFrame
        {
            get { return animable.currentFrame; }
            set { animable.currentFrame = value; }
        }

        public int totalFrames
        {
            get { return animable.totalFrames; }
        }

        public FrameAnimation animation
        {
            get { return animable.animation; }
        }

        private IFrameAnimable animable
        {
            // Throws InvalidCastException when the object does not implement IFrameAnimable.
            get { return (IFrameAnimable)_displayObject; }
        }

        protected override void onInitialize()
        {
            // The parent check keeps an object that a setter already added from being added twice.
            if (_layer != null && _displayObject != null && _displayObject.parent != _layer)
            {
                _layer.addChild(_displayObject);
            }
            synchronize();
        }

        protected override void onUpdate()
        {
            synchronize();
        }

        protected override void onDispose()
        {
            if (_displayObject != null)
            {
                _displayObject.detachFromContainer();
            }
        }

        private void keepSynchronized()
        {
            // Once set, isUpdatable stays true even if both sources are later set back to null;
            // synchronize then copies nothing.
            if (_renderPosition != null || _renderRotation != null)
            {
                isUpdatable = true;
            }
            synchronize();
        }

        private void synchronize()
        {
            if (_displayObject == null)
            {
                return;
            }
            if (_renderPosition != null)
            {
                _displayObject.position = _renderPosition.vector;
            }
            if (_renderRotation != null)
            {
                // The rotation source's angle is narrowed to float.
                _displayObject.rotation = (float)_renderRotation.angle;
            }
        }

        private void dispatchPlayComplete()
        {
            // The renderer, not the display object, is passed to the handler.
            EventUtil.dispatch(playCompleteHandler, this);
        }
    }
}
