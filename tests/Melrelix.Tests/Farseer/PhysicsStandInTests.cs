/*
 * Exercises the Farseer world in a frame where Y grows downward and gravity is (0, 10). It covers
 * contact begin and end callbacks, per-body collision callbacks, sensors, weld breaking, revolute
 * limits, prismatic motors, point and ray queries, and whether repeated runs match. The helpers
 * box, ball and step build bodies with density-1 fixtures and advance the world in fixed 1/60 s
 * steps. The expected numbers therefore follow from whole seconds of simulated time.
 */
using System;
using System.Collections.Generic;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Xunit;

namespace Melrelix.Tests.Farseer
{
    /// <summary>
    /// The physics stand-in, in the game's frame: Y points down and gravity is +Y.
    /// </summary>
    public class PhysicsStandInTests
    {
        /// <summary>
        /// Positive Y makes bodies fall toward larger Y, and a free body gains 10 units/s of
        /// downward speed each second.
        /// </summary>
        private static readonly Vector2 GRAVITY = new Vector2(0, 10);

        /// <summary>
        /// Builds an axis-aligned rectangle centred on position, with corners at ±halfWidth,
        /// ±halfHeight and density 1. For example, halfWidth 0.5 and halfHeight 0.5 give area 1 and
        /// mass 1.
        /// </summary>
        private static Body box(World world, Vector2 position, float halfWidth, float halfHeight, BodyType type)
        {
            var body = new Body(world, position);
            body.BodyType = type;
            body.CreateFixture(new PolygonShape(new Vertices(new[]
            {
                new Vector2(-halfWidth, -halfHeight), new Vector2(halfWidth, -halfHeight),
                new Vector2(halfWidth, halfHeight), new Vector2(-halfWidth, halfHeight)
            }), 1));
            return body;
        }

        private static Body ball(World world, Vector2 position, float radius)
        {
            var body = new Body(world, position);
            body.BodyType = BodyType.Dynamic;
            FixtureFactory.AttachCircle(radius, 1, body, Vector2.Zero);
            return body;
        }

        /// <summary>
        /// Steps are a fixed 1/60 s, so 60 calls simulate one second whatever the wall-clock time.
        /// </summary>
        private static void step(World world, int count)
        {
            for (int i = 0; i < count; i++)
            {
                world.Step(1 / 60f);
            }
        }

        [Fact]
        public void fallingCircleTouchesPolygonWithNormalFromPolygonAndSeparatesWhenItLeaves()
        {
            var world = new World(GRAVITY);
            var ground = box(world, new Vector2(0, 5), 5, 0.5f, BodyType.Static);
            var circle = ball(world, Vector2.Zero, 0.5f);
            Contact begun = null;
            int ends = 0;
            int collisions = 0;
            int separations = 0;
            world.ContactManager.BeginContact += contact => { begun = contact; return true; };
            world.ContactManager.EndContact += contact => ends++;
            circle.OnCollision += (own, other, contact) => { collisions++; return true; };
            circle.OnSeparation += (own, other) => separations++;

            // This runs two seconds. The ground's top face is at 5 − 0.5 = 4.5, so the circle of
            // radius 0.5 comes to rest with its centre near 4, which the InRange check brackets.
            step(world, 120);

            // The polygon is fixture A, so the manifold normal (0, -1) is in the ground's local
            // frame and points up out of its top face toward the circle.
            Assert.Same(ground.FixtureList[0], begun.FixtureA);
            Assert.Equal(0, begun.Manifold.LocalNormal.X, 3);
            Assert.Equal(-1, begun.Manifold.LocalNormal.Y, 3);
            Assert.True(begun.IsTouching);
            Assert.Equal(1, collisions);
            Assert.Equal(0, ends);
            Assert.InRange(circle.Position.Y, 3.9f, 4.01f);

            // An upward speed of 10 units/s clears the contact within ten steps. EndContact and
            // OnSeparation then fire once each, and the stored contact stops touching.
            circle.LinearVelocity = new Vector2(0, -10);
            step(world, 10);

            Assert.Equal(1, ends);
            Assert.Equal(1, separations);
            Assert.False(begun.IsTouching);
        }

        [Fact]
        public void sensorReportsContactsWithoutPushing()
        {
            var world = new World(GRAVITY);
            // The sensor spans y 2.5 to 3.5 across the fall path. Falling from rest, the circle
            // enters it at about 0.63 s and leaves at about 0.89 s, giving one begin and one end
            // within the 60 steps.
            box(world, new Vector2(0, 3), 2, 0.5f, BodyType.Static).IsSensor = true;
            var circle = ball(world, Vector2.Zero, 0.5f);
            int begins = 0;
            int ends = 0;
            world.ContactManager.BeginContact += contact => { begins++; return true; };
            world.ContactManager.EndContact += contact => ends++;

            step(world, 60);

            Assert.Equal(1, begins);
            Assert.Equal(1, ends);
            // After one second of free fall the vertical speed is 10 × 1 = 10, which shows the
            // sensor applied no impulse on the way through.
            Assert.Equal(10, circle.LinearVelocity.Y, 3);
        }

        [Fact]
        public void weldHoldsUntilItsBreakpointThenBreaks()
        {
            var world = new World(GRAVITY);
            var wall = box(world, Vector2.Zero, 0.5f, 0.5f, BodyType.Static);
            var shelf = box(world, new Vector2(2, 0), 0.5f, 0.5f, BodyType.Dynamic);
            // The anchors are local. (1, 0) on the wall at the origin and (-1, 0) on the shelf at
            // (2, 0) both map to world point (1, 0), so the weld starts with no error.
            var weld = JointFactory.CreateWeldJoint(world, wall, shelf, new Vector2(1, 0), new Vector2(-1, 0));
            Joint broken = null;
            float brokenForce = 0;
            weld.Broke += (joint, force) => { broken = joint; brokenForce = force; };

            step(world, 60);

            // For one second the weld must hold the shelf within 0.05 of its start position and
            // nearly unrotated against gravity.
            Assert.InRange(Vector2.Distance(shelf.Position, new Vector2(2, 0)), 0, 0.05f);
            Assert.InRange(Math.Abs(shelf.Rotation), 0, 0.05f);
            Assert.Null(broken);

            // The shelf weighs 10, more than the weld now bears.
            weld.Breakpoint = 5;
            // A single step is enough for the Broke handler to receive the reaction force, which
            // exceeds the new breakpoint. The joint is also gone from JointList.
            step(world, 1);

            Assert.Same(weld, broken);
            Assert.True(brokenForce > 5);
            Assert.DoesNotContain(weld, world.JointList);
            // With the weld gone, 30 steps (0.5 s) of free fall drop the shelf by about 0.5 × 10 ×
            // 0.25 = 1.25, past y 1.
            step(world, 30);
            Assert.True(shelf.Position.Y > 1);
        }

        [Fact]
        public void revoluteLimitStopsRotation()
        {
            var world = new World(GRAVITY);
            var pivot = box(world, Vector2.Zero, 0.1f, 0.1f, BodyType.Static);
            var bar = box(world, new Vector2(1, 0), 1, 0.1f, BodyType.Dynamic);
            // The anchor is given in the bar's local frame: (-1, 0) is the bar's left end, which
            // sits on the pivot's origin. The GetWorldPoint check below confirms it stays there.
            var joint = JointFactory.CreateRevoluteJoint(world, pivot, bar, new Vector2(-1, 0));
            joint.LimitEnabled = true;
            joint.LowerLimit = -0.5f;
            joint.UpperLimit = 0.5f;

            step(world, 120);

            // The bar's right end swings toward +Y, which is a positive angle. It therefore
            // settles against the upper limit of 0.5 rad.
            Assert.InRange(joint.JointAngle, 0.45f, 0.55f);
            Assert.InRange(bar.GetWorldPoint(new Vector2(-1, 0)).Length(), 0, 0.02f);
        }

        [Fact]
        public void prismaticMotorMovesAlongItsAxisAndReportsTranslation()
        {
            var world = new World(GRAVITY);
            var rail = box(world, Vector2.Zero, 0.1f, 0.1f, BodyType.Static);
            var slider = box(world, Vector2.Zero, 0.5f, 0.25f, BodyType.Dynamic);
            // Both bodies start at the origin and the axis is +X. The joint is constructed
            // directly, so unlike the JointFactory calls it is handed to the world afterward with
            // AddJoint.
            var joint = new PrismaticJoint(rail, slider, Vector2.Zero, Vector2.Zero, new Vector2(1, 0));
            joint.MotorEnabled = true;
            joint.MotorSpeed = 2;
            joint.MaxMotorForce = 1000;
            world.AddJoint(joint);

            step(world, 60);

            // A motor speed of 2 units/s held for one second moves the slider about 2 along the
            // axis, while the joint keeps it from falling in Y.
            Assert.InRange(joint.JointTranslation, 1.9f, 2.1f);
            Assert.InRange(slider.Position.X, 1.9f, 2.1f);
            Assert.InRange(Math.Abs(slider.Position.Y), 0, 0.02f);
        }

        [Fact]
        public void pointAndRayFindFixturesAndSeeMovesAtOnce()
        {
            // Zero gravity keeps every body where it was placed, so the query results depend only
            // on the positions set here.
            var world = new World(Vector2.Zero);
            var wall = box(world, Vector2.Zero, 1, 1, BodyType.Static).FixtureList[0];
            // A circle of radius 1 and density 0 around (5, 0), marked as a sensor; the point and
            // ray queries must still report it.
            var flash = FixtureFactory.AttachCircle(1, 0, new Body(world, new Vector2(5, 0)), Vector2.Zero);
            flash.IsSensor = true;

            Assert.Same(wall, world.TestPoint(new Vector2(0.5f, 0.5f)));
            Assert.Same(flash, world.TestPoint(new Vector2(5.5f, 0)));
            Assert.Null(world.TestPoint(new Vector2(2.5f, 0)));

            var hits = new List<Fixture>();
            var points = new List<Vector2>();
            var normals = new List<Vector2>();
            // Returning 1 keeps the ray at full length, so both fixtures are reported. The hits
            // are the wall's left face at x -1 and the circle's near edge at x 4, each with normal
            // (-1, 0) facing the ray's start.
            world.RayCast((fixture, point, normal, fraction) => { hits.Add(fixture); points.Add(point); normals.Add(normal); return 1; },
                new Vector2(-5, 0), new Vector2(10, 0));
            Assert.Equal(new[] { wall, flash }, hits);
            Assert.Equal(new[] { new Vector2(-1, 0), new Vector2(4, 0) }, points);
            Assert.Equal(new[] { new Vector2(-1, 0), new Vector2(-1, 0) }, normals);

            // Returning the fraction clips the ray there: only nearer fixtures are reported after.
            hits.Clear();
            world.RayCast((fixture, point, normal, fraction) => { hits.Add(fixture); return fraction; }, new Vector2(-5, 0), new Vector2(10, 0));
            Assert.Equal(new[] { wall }, hits);
            hits.Clear();
            // Reversed, the ray meets the wall at x 1 (fraction 9/15 = 0.6) and the circle at x 6
            // (fraction 4/15 ≈ 0.27). The wall is reported first and clips the ray at 0.6. The
            // circle still lies nearer than that clip, so it is reported too.
            world.RayCast((fixture, point, normal, fraction) => { hits.Add(fixture); return fraction; }, new Vector2(10, 0), new Vector2(-5, 0));
            Assert.Equal(new[] { wall, flash }, hits);

            // SetTransform moves the wall with no Step in between, yet TestPoint and QueryAABB
            // already see it at x 20 and no longer at the origin.
            wall.Body.SetTransform(new Vector2(20, 0), 0);
            Assert.Null(world.TestPoint(new Vector2(0.5f, 0.5f)));
            Assert.Same(wall, world.TestPoint(new Vector2(20.5f, 0.5f)));
            hits.Clear();
            // This thin box covers x 19 to 19.1, which overlaps only the moved wall, whose left
            // face is at x 19.
            var aabb = new AABB(new Vector2(19, -0.1f), new Vector2(19.1f, 0.1f));
            world.QueryAABB(fixture => { hits.Add(fixture); return true; }, ref aabb);
            Assert.Equal(new[] { wall }, hits);
        }

        [Fact]
        public void sameStepsGiveSamePositions()
        {
            // Builds the same scene from scratch on each call. It holds a ground, balls at even i
            // and boxes at odd i staggered in x and y, with bodies[1] (a ball) and bodies[2] (a
            // box) linked by a distance joint. Each run lasts three seconds.
            Func<List<Vector2>> run = () =>
            {
                var world = new World(GRAVITY);
                var bodies = new List<Body> { box(world, new Vector2(0, 6), 6, 0.5f, BodyType.Static) };
                for (int i = 0; i < 6; i++)
                {
                    bodies.Add(i % 2 == 0 ? ball(world, new Vector2(i * 0.3f - 1, -i), 0.5f) : box(world, new Vector2(i * 0.3f - 1, -i), 0.4f, 0.3f, BodyType.Dynamic));
                }
                JointFactory.CreateDistanceJoint(world, bodies[1], bodies[2], Vector2.Zero, Vector2.Zero);
                step(world, 180);
                return bodies.ConvertAll(body => body.Position);
            };

            // Exact equality of the two Vector2 lists requires identical positions after 180
            // steps, so any difference between the runs fails here.
            Assert.Equal(run(), run());
        }
    }
}
