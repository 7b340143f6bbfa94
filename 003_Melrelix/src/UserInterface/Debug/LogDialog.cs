/*
 * Full-screen debug dialog that shows the application log, one label per line, in a vertical
 * scroll with a close button at the top right. While it is up, it forces the stage fill color,
 * disables the current screen and deactivates any running game location. It restores all three
 * when removed.
 */
using ActionLib.Display;
using ActionLib.UserInterface;
using ActionLib.UserInterface.Controls;
using Melrelix.Location;
using System;
using Melrelix.Bundles;
using Melrelix.UserInterface.Buttons;
using Melrelix.UserInterface.Controls.Scroll;
using Melrelix.UserInterface.Dialogs;

namespace Melrelix.UserInterface.Debug {
    class LogDialog:AppDialogBase {
        private bool _useStageFill;

        public LogDialog() {
            fullScreen = true;
            var scrollPosition = (int)(0.5f*width);
            var scroll = new VerticalScroll(0, Abstracts.AppContext.appSizeRect, Abstracts.AppContext.appSizeRect);
            scroll.position = V(scrollPosition,0);
            var fieldColor = FontColor.WHITE;
            var fieldFont = AppFont.FONT_20;
            // Splitting on '\n' gives one label per log line; an empty log still yields one empty
            // label.
            var logLines = app.getLog().Split('\n');

            foreach (var line in logLines) {
                var field = new TextLabel(fieldFont);
                field.text = line;
                field.color = fieldColor;
                field.hAlignment = HAlign.LEFT;
                scroll.addItem(createFrom(field));
            }
            scroll.parent = this;

            var closeButton = new MelrelixIconButton(this, CommonBundle.button_back, CommonBundle.icon_no);
            closeButton.clickAction = () => hide();
            closeButton.scaleXY = LocConstants.UI_BUTTONS_SCALE;
            closeButton.position = V(app.size.X - 80,0);


        }

        protected override void onAdd() {
            // The previous fill setting is saved so onRemove can put it back instead of forcing it
            // off.
            _useStageFill = Stage.useFillColor;
            Stage.useFillColor = true;
            UI.currentScreen.enabled = false;
            var activeScreen = GameLocation.instance;
            if (activeScreen != null) {
                activeScreen.deactivate();
            }
        }

        protected override void onRemove() {
            Stage.useFillColor = _useStageFill;
            UI.currentScreen.enabled = true;
            var activeScreen = GameLocation.instance;
            if (activeScreen != null) {
                activeScreen.activate();
            }
        }

    }
}
