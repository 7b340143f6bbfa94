using System;
using System.Collections.Generic;
using System.Linq;
using ActionLib.Common.Utils;
using ActionLib.Engine.Core;
using ActionLib.Engine.Data;
using ActionLib.Motion.Properties;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using Melrelix.Physics.Collision;
using Microsoft.Xna.Framework;

namespace Melrelix.Physics
{
    /// <summary>
    /// A Farseer body in pixels; its UserData is this wrapper and every fixture's UserData is a
    /// FixtureData. As a component it keeps position and rotation in step with the body: a moving
    /// body writes its place into them, a static one is moved to wherever they say.
    /// </summary>
    public class PhysicsBody : Component
    {
        /// <summary>
        /// Tweens the angle and moves the body with it.
        /// </summary>
        public static readonly FloatProperty<PhysicsBody> ROTATION = new FloatProperty<PhysicsBody>(
            body => (float)body.rotation.angle,
            (body, value) => { body.rotation.angle = value; body.applyRotation(); });

        private const string SENSOR_TYPE = "sensor";
        private const float ARC_THICKNESS = 10;

        /// <summary>
        /// Raised for each contact this body begins, while collideDetection is on.
        /// </summary>
        public event Action<PhysicsContact> onCollision;

        private readonly PhysicsWorld _world;
        private readonly Body _boxBody;
        private bool _collideDetection;

        public Position position = new Position();
        public Rotation rotation = new Rotation();
        public string name;

        /// <summary>
        /// Stickies and thorns are put onto connectable bodies found under their socket.
        /// </summary>
        public bool isConnectable = true;

        /// <summary>
        /// A new static body without fixtures at the world origin.
        /// </summary>
        public PhysicsBody(PhysicsWorld world) : this(world, new Body(world.boxWorld))
        {
        }

        public PhysicsBody(PhysicsWorld world, Body boxBody)
        {
            _world = world;
            _boxBody = boxBody;
            _boxBody.UserData = this;
            isUpdatable = true;
        }

        public PhysicsWorld world
        {
            get { return _world; }
        }

        public Body boxBody
        {
            get { return _boxBody; }
        }

        public BodyType type
        {
            get { return _boxBody.BodyType; }
            set { _boxBody.BodyType = value; }
        }

        /// <summary>
        /// In pixels per second.
        /// </summary>
        public Vector2 linearVelocity
        {
            get { return _world.fromBoxVector(_boxBody.LinearVelocity); }
            set { _boxBody.LinearVelocity = _world.toBoxVector(value); }
        }

        /// <summary>
        /// In radians per second.
        /// </summary>
        public float angularVelocity
        {
            get { return _boxBody.AngularVelocity; }
        }

        public float linearDamping
        {
            set { _boxBody.LinearDamping = value; }
        }

        public float angularDamping
        {
            set { _boxBody.AngularDamping = value; }
        }

        public float mass
        {
            get { return _boxBody.Mass; }
        }

        public bool awake
        {
            set { _boxBody.Awake = value; }
        }

        public bool isBullet
        {
            set { _boxBody.IsBullet = value; }
        }

        public bool isSensor
        {
            set { _boxBody.IsSensor = value; }
        }

        /// <summary>
        /// The centre of mass, in pixels.
        /// </summary>
        public Vector2 worldCenter
        {
            get { return _world.fromBoxVector(_boxBody.WorldCenter); }
        }

        public float boxRotation
        {
            get { return _boxBody.Rotation; }
        }

        public bool collideDetection
        {
            get { return _collideDetection; }
            set
            {
                if (value != _collideDetection)
                {
                    if (value)
                        _boxBody.OnCollision += onBoxCollision;
                    else
                        _boxBody.OnCollision -= onBoxCollision;
                }
                _collideDetection = value;
            }
        }

        public void applyPosition()
        {
            _boxBody.Position = _world.toBoxVector(position.vector);
        }

        public void applyRotation()
        {
            _boxBody.Rotation = (float)rotation.angle;
        }

        public Vector2 toLocalPoint(Vector2 worldPoint)
        {
            return _world.fromBoxVector(_boxBody.GetLocalPoint(_world.toBoxVector(worldPoint)));
        }

        public Vector2 toWorldPoint(Vector2 localPoint)
        {
            return _world.fromBoxVector(_boxBody.GetWorldPoint(_world.toBoxVector(localPoint)));
        }

        /// <summary>
        /// Every current contact of the body, touching or not.
        /// </summary>
        public IEnumerable<PhysicsContact> getContactList()
        {
            for (var edge = _boxBody.ContactList; edge != null; edge = edge.Next)
            {
                yield return new PhysicsContact(edge.Contact);
            }
        }

        public bool containsPoint(Vector2 point)
        {
            var boxPoint = _world.toBoxVector(point);
            return _boxBody.FixtureList.Any(fixture => fixture.TestPoint(ref boxPoint));
        }

        #region FIXTURES

        /// <summary>
        /// Centre and radius in body-local pixels.
        /// </summary>
        public PhysicsFixture addCircle(Vector2 center, float radius, Material material, FixtureData data = null, string type = null)
        {
            var shape = new CircleShape(_world.toBoxUnit(radius), material.density);
            shape.Position = _world.toBoxVector(center);
            return addFixture(shape, material, data, type);
        }

        /// <summary>
        /// A convex polygon of at most 8 body-local points, in either winding.
        /// </summary>
        public PhysicsFixture addPolygon(List<Vector2> vertices, Material material, FixtureData data, string type)
        {
            var shape = new PolygonShape(new Vertices(vertices.Select(_world.toBoxVector)), material.density);
            return addFixture(shape, material, data, type);
        }

        /// <summary>
        /// A band ARC_THICKNESS wide inside the radius, from angle rotation to rotation + arcAngle,
        /// made of that many four-cornered pieces.
        /// </summary>
        public List<PhysicsFixture> addArc(float arcAngle, int pieces, float radius, Vector2 center, float rotation, Material material, FixtureData data, string type)
        {
            var fixtures = new List<PhysicsFixture>();
            float step = arcAngle / pieces;
            for (int i = 0; i < pieces; i++)
            {
                float from = rotation + i * step;
                var corners = new List<Vector2>
                {
                    center + radius * direction(from),
                    center + radius * direction(from + step),
                    center + (radius - ARC_THICKNESS) * direction(from + step),
                    center + (radius - ARC_THICKNESS) * direction(from)
                };
                fixtures.Add(addPolygon(corners, material, data, type));
            }
            return fixtures;
        }

        /// <summary>
        /// A capsule as one convex polygon: length between the centres of its round ends along
        /// rotation, radius its half thickness, vertexCount corners shared by the two ends.
        /// </summary>
        public PhysicsFixture addSegment(Vector2 center, float rotation, float radius, float length, int vertexCount, Material material, FixtureData data, string type)
        {
            var corners = new List<Vector2>();
            int endCorners = vertexCount / 2;
            foreach (int side in new[] { 1, -1 })
            {
                Vector2 end = center + side * length / 2 * direction(rotation);
                for (int i = 0; i < endCorners; i++)
                {
                    float angle = rotation + (side == 1 ? 0 : MathHelper.Pi) - MathHelper.PiOver2 + MathHelper.Pi * i / (endCorners - 1);
                    corners.Add(end + radius * direction(angle));
                }
            }
            return addPolygon(corners, material, data, type);
        }

        /// <summary>
        /// Sets the tag of every fixture; the surface type only when one is given.
        /// </summary>
        public void setFixtureData(string tag, string surfaceType = null)
        {
            foreach (var fixture in _boxBody.FixtureList)
            {
                var data = fixture.UserData as FixtureData;
                if (data == null)
                {
                    fixture.UserData = data = new FixtureData();
                }
                data.tag = tag;
                if (surfaceType != null)
                {
                    data.surfaceType = surfaceType;
                }
            }
        }

        private static Vector2 direction(float angle)
        {
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }

        /// <summary>
        /// A config type of "sensor" makes the fixture a sensor.
        /// </summary>
        private PhysicsFixture addFixture(Shape shape, Material material, FixtureData data, string type)
        {
            var fixture = _boxBody.CreateFixture(shape, data ?? new FixtureData());
            fixture.Friction = material.friction;
            fixture.Restitution = material.restitution;
            fixture.IsSensor = type == SENSOR_TYPE;
            return new PhysicsFixture(fixture);
        }

        #endregion

        protected override void onUpdate()
        {
            if (type == BodyType.Static)
            {
                _boxBody.SetTransform(_world.toBoxVector(position.vector), (float)rotation.angle);
            }
            else
            {
                position.vector = _world.fromBoxVector(_boxBody.Position);
                rotation.angle = _boxBody.Rotation;
            }
        }

        protected override void onDispose()
        {
            collideDetection = false;
            _world.boxWorld.RemoveBody(_boxBody);
        }

        private bool onBoxCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            EventUtil.dispatch(onCollision, new PhysicsContact(contact));
            return true;
        }
    }
}
