// Stand-in for Farseer's debug drawer (DebugViewXNA, DebugViewFlags): it keeps its settings and
// draws nothing.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;

namespace FarseerPhysics
{
    [Flags]
    public enum DebugViewFlags
    {
        Shape = 1,
        Joint = 1 << 1
    }

    public class DebugViewXNA
    {
        public DebugViewFlags Flags { get; private set; }
        public Color DefaultShapeColor { get; set; }
        public Color SleepingShapeColor { get; set; }

        /// <summary>
        /// Farseer's constructor turns on the shape, joint and controller flags; this stub's starts
        /// with none.
        /// </summary>
        public DebugViewXNA(World world)
        {
        }

        public void AppendFlags(DebugViewFlags flags)
        {
            Flags |= flags;
        }

        public void RemoveFlags(DebugViewFlags flags)
        {
            Flags &= ~flags;
        }

        public void LoadContent(GraphicsDevice device, ContentManager content)
        {
        }

        public void RenderDebugData(ref Matrix projection, ref Matrix view)
        {
        }
    }
}
