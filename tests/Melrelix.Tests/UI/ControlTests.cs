/*
 * Checks that a button stops reporting taps and dims while disabled, then counts taps and returns
 * to full opacity once enabled again. The test body runs on the game thread through
 * GameThread.invoke. It attaches a button under the stage root, simulates taps by feeding touches
 * through Stage.input, and detaches the button in the finally block so later tests see the stage
 * without it.
 */
using ActionLib.Display;
using ActionLib.UserInterface.Controls;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

namespace Melrelix.Tests.UI
{
    public class ControlTests
    {
        /// <summary>
        /// Empty pressed and released overrides keep visual state changes out of the test, leaving
        /// only ButtonBase's click and enable handling.
        /// </summary>
        private class PlainButton : ButtonBase
        {
            protected override void setPressedState()
            {
            }

            protected override void setReleasedState()
            {
            }
        }

        /// <summary>
        /// Sends a press and then a release with the same touch id at the same point, as two
        /// separate collections, so they are processed as two input steps.
        /// </summary>
        private static void tap(Vector2 point)
        {
            Stage.input.process(new TouchCollection(new[] { new TouchLocation(77, TouchLocationState.Pressed, point) }));
            Stage.input.process(new TouchCollection(new[] { new TouchLocation(77, TouchLocationState.Released, point) }));
        }

        [Fact]
        public void aDisabledControlIgnoresTapsAndDims()
        {
            GameThread.invoke(() =>
            {
                PlainButton button = new PlainButton();
                button.size = new Vector2(100, 50);
                button.position = new Vector2(20, 30);
                button.parent = Stage.root;
                int clicks = 0;
                button.clickAction = b => clicks++;
                // Touches arrive in global coordinates, so the local centre of the 100 by 50
                // button is converted before tapping.
                Vector2 point = button.localToGlobal(new Vector2(50, 25));
                try
                {
                    tap(point);
                    Assert.Equal(1, clicks);

                    // Disabling must lower alpha to disabledAlpha, below 1, and the following tap
                    // must leave the count at 1.
                    button.enabled = false;
                    Assert.Equal(button.disabledAlpha, button.alpha);
                    Assert.True(button.alpha < 1);
                    tap(point);
                    Assert.Equal(1, clicks);

                    button.enabled = true;
                    Assert.Equal(1f, button.alpha);
                    tap(point);
                    Assert.Equal(2, clicks);
                }
                finally
                {
                    // Runs even when an assertion fails, so the button never stays under
                    // Stage.root.
                    button.detachFromContainer();
                }
            });
        }
    }
}
