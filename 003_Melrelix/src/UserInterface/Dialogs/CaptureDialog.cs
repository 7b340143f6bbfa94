/*
 * Parent gate dialog: three shape figures are shown in shuffled order, one is picked at random and
 * named, and the user must hold that figure for SUCCESS_TIME milliseconds. Pressing the right
 * figure starts a per-frame counter. Reaching the frame count logs success, dispatches the success
 * action and hides the dialog. A wrong press, a second press, a release or sliding off logs
 * failure, runs the fail action and hides. The close button only runs the fail action and hides.
 */
using ActionLib.Common.Utils;
using ActionLib.Display;
using Melrelix.Bundles;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using Melrelix.UserInterface.Buttons;
using Melrelix.UserInterface.Controls;
using Melrelix.UserInterface.Controls.Scroll;
using ActionLib.UserInterface.Controls;
using Melrelix.Location;

namespace Melrelix.UserInterface.Dialogs {
    class CaptureDialog:AppDialogBase {
        /// <summary>
        /// Static and shuffled in place on every construction, so its order carries over between
        /// dialogs.
        /// </summary>
        private static int[] _capture = new[] {0, 1, 2};
        /// <summary>
        /// Maps each figure number to the message key used to name it in the caption.
        /// </summary>
        private static Dictionary<int,string> _figuresStrings = new Dictionary<int, string>() { {0,"circle"}, {1,"rectangle" }, {2,"triangle" } };


        private readonly Action _successAction;
        private readonly Action _failAction;
        /// <summary>
        /// -1 means nothing is held yet; once it is set, any further press fails.
        /// </summary>
        private int _currentChoice = -1;
        private int _pressTime;
        private int _successTime;
        public const int SUCCESS_TIME = 2000;
        private int _rightAnswer;


        public CaptureDialog(Action successAction,Action failAction=null) {
            _successAction = successAction;
            _failAction = failAction;
            // The hold is counted in frames, so SUCCESS_TIME is converted once here.
            _successTime = Stage.timeToFrames(SUCCESS_TIME);
            construct();

        }

        private void construct() {
            var bg = new Slice9Panel(CommonBundle.blue_panel_bg);
            bg.size = size;
            bg.position = V(-275, 0);

            var topMsg = new TextField(AppFont.FONT_50);
            topMsg.position = V(0, 30);
            topMsg.hAlignment = HAlign.CENTER;
            topMsg.color = FontColor.YELLOW;
            topMsg.shadowColor = FontColor.BLUE_SHADOW;
            topMsg.shadowOffset = V(0, 4);
            topMsg.text = messages.forParentsMsg;
            topMsg.lineWidth = 500;



            

            ArrayUtil.shuffle(_capture);
            _rightAnswer = ArrayUtil.getRandomItem(_capture);
            // With three figures the distance is 115, so x runs 160, 275, 390. The figures are
            // children of the backing, which is shifted by -275, so they land at -115, 0 and 115
            // around the center.
            var distance = 230f / (_capture.Length - 1);
            var offset = 160f;
            float bPositionY;
            // Figures sit 60 below the top message, and the instructions start another 60 lower.
            var bOffset = topMsg.position.Y + topMsg.textHeight + 60;
            var bPosition = V(offset, bOffset);

            foreach (var num in _capture) {
                var figure = new CaptureFigure();
                figure.figureNum = num;
                figure.pressEvent += onButtonPress;
                figure.releaseEvent += onRelease;
                figure.leaveEvent += onRelease;
                figure.position = V(offset, bOffset);
                offset += distance;
                figure.parent = bg;
            }

            bPositionY = bPosition.Y + 60;

            var touchTheMsg = new TextField(AppFont.FONT_35);
            touchTheMsg.lineWidth = 400;
            touchTheMsg.position = V(0, bPositionY);
            touchTheMsg.text = messages.touchTheMsg;
            touchTheMsg.hAlignment = HAlign.CENTER;
            touchTheMsg.vAlignment = VAlign.TOP;


            var figureCaption = new TextLabel(AppFont.FONT_35);
            figureCaption.position = V(0,touchTheMsg.y + touchTheMsg.textHeight+5);
            figureCaption.text = messages.getMessage(_figuresStrings[_rightAnswer]);
            figureCaption.hAlignment = HAlign.CENTER;
            figureCaption.vAlignment = VAlign.TOP;
            figureCaption.color = FontColor.YELLOW;


            var msg2 = new TextLabel(AppFont.FONT_35);
            msg2.position = V(0, figureCaption.y + figureCaption.textHeight + 5);
            msg2.text = messages.for2SecondsMsg;
            msg2.hAlignment = HAlign.CENTER;
            msg2.vAlignment = VAlign.TOP;


            // Height ends 40 below the last line, and the backing is resized to match because it
            // was sized before the final size was known.
            size = V(550, msg2.position.Y + msg2.textHeight + 40);
            bg.size = size;
            bg.parent = this;


            topMsg.parent = this;
            touchTheMsg.parent = this;
            figureCaption.parent = this;
            msg2.parent = this;

            
            
            var backButton = new MelrelixIconButton(this, CommonBundle.button_back, CommonBundle.icon_no);
                backButton.clickAction = () =>
                    {
                        if (_failAction != null) _failAction.Invoke();
                        hide();
                    };
                backButton.scaleXY = LocConstants.UI_BUTTONS_SCALE;
            backButton.position = V(size.X - CommonBundle.button_back.width * LocConstants.UI_BUTTONS_SCALE + 15, -15);
            backButton.parent = bg;
        }

        /// <summary>
        /// Also bound to leaveEvent, so lifting the finger or sliding off before the count ends
        /// fails the gate.
        /// </summary>
        private void onRelease(CaptureFigure figure) {
            fail();
        }

        private void onButtonPress(CaptureFigure figure) {

            if (_currentChoice == -1 && figure.figureNum == _rightAnswer) {
                _currentChoice = figure.figureNum;
                startCounter();
            } else {
                fail();
            }


        }

        private void fail() {
            app.analytics.logEvent("Parents_gate", "task failed");
            enterFrameEvent -= onFrame;
            if (_failAction != null) _failAction.Invoke();
            hide();
        }

        private void success() {
            app.analytics.logEvent("Parents_gate", "task solved");
            // Stops the counter before the action runs and the dialog hides.
            enterFrameEvent -= onFrame;
            EventUtil.dispatch(_successAction);
            hide();
        }

        private void startCounter() {
            enterFrameEvent += onFrame;
        }

        private void onFrame() {
            // If Stage.timeToFrames turns 2000 into 120, success fires on the 120th frame after
            // the press.
            _pressTime++;
            if (_pressTime >= _successTime) {
                success();
            }
        }


    }
}
