/*
 * Static reactions of a character to physics contacts and to aiming, reading shared location and
 * application state through the loc and app singletons. Each contact method switches the
 * character's state, adjusts its Farseer body through the physics wrapper, attaches joints, starts
 * effects and sounds, and reports level outcomes or, in editor behaviour, achievements. Sticky
 * contacts pass through findSticky, processSticky and createStickyJoint before the sticked state
 * receives the weld joint as a component. activateSight and deactivateSight work as a pair:
 * deactivation reads the sight's impulse before removing the sight, then switches the character to
 * the fly state and launches it.
 */
using ActionLib.Display;
using ActionLib.Display.Utils;
using ActionLib.Engine.Resources;
using System;
using ActionLib.Engine.Renderers;
using Melrelix.Location.Components;
using Melrelix.Location.Data;
using Melrelix.Location.Elements.Char.States;
using Melrelix.Location.Elements.Sticky;
using Melrelix.Physics;
using Melrelix.Physics.Collision;
using Melrelix.Physics.Joints;
using Melrelix.Bundles;
using Melrelix.Location.Actions;
using Melrelix.Utils;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using ActionLib.Common.Utils;
using ActionLib.Engine.Data;
using Microsoft.Xna.Framework;
using FarseerPhysics.Factories;
using Melrelix.Location.Elements.Char.Components;

namespace Melrelix.Location.Elements.Char.Actions
{
    class CharActions
    {
        /// <summary>
        /// Each access reads the current singleton instance, so nothing is held across location or
        /// application instances.
        /// </summary>
        private static GameLocation loc { get { return GameLocation.instance; } }
        private static Application app { get { return Application.instance; } }
        
        /// <summary>
        /// Red maps to the purple character and purple to the red one; any other type falls back to
        /// the red character.
        /// </summary>
        private static CharEntity getOtherChar(CharEntity current)
        {
            switch (current.type)
            {
                case CharType.RED:
                    return loc.charPurple;
                    
                case CharType.PURPLE:
                    return loc.charRed;
            }

            return loc.charRed;
        }

        /// <summary>
        /// Pins a character that touched a thorn to the touched body and fails the level. The
        /// thorned state is set before the joint is added, because the joint becomes a component of
        /// whatever state is current at that point.
        /// </summary>
        public static void contactThorn(CharEntity charEntity, PhysicsContact contact)
        {
            charEntity.state = charEntity.thornedState;

            // As a sensor the body stops producing collision responses; resetting dynamics clears
            // its velocities, and the mass data is recomputed so the weld at the body's world
            // center holds it where it touched.
            charEntity.body.isSensor = true;
            charEntity.body.boxBody.ResetDynamics();
            charEntity.body.boxBody.ResetMassData();
            
            PhysicsBody body = ContactUtil.findContactBody(charEntity, contact);

            PhysicsWeldJoint joint = new PhysicsWeldJoint(
                loc.world,
                charEntity.body,
                body,
                charEntity.body.worldCenter
            );

            charEntity.state.addComponent(joint);

            // A level already lost or already at the goal keeps its outcome, so a second thorn hit
            // or a hit after reaching the lamp starts no further fail action.
            if (loc.gameState != GameState.LOSE && 
                loc.gameState != GameState.GOAL
            )
            {
                LevelFailAction.execute();
            }
        }

        /// <summary>
        /// Consumes a flash body touched by a living character: it plays a one-shot effect at the
        /// flash, removes the flash, plays the electric animation, counts the hit and, in editor
        /// behaviour, credits the achievement.
        /// </summary>
        public static void contactFlash(CharEntity charEntity, PhysicsContact contact)
        {
            if (charEntity.isDead)
            {
                return;
            }
            
            // The parent of the touched body is cast to ActorEntity, so a parent of another type
            // makes the cast throw; a null parent ends the method before any effect is shown.
            ActorEntity destrBody = (ActorEntity) ContactUtil
                .findContactBody(charEntity, contact).parent;

            if (destrBody == null)
            {
                return;
            }

            // This cast requires the flash's renderer to be a MovieClipRenderer; only its layer is
            // read.
            MovieClipRenderer destrBodyRenderer = (MovieClipRenderer)destrBody.renderer;

            // The effect plays once to its end, and its completion handler then removes it; it
            // takes the flash's position and layer, which are read before the flash is removed.
            SpriteRenderer thunder = new SpriteRenderer(LocBundle.flash_effect_matching);
            AnimationUtil.playToEnd(thunder);
            thunder.playCompleteHandler = delegate(DisplayObjectRenderer obj)
            {
                obj.removeSelf();
            };
            thunder.position = destrBody.position.vector;
            thunder.layer = destrBodyRenderer.layer;
            thunder.sprite.setAnchorRelative(0.3f, 0.3f);
            loc.engine.addComponent(thunder);
            
            // kill destroyable body
            destrBody.removeSelf();

            // While the sight is active, the animation is left alone. Otherwise, in the goal state
            // the lamp variant of the electric animation is chosen, and it is played through
            // playTime with 170.
            if (!charEntity.charState.sightIsActive)
            {
                CharAnims anim = charEntity.state is CharGoalState ?
                    CharAnims.char_an_electric_lamp :
                    CharAnims.char_an_electric;
                
                charEntity.charState.rendererController.playTime(anim, 170);
            }

            SoundHelper.playShort(SoundRes.lightning);

            // The counter grows on every accepted hit, whatever the behaviour; only the
            // achievement depends on editor behaviour.
            loc.flashCount += 1;

            if (loc.behaviour == LocBehaviour.EDITOR)
            {
                app.data.achievements.collectFlash();
            }
        }


        /// <summary>
        /// Attaches the character to the lamp and completes the level. The lamp fixture ContactUtil
        /// finds for this contact gets a fixed density of 0.0149, the character's mass data is
        /// recomputed, its velocity is halved, and high angular and linear damping slow its further
        /// motion.
        /// </summary>
        public static void contactLamp(CharEntity charEntity, PhysicsContact contact)
        {
            // change lamp density
            ContactUtil.findContactFixture(loc.lamp, contact).Shape.Density = 0.0149f;
            charEntity.body.boxBody.ResetMassData();
            charEntity.body.boxBody.LinearVelocity *= 0.5f;
            charEntity.body.angularDamping = 300f;
            charEntity.body.linearDamping = 5f;
            
            // try to correct character position
            charEntity.body.position.vector = new Vector2(
                loc.lamp.body.position.vector.X,
                loc.lamp.body.position.vector.Y + 0.001f
            );
            charEntity.body.applyPosition();

            // correct character rotation
            charEntity.body.rotation.angle = 0;
            charEntity.body.applyRotation();

            // Two joints are created directly in the Farseer world, and neither is stored: a
            // distance joint from the body at the rope's last segment to the character, reusing
            // that segment's local anchors, and a weld joint between the lamp and the character at
            // zero local anchors.
            PhysicsRopeJoint ropeJoint = loc.lamp.rope;

            JointFactory.CreateDistanceJoint(
                loc.world.boxWorld, 
                ropeJoint.lastJoint.BodyA, 
                charEntity.body.boxBody,
                ropeJoint.lastJoint.LocalAnchorA, 
                ropeJoint.lastJoint.LocalAnchorB,
                false
            );

            JointFactory.CreateWeldJoint(
                loc.world.boxWorld, 
                loc.lamp.body.boxBody, 
                charEntity.body.boxBody, 
                new Vector2(), 
                new Vector2(), 
                false
            );
            
            // The lamp's velocity is halved, its renderer is hidden and its body becomes a sensor.
            // If a ceiling body exists it is removed, and the ceiling renderer is set to the
            // character's position and rotation, with its sprite anchor shifted by 30 on Y.
            loc.lamp.body.boxBody.LinearVelocity *= 0.5f;
			// hide lamp
            loc.lamp.renderer.visible = false;
            loc.lamp.body.isSensor = true;

            if (loc.lamp.ceiling != null)
            {
                loc.lamp.ceiling.body.removeSelf();
            }

            if (loc.lamp.ceilingRenderer != null)
            {
                loc.lamp.ceilingRenderer.renderPosition = charEntity.position;
                loc.lamp.ceilingRenderer.renderRotation = charEntity.rotation;
                loc.lamp.ceilingRenderer.sprite.anchor += new Vector2(0, 30);
            }

            // The goal state and the front layer are applied before the game-state check, so they
            // take effect in every game state.
            charEntity.state = charEntity.goalState;

            charEntity.renderer.layer = loc.frontElementsLayer;

            // A lamp reached while playing, or after a loss has already been signalled, cancels
            // the fail action and then runs the complete action; in other states no outcome is
            // reported.
            if (loc.gameState == GameState.PLAY ||
                loc.gameState == GameState.LOSE)
            {
                if (loc.lightingController != null)
                {
                    loc.lightingController.goal();
                }
                
                if (loc.behaviour == LocBehaviour.EDITOR)
                {
                    app.data.achievements.gotLamp(loc);
                }
                
                LevelFailAction.cancel();
                LevelCompleteAction.execute();
            }
        }

        /// <summary>
        /// Plays the rebound animation and, in editor behaviour, credits the saucepan achievement.
        /// </summary>
        public static void contactSaucepan(CharEntity charEntity, PhysicsContact contact)
        {
            charEntity.charState.rendererController.play(CharAnims.char_an_fly_rebound);
            
            if (loc.behaviour == LocBehaviour.EDITOR)
            {
                app.data.achievements.useSaucepan();
            }
        }
        
        /// <summary>
        /// Bounces the character off the other one, but only while the game is in PLAY and the
        /// character is neither thorned nor at the goal.
        /// </summary>
        public static void contactChar(CharEntity charEntity, PhysicsContact contact)
        {
            if (loc.gameState != GameState.PLAY ||
                charEntity.state is CharThornedState ||
                charEntity.state is CharGoalState
            )
            {
                return;
            }

            // The touched body's parent must be the other CharEntity, or the cast throws.
            CharEntity otherChar = (CharEntity)ContactUtil.findContactBody(charEntity, contact).parent;

            CharState state = (CharState)charEntity.state;

            // Particles appear only at performance level 1 or above; typeNum selects 0 for red and
            // 1 for other types from the per-type beating animations.
            if (app.performanceLevel.level >= 1)
            {
                loc.showParticleEffect(
                    CharAnims.char_beating.anims[charEntity.typeNum],
                    charEntity.position,
                    loc.stickyFrontLayer
                );
            }
            
            if (!state.sightIsActive)
            {
                charEntity.charState.rendererController.play(CharAnims.char_an_fly_rebound);
            }

            // The velocity is replaced, not added to: it is the rebound axis from the other
            // character's position to this body's world center, scaled by the configured
            // reboundPower.
            charEntity.body.linearVelocity =
                Geom.getReboundAxis(
                    otherChar.position.toVector(),
                    charEntity.body.worldCenter
                ) * app.data.config.reboundPower;

            SoundHelper.playShort(SoundRes.char_hits_char);

            if (loc.behaviour == LocBehaviour.EDITOR)
            {
                if (charEntity.type == CharType.RED)
                {
                    app.data.achievements.reboundRed();
                }
                else
                {
                    app.data.achievements.reboundPurple();
                }
            }
        }

        /// <summary>
        /// Reacts to an ordinary surface hit with the hit animation and particles. Nothing happens
        /// while the sight is initialized, or in the sticked state unless the fixture ContactUtil
        /// finds for this character is a sensor.
        /// </summary>
        public static void contactCommon(CharEntity charEntity, PhysicsContact contact)
        {
            if (charEntity.charState.sight.isInitialized)
            {
                return;
            }

            if (charEntity.state is CharStickedState &&
                !ContactUtil.findContactFixture(charEntity, contact).IsSensor)
            {
                return;
            }
            
            // A flying character's main animation becomes post-hit before the hit animation is
            // played to its end.
            if (charEntity.state is CharFlyState)
            {
                charEntity.charState.rendererController.mainAnim = CharAnims.char_an_post_hit;
            }
            
            charEntity.charState.rendererController.playToEnd(CharAnims.char_an_hit);

            if (app.performanceLevel.level >= 1)
            {
                loc.showParticleEffect(
                    CharAnims.char_beating.anims[charEntity.typeNum],
                    charEntity.position,
                    loc.stickyFrontLayer
                );
            }
        }
        
        /// <summary>
        /// Glues the character to a sticky surface.
        /// </summary>
        public static void contactSticky(CharEntity charEntity, PhysicsContact contact)
        {
            StickyEntity sticky = findSticky(charEntity, contact);

            // temp fix
            if (Stage.tick - charEntity.stickedState.destroyStep < 5 &&
                charEntity.stickedState.sticky == sticky)
            {
                return;
            }
            
            // The speed is read before ResetDynamics clears the body's velocity, so the particle
            // burst matches the impact speed.
            float linearVelocity = charEntity.body.boxBody.LinearVelocity.Length(); 

            processSticky(charEntity, contact);
            
            PhysicsWeldJoint joint = createStickyJoint(charEntity, contact);
            charEntity.body.boxBody.ResetDynamics();
            
            // activate sticked state
            charEntity.stickedState.joint = joint;
            charEntity.stickedState.sticky = sticky;
            charEntity.state = charEntity.stickedState;
            charEntity.stickedState.addComponent(joint);

            // Particles appear only while playing and only for speeds above 0.01, which keeps
            // addParticles at one particle or more.
            if (loc.gameState == GameState.PLAY &&
                linearVelocity > 0.01)
            {
                addParticles(loc.world.fromBoxVector(charEntity.body.boxBody.Position), linearVelocity);
            }

            if (loc.behaviour == LocBehaviour.EDITOR)
            {
                app.data.achievements.sticky();
            }
        }
        
        /// <summary>
        /// On separation only the surface reaction and the sounds run; the state is not changed
        /// here.
        /// </summary>
        public static void separateSticky(CharEntity charEntity, PhysicsContact contact)
        {
            processSticky(charEntity, contact);
        }

        /// <summary>
        /// Shared by contact and separation. It passes the character's current velocity to the
        /// sticky's renderer and, while playing, plays both sticky sounds.
        /// </summary>
        private static void processSticky(CharEntity charEntity, PhysicsContact contact)
        {
            StickyEntity sticky = findSticky(charEntity, contact);

                sticky.stickyRenderer.processCharCollision(
                    charEntity.body.boxBody.LinearVelocity
                );

            if (loc.gameState == GameState.PLAY)
            {
                    SoundHelper.playShort(SoundRes.sticky);
                    SoundHelper.playShort(SoundRes.sticky_fall);
            }
        }

        /// <summary>
        /// Turns the character to match the contact, then welds it to the touched body at its world
        /// center with collision between the two disabled.
        /// </summary>
        private static PhysicsWeldJoint createStickyJoint(CharEntity charEntity, PhysicsContact contact)
        {
            StickyEntity sticky = findSticky(charEntity, contact);
            PhysicsBody otherBody = ContactUtil.findContactBody(charEntity, contact);
            
            // If fixture A of the contact is a circle, the angle is π minus the angle from the
            // character's center to the sticky's rotation point. Otherwise it is atan2 of the
            // contact normal, plus the touched body's rotation, minus 1.5π. For example, a normal
            // of (0, -1) on an unrotated body gives -π/2 - 1.5π = -2π, which is upright.
            bool isCircleA = contact.boxContact.FixtureA.Shape.ShapeType == ShapeType.Circle;
            
            double angle = isCircleA ? 
                // correct angle regards normal and body
                Math.PI - Geom.getAngle(charEntity.body.worldCenter, sticky.rotationPoint) :
                Math.Atan2(contact.normalPoint.Y, contact.normalPoint.X) + otherBody.rotation.angle - Math.PI * 1.5;

            charEntity.rotation.angle = angle;
            charEntity.body.applyRotation();
            
            PhysicsWeldJoint joint = new PhysicsWeldJoint(
                loc.world,
                charEntity.body,
                otherBody,
                charEntity.body.worldCenter,
                charEntity.body.worldCenter
            );

            joint.collideConnected = false;
            
            return joint;
        }

        /// <summary>
        /// The particle count grows linearly with impact speed. The speed is clamped to 0..6, the
        /// count is 1 + 5·v/6, and the result is truncated to an integer: speed 3 gives 3.5, so 3
        /// particles, and speed 6 or more gives 6.
        /// </summary>
        private static void addParticles(Vector2 position, float linearVelocity)
        {
            linearVelocity = MathHelper.Clamp(linearVelocity, 0, 6);
            
            float particlesMultiplier = 1 + 5 * linearVelocity / 6;

            ParticlesExplode ex = ParticlesExplode.create(
                LocBundle.sticky_particle, loc.wallShadowLayer);
            
            ex.position = position;
            ex.positionVariance = new Vector2(40f, 40f);
            ex.direction = (float) -(Math.PI * 0.5f);
            ex.directionVariance = (float) (Math.PI * 0.9f);
            ex.particlesCount = (int) particlesMultiplier;
            ex.startScale = 1f;
            ex.endScale = 0.5f;
            ex.endColor = new Microsoft.Xna.Framework.Color(1, 1, 1, .5f);
            ex.minLifeTime = 2000;
            ex.maxLifeTime = 4000;
            ex.minSpeed = 3;
            ex.maxSpeed = 6;
            
            loc.engine.addComponent(ex);
        }

        /// <summary>
        /// Reads the StickyEntity from the contact fixture's UserData, which must be a FixtureData
        /// whose userData is a StickyEntity; any other data makes one of the casts throw.
        /// </summary>
        private static StickyEntity findSticky(PhysicsEntity ownerEntity, PhysicsContact contact)
        {
            FarseerPhysics.Dynamics.Fixture stickyFixture =
                ContactUtil.findContactFixture(ownerEntity, contact);
            
            return (StickyEntity) ((FixtureData) stickyFixture.UserData).userData;
        }
        
        /// <summary>
        /// Starts aiming, and does nothing if the sight is already initialized. The state is
        /// notified first; then the current animation stops, the character's renderer is hidden,
        /// the sight is added as a state component, and the entity raises its sight event with
        /// true.
        /// </summary>
        public static void activateSight(CharState state)
        {
            if (state.sight.isInitialized)
            {
                return;
            }
            
            state.onSightActivateEvent(true);
            
            state.charEntity.charState.rendererController.stop();
            state.charEntity.renderer.visible = false;
            state.addComponent(state.sight);
            state.charEntity.sightWasActive = true;
            state.charEntity.dispatchSightActivateEvent(true);
        }

        /// <summary>
        /// Ends aiming, and does nothing if no sight is initialized. The impulse and canJump are
        /// read before the sight component is removed; passing withJump as false ends aiming
        /// without a launch.
        /// </summary>
        public static void deactivateSight(CharState state, bool withJump = true)
        {
            if (!state.sight.isInitialized)
            {
                return;
            }
            
            state.onSightActivateEvent(false);
            
            state.charEntity.renderer.visible = true;
            state.charEntity.sightWasActive = false;

            Vector2 vec = state.sight.impulse;
            bool doJump = state.sight.canJump && withJump;
            state.removeComponent(state.sight);

            // On a jump, a sticked state records the current tick for contactSticky's 5-tick
            // guard. The character then enters the fly state, its velocity is replaced by the
            // impulse, and activity is dispatched; the jump is counted, its per-type sound is
            // played and it is announced through the location's shoot event.
            if (doJump)
            {
                CharEntity charEntity = state.charEntity;

                if (state is CharStickedState)
                {
                    CharStickedState stickedState = (CharStickedState) state;
                    stickedState.destroyStep = Stage.tick;
                }
                
                charEntity.state = state.charEntity.flyState;

                charEntity.body.boxBody.ResetDynamics();
                charEntity.body.linearVelocity = vec;
                charEntity.activityListener.dispatchActivity();
                
                loc.jumpsCount += 1;

                SoundResource jumpSound = CharAnims.char_an_fly.sounds[charEntity.typeNum];
                SoundHelper.playShort(jumpSound);

                loc.dispatchCharShootEvent(charEntity);

                if (loc.behaviour == LocBehaviour.EDITOR)
                {
                    if (charEntity.type == CharType.RED)
                    {
                        app.data.achievements.redJump();
                    }
                    else
                    {
                        app.data.achievements.purpleJump();
                    }
                }
            }
            else
            {
                state.charEntity.dispatchSightActivateEvent(false);
            }
        }
    }
}
