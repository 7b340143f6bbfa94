namespace ActionLib.Display
{
    /// <summary>
    /// Multi-line text that wraps at lineWidth, or at its width when no lineWidth is set.
    /// </summary>
    public class TextField : TextBase
    {
        private float _lineWidth;

        public TextField(DisplayFont font) : base(font)
        {
        }

        public TextField(DisplayContainer parent, DisplayFont font) : base(font)
        {
            this.parent = parent;
        }

        public float lineWidth
        {
            get { return _lineWidth; }
            set
            {
                _lineWidth = value;
                invalidateLayout();
            }
        }

        protected override float wrapWidth
        {
            get { return _lineWidth > 0 ? _lineWidth : size.X; }
        }
    }
}
