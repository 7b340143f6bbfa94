using ActionLib.Display;
using ActionLib.Display.Utils;
using ActionLib.Motion;
using Melrelix.Bundles;
using Melrelix.Utils;

namespace Melrelix.UserInterface.Buttons
{
    /// <summary>
    /// The level's tutorial movie button. A lock covers it while the movie is not owned, and a tip
    /// bubble under it can point the player to it.
    /// </summary>
    public class TutorialMovieButton : MelrelixIconButton
    {
        /// <summary>
        /// How long the tip after repeated failures stays up.
        /// </summary>
        private const int TIP_DURATION = 5000;

        private MovieClip _tip;

        public TutorialMovieButton() : base(LocBundle.loc_button_walkthrough, CommonBundle.icon_lock)
        {
            icon.visible = false;
            releaseEvent += button => hideTip();
        }

        public bool isLocked
        {
            get { return icon.visible; }
            set { icon.visible = value; }
        }

        /// <summary>
        /// Shows the tip bubble. The first-visit tip stays until the button is pressed; the one
        /// after repeated failures also goes after a few seconds.
        /// </summary>
        public void showTipsMessage(bool firstTimeTip)
        {
            hideTip();
            _tip = new MovieClip(CommonBundle.movie_button_tip) { parent = this, position = V(size.X * 0.5f, size.Y) };
            AnimationUtil.play(_tip);
            if (!firstTimeTip)
            {
                _tip.tweenSelf(TIP_DURATION).onComplete(hideTip);
            }
        }

        private void hideTip()
        {
            if (_tip == null) return;

            // The pending hide of a tip after failures goes with it.
            _tip.removeSelfTweens();
            _tip.hideAndRemoveSprite(300);
            _tip = null;
        }
    }
}
