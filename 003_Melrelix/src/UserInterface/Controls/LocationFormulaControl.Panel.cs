using ActionLib.Motion;
using Melrelix.Abstracts;

namespace Melrelix.UserInterface.Controls
{
	internal partial class LocationFormulaControl : AppControl
	{
		/// <summary>
		/// The reverse of showPanel: the tip slides back down behind the formula and is detached.
		/// </summary>
		private void hidePanel()
		{
			_panelIsShowing=false;
			
			TweenUtil.removeSelfTweens( _tipsPanel );
			TweenUtil.tweenSelf( _tipsPanel,400 ).add( POSITION,V( _tipsPanel.x,0 ) ).onComplete( _tipsPanel.detachFromContainer );
		}
	}
}
