using ActionLib.Display;
using Melrelix.Bundles;

namespace Melrelix.UserInterface.Controls
{
    /// <summary>
    /// The wings a locked pack costs, written on its paper note, centred on position.
    /// </summary>
    internal class PaperWingsCountIcon : WingsCountIcon
    {
        public PaperWingsCountIcon()
            : base(1f, AppFont.FONT_50, null, CommonBundle.paper_wing, FontColor.PAPER_WING_COUNT)
        {
            hAlignment = HAlign.CENTER;
        }
    }
}
