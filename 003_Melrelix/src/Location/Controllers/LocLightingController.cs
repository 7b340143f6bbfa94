/*
 * Drives the lamp sprite's frame and the shadow lighting model through the step animator.
 * Initialize plays the lamp turn-on sequence. Step 1 shows the lamp's first frame with the base
 * lighting model, and step 2 its last frame with the start-blick model. goal stops any running
 * sequence and switches to the goal lighting model.
 */
using ActionLib.Display.Utils;
using ActionLib.Engine.Renderers;
using Melrelix.Bundles;
using Melrelix.Location.Elements;
using Melrelix.Location.Shadow;

namespace Melrelix.Location.Controllers
{
    public class LocLightingController : StepAnimatorBase
    {
        private readonly GlobalShadowController _shadowController;

        public LocLightingController(GlobalShadowController shadowController)
        {
            _shadowController = shadowController;
        }

        public SpriteRenderer lamp
        {
            // Read from the current GameLocation on each access; the lamp's renderer must be a
            // SpriteRenderer, or the cast throws.
            get { return (SpriteRenderer)GameLocation.instance.lamp.renderer; }
        }

        protected override void onInitialize()
        {
            base.onInitialize();

            turnOn();
        }

        protected override void setStep1()
        {
            AnimationUtil.gotoFirstFrame(lamp);

            _shadowController.setLightingModelLevel();
        }

        protected override void setStep2()
        {
            AnimationUtil.gotoLastFrame(lamp);

            _shadowController.setLightingModelStartBlick();
        }

        public void turnOn()
        {
            playAnimation(StepAnimations.turnOnLamp);
        }

        public void goal()
        {
            reset();

            _shadowController.setLightingModelGoal();
        }
    }
}
