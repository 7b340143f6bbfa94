/*
 * A pooled one-shot burst of sprite particles. create takes an object from the pool, whose
 * initAction resets every tunable field to defaults, and sets a single resource or a resource set;
 * fields changed afterwards are read when onInitialize creates all particles at once. Each
 * particle gets a random position, speed, direction and lifetime, with per-update steps
 * precomputed so scale and color reach their end values over the lifetime. Updates advance
 * particles scaled by speedMult, drop expired ones and remove the component when none remain;
 * disposal detaches sprites and returns the object to the pool.
 */
using System.Collections.Generic;
using ActionLib.Common.Utils;
using ActionLib.Display;
using ActionLib.Display.Utils;
using ActionLib.Engine.Particles;
using ActionLib.Engine.Resources;
using ActionLib.Motion.Properties;
using Melrelix.Location.Abstracts;
using Microsoft.Xna.Framework;

namespace Melrelix.Location.Components
{
    /// <summary>
    /// A value type: onUpdate edits a copy and must store it back into the list, or the changes are
    /// lost.
    /// </summary>
    struct ExplodeParticle
    {
        public Sprite  sprite;
        public Vector2 position;
        public Vector2 speed;
        public Vector2 speedStep;
        public float   rotation;
        public float   rotationStep;
        public float   size;
        public float   sizeStep;
        /// <summary>
        /// A float because it drops by speedMult each update, which may be fractional.
        /// </summary>
        public float   framesToLeave;
        /// <summary>
        /// Channels are held as floats from 0 to 1 so small per-update steps accumulate.
        /// </summary>
        public Color4f color;
        public Color4f colorStep;

        public bool isSpriteOnStage => sprite != null && sprite.isOnStage;
    }

    class ParticlesExplode : LocController
    {
        /// <summary>
        /// Used only as the list's starting capacity; more particles still fit.
        /// </summary>
        public const int MAX_SPRITES      = 16;

        /// <summary>
        /// Getter and setter pair so tweens can drive speedMult.
        /// </summary>
        public static readonly ActionLib.Motion.Properties.FloatProperty<ParticlesExplode> SPEED_MULT = new FloatProperty<ParticlesExplode>((o) => { return o.speedMult; }, (o, v) => { o.speedMult = v; });

        private static readonly ObjectPool<ParticlesExplode> _pool = new ObjectPool<ParticlesExplode>()
        {
            objectFactory = ()     => { return new ParticlesExplode(); },
            initAction    = (it)   => { it.init(); }
        };

        public SpriteResource                     resource;
        public DisplayContainer                   layer;
        public SpriteResource[]                   resourceSet;
        
        private List<ExplodeParticle>             _particles;

        /// <summary>
        /// -1 means each particle shows its index modulo the sprite's frame count.
        /// </summary>
        public int                                resourceFrameNum;
        public Vector2                            gravity;
        public Vector2                            position;
        public Vector2                            positionVariance;

        public int                                particlesCount;
        public float                              startScale;
        public float                              endScale;

        public Color                              startColor;
        public Color                              endColor;

        public float                              direction;
        public float                              directionVariance;

        public float                              minSpeed;
        public float                              maxSpeed;
        
        public int                                minLifeTime;
        public int                                maxLifeTime;

        /// <summary>
        /// 1 is normal; 0.5 halves movement per update and doubles the updates each particle lives.
        /// </summary>
        public float                              speedMult;
        
        public ParticlesExplode()
        {
            _particles = new List<ExplodeParticle>(MAX_SPRITES);
        }

        public List<ExplodeParticle> particles => _particles;

        public static ParticlesExplode create(SpriteResource resource, DisplayContainer layer)
        {
            ParticlesExplode emitter = _pool.getObject();
            emitter.resource = resource;
            emitter.resourceSet = null;
            emitter.layer = layer;
            return emitter;
        }


        public static ParticlesExplode create(SpriteResource[] resourceSet, DisplayContainer layer)
        {
            ParticlesExplode emitter = _pool.getObject();
            emitter.resource = null;
            emitter.resourceSet = resourceSet;
            emitter.layer = layer;
            // One particle per resource in the set unless particlesCount is changed later.
            emitter.particlesCount = resourceSet.Length;
            return emitter;
        }

        public static void initPool(int count) {
            _pool.precacheObjects(count);
        }

        private void init()
        {
            gravity = new Vector2(0, LocConstants.PARTICLE_GRAVITY);
            position = Vector2.Zero;
            positionVariance = Vector2.Zero;

            particlesCount = 1;
            startScale = 1;
            endScale = 1;
            startColor = new Color(1f, 1f, 1f, 1f);
            endColor = new Color(1f, 1f, 1f, 1f);

            direction = 0;
            directionVariance = 0;

            resourceFrameNum = -1;

            // Speeds are units per update, since onUpdate adds speed to position each update.
            minSpeed = 5;
            maxSpeed = 8;
            
            minLifeTime = 1000;
            maxLifeTime = 1500;

            speedMult = 1;
        }

        override protected void onInitialize()
        {
            isUpdatable = true;
            createSprites();
        }

        override protected void onDispose()
        {
            foreach (ExplodeParticle particle in _particles)
            {
                // Sprites must leave the layer here; clearing the list alone would leave them
                // attached.
                particle.sprite.detachFromContainer();
            }
            _particles.Clear();
            layer = null;
            base.onDispose();
            // Returned to the pool last, after base disposal.
            _pool.putObject(this);
        }

        override protected void onUpdate()
        {
            // Walking backwards keeps RemoveAt from shifting unvisited particles.
            for (int i = _particles.Count - 1; i >= 0; i--)
            {
                ExplodeParticle particle = _particles[i];
                // With speedMult 2, a particle with 90 frames left expires after 45 updates.
                particle.framesToLeave -= speedMult;

                // A particle stays while it has life left and its Y is less than LOC_HEIGHT.
                bool shouldRemb = particle.framesToLeave > 0 && particle.position.Y < LOC_HEIGHT;

                if (!shouldRemb)
                {
                    particle.sprite.detachFromContainer();
                    _particles.RemoveAt(i);

                } else {
                    // Position moves with the current speed before gravity changes the speed.
                    particle.position += speedMult * particle.speed;
                    particle.speed += speedMult * particle.speedStep;
                    particle.rotation += speedMult * particle.rotationStep;
                    particle.size += speedMult * particle.sizeStep;
                    particle.color.R += speedMult * particle.colorStep.R;
                    particle.color.G += speedMult * particle.colorStep.G;
                    particle.color.B += speedMult * particle.colorStep.B;
                    particle.color.A += speedMult * particle.colorStep.A;

                    particle.sprite.position = particle.position;
                    particle.sprite.rotation = particle.rotation;
                    particle.sprite.color = particle.color.toColor();
                    particle.sprite.scaleXY = particle.size;

                    _particles[i] = particle;
                }
            }

            // With particlesCount 0 the list starts empty and the first update removes the
            // component.
            if (_particles.Count == 0)
            {
                removeSelf();
            }
        }

        private void createSprites()
        {
            for (int i = 0; i < particlesCount; i++)
            {
                if (resourceSet != null)
                {
                    // A set of 3 with 7 particles uses resources 0, 1, 2, 0, 1, 2, 0.
                    resource = resourceSet[i % resourceSet.Length];
                }
                _particles.Add(createParticle(i, resource));
            }
        }

        private ExplodeParticle createParticle(int particleNum, SpriteResource particleResource)
        {
            float speed = (float)(RandomUtil.randomFloat(minSpeed, maxSpeed));
            // Direction is in radians, spread by half the variance each way: direction 1.5 with
            // variance 1 gives 1.0 to 2.0.
            float dir = RandomUtil.randomFloat(direction - 0.5 * directionVariance, direction + 0.5 * directionVariance);
            int framesToLeave = Stage.timeToFrames(RandomUtil.randomInt(minLifeTime, maxLifeTime));
            ExplodeParticle particle = default(ExplodeParticle);

            // The spawn point is random within a box of positionVariance centered on position.
            particle.position       = new Vector2(RandomUtil.randomFloat(position.X - 0.5f * positionVariance.X, position.X + 0.5f * positionVariance.X), RandomUtil.randomFloat(position.Y - 0.5f * positionVariance.Y, position.Y + 0.5f * positionVariance.Y));
            particle.speed          = new Vector2((float)(speed * System.Math.Cos(dir)), (float)(speed * System.Math.Sin(dir)));
            particle.speedStep      = gravity;

            // Rotation starts at 0 and spins by a random amount up to 0.05 either way each update.
            particle.rotationStep   = RandomUtil.randomFloat(-0.05, 0.05);

            particle.framesToLeave  = framesToLeave;

            particle.size           = startScale; 
            // Scale 1 to 0 over 60 frames gives -1/60 per update, reaching endScale when the
            // particle expires at speedMult 1.
            particle.sizeStep       = (endScale - startScale)/(framesToLeave);
            particle.color          = Color4f.fromColor(startColor);
            // Color bytes are divided by 255 to match the 0 to 1 float channels.
            particle.colorStep      = new Color4f((endColor.R/255.0f - startColor.R/255.0f)/framesToLeave, (endColor.G/255.0f - startColor.G/255.0f)/framesToLeave, (endColor.B/255.0f - startColor.B/255.0f)/framesToLeave, (endColor.A/255.0f - startColor.A/255.0f)/framesToLeave);

            Sprite particleSprite = Sprite.getFromPool(particleResource);
            particleSprite.currentFrame = resourceFrameNum < 0 ? particleNum % particleSprite.totalFrames : resourceFrameNum;
            particleSprite.position = particle.position;
            particleSprite.rotation = particle.rotation;
            particleSprite.color    = particle.color.toColor();
            particle.sprite         = particleSprite;

            // Index 0 puts the particle behind the layer's existing children.
            layer.addChildAt(particleSprite, 0);

            return particle;
        }
    }
}
