using System.Linq;
using ActionLib.Display;
using Melrelix.UserInterface.Controls;
using Melrelix.UserInterface.Dialogs;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

namespace Melrelix.Tests
{
    /// <summary>
    /// The parental gate of the iOS editions (CaptureDialog), answered as a parent reads it.
    /// </summary>
    internal static class ParentalGate
    {
        private static readonly string[] FIGURES = { "circle", "rectangle", "triangle" };

        internal static string message(string id)
        {
            return AppHost.app.data.messages.getMessage(id);
        }

        /// <summary>
        /// Where a finger presses the figure the gate names, or another one.
        /// </summary>
        internal static Vector2 figure(CaptureDialog dialog, bool named)
        {
            string caption = AppHost.find<TextLabel>(label => label.parent == dialog && FIGURES.Any(name => label.text == message(name))).text;
            CaptureFigure shape = AppHost.find<CaptureFigure>(f => (message(FIGURES[f.figureNum]) == caption) == named);
            SpriteButton button = AppHost.find<SpriteButton>(b => b.parent == shape);
            return GameThread.invoke(() => button.localToGlobal(new Vector2(button.hitArea.Center.X, button.hitArea.Center.Y)));
        }

        /// <summary>
        /// A finger on the named figure, held until the gate closes, then lifted.
        /// </summary>
        internal static void pass(CaptureDialog dialog)
        {
            Vector2 point = figure(dialog, true);
            AppHost.touch(TouchLocationState.Pressed, point);
            AppHost.waitUntil(() => !dialog.isOnStage);
            AppHost.touch(TouchLocationState.Released, point);
        }
    }
}
