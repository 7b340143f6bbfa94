/*
 * Shows a jump counter as "total / max" over a background sprite with a jump-award icon. The two
 * counts are set through properties whose setters rewrite both labels, and the static TOTAL_JUMPS
 * property lets tweens drive the total through that same setter. setFailState turns the panel into
 * a failed look by recolouring the total and applying a grayscale shader to the sprites.
 * showJumpEffect pulses the icon.
 */
using ActionLib.Display;
using ActionLib.Engine;
using ActionLib.Motion.Properties;
using Melrelix.Abstracts;
using Melrelix.Bundles;
using Melrelix.Display.Effects;
using Melrelix.Location;
using Microsoft.Xna.Framework;
using ActionLib.Motion;
namespace Melrelix.UserInterface.Controls
{
	internal class JumpsInfoPanel : AppControl
	{
		/// <summary>
		/// Tween accessor that reads and writes totalJumps, so an animated count goes through the
		/// setter and refreshes the labels on each step.
		/// </summary>
		public static readonly IntProperty<JumpsInfoPanel> TOTAL_JUMPS=new IntProperty<JumpsInfoPanel>( (o)=>o.totalJumps,(o,value)=>o.totalJumps=value );
		
		private Sprite _jumpBonusIcon;
		private TextLabel _totalJumpsLabel;
		private TextLabel _maxJumpsLabel;
        private int _totalJumps;
        private int _maxJumps;
		private GrayscaleEffect _grayscaleEffect;
		private Sprite _back;
		private bool _isFailState;
		
		public JumpsInfoPanel()
		{
			construct();
		}
		
		public int totalJumps
		{
			get{ return _totalJumps; }
			// Each setter calls validate, which rewrites both labels, so setting either count
			// keeps the text in sync.
			set{ _totalJumps=value;validate(); }
		}
		
		public int maxJumps
		{
			get{ return _maxJumps; }
			set{ _maxJumps=value;validate(); }
		}
		
		public bool isFailState
		{
			get{ return _isFailState; }
		}
		
		private void construct()
		{
			_back=new Sprite(CommonBundle.jumps_panel_back);
			_back.parent=this;
			_back.scaleXY=0.495f;
			
			_jumpBonusIcon=new Sprite(CommonBundle.award_jump);
			_jumpBonusIcon.position=V( -3,20 );
			_jumpBonusIcon.scaleXY=0.5f;
			_jumpBonusIcon.parent=this;
			
			// The separator sits 5 px right of the background's centre, and the two numbers sit 8
			// px either side of it. For example, a background width of 200 gives a separator at X
			// 105, the right-aligned total ending at 97 and the left-aligned max starting at 113.
			Vector2 middlePos=V( _back.width*0.5+5,0 );
			
			_totalJumpsLabel=new TextLabel(AppFont.FONT_30);
			_totalJumpsLabel.hAlignment=HAlign.RIGHT;
			_totalJumpsLabel.color=FontColor.GREEN;
			_totalJumpsLabel.position=V(  middlePos.X-8, middlePos.Y );
			_totalJumpsLabel.parent=this;
			
			TextLabel separatorLabel=new TextLabel( this,AppFont.FONT_30 );
			separatorLabel.text="/";
			separatorLabel.hAlignment=HAlign.CENTER;
			separatorLabel.position=middlePos;
			
			_maxJumpsLabel=new TextLabel(AppFont.FONT_30);
			_maxJumpsLabel.hAlignment=HAlign.LEFT;
			_maxJumpsLabel.position=V(  middlePos.X+8, middlePos.Y );
			_maxJumpsLabel.parent=this;
			
			_grayscaleEffect=new GrayscaleEffect(Stage.graphicsDevice,EffectsBundle.grayscale);
		}
		
		public void setFailState()
		{
			_totalJumpsLabel.color=FontColor.RED;
			
			// One DrawOptions object carrying the grayscale effect is shared by the background and
			// the icon, so both render desaturated from now on.
			DrawOptions drawOptions=new DrawOptions();
			drawOptions.effect=_grayscaleEffect;
			_back.drawOptions=drawOptions;
			_jumpBonusIcon.drawOptions=drawOptions;
			
			_isFailState=true;
		}
		
		public void showJumpEffect()
		{
			// Earlier tweens are removed first, so rapid calls restart the pulse instead of
			// stacking scale animations.
			TweenUtil.removeSelfTweens( _jumpBonusIcon );
			// Grows the icon from its resting 0.5 scale to 0.6 over 300 ms, then shrinks it back
			// to 0.5 over another 300 ms.
			TweenUtil.tweenSelf( _jumpBonusIcon,300 ).add( Sprite.SCALE_XY,0.6f ).tween( 300 ).add( Sprite.SCALE_XY,0.5f );
		}
		
		private void validate()
		{
			_totalJumpsLabel.text=_totalJumps.ToString();
			_maxJumpsLabel.text=_maxJumps.ToString();
		}
		
	}
}
