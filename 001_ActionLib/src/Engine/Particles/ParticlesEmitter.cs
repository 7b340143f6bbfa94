/*
 * Plays a particle definition from a pooled emitter. create takes an emitter from the pool and
 * starts it with a resource, which sizes the particle array. Each enterFrame first emits new
 * particles at a rate derived from capacity over lifespan, then advances the live ones and drops
 * dead ones by moving the last live particle into their slot. draw renders each live particle as a
 * textured quad. All particle state sits in one array whose first _count entries are live, shared
 * by emit, update and draw.
 */
using System;
using ActionLib.Common.Utils;
using ActionLib.Display;
using ActionLib.Engine.Resources;
using Microsoft.Xna.Framework;

namespace ActionLib.Engine.Particles
{
    /// <summary>
    /// A pooled emitter playing a particle definition (keys named as in Particle Designer, y
    /// down, angles in degrees, sizes and distances in app units scaled by globalScale and the
    /// emitter's scaleXY). Particles move in the parent's space, so they stay where they were
    /// emitted when the emitter moves; the emitter's rotation turns the emission angle.
    /// </summary>
    public class ParticlesEmitter : DisplayObject
    {
        /// <summary>
        /// One particle's state, held by value in the array and changed through ref so that changes
        /// land in the array itself; the speed fields are per-second changes computed at init so
        /// that each start value reaches its finish value when timeToLive runs out.
        /// </summary>
        private struct Particle
        {
            public Vector2 position;
            public Vector2 origin;
            public Vector2 velocity;
            public float radialAcceleration;
            public float tangentialAcceleration;
            public float angle;
            public float angularSpeed;
            public float radius;
            public float radiusSpeed;
            public Vector4 color;
            public Vector4 colorSpeed;
            public float size;
            public float sizeSpeed;
            public float rotation;
            public float rotationSpeed;
            public float timeToLive;
        }

        /// <summary>
        /// Shared by every emitter: create takes from it and putToPool returns to it.
        /// </summary>
        private static readonly ObjectPool<ParticlesEmitter> _pool = new ObjectPool<ParticlesEmitter>(() => new ParticlesEmitter());

        public static float globalScale = 1;

        /// <summary>
        /// Upper limit of live particles in one emitter, below the definition's maxParticles.
        /// </summary>
        public static int particlesPerEmitter = 50;

        private ParticleResource _resource;
        /// <summary>
        /// The length is the capacity; live particles occupy indices 0 to _count - 1.
        /// </summary>
        private Particle[] _particles = new Particle[0];
        private int _count;
        private bool _emitting;
        /// <summary>
        /// Seconds emitted so far, measured against duration.
        /// </summary>
        private float _elapsed;
        /// <summary>
        /// Fractional particles owed to the emission rate, carried between frames.
        /// </summary>
        private float _emitCounter;

        /// <summary>
        /// Once emission has ended and the last particle is gone, the emitter leaves its parent
        /// and goes back to the pool.
        /// </summary>
        public bool autoPutToPool = true;

        public bool particleEmittingPaused;

        public static ParticlesEmitter create(ParticleResource resource)
        {
            var emitter = _pool.getObject();
            emitter.start(resource);
            return emitter;
        }

        public bool isActive
        {
            get { return _emitting || _count > 0; }
        }

        /// <summary>
        /// Stops emitting; live particles play out.
        /// </summary>
        public void stop()
        {
            _emitting = false;
        }

        public void putToPool()
        {
            reset();
            _pool.putObject(this);
        }

        private void start(ParticleResource resource)
        {
            _resource = resource;
            // The capacity is the smaller limit: maxParticles 200 gives 50, maxParticles 20 gives
            // 20; _resource must be set first because get reads it, and a reused emitter keeps its
            // array when the capacity matches.
            var capacity = Math.Min((int)get("maxParticles"), particlesPerEmitter);
            if (_particles.Length != capacity)
            {
                _particles = new Particle[capacity];
            }
            _emitting = true;
        }

        internal override void reset()
        {
            base.reset();
            _resource = null;
            _count = 0;
            _elapsed = 0;
            _emitCounter = 0;
            _emitting = false;
            autoPutToPool = true;
            particleEmittingPaused = false;
        }

        internal override void enterFrame()
        {
            base.enterFrame();
            if (_resource == null)
            {
                return;
            }
            // Seconds per frame, since the definition's times are in seconds.
            var time = 1f / Stage.frameRate;
            emit(time);
            // i advances only when the particle survives, because a removal moves another live
            // particle into slot i and that one must still be updated this frame.
            for (var i = 0; i < _count; )
            {
                if (update(ref _particles[i], time))
                {
                    i++;
                }
                else
                {
                    // With 5 live particles and particle 1 dead, particle 4 moves to slot 1 and
                    // _count becomes 4; order is not kept.
                    _particles[i] = _particles[--_count];
                }
            }
            // Checked after the update so that the frame in which the last particle dies already
            // returns the emitter.
            if (autoPutToPool && !isActive)
            {
                putToPool();
            }
        }

        private void emit(float time)
        {
            if (!_emitting)
            {
                return;
            }
            // A negative duration emits until stop is called.
            var duration = get("duration");
            _elapsed += time;
            if (duration >= 0 && _elapsed > duration)
            {
                _emitting = false;
                return;
            }
            // _elapsed still grows while paused, so paused time counts against duration, but no
            // particles are owed.
            if (particleEmittingPaused)
            {
                return;
            }
            // The rate is capacity / lifespan particles per second, which keeps the array about
            // full; with capacity 50, lifespan 2 and 60 fps each frame adds 50 / 60 / 2 ≈ 0.42,
            // one particle every two or three frames; Max(lifespan, time) avoids dividing by zero.
            _emitCounter += time * _particles.Length / Math.Max(get("particleLifespan"), time);
            for (; _emitCounter >= 1 && _count < _particles.Length; _emitCounter--)
            {
                init(ref _particles[_count++]);
            }
            // Whole particles that did not fit because the array was full are dropped here, so a
            // full emitter does not burst once room frees up.
            _emitCounter %= 1;
        }

        private void init(ref Particle particle)
        {
            var scale = globalScale * scaleXY;
            // The emitter's rotation is added as radians to the varied emission angle.
            var angle = MathHelper.ToRadians(vary("angle")) + rotation;
            var speed = vary("speed") * scale;
            // The emission point in the parent's space; radial mode circles around it and gravity
            // mode measures radial and tangential directions from it.
            particle.origin = position;
            // Indices 0 and 1 of sourcePositionVariance are the x and y spreads around the
            // emitter.
            particle.position = position + new Vector2(get("sourcePositionVariance") * spread(), get("sourcePositionVariance", 1) * spread()) * scale;
            particle.velocity = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)) * speed;
            particle.radialAcceleration = vary("radialAcceleration") * scale;
            particle.tangentialAcceleration = vary("tangentialAcceleration") * scale;
            // The 0.01 floor keeps the speeds below finite when the varied lifespan is zero or
            // negative.
            particle.timeToLive = Math.Max(vary("particleLifespan"), 0.01f);

            particle.angle = angle;
            particle.angularSpeed = MathHelper.ToRadians(vary("rotatePerSecond"));
            particle.radius = vary("maxRadius") * scale;
            // The radius goes from maxRadius to minRadius over the lifespan: maxRadius 100,
            // minRadius 0, scale 1 and a life of 2 give -50 per second.
            particle.radiusSpeed = (get("minRadius") * scale - particle.radius) / particle.timeToLive;

            particle.color = varyColor("startColor");
            particle.colorSpeed = (varyColor("finishColor") - particle.color) / particle.timeToLive;
            // Sizes are floored at 0 before scaling so a negative variance cannot give a negative
            // size.
            particle.size = Math.Max(vary("startParticleSize"), 0) * scale;
            particle.sizeSpeed = (Math.Max(vary("finishParticleSize"), 0) * scale - particle.size) / particle.timeToLive;
            particle.rotation = MathHelper.ToRadians(vary("rotationStart"));
            particle.rotationSpeed = (MathHelper.ToRadians(vary("rotationEnd")) - particle.rotation) / particle.timeToLive;
        }

        /// <summary>
        /// Moves the particle one step; false once it has died.
        /// </summary>
        private bool update(ref Particle particle, float time)
        {
            particle.timeToLive -= time;
            if (particle.timeToLive <= 0)
            {
                return false;
            }
            // RADIAL moves the particle on a circle around its origin; any other type integrates
            // velocity with gravity and accelerations.
            if ((EmitterType)get("emitterType") == EmitterType.RADIAL)
            {
                particle.angle += particle.angularSpeed * time;
                particle.radius += particle.radiusSpeed * time;
                particle.position = particle.origin + new Vector2((float)Math.Cos(particle.angle), (float)Math.Sin(particle.angle)) * particle.radius;
            }
            else
            {
                // A particle still at its origin has zero radial and tangential directions, so
                // only gravity acts on it.
                var radial = particle.position - particle.origin;
                if (radial != Vector2.Zero)
                {
                    radial.Normalize();
                }
                // The radial direction turned a quarter turn.
                var tangential = new Vector2(-radial.Y, radial.X);
                var gravity = new Vector2(get("gravity"), get("gravity", 1)) * globalScale * scaleXY;
                particle.velocity += (gravity + radial * particle.radialAcceleration + tangential * particle.tangentialAcceleration) * time;
                particle.position += particle.velocity * time;
            }
            particle.color += particle.colorSpeed * time;
            // Kept at or above zero.
            particle.size = Math.Max(particle.size + particle.sizeSpeed * time, 0);
            particle.rotation += particle.rotationSpeed * time;
            return true;
        }

        /// <summary>
        /// Draws each particle as the texture's first frame, centred on the particle and
        /// stretched to its size, through the parent's transform.
        /// </summary>
        public override void draw()
        {
            // Positions are in the parent's space, so nothing can be drawn without a parent.
            if (_count == 0 || parent == null)
            {
                return;
            }
            var frame = _resource.texture.frames[0];
            var source = frame.textureBounds;
            var parentMatrix = parent.globalMatrix;
            var tint = compositeColor.ToVector4();
            for (var i = 0; i < _count; i++)
            {
                var particle = _particles[i];
                // Applied left to right: centre the source rectangle on the origin, scale texture
                // pixels to the particle size (a 32-pixel frame at size 16 gives 0.5), rotate,
                // move to the particle, then apply the parent's transform.
                var transform = Matrix.CreateTranslation(-source.Width * 0.5f, -source.Height * 0.5f, 0)
                                * Matrix.CreateScale(particle.size / source.Width, particle.size / source.Height, 1)
                                * Matrix.CreateRotationZ(particle.rotation)
                                * Matrix.CreateTranslation(particle.position.X, particle.position.Y, 0)
                                * parentMatrix;
                // Color variance and speeds can leave the 0 to 1 range, so the color is clamped
                // before the emitter's composite color tints it.
                var quad = createQuad(frame.texture, source, ref transform, new Color(Vector4.Clamp(particle.color, Vector4.Zero, Vector4.One) * tint), TextureFlip.NONE);
                Stage.drawBatch.draw(frame.texture, ref quad);
            }
        }

        private float get(string key, int index = 0)
        {
            return _resource.getValue(key, index);
        }

        /// <summary>
        /// The key's value plus its variance (the number after it) times a random -1..1.
        /// </summary>
        private float vary(string key)
        {
            // Speed 100 with variance 20 gives a value from 80 to 120.
            return get(key) + get(key, 1) * spread();
        }

        private Vector4 varyColor(string key)
        {
            var color = new Vector4(get(key), get(key, 1), get(key, 2), get(key, 3));
            var variance = new Vector4(get(key, 4), get(key, 5), get(key, 6), get(key, 7));
            // One random factor scales all four variances, so the channels shift together.
            return color + variance * spread();
        }

        private static float spread()
        {
            // Uniform in -1 to 1.
            return (float)RandomUtil.random.NextDouble() * 2 - 1;
        }
    }
}
