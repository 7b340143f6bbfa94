/*
 * Entity that carries an actor's swappable renderer and state components. It keeps layer,
 * visibility, position and rotation on itself so they survive a renderer change. Setting renderer
 * saves the old renderer's layer and visibility, removes it, then applies the entity's values to
 * the new one through addRenderer. Setting state swaps the state component and raises the prev and
 * post events around the swap.
 */
using System;
using ActionLib.Common.Utils;
using ActionLib.Display;
using ActionLib.Engine.Core;
using ActionLib.Engine.Data;
using ActionLib.Engine.Renderers;
using Melrelix.Abstracts;
using Melrelix.Location.Abstracts;

namespace Melrelix.Location.Elements
{
    public class ActorEntity : Entity
    {
        public event Action<ActorState> statePrevChangeEvent;
        public event Action<ActorState> statePostChangeEvent;

        public ElementType elementData;
        public DisplayContainer layer;

        private DisplayObjectRenderer _renderer;
        private ActorState _state;

        public virtual DisplayObjectRenderer renderer
        {
            get { return _renderer; }
            set {
                // Saving before removal lets the next renderer take over the old one's layer and
                // visibility. For example, an old renderer on layer L with visible false gives a
                // new renderer without a layer layer L and visible false.
                if (_renderer != null)
                {
                    saveRendererState();
                    this.removeComponent(_renderer);
                }

                _renderer = value;

                if (_renderer != null)
                {
                    addRenderer(_renderer);
                    // Saving again picks up the new renderer's own layer when it brought one,
                    // since addRenderer fills layer only when it is null.
                    saveRendererState();
                }
            }
        }
        public ActorState state
        {
            get
            {
                return _state;
            }
            set
            {
                if (_state != null)
                {
                    // Raised with the incoming state, and only when a state was already set; the
                    // first assignment skips it.
                    statePrevChangeEvent.dispatch(value);
                    this.removeComponent(_state);
                }

                _state = value;

                if (_state != null)
                {
                    this.addComponent(_state);
                }

                // Raised on every assignment, including an assignment of null.
                statePostChangeEvent.dispatch(_state);
            }
        }

        public Position position = new Position(0, 0);
        public Rotation rotation = new Rotation();
        public bool visible = true;
        public string uid = String.Empty;

        protected override void onDispose()
        {
            base.onDispose();
            _renderer = null;
        }

        private void saveRendererState()
        {
            if (_renderer.layer != null)
            {
                layer = _renderer.layer;
            }
            visible = _renderer.visible;
        }

        public T getState<T>() where T : Component
        {
            // Returns null when no state is set or when the current state is not a T.
            return _state as T;
        }

        public void addRenderer(DisplayObjectRenderer renderer)
        {
            renderer.renderPosition = position;
            renderer.renderRotation = rotation;
            renderer.visible = visible;
            // A renderer that already has a layer keeps it; the entity's layer is used only as a
            // fallback.
            if (renderer.layer == null)
            {
                renderer.layer = layer;
            }
            this.addComponent(renderer);
        }
    }
}
