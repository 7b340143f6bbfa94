using ActionLib.Display;
using ActionLib.Display.Utils;
using Melrelix.Abstracts;
using Melrelix.Bundles;

namespace Melrelix.UserInterface.Controls
{
    /// <summary>
    /// The help page on wings: the wings tip animation over the formula text, centred on x = 0.
    /// </summary>
    internal class WingsHelpPage : AppControl
    {
        public WingsHelpPage()
        {
            var tip = new MovieClip(CommonBundle.wings_tip) { parent = this };
            AnimationUtil.play(tip);

            var text = new TextField(this, AppFont.FONT_30)
            {
                color = FontColor.WHITE,
                hAlignment = HAlign.CENTER,
                lineWidth = app.size.X - 100,
                text = messages.formulaTip
            };
            text.y = tip.height + 20;
        }
    }
}
