using Microsoft.Xna.Framework;

namespace Melrelix.UserInterface.Controls.Scroll
{
    /// <summary>
    /// A list of items scrolled along y, with the roller.
    /// </summary>
    internal class VerticalScroll : ScrollContainer
    {
        public VerticalScroll(int itemsDistance, Rectangle viewRect, Rectangle visibleRect) : base(itemsDistance, viewRect, visibleRect)
        {
        }
    }
}
