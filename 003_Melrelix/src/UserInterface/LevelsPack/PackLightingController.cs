/*
 * Drives the pack screen's lighting through a GlobalShadowController. On initialization it plays
 * the turn-on-lamp step animation, whose two steps switch between the screen and start-blick
 * lighting models. turnOff sets the start-blick model directly.
 */
using Melrelix.Location.Controllers;
using Melrelix.Location.Shadow;
using Melrelix.Bundles;

namespace Melrelix.UserInterface.LevelsPack{
  class PackLightingController : StepAnimatorBase
  {
    readonly GlobalShadowController _shadowController;

    public PackLightingController(GlobalShadowController shadowController)
    {
      _shadowController = shadowController;
    }

    protected override void onInitialize()
    {
      base.onInitialize();
      turnOn();
    }

    protected override void setStep1()
    {
      _shadowController.setLightingModelScreen();
    }

    protected override void setStep2()
    {
      _shadowController.setLightingModelStartBlick();
    }

    public void turnOn()
    {
      playAnimation(StepAnimations.turnOnLamp);
    }

    public void turnOff()
    {
      // Unlike turnOn, no animation runs here; the model changes at once.
      _shadowController.setLightingModelStartBlick();
    }
  }
}
