// Stand-in for Farseer's FarseerPhysics.Dynamics.Fixture and Category: a shape attached to a body,
// with its surface (friction, restitution), its collision filter and the sensor switch.
using System;
using Microsoft.Xna.Framework;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;

namespace FarseerPhysics.Dynamics
{
    [Flags]
    public enum Category
    {
        None = 0,
        All = int.MaxValue,
        Cat1 = 1,
        Cat2 = 1 << 1,
        Cat3 = 1 << 2,
        Cat4 = 1 << 3,
        Cat5 = 1 << 4,
        Cat6 = 1 << 5,
        Cat7 = 1 << 6,
        Cat8 = 1 << 7,
        Cat9 = 1 << 8,
        Cat10 = 1 << 9,
        Cat11 = 1 << 10,
        Cat12 = 1 << 11,
        Cat13 = 1 << 12,
        Cat14 = 1 << 13,
        Cat15 = 1 << 14,
        Cat16 = 1 << 15,
        Cat17 = 1 << 16,
        Cat18 = 1 << 17,
        Cat19 = 1 << 18,
        Cat20 = 1 << 19,
        Cat21 = 1 << 20,
        Cat22 = 1 << 21,
        Cat23 = 1 << 22,
        Cat24 = 1 << 23,
        Cat25 = 1 << 24,
        Cat26 = 1 << 25,
        Cat27 = 1 << 26,
        Cat28 = 1 << 27,
        Cat29 = 1 << 28,
        Cat30 = 1 << 29,
        Cat31 = 1 << 30
    }

    public class Fixture
    {
        public Body Body { get; private set; }
        public Shape Shape { get; private set; }
        public object UserData { get; set; }

        /// <summary>
        /// A sensor reports its contacts but never pushes.
        /// </summary>
        public bool IsSensor { get; set; }
        public float Friction { get; set; }
        public float Restitution { get; set; }

        /// <summary>
        /// Two fixtures meet only when each one's categories are in the other's CollidesWith.
        /// </summary>
        public Category CollisionCategories { get; set; }
        public Category CollidesWith { get; set; }

        /// <summary>
        /// Creation order in the world: it orders contact pairs the same way on every run.
        /// </summary>
        internal int _id;
        internal AABB _aabb;

        internal Fixture(Body body, Shape shape, object userData, int id)
        {
            Body = body;
            Shape = shape;
            UserData = userData;
            _id = id;
            Friction = 0.2f;
            CollisionCategories = Category.Cat1;
            CollidesWith = Category.All;
        }

        /// <summary>
        /// Whether the world point lies inside the shape.
        /// </summary>
        public bool TestPoint(ref Vector2 point)
        {
            var xf = Body._transform;
            return Shape.testPoint(ref xf, point);
        }

        internal AABB computeAABB()
        {
            var xf = Body._transform;
            return Shape.computeAABB(ref xf);
        }

        internal bool accepts(Fixture other)
        {
            return (CollisionCategories & other.CollidesWith) != 0 && (other.CollisionCategories & CollidesWith) != 0;
        }
    }
}
