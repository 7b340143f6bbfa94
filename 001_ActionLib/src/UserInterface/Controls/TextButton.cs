using ActionLib.Display;
using ActionLib.Engine.Resources;
using Microsoft.Xna.Framework;

namespace ActionLib.UserInterface.Controls
{
    /// <summary>
    /// Button built from a clip whose instances are the up state, the label and the down state,
    /// in that order; only one state shows at a time.
    /// </summary>
    public class TextButton : ButtonBase
    {
        private readonly DisplayObject _upState;
        private readonly DisplayObject _downState;

        public TextButton(MovieClipResource resource)
            : base(resource)
        {
            _upState = instances[0];
            textField = (TextLabel)instances[1];
            _downState = instances[2];
            setReleasedState();
        }

        public TextLabel textField { get; private set; }

        public string text
        {
            get { return textField.text; }
            set { textField.text = value; }
        }

        /// <summary>
        /// Grows or shrinks both states and the label box by the same amount.
        /// </summary>
        public override Vector2 size
        {
            get { return base.size; }
            set
            {
                Vector2 change = value - base.size;
                base.size = value;
                _upState.size += change;
                _downState.size += change;
                textField.size += change;
            }
        }

        protected override void setPressedState()
        {
            _upState.visible = false;
            _downState.visible = true;
        }

        protected override void setReleasedState()
        {
            _upState.visible = true;
            _downState.visible = false;
        }
    }
}
