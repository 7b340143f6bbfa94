/*
 * A jump counter shown as "total / max" for the location screen, laid out like the common panel
 * but with location art and an unscaled background. Both count setters rewrite the labels. Instead
 * of using a shader, the fail state switches the background and icon to their second frame, and
 * showJumpEffect pulses the icon around its natural size.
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
	internal class LocJumpsInfoPanel : AppControl
	{
		public static readonly IntProperty<JumpsInfoPanel> TOTAL_JUMPS=new IntProperty<JumpsInfoPanel>( (o)=>o.totalJumps,(o,value)=>o.totalJumps=value );
		
		private Sprite _jumpBonusIcon;
		private TextLabel _totalJumpsLabel;
		private TextLabel _maxJumpsLabel;
        private int _totalJumps;
        private int _maxJumps;
		private Sprite _back;
		private bool _isFailState;
		
		public LocJumpsInfoPanel()
		{
			construct();
		}
		
		public int totalJumps
		{
			get{ return _totalJumps; }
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
			_back=new Sprite(LocBundle.loc_jumps_panel_back);
			_back.parent=this;
			
			_jumpBonusIcon=new Sprite(LocBundle.loc_award_jump);
			_jumpBonusIcon.position=V( -3,20 );
			_jumpBonusIcon.parent=this;
			
			// The separator sits 5 px right of the background's centre, with the right-aligned
			// total 8 px to its left and the left-aligned max 8 px to its right.
			Vector2 middlePos=V( _back.width*0.5+5,0 );
			
			_totalJumpsLabel=new TextLabel(AppFont.LOC_FONT_30);
			_totalJumpsLabel.hAlignment=HAlign.RIGHT;
			_totalJumpsLabel.color=FontColor.GREEN;
			_totalJumpsLabel.position=V(  middlePos.X-8, middlePos.Y );
			_totalJumpsLabel.parent=this;
			
			TextLabel separatorLabel=new TextLabel( this,AppFont.LOC_FONT_30 );
			separatorLabel.text="/";
			separatorLabel.hAlignment=HAlign.CENTER;
			separatorLabel.position=middlePos;
			
			_maxJumpsLabel=new TextLabel(AppFont.LOC_FONT_30);
			_maxJumpsLabel.hAlignment=HAlign.LEFT;
			_maxJumpsLabel.position=V(  middlePos.X+8, middlePos.Y );
			_maxJumpsLabel.parent=this;
		}
		
		public void setFailState()
		{
			_totalJumpsLabel.color=FontColor.RED;
			
			// Frame 1 of both sprites is the failed look, and the total turns red along with it.
			_back.currentFrame=1;
			_jumpBonusIcon.currentFrame=1;
			
			_isFailState=true;
		}
		
		public void showJumpEffect()
		{
			TweenUtil.removeSelfTweens( _jumpBonusIcon );
			// Any running pulse is cancelled first. The icon then scales to 1.2 over 300 ms and
			// back to 1 over 300 ms.
			TweenUtil.tweenSelf( _jumpBonusIcon,300 ).add( Sprite.SCALE_XY,1.2f ).tween( 300 ).add( Sprite.SCALE_XY,1f );
		}
		
		private void validate()
		{
			_totalJumpsLabel.text=_totalJumps.ToString();
			_maxJumpsLabel.text=_maxJumps.ToString();
		}
		
	}
}
