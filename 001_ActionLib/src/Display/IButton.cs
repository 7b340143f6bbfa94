/*
 * Pressable element with a rectangular hit area and press, release, leave callbacks.
 */
using Microsoft.Xna.Framework;

namespace ActionLib.Display
{
    public interface IButton
    {
        Rectangle hitArea {get;}
        void onButtonPress();
        void onButtonRelease();
        void onButtonLeave();
    }
}
