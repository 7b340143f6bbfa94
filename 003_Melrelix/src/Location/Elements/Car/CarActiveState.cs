/*
 * Car state while the car is in play. It attaches a collision listener to the cab and stops the
 * cab and every arrow part whenever the cab or any arrow part reports a contact. It also plays a
 * riding sound while the cab moves fast during play. Listeners are added in onInitialize and
 * removed in onDispose, so each arrow part's arrowListener must exist before initialization.
 */
using System;
using ActionLib.Engine.Core;
using Melrelix.Bundles;
using Melrelix.Location.Abstracts;

namespace Melrelix.Location.Elements.Car
{
    internal class CarActiveState : CarState
    {
        private CarCollisionListener _cabListener;

        public CarActiveState()
        {
        }

        /// <summary>
        /// Starts at -1 so the first fast frame plays the sound at once.
        /// </summary>
        private int _soundTime = -1;

        protected override void onInitialize()
        {
            isUpdatable = true;
            carEntity.cabEntity.addComponent(_cabListener = new CarCollisionListener());
            addCarHitListeners();
        }

        protected override void onDispose()
        {
            removeCarHitListeners();
        }

        protected override void onUpdate()
        {
            base.onUpdate();

            _soundTime--;
            var vel = Math.Abs(this.carEntity.cabEntity.body.boxBody.LinearVelocity.Length());
            // Speed is the length of the cab's linear velocity. Because the timer resets to 30,
            // the sound repeats at most every 31 frames, as the counter must fall from 30 to -1.
            if (vel > 10 && LocController.loc.gameState == GameStates.playing && _soundTime < 0)
            {
                SoundHelper.playShort(SoundRes.car_rides);
                _soundTime = 30;
            }
        }

        private void addCarHitListeners()
        {
            _cabListener.contactEvent += onHitCar;

            foreach (var arrow in carEntity.arrowParts)
            {
                arrow.arrowListener.contactEvent += onHitCar;
            }
        }

        private void removeCarHitListeners()
        {
            _cabListener.contactEvent -= onHitCar;

            foreach (var arrow in carEntity.arrowParts)
            {
                arrow.arrowListener.contactEvent -= onHitCar;
            }
        }

        private void onHitCar()
        {
            // Sets the linear velocity of each arrow part, then of the cab, to zero; angular
            // velocity is left as it is.
            foreach (var arrow in carEntity.arrowParts)
            {
                arrow.body.linearVelocity = new Microsoft.Xna.Framework.Vector2();
            }
            carEntity.cabEntity.body.linearVelocity = new Microsoft.Xna.Framework.Vector2();
        }
    }
}
