namespace ActionLib.Display
{
    /// <summary>
    /// Base of objects that draw vertex-coloured primitives themselves, in device pixels, through
    /// Stage.graphicsDevice (DrawOptions.SHAPE).
    /// </summary>
    public abstract class ShapeBase : DisplayObject
    {
        protected ShapeBase()
        {
            drawOptions = DrawOptions.SHAPE;
        }

        public abstract override void draw();
    }
}
