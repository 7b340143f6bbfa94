/*
 * Shows up to three flash indicators in a row, each a movie clip that plays once when its flash is
 * earned. Setting flashCount plays every clip whose index is below the count and that still sits
 * on its first frame. Lowering the count does not rewind clips that have already played.
 */
using System.Collections.Generic;
using ActionLib.Display;
using ActionLib.Display.Utils;
using ActionLib.Engine;
using Melrelix.Abstracts;
using Melrelix.Bundles;
using Melrelix.Display;
using Melrelix.Location;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ActionLib.Motion;
namespace Melrelix.UserInterface.Controls
{
	internal class LevelFlashesLabel : AppControl
	{
		private List<MovieClip> _flashes=new List<MovieClip>();
		private int _flashCount;
		private const int SPACING=0;
		
		public LevelFlashesLabel()
		{
			construct();
		}
		
		public int flashCount
		{
			get{ return _flashCount; }
			set{ _flashCount=value;updateState(); }
		}
		
		private void construct()
		{
			for (int i = 0; i < 3; i++) 
			{
				MovieClip mc=new MovieClip( LocBundle.loc_flash_activation );
				// Each clip is offset by 0.8 of its width, which matches the 0.8 scale applied on
				// the next line.
				mc.position=new Vector2( mc.width*0.8f*i,0 );
				mc.scaleXY=0.8f;
				
				_flashes.Add( mc );
				addChild( mc );
			}
			
			updateState();
		}
		
		private void updateState()
		{
			for (int i = 0; i < 3; i++) 
			{
				if( _flashCount>i )
				{
					// A clip is only started while it is on frame 0, so clips that have played or
					// are still playing are not restarted when the count is set again.
					if( _flashes[i].currentFrame==0 )
					{
						AnimationUtil.playToEnd( _flashes[i] );
					}
				}
			}
		}
		
	}
}
