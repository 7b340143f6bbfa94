/*
 * draw walks the grid row by row and column by column. For each part, partLength gives its length
 * on the panel and partSource gives the texture rectangle that fills it, and draw stretches that
 * rectangle to fit. End parts take their natural length from the source width or height times the
 * frame's textureScale. Middle parts share what is left.
 */
using System;
using ActionLib.Engine.Resources;
using Microsoft.Xna.Framework;

namespace ActionLib.Display
{
    /// <summary>
    /// Art stretched to size in a grid of parts: the edge parts keep their own width (or
    /// height) and the middle ones stretch over the rest. The parts are the resource's frames in
    /// rows when it has one frame per part, otherwise its first frame cut into equal cells.
    /// </summary>
    public abstract class SlicePanel : DisplayContainer
    {
        private readonly SpriteResource _resource;
        private readonly int _columns;
        private readonly int _rows;
        private Vector2 _size;

        protected SlicePanel(SpriteResource resource, int columns, int rows)
        {
            _resource = resource;
            _columns = columns;
            _rows = rows;
            // Starts at the resource's natural size until size is set.
            _size = new Vector2(resource.width, resource.height);
        }

        public override Vector2 size
        {
            get { return _size; }
            set { _size = value; }
        }

        public override Rectangle internalBounds
        {
            // The union with the children's bounds keeps the full panel area even when it has no
            // children.
            get { return Rectangle.Union(new Rectangle(0, 0, (int)_size.X, (int)_size.Y), base.internalBounds); }
        }

        public override void draw()
        {
            if (_resource.frames == null)
            {
                return;
            }
            Color color = compositeColor;
            float y = 0;
            for (int row = 0; row < _rows; row++)
            {
                float height = partLength(row, _rows, _size.Y, false);
                float x = 0;
                for (int column = 0; column < _columns; column++)
                {
                    float width = partLength(column, _columns, _size.X, true);
                    SheetFrame frame;
                    Rectangle source = partSource(column, row, out frame);
                    if (width > 0 && height > 0 && source.Width > 0 && source.Height > 0)
                    {
                        // Scale is panel length over source length, so a 20-pixel high-def end
                        // drawn 10 units wide gets scale 0.5.
                        draw(frame.texture, 1, source, new Vector2(x, y), 0,
                             new Vector2(width / source.Width, height / source.Height), Vector2.Zero, color, TextureFlip.NONE);
                    }
                    x += width;
                }
                y += height;
            }
        }

        private float partLength(int index, int count, float total, bool horizontal)
        {
            // A single part on an axis takes the whole length, as the height of a three-slice
            // horizontal panel does.
            if (count == 1)
            {
                return total;
            }
            float first = naturalLength(0, horizontal);
            float last = naturalLength(count - 1, horizontal);
            if (index == 0)
            {
                return first;
            }
            // Ends of 10 and 10 in a 100-wide panel leave 80 for the middle. In a 15-wide panel
            // the middle gets 0 and draw skips it, while the ends keep their 10.
            return index == count - 1 ? last : Math.Max(0, total - first - last);
        }

        private float naturalLength(int index, bool horizontal)
        {
            SheetFrame frame;
            Rectangle source = horizontal ? partSource(index, 0, out frame) : partSource(0, index, out frame);
            return (horizontal ? source.Width : source.Height) * frame.textureScale;
        }

        private Rectangle partSource(int column, int row, out SheetFrame frame)
        {
            SheetFrame[] frames = _resource.frames;
            // With at least one frame per part, frames are read row by row, so the middle of a
            // nine-slice panel is frame 4.
            if (frames.Length >= _columns * _rows)
            {
                frame = frames[row * _columns + column];
                return frame.textureBounds;
            }
            frame = frames[0];
            Rectangle bounds = frame.textureBounds;
            // Integer division gives any remainder to later cells: a 31-pixel width in three
            // columns cuts at 0, 10 and 20 into widths 10, 10 and 11.
            int left = bounds.Width * column / _columns;
            int top = bounds.Height * row / _rows;
            return new Rectangle(bounds.X + left, bounds.Y + top,
                                 bounds.Width * (column + 1) / _columns - left, bounds.Height * (row + 1) / _rows - top);
        }
    }
}
