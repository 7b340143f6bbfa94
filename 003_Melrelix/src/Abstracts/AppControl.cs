/*
 * Base UI control that drops to half opacity when disabled and stops its own tweens when removed
 * from the stage. It lets subclasses run pad- or phone-specific setup, chosen once by device type
 * when the control is constructed.
 */
using ActionLib.Common.Logging;
using ActionLib.Display;
using ActionLib.Motion;
using ActionLib.Platforms;
using ActionLib.UserInterface.Controls;
using Melrelix.Data;
using Melrelix.Data.Localization;

namespace Melrelix.Abstracts
{
    public class AppControl : ControlBase
    {
        public AppControl()
        {
            disabledAlpha = 0.5f;

            removedFromStageEvent += onRemoveFromStage;

            // initPad and initPhone are virtual and called from this base constructor, so an
            // override runs before the derived class's constructor body.
            if (AppPlatform.instance.deviceType == DeviceType.IPAD)
            {
                initPad();
            }
            else
            {
                initPhone();
            }
        }

        protected static Application app { get { return Application.instance; } }

        protected static AppData appData { get { return Application.instance.data; } }

        protected static GameConfig gameConfig { get { return Application.instance.gameConfig; } }

        protected static LocalizedMessages messages { get { return Application.instance.data.messages; } }

        protected virtual void initPhone()
        {
        }

        protected virtual void initPad()
        {
        }

        private void onRemoveFromStage(DisplayObject obj)
        {
            TweenUtil.removeSelfTweens(this);
        }

        protected override void onEnabledChange()
        {
            // A disabled control shows at disabledAlpha, 0.5 unless a subclass changes it.
            alpha = enabled ? 1 : disabledAlpha;
        }
    }
}
