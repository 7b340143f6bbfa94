using Melrelix.Location.Data;
using Melrelix.Location.Elements.Char.States;
using Melrelix.Physics.Collision;

namespace Melrelix.Location.Elements.Char.Actions
{
    /// <summary>
    /// Handles contacts with COMMON surfaces. A non-sensor contact while stuck sends the character
    /// into flight.
    /// </summary>
    class ContactCommonHandler : CharContactHandler
    {
        public ContactCommonHandler(CharEntity entity) : base(entity, PhysicsTag.COMMON)
        {
        }
        
        protected override void onContact(PhysicsContact contact)
        {
            // While stuck, only the state change below applies and no hit feedback is shown.
            if (charEntity.state is CharStickedState)
            {
                onContactStickedState(contact);
                return;
            }
            
            if (charEntity.state is CharFlyState)
            {
                charEntity.charState.rendererController.mainAnim = CharAnims.char_an_post_hit;
            }
            
            charEntity.charState.rendererController.playToEnd(CharAnims.char_an_hit);

            if (app.performanceLevel.level >= 1)
            {
                loc.showParticleEffect(
                    CharAnims.char_beating.anims[charEntity.typeNum],
                    entity.position,
                    loc.stickyFrontLayer
                );
            }
        }
        
        private void onContactStickedState(PhysicsContact contact)
        {
            if (!findContactFixture(contact).IsSensor)
            {
                charEntity.state = charEntity.flyState;
            }
        }
    }
}
