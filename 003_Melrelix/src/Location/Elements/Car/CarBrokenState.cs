/*
 * Car state for a failure. It plays the failure sound, removes every joint so the parts come apart
 * and flings each arrow part with a random velocity. It then removes the touch controller and
 * triggers level failure if the game is still playing.
 */
using ActionLib.Common.Utils;
using ActionLib.Engine.Core;
using Melrelix.Bundles;
using Melrelix.Location.Abstracts;
using Melrelix.Location.Actions;
using Microsoft.Xna.Framework;

namespace Melrelix.Location.Elements.Car
{
    internal class CarBrokenState: CarState
    {
        public CarBrokenState()
        {
        }

        protected override void onInitialize()
        {
            SoundHelper.playShort(SoundRes.car_failed);

            foreach (var joint in this.carEntity.joints)
            {
                joint.removeSelf();
            }

            foreach (var part in this.carEntity.arrowParts)
			{
                // With damping at zero, linear damping does not reduce the random velocity.
                part.body.linearDamping = 0f;
                // Each axis is drawn separately from the range -1000 to 1000.
                part.body.linearVelocity = new Vector2(getRandomAxis(), getRandomAxis());
                part.renderer.renderPosition = part.position;
            }

            carEntity.touchController.removeSelf();
            // Outside the playing state the car still breaks apart, but LevelFailAction is not
            // run.
            if (LocController.loc.gameState == GameStates.playing)
            {
                LevelFailAction.execute();
            }
        }

        private float getRandomAxis()
        {
            return RandomUtil.randomFloat(-1000, 1000);
        }
    }
}
