/*
 * Layout strategy that is applied to a control container and measures its size.
 */
using ActionLib.UserInterface.Controls;
using Microsoft.Xna.Framework;

namespace ActionLib.UserInterface.Layouts
{
    public interface ILayout
    {
        void apply(ControlBase container);
        Vector2 measureSize(ControlBase container);
    }
}
