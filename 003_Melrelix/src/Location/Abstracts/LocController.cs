/*
 * Base component for location controllers, giving static shortcuts to the location, the
 * application and its data, the location size and short Vector2 builders.
 */
using ActionLib.Engine.Data;
using ActionLib.Engine.Core;
using ActionLib.Display;
using Microsoft.Xna.Framework;
using ActionLib.Motion;
using Melrelix.Location.Elements;
using Melrelix.Location.Elements.Char;
using Melrelix.Location.Abstracts;
using Melrelix.Data;
using ActionLib.Engine.Renderers;

namespace Melrelix.Location.Abstracts {
    public abstract class LocController : Component {
        /// <summary>
        /// Copied from LocConstants when the type is initialized.
        /// </summary>
        public static readonly  int     LOC_WIDTH  = LocConstants.LOC_WIDTH;
        public static readonly  int     LOC_HEIGHT = LocConstants.LOC_HEIGHT;

        /// <summary>
        /// Each property reads the singleton on every access instead of caching it.
        /// </summary>
        protected static        GameLocation     loc { get              { return GameLocation.instance;    } }
        protected static        Application      app { get              { return Application.instance;     } }
        protected static        AppData      appData { get              { return Application.instance.data; } }
        
        protected                         LocController() { }

        /// <summary>
        /// Returns charPurple for a RED char and charRed for any other type; a null current throws.
        /// </summary>
        public CharEntity getOtherChar(CharEntity current) {
            return current.type == CharType.RED ? loc.charPurple : loc.charRed;
        }

        public static Vector2 V(float x,float y) {
            return new Vector2(x, y);
        }

        /// <summary>
        /// The double overloads narrow to float, so digits beyond float precision are lost; Vx and
        /// Vy set the other component to 0.
        /// </summary>
        public static Vector2 V(double x, double y) {
            return new Vector2((float) x, (float) y);
        }

        public static Vector2 Vx(float  x) {
            return new Vector2(x, 0);
        }

        public static Vector2 Vx(double  x) {
            return new Vector2((float) x, 0);
        }

        public static Vector2 Vy(float y) {
            return new Vector2(0, y);
        }

        public static Vector2 Vy(double y) {
            return new Vector2(0, (float) y);
        }
    }
}
