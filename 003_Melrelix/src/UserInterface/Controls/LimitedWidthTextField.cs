/*
 * A text label that shrinks uniformly to fit the control's width. The check runs only when text is
 * assigned, so a later change of width alone does not rescale it.
 */
using ActionLib.Display;
using ActionLib.UserInterface.Controls;
using Microsoft.Xna.Framework;
namespace Melrelix.UserInterface.Controls
{
	internal class LimitedWidthTextField : ControlBase
	{
		public TextLabel textField;
		
		public LimitedWidthTextField( AppFont font )
		{
			init(font);
		}
		
		public LimitedWidthTextField( DisplayContainer parent, AppFont font ):base(parent)
		{
			init(font);
		}
		
		public string text
		{
			get{ return textField.text; }
			set { textField.text=value;validateSize(); }
		}
		
		private void init( AppFont font )
		{
			textField=new TextLabel( this,font );
		}
		
		protected void validateSize()
		{
			if( textField.textWidth>width )
			{
				// The scale is the width divided by the text width. For example, a 250 px text in
				// a 200 px control is drawn at 0.8. Text that fits is reset to scale 1.
				textField.scaleXY=width/textField.textWidth;
			}else
			{
				textField.scaleXY=1;
			}
		}
		
	}
}
