using FarseerPhysics.Dynamics;
using Melrelix.Physics;

namespace Melrelix.Location.Elements
{
    /// <summary>
    /// An actor with a physics body. The body is a child component and shares the entity's
    /// Position and Rotation objects, so moving one moves the other.
    /// </summary>
    public class PhysicsEntity : ActorEntity
    {
        private PhysicsBody _body;
        private bool _isDynamic;

        /// <summary>
        /// Set position and rotation first: the new body takes them over at once, so point queries
        /// find it where the entity stands before the world steps.
        /// </summary>
        public PhysicsBody body
        {
            get { return _body; }
            set
            {
                if (_body != null)
                {
                    removeComponent(_body);
                }

                _body = value;

                if (_body != null)
                {
                    _body.position = position;
                    _body.rotation = rotation;
                    _body.applyPosition();
                    _body.applyRotation();
                    applyBodyType();
                    addComponent(_body);
                }
            }
        }

        /// <summary>
        /// May be set before or after the body; the body is dynamic or static to match.
        /// </summary>
        public bool isDynamic
        {
            get { return _isDynamic; }
            set
            {
                _isDynamic = value;
                applyBodyType();
            }
        }

        private void applyBodyType()
        {
            if (_body != null)
            {
                _body.type = _isDynamic ? BodyType.Dynamic : BodyType.Static;
            }
        }
    }
}
