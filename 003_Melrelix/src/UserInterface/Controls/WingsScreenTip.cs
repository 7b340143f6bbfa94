/*
 * Builds a full-width tip with white, centered text on a black nine-slice backing. The text wraps
 * 60 pixels narrower than the app, and the control's height follows the wrapped text plus 60.
 */
using ActionLib.Display;
using ActionLib.UserInterface.Controls;
using Melrelix.Abstracts;
using Melrelix.Bundles;

namespace Melrelix.UserInterface.Controls {
    class WingsScreenTip:AppControl {
        public WingsScreenTip(string text) {
            size = V(app.size.X, 100);

            var bg = new Slice9Panel(CommonBundle.black_panel_bg);
            bg.parent = this;

            var field = new TextField(this, AppFont.FONT_35);
            field.text = text;
            field.lineWidth = size.X - 60;

            size = V(app.size.X, field.textHeight + 60);
            // The backing extends 45 pixels past each side and 20 above and below.
            bg.size = V(size.X + 90, size.Y + 40);
            bg.position = V(-45, -20);

            field.color = FontColor.WHITE;
            field.position = V(size.X * 0.5f, 30);
            field.hAlignment = HAlign.CENTER;
        }

    }
}
