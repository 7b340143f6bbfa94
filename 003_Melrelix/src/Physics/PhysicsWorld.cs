/*
 * Owns the Farseer world and advances it one fixed time step per component update. It converts
 * between game units and physics units by dividing or multiplying by worldScale, and wraps Farseer
 * queries so that callers pass and receive game-unit positions and wrapper types. The constructor
 * creates the world first, then the contact manager that wraps the world's contact manager, then a
 * ground body, so the declared field defaults for gravity and scale apply from the start. Contact
 * listeners are looked up and removed by tag pairs through the contact manager.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using ActionLib.Engine.Core;
using ActionLib.Common.Logging;

using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;

using Melrelix.Physics.Collision;
using FarseerPhysics.Factories;
using FarseerPhysics.Dynamics.Joints;
using ActionLib.Common.Interfaces;
using FarseerPhysics.Collision;

using Melrelix.Physics.Joints;

namespace Melrelix.Physics
{
    public class PhysicsWorld : Component
    {
        /// <summary>
        /// Set once by the constructor to a small sensor circle whose fixture data is "ground" and
        /// "sensor".
        /// </summary>
        public PhysicsBody groundBody { get; private set; }

        /// <summary>
        /// Game units per physics unit. With the default 22.5, a game distance of 45 becomes 2
        /// physics units. A change affects only conversions made afterwards.
        /// </summary>
        public float worldScale
        {
            get { return _worldScale; }
            set { _worldScale = value; }
        }
        public float timeStep
        {
            get { return _timeStep; }
            set { _timeStep = value; }
        }

        /// <summary>
        /// The setter also writes into the Farseer world. Without that, a new value would be stored
        /// here but never reach the simulation.
        /// </summary>
        public Vector2 gravity
        {
            get { return _gravity; }
            set
            {
                _gravity = value;
                _boxWorld.Gravity = _gravity;
            }
        }

        public World boxWorld
        {
            get { return _boxWorld; }
        }

        private World _boxWorld;
        private PhysicsContactManager _contactManager;
        private float _worldScale = 22.5f;
        private float _timeStep = 1.0f / 60.0f;
        /// <summary>
        /// The default gravity points along positive Y with magnitude 10. It is passed to the World
        /// when the world is constructed.
        /// </summary>
        private Vector2 _gravity = new Vector2(0.0f, 10f);

        public PhysicsWorld()
        {
            _boxWorld = new World(_gravity);
            _contactManager = new PhysicsContactManager(_boxWorld.ContactManager);

            createGroundBody();

            // Lets the Component base call onUpdate, which is the only place the world advances on
            // its own.
            isUpdatable = true;
        }

        /// <summary>
        /// Advances the simulation count fixed steps at once, outside the normal update. A count of
        /// zero or less does nothing.
        /// </summary>
        public void doForceStep(int count) 
        {
            for(int i=0; i < count; i++) {
                _boxWorld.Step(_timeStep);
            }
        }

        /// <summary>
        /// Uses the fixed timeStep rather than the real frame time, so the simulation runs slower
        /// or faster with the frame rate.
        /// </summary>
        protected override void onUpdate()
        {
            _boxWorld.Step(_timeStep);
        }

        #region EVENTS

        /// <summary>
        /// tagB defaults to null, which gives a listener keyed by tagA alone. The lookup itself is
        /// done by the contact manager.
        /// </summary>
        public PhysicsContactListener getContactListener(object tagA, object tagB = null)
        {
            if (tagA == null)
            {
                new NullReferenceException();
            }
            return _contactManager.getListener(tagA, tagB);
        }

        public void removeContactListener(object tagA, object tagB = null)
        {
            _contactManager.removeListener(tagA, tagB);
        }

        #endregion

        private void createGroundBody()
        {
            groundBody = new PhysicsBody(this, BodyFactory.CreateCircle(_boxWorld, 0.1f, 1.0f, null));
            groundBody.setFixtureData("ground", "sensor");
            groundBody.isSensor = true;
        }

        public Vector2 toBoxVector(Vector2 point)
        {
            return point / _worldScale;
        }

        public Vector2 fromBoxVector(Vector2 vector)
        {
            return vector * _worldScale;
        }

        public float toBoxUnit(float value)
        {
            return value / _worldScale;
        }

        public float fromBoxUnit(float value)
        {
            return value * _worldScale;
        }

        #region CALLBACKS

        /// <summary>
        /// Builds a tiny box around the converted point and collects the PhysicsBody stored in each
        /// overlapping fixture's body UserData. Fixtures whose body has no UserData are skipped.
        /// The callback runs once per fixture, so a body with several fixtures can appear more than
        /// once. Because QueryAABB tests bounding boxes, a body whose box covers the point but
        /// whose shape does not is also included.
        /// </summary>
        public List<PhysicsBody> getBodiesUnderPoint(Vector2 point)
        {
            var boxPoint = toBoxVector(point);
            AABB aabb;
            // This is the half-size of the query box on each axis, in physics units.
            float largeValue = 1.1920929e-07f;
            Vector2 d = new Vector2(largeValue, largeValue);
            aabb.LowerBound = boxPoint - d;
            aabb.UpperBound = boxPoint + d;

            var result = new List<PhysicsBody>();
            _boxWorld.QueryAABB(found => 
                { 
                    if(found.Body.UserData != null)
                    {
                        result.Add((PhysicsBody)found.Body.UserData); 
                    }
                    // Returning true keeps the query going, so every overlapping fixture is
                    // visited.
                    return true; 
                }, ref aabb);
            
            return result;
        }

        /// <summary>
        /// The from and to points are converted to physics units, and each hit point is converted
        /// back to game units. The normal and fraction are passed through unchanged. The callback's
        /// return value goes straight to Farseer, which uses it, in the Box2D manner, to ignore,
        /// clip or stop the ray.
        /// </summary>
        public void rayCast(Func<PhysicsFixture, Vector2, Vector2, float, float> callBack, Vector2 from, Vector2 to)
        {
            _boxWorld.RayCast((fixture, point, normal, fraction) =>
                {
                    var result = callBack(new PhysicsFixture(fixture), fromBoxVector(point), normal, fraction);

                    return result;

                }, toBoxVector(from), toBoxVector(to));
        }

        /// <summary>
        /// aa is used as the lower bound and bb as the upper bound, both in game units. A callback
        /// that returns false stops the query.
        /// </summary>
        public void queryAABB(Func<PhysicsFixture, bool> callback, Vector2 aa, Vector2 bb)
        {
            var aabb = new AABB(toBoxVector(aa), toBoxVector(bb));
            _boxWorld.QueryAABB((fixture) =>
                {
                    return callback(new PhysicsFixture(fixture));
                }, ref aabb);
        }

        /// <summary>
        /// Converts the point to physics units and wraps the fixture Farseer reports at that point.
        /// </summary>
        public PhysicsFixture testPoint(Vector2 point)
        {
            FarseerPhysics.Dynamics.Fixture fixture = _boxWorld.TestPoint(toBoxVector(point));
            return new PhysicsFixture(fixture);
        }

        #endregion
    }
}
