using System.Collections.Generic;
using ActionLib.Engine.Renderers;
using Melrelix.Display;
using Melrelix.Physics.Joints;
using Microsoft.Xna.Framework;

namespace Melrelix.Location
{
    /// <summary>
    /// Draws the lamp rope as a line from its top to the lamp. Once the rope has lost its top, the
    /// line stands upright over the lamp and falls with it.
    /// </summary>
    internal class RopeRenderer : DisplayContainerRenderer
    {
        private static readonly Color ROPE_COLOR = new Color(40, 34, 30);
        private const float ROPE_WIDTH = 3;
        private const float ROPE_BORDER = 1;

        private readonly PhysicsRopeJoint _rope;
        private readonly List<Vector2> _path = new List<Vector2> { Vector2.Zero, Vector2.Zero };
        private float _length;

        public RopeRenderer(PhysicsRopeJoint rope)
        {
            _rope = rope;
            container.addChild(new PathLineShape(_path, ROPE_COLOR, ROPE_WIDTH, ROPE_BORDER));
        }

        protected override void onInitialize()
        {
            base.onInitialize();
            isUpdatable = true;
            _length = Vector2.Distance(_rope.worldAnchorA, _rope.worldAnchorB);
            onUpdate();
        }

        protected override void onUpdate()
        {
            base.onUpdate();
            _path[1] = _rope.worldAnchorB;
            _path[0] = _rope.isHolding ? _rope.worldAnchorA : _path[1] - new Vector2(0, _length);
        }
    }
}
