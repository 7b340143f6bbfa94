/*
 * Draws the physics world of the current location as an overlay, using a Farseer debug view. All
 * setup happens once the object is added to the stage, and draw then renders shapes and joints
 * with the matrices built there, so it must be added before it is drawn.
 */
using System;
using ActionLib.Display;
using FarseerPhysics;
using Melrelix.Location;
using Melrelix.Physics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Melrelix.Debug.FarseerPhysics
{
    class DebugPhysicsSprite : DisplayObject
    {
        private DebugViewXNA _debugView;

        private PhysicsWorld _physicsWorld = null;
        private Matrix _projection;
        private Matrix _view;

        public DebugPhysicsSprite() : base()
        {
            addedToStageEvent += onAdd;
            drawOptions = DrawOptions.SHAPE;
        }

        protected static GameLocation loc{get{ return GameLocation.instance; }}

        protected void onAdd(DisplayObject displayObject)
        {
            // Maps viewport pixels with the origin at top-left and y pointing down, matching
            // screen coordinates.
            _projection = Matrix.CreateOrthographicOffCenter(0f, Stage.graphicsDevice.Viewport.Width, Stage.graphicsDevice.Viewport.Height, 0f, 0f, 1f);
            _view =  Matrix.Identity;
            _physicsWorld = GameLocation.instance.world;
            {
                // Scales physics units into pixels; with root scale 0.5 and worldScale 100, zoom
                // is 50, so one physics unit spans 50 pixels.
                float zoom = Stage.root.scale.X * _physicsWorld.worldScale;
                _view.M11 = zoom;
                _view.M22 = zoom;
                _view.M33 = 1f;

                //Load our DebugView
                _debugView = new DebugViewXNA(GameLocation.instance.world.boxWorld);
                _debugView.AppendFlags(DebugViewFlags.Shape);
                _debugView.AppendFlags(DebugViewFlags.Joint);
                _debugView.DefaultShapeColor = Color.White;
                _debugView.SleepingShapeColor = Color.LightGray;
                _debugView.LoadContent(Stage.graphicsDevice, null);
            }
        }

        private void EnableOrDisableFlag(DebugViewFlags flag)
        {
            // Removes the flag if it is fully set, otherwise adds it.
            if ((_debugView.Flags & flag) == flag)
            {
                _debugView.RemoveFlags(flag);
            }
            else
            {
                _debugView.AppendFlags(flag);
            }
        }

        public override void draw()
        {
            _debugView.RenderDebugData(ref _projection, ref _view);
        }
    }
}
