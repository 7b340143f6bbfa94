// Stand-in for Farseer's FarseerPhysics.Dynamics.World: owns bodies and joints, steps the
// simulation with a fixed time step, and answers box, point and ray queries.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerPhysics.Collision;
using FarseerPhysics.Dynamics.Joints;

namespace FarseerPhysics.Dynamics
{
    public class World
    {
        private const int VELOCITY_ITERATIONS = 10;
        private const int POSITION_ITERATIONS = 8;

        public Vector2 Gravity { get; set; }
        public ContactManager ContactManager { get; private set; }
        public List<Joint> JointList { get; private set; }

        /// <summary>
        /// In creation order: every query and step walks them so, the same on every run.
        /// </summary>
        private readonly List<Body> _bodies = new List<Body>();
        private int _fixtureCount;
        private int _stepCount;

        public World(Vector2 gravity)
        {
            Gravity = gravity;
            ContactManager = new ContactManager();
            JointList = new List<Joint>();
        }

        internal void addBody(Body body)
        {
            _bodies.Add(body);
        }

        internal int nextFixtureId()
        {
            return _fixtureCount++;
        }

        /// <summary>
        /// Removes the body and its joints; its touching contacts raise EndContact. Safe inside
        /// contact and Broke handlers.
        /// </summary>
        public void RemoveBody(Body body)
        {
            if (!_bodies.Remove(body))
            {
                return;
            }
            while (body.JointList != null)
            {
                RemoveJoint(body.JointList.Joint);
            }
            ContactManager.destroyContactsOf(body, null);
        }

        public void AddJoint(Joint joint)
        {
            JointList.Add(joint);
            joint.link();
        }

        /// <summary>
        /// A joint no longer in the world (broken, or removed before) is left as it is.
        /// </summary>
        public void RemoveJoint(Joint joint)
        {
            if (JointList.Remove(joint))
            {
                joint.unlink();
            }
        }

        /// <summary>
        /// One step of dt seconds: contacts are updated (begin and end events are raised here),
        /// velocities take gravity and damping, joints and contacts are solved together by
        /// repeated impulses (starting from the last step's), bodies move, joints take out the
        /// position error left, and joints pulled past their Breakpoint break.
        /// </summary>
        public void Step(float dt)
        {
            ContactManager.update(_bodies);
            if (dt <= 0)
            {
                return;
            }
            float invDt = 1 / dt;
            _stepCount++;
            foreach (var body in _bodies)
            {
                if (body.BodyType == BodyType.Dynamic)
                {
                    body._linearVelocity = (body._linearVelocity + dt * Gravity) / (1 + dt * body.LinearDamping);
                    body._angularVelocity /= 1 + dt * body.AngularDamping;
                }
            }
            var contacts = ContactManager._contacts.FindAll(contact => contact.isSolid);
            foreach (var contact in contacts)
            {
                contact.prepare(invDt, _stepCount);
            }
            foreach (var joint in JointList)
            {
                joint.prepareStep(dt, _stepCount);
            }
            for (int i = 0; i < VELOCITY_ITERATIONS; i++)
            {
                foreach (var joint in JointList)
                {
                    joint.solve();
                }
                foreach (var contact in contacts)
                {
                    contact.solve();
                }
            }
            foreach (var body in _bodies)
            {
                if (body.BodyType != BodyType.Static)
                {
                    body.integrate(dt);
                }
            }
            for (int i = 0; i < POSITION_ITERATIONS; i++)
            {
                foreach (var joint in JointList)
                {
                    joint.solvePosition();
                }
            }
            foreach (var joint in JointList.ToArray())
            {
                float force = joint.GetReactionForce(invDt).Length();
                if (force > joint.Breakpoint)
                {
                    RemoveJoint(joint);
                    joint.raiseBroke(force);
                }
            }
        }

        /// <summary>
        /// Calls back for every fixture whose box, at its body's current place, overlaps the given
        /// one, until the callback returns false.
        /// </summary>
        public void QueryAABB(Func<Fixture, bool> callback, ref AABB aabb)
        {
            foreach (var body in _bodies.ToArray())
            {
                foreach (var fixture in body.FixtureList.ToArray())
                {
                    var box = fixture.computeAABB();
                    if (box.overlaps(ref aabb) && !callback(fixture))
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Calls back for each fixture the segment point1-point2 enters (sensors too), with the
        /// point, the surface normal and the fraction of the segment. The callback's answer: -1
        /// ignores the fixture, 0 ends the cast, a fraction clips the segment there (1 goes on
        /// unclipped); only fixtures hit before the clip are reported after.
        /// </summary>
        public void RayCast(Func<Fixture, Vector2, Vector2, float, float> callback, Vector2 point1, Vector2 point2)
        {
            float maxFraction = 1;
            foreach (var body in _bodies.ToArray())
            {
                var xf = body._transform;
                foreach (var fixture in body.FixtureList.ToArray())
                {
                    float fraction;
                    Vector2 normal;
                    if (!fixture.Shape.rayCast(ref xf, point1, point2, maxFraction, out fraction, out normal))
                    {
                        continue;
                    }
                    float answer = callback(fixture, point1 + fraction * (point2 - point1), normal, fraction);
                    if (answer == 0)
                    {
                        return;
                    }
                    if (answer > 0)
                    {
                        maxFraction = Math.Min(maxFraction, answer);
                    }
                }
            }
        }

        /// <summary>
        /// The first fixture (sensors too) whose shape holds the point, or null.
        /// </summary>
        public Fixture TestPoint(Vector2 point)
        {
            foreach (var body in _bodies)
            {
                foreach (var fixture in body.FixtureList)
                {
                    if (fixture.TestPoint(ref point))
                    {
                        return fixture;
                    }
                }
            }
            return null;
        }
    }
}
