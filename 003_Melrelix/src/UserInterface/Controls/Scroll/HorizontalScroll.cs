/*
 * Adapts ScrollContainer to horizontal scrolling by mapping its position and size hooks to X and
 * width, and reads the cursor X in app coordinates by dividing by the root's scale. Item
 * visibility is recomputed from each item's scrolled X against the visible rectangle.
 */
using ActionLib.Common.Utils;
using ActionLib.Display;
using Microsoft.Xna.Framework;

namespace Melrelix.UserInterface.Controls.Scroll
{
	internal class HorizontalScroll : ScrollContainer
	{
		public HorizontalScroll(int itemsDistance, Rectangle viewRect, Rectangle visibleRect) : base(itemsDistance, viewRect, visibleRect)
		{
			rollerActive = false;
		}

		protected override float appMousePos
		{
			// A cursor at 1200 with a root scale of 1.5 gives 800.
			get { return Stage.input.cursorPosition.X / Stage.root.scaleX; }
		}

		protected override float viewPos
		{
			get { return viewRect.X; }
		}

		protected override float viewSize
		{
			get { return viewRect.Width; }
		}

		protected override float containerPos
		{
			get { return container.x; }
			set { container.x = value; }
		}

		protected override float getItemSize(DisplayObject item)
		{
			return item.width;
		}

		protected override void setItemPos(DisplayObject item, float value)
		{
			item.x = value;
		}

		protected override float getItemPos(DisplayObject item)
		{
			return item.x;
		}

		protected override void updateItemsVisibility()
		{
			foreach (var item in items)
			{
				var scrolledPos = container.x + item.x;
				// Items within one item width beyond either edge stay visible; with visibleRect
				// from 0 to 1000 and items 200 wide, scrolled positions from -200 to 1200 count as
				// visible.
				item.visible = MathUtil.between(scrolledPos, visibleRect.X - item.width, visibleRect.Right + item.width);
			}
		}
	}
}
