/*
 * Shows paged help from a single multi-frame clip. Next and prev step through its frames with
 * wrap-around, and a page indicator mirrors the current frame. Each page change follows the same
 * order: move the frame, refresh the indicator, then call refreshClips. refreshClips restarts
 * nested animations on the new page and attaches the extra wings page only on the last frame.
 * construct builds everything once and ends with refreshClips, so the first page is set up the
 * same way as later ones.
 */
using ActionLib;
using ActionLib.Display;
using ActionLib.Display.Utils;
using ActionLib.UserInterface.Controls;
using Melrelix.Bundles;
using Melrelix.UserInterface.Buttons;
using Melrelix.UserInterface.Controls;
using Microsoft.Xna.Framework;

namespace Melrelix.UserInterface.Dialogs
{

    #region Class HelpDialog

    class HelpDialog : AppDialogBase
    {

        private MovieClip                       _helpClip;
        private MovieClipPageIndicatorController _indicatorController;
        private WingsHelpPage                   _wingsHelpPage;

        #region Constructor

        public HelpDialog()
        {
            construct();
        }

        #endregion

        // private

        private void construct()
        {
            // 100 px wider than the app's size.
            size = V(app.size.X + 100, 550);

            // Inside the initializer, the right-hand size is the dialog's size. The later position
            // assignment centres the panel horizontally, and its y term is 0 because panel and
            // dialog share the same height.
            new Slice9Panel(CommonBundle.black_panel_bg)
            {
                size    = size
              , parent  = this
            }.position    = V(-size.X * 0.5, (this.size.Y - size.Y) * 0.5);
            

            var closeBtn = new MelrelixIconButton(CommonBundle.button_back, CommonBundle.icon_no)
            {
                parent      = this
              , clickAction = delegate ()
                {
                        hide();
                }
            };
            // Placed 150 px in from the right edge and centred vertically on the panel's top edge.
            closeBtn.position = V(size.X * 0.5f - 150f - closeBtn.width, -closeBtn.height * 0.5f);

            var nextBtn = new MelrelixIconButton(CommonBundle.button_back, CommonBundle.icon_next)
            {
                parent      = this
              , clickAction = onNext
            };
            // Sits on the bottom edge, 150 px in from the right; prev mirrors it 150 px in from
            // the left.
            nextBtn.position = V(size.X * 0.5f - 150f - nextBtn.width, size.Y - nextBtn.height * 0.5f);

            var prevBtn = new MelrelixIconButton(CommonBundle.button_back, CommonBundle.icon_next)
            {
                parent = this
              , clickAction = onPrev
            };
            prevBtn.position = V(-size.X * 0.5f + 150, size.Y - prevBtn.height * 0.5f);
            // Prev reuses the next icon turned 180 degrees, so it points the other way.
            prevBtn.icon.rotation = MathHelper.ToRadians(180);


            // ----------------------

            _helpClip = new MovieClip(CommonBundle.pause_menu_help)
            {
                  position  = V(0, size.Y * 0.5f)
                , parent    = this
            };

            // Order matters: the indicators are created from the clip, scaled, placed 25 px above
            // the bottom edge, attached, and finally refreshed to mark the current frame.
            _indicatorController = new MovieClipPageIndicatorController();
            _indicatorController.addIndicators(_helpClip);
            _indicatorController.container.scaleXY      = 0.5f;
            _indicatorController.container.position     = V(-_indicatorController.container.width * 0.5f, size.Y - 25);
            _indicatorController.container.parent       = this;
            _indicatorController.refreshIndicators();

            // Created once but not parented here; refreshClips attaches or detaches it depending
            // on the frame.
            _wingsHelpPage = new WingsHelpPage
            {
                position = V(0, 150)
            };
            
            refreshClips();
        }

        private void onPrev()
        {
            // Wraps backwards: with 4 frames, stepping back from frame 0 lands on frame 3.
            if (_helpClip.currentFrame == 0)
            {
                _helpClip.currentFrame = _helpClip.totalFrames - 1;
            }
            else
                AnimationUtil.gotoPrevFrame(_helpClip);
            _indicatorController.refreshIndicators();
            refreshClips();
        }

        private void onNext()
        {
            // Wraps forwards: with 4 frames, stepping on from frame 3 lands on frame 0.
            if (_helpClip.currentFrame == _helpClip.totalFrames - 1)
            {
                _helpClip.currentFrame = 0;
            }
            else
            AnimationUtil.gotoNextFrame(_helpClip);
            _indicatorController.refreshIndicators();
            refreshClips();
        }

        private void refreshClips()
        {
            // Only direct MovieClip children of the clip are restarted; other display objects are
            // left as they are.
            for (int i = 0; i < _helpClip.numChildren; i++)
            {
                DisplayObject view = _helpClip.getChildAt(i);
                if (view is MovieClip)
                {
                    AnimationUtil.play((IFrameAnimable)view);
                }
            }

            // A null parent detaches the wings page. With 4 frames, frames 0–2 detach it and frame
            // 3 attaches it.
            _wingsHelpPage.parent = _helpClip.currentFrame != _helpClip.totalFrames - 1 ? null : this;
        }

    }

    #endregion

}
