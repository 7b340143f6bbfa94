/*
 * Drives a lamp through two steps of the base step animator. Step 1 shows the light renderer's
 * first frame and switches the shadow controller to the screen lighting model; step 2 shows its
 * last frame and switches to the start-blick model. turnOn plays turnOnLamp. The renderer comes
 * from the optional getter at initialization; when absent, only the shadow model changes.
 */
using System;
using ActionLib.Display;
using ActionLib.Display.Utils;
using Melrelix.Bundles;
using Melrelix.Location.Controllers;
using Melrelix.Location.Shadow;

namespace Melrelix.UserInterface.Controls
{
	class ScreenLightingController : StepAnimatorBase
	{
		protected readonly GlobalShadowController shadowController;

		protected readonly Func<IFrameAnimable> lightGetter;

		protected IFrameAnimable renderer;

		public ScreenLightingController(GlobalShadowController shadowController, Func<IFrameAnimable> lightGetter = null)
		{
			this.shadowController = shadowController;
			this.lightGetter = lightGetter;
		}

		protected override void onInitialize()
		{
			// The renderer is set before base.onInitialize runs.
			if (lightGetter != null)
				renderer = lightGetter ();
			base.onInitialize ();
		}

		protected override void setStep1()
		{
			lightOn();
			shadowController.setLightingModelScreen();
		}

		protected override void setStep2()
		{
			lightOff();
			shadowController.setLightingModelStartBlick();
		}

		private void lightOn()
		{
			if (renderer != null)
				renderer.gotoFirstFrame();
		}

		private void lightOff()
		{
			if (renderer != null)
				renderer.gotoLastFrame();
		}
		
		public void turnOn()
		{
			playAnimation(StepAnimations.turnOnLamp);
		}
	}
}
