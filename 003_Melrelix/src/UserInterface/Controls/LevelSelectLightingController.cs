/*
 * A lighting controller for level select that keeps a screen light intensity. It pushes that
 * intensity to the shadow controller both when the property is set and in the base class's first
 * step hook. The second step switches the shadow controller to its start-blick lighting model.
 */
using ActionLib.Display;
using Melrelix.Location.Shadow;
using System;

namespace Melrelix.UserInterface.Controls
{
    class LevelSelectLightingController : ScreenLightingController
    {
		private Single _intensity=1;
		
        public LevelSelectLightingController( GlobalShadowController shadowController,Func<IFrameAnimable> lightGetter=null ):base( shadowController,lightGetter )
        {
        }

		public Single intensity
		{
			get{ return _intensity; }
			set 
			{ 
				_intensity=value;
				// Applied immediately, so changing the intensity takes effect without waiting for
				// the next step.
				shadowController.setSmoothLightingModelScreen( _intensity );
			}
		}
		
		protected override void setStep1()
		{
			shadowController.setSmoothLightingModelScreen( _intensity );
		}
		
		protected override void setStep2()
		{
			shadowController.setLightingModelStartBlick();
		}
	}
}
