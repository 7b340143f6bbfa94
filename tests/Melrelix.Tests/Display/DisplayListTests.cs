/*
 * Checks ActionLib's display list: coordinate conversion through nested scale, rotation and
 * anchor, container bounds as the union of transformed children, and how stage input picks the
 * button for a touch. Every object is built on the game thread. The tap test adds its layer to
 * Stage.root and detaches it at the end, so the shared stage stays as it was. RecordingButton
 * writes each callback it receives into a shared list, and that list gives the order of presses,
 * releases and leaves.
 */
using System.Collections.Generic;
using ActionLib.Display;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

namespace Melrelix.Tests.Display
{
    public class DisplayListTests
    {
        private class RecordingButton : DisplayObject, IButton
        {
            public readonly string name;
            public readonly List<string> log;

            public RecordingButton(string name, List<string> log)
            {
                this.name = name;
                this.log = log;
                size = new Vector2(100, 100);
            }

            public Rectangle hitArea
            {
                // The hit area is the button's own 100×100 bounds in local space.
                get { return internalBounds; }
            }

            public void onButtonPress()
            {
                log.Add(name + " press");
            }

            public void onButtonRelease()
            {
                log.Add(name + " release");
            }

            public void onButtonLeave()
            {
                log.Add(name + " leave");
            }
        }

        private static void assertNear(Vector2 expected, Vector2 actual)
        {
            Assert.True(Vector2.Distance(expected, actual) < 0.001f, "expected " + expected + ", got " + actual);
        }

        private static void touch(TouchLocationState state, Vector2 position)
        {
            // A single touch with a fixed id goes straight into stage input, without the game
            // loop.
            Stage.input.process(new TouchCollection(new[] { new TouchLocation(7, state, position) }));
        }

        [Fact]
        public void localToGlobalGoesThroughNestedScaleRotationAndAnchor()
        {
            GameThread.invoke(() =>
            {
                DisplayContainer outer = new DisplayContainer { position = new Vector2(100, 50), scaleXY = 2 };
                DisplayContainer inner = new DisplayContainer { position = new Vector2(10, 0), rotation = MathHelper.PiOver2, parent = outer };
                Sprite leaf = new Sprite { size = new Vector2(20, 10), anchor = new Vector2(20, 0), position = new Vector2(5, 0), parent = inner };

                // The anchor lands on position; the quarter turn is clockwise on screen (y down).
                assertNear(new Vector2(120, 60), leaf.localToGlobal(new Vector2(20, 0)));
                // Tracing leaf (0,0): it is (-20,0) from the anchor, so (-15,0) in inner. The
                // quarter turn makes that (0,-15), plus (10,0) gives (10,-15), times 2 gives
                // (20,-30), and plus (100,50) gives (120,20).
                assertNear(new Vector2(120, 20), leaf.localToGlobal(Vector2.Zero));
                // globalToLocal inverts localToGlobal, so a round trip returns the point.
                assertNear(new Vector2(3, 4), leaf.globalToLocal(leaf.localToGlobal(new Vector2(3, 4))));
            });
        }

        [Fact]
        public void containerBoundsAreTheUnionOfTransformedChildren()
        {
            GameThread.invoke(() =>
            {
                DisplayContainer container = new DisplayContainer();
                new Sprite { size = new Vector2(10, 20), position = new Vector2(5, 5), parent = container };
                Sprite turned = new Sprite { size = new Vector2(10, 10), position = new Vector2(30, 0), scaleXY = 2, rotation = MathHelper.PiOver2, parent = container };

                // Scaled to 20×20 and turned a quarter, the sprite spans x from -20 to 0 and y
                // from 0 to 20. Shifting by (30,0) gives (10,0,20,20).
                Assert.Equal(new Rectangle(10, 0, 20, 20), turned.getLocalBounds());
                // The union with the first sprite's (5,5,10,20) is x from 5 to 30 and y from 0 to
                // 25.
                Assert.Equal(new Rectangle(5, 0, 25, 25), container.internalBounds);
                container.scaleXY = 0.5f;
                // Width 25 × 0.5 = 12.5 in the parent's space.
                Assert.Equal(12.5f, container.width);
                // The child's width is unaffected by its container's scale.
                Assert.Equal(20, turned.width);
            });
        }

        [Fact]
        public void tapGoesToTheTopmostVisibleEnabledButton()
        {
            List<string> log = GameThread.invoke(() =>
            {
                List<string> result = new List<string>();
                // At scale 2, each 100×100 button covers global x from 200 to 400 and y from 300
                // to 500. The point (300,400) hits all three buttons.
                DisplayContainer layer = new DisplayContainer { position = new Vector2(200, 300), scaleXY = 2, parent = Stage.root };
                RecordingButton bottom = new RecordingButton("bottom", result) { parent = layer };
                RecordingButton middle = new RecordingButton("middle", result) { parent = layer };
                RecordingButton top = new RecordingButton("top", result) { parent = layer, visible = false };
                // The press event fires after the button's own press, as the expected log shows.
                System.Action onPress = () => result.Add("pressEvent " + ((RecordingButton)Stage.pressedButton).name);
                Stage.input.pressEvent += onPress;

                // top is hidden, so middle, the topmost visible and enabled button, takes the tap.
                touch(TouchLocationState.Pressed, new Vector2(300, 400));
                touch(TouchLocationState.Released, new Vector2(300, 400));
                middle.enabled = false;
                // With middle disabled, the press goes to bottom.
                touch(TouchLocationState.Pressed, new Vector2(300, 400));
                // Dragging off the button leaves it, so the release outside does not count.
                touch(TouchLocationState.Moved, new Vector2(100, 400));
                touch(TouchLocationState.Released, new Vector2(100, 400));
                // Only buttons take touches: a sprite above them lets the tap through.
                new Sprite { size = new Vector2(100, 100), parent = layer };
                touch(TouchLocationState.Pressed, new Vector2(300, 400));
                touch(TouchLocationState.Released, new Vector2(300, 400));
                Stage.input.pressEvent -= onPress;
                // The layer is detached from the shared stage before returning.
                layer.detachFromContainer();
                return result;
            });

            Assert.Equal(new[] { "middle press", "pressEvent middle", "middle release",
                                 "bottom press", "pressEvent bottom", "bottom leave",
                                 "bottom press", "pressEvent bottom", "bottom release" }, log);
        }
    }
}
