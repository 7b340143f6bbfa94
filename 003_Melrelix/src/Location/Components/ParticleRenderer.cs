/*
 * Puts an emitter built from a particle resource on a layer and keeps it following an optional
 * position and rotation, with an offset turned by the same angle. Each update repositions it while
 * it is on stage and removes the component once it is not. Disposal decides how the emitter goes
 * back to the pool.
 */
using Melrelix.Abstracts;
using Microsoft.Xna.Framework;
using ActionLib.Engine.Resources;
using ActionLib.Engine.Particles;
using ActionLib.Display;
using ActionLib.Engine.Core;
using ActionLib.Engine.Data;

namespace Melrelix.Location.Components
{
    class ParticleRenderer : Component
    {
        public Vector2 positionOffset = Vector2.Zero;
        public Position position;
        public Rotation rotation;
        public float rotationOffset;

        private readonly ParticleResource _resource;
        private readonly DisplayContainer _layer;

        private ParticlesEmitter _emitter;

        public ParticleRenderer(ParticleResource resource, DisplayContainer layer)
        {
            _resource = resource;
            _layer = layer;
        }

        public ParticlesEmitter emitter { get { return _emitter; } }

        override protected void onInitialize()
        {
            isUpdatable = true;
            _emitter = ParticlesEmitter.create(_resource);
            // Automatic pooling stays off while this component owns the emitter; onDispose decides
            // when it returns.
            _emitter.autoPutToPool = false;
            _layer.addChild(_emitter);
            updateEmitterPosition();
        }

        override protected void onDispose()
        {
            base.onDispose();
            // An emitter still running is stopped with autoPutToPool on so it returns after
            // finishing; an idle one goes back at once.
            if (_emitter.isActive)
            {
                _emitter.autoPutToPool = true;
                _emitter.stop();
            }
            else
            {
                _emitter.putToPool();
            }
            _emitter = null;
        }

        override protected void onUpdate()
        {
            if (_emitter.isOnStage)
            {
                updateEmitterPosition();
            }
            else
            {
                removeSelf();
            }
        }

        private void updateEmitterPosition()
        {
            float angle = rotation == null ? 0 : (float)rotation.angle;
            // Offset (10, 0) at angle π/2 becomes (0, 10); a null rotation leaves the offset as it
            // is.
            Vector2 transformedPositionOffset = Vector2.Transform(positionOffset, Matrix.CreateRotationZ(angle));
            _emitter.position = position == null ? transformedPositionOffset : position.toVector() + transformedPositionOffset;
            _emitter.rotation = angle + rotationOffset;
        }

        public void stopEmitter()
        {
            if (_emitter != null)
            {
                _emitter.stop();
            }
        }
    }
}
