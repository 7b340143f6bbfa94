/*
 * Plays impact sounds when a physics entity touches bodies tagged COMMON, throttled by an update
 * countdown. A contact counts only once the countdown has run out and the game is neither lost nor
 * inactive. The speeds of both bodies are then summed; above MIN_VELOCITY, the surface type of
 * both fixtures is looked up, the matching sounds play at a speed-scaled volume, and the countdown
 * restarts at SOUND_PLAY_DELAY. The static tryToPlayCollisionSound runs the same check and
 * playback for any contact and speed.
 */
using ActionLib.Common.Utils;
using Melrelix.Bundles;
using Melrelix.Location.Abstracts;
using Melrelix.Location.Data;
using Melrelix.Location.Elements;
using Melrelix.Physics;
using Melrelix.Physics.Collision;
using Melrelix.Utils;
using FarseerPhysics.Dynamics;

namespace Melrelix.Location.Controllers
{
    internal class SoundsCollisionController : PhysicsEntityState
    {
        public const int SOUND_PLAY_DELAY = 15;

        private const float MIN_VELOCITY = 8.1f;
        private const float MAX_VELOCITY = 25.1f;
        private const float VELOCITY_RANGE = MAX_VELOCITY - MIN_VELOCITY;

        /// <summary>
        /// Starting at 100 keeps contacts silent until 100 updates have passed after initialize.
        /// </summary>
        private int _soundTimeCounter = 100;
        private readonly string _tag;

        public SoundsCollisionController(string tag)
        {
            _tag = tag;
        }

        private static float getVolumeForVelocity(float velocity)
        {
            // Volume rises linearly from 0.1 at MIN_VELOCITY to 0.4 at MAX_VELOCITY and above,
            // then is scaled by the short-effects volume. Velocity 16.6 gives 0.1+0.3*8.5/17 =
            // 0.25 before scaling.
            float vol = 0.1f + 0.3f * (MathUtil.claimFloat(velocity, MIN_VELOCITY, MAX_VELOCITY) - MIN_VELOCITY) / VELOCITY_RANGE;
            vol *= loc.shortEffects.volume;
            return vol; 

        }

        private static void playCollisionSound(string type, float volume)
        {

            // Surface types without a case, including null, play nothing.
            switch (type)
            {
           
            case "floor":

                SoundHelper.playShort(SoundRes.hit_floor_surface, false, volume);
                break;
            case "wood":
                SoundHelper.playShort(SoundRes.hit_wood, false, volume);
                break;
            case "paper":
                SoundHelper.playShort(SoundRes.hit_paper, false, volume);
                break;
            case "metal":
                SoundHelper.playShort(SoundRes.hit_metal, false, volume);
                break;
            case "sticky":
                SoundHelper.playShort(SoundRes.sticky, false, volume);
                break;
            case "tin":
                
                var sound = RandomUtil.randomBool() ? SoundRes.tin_falls_2 : SoundRes.tin_falls;
                SoundHelper.playShort(sound, false, volume);
                break;
            case "cubeWood":
                SoundHelper.playShort(SoundRes.cube_wood, false, volume);
                break;				

            }
        }

        public static bool tryToPlayCollisionSound(PhysicsContact contact, float velocity, PhysicsEntity physicsEntity)
        {
            if (velocity > MIN_VELOCITY)
            {
                float volume = getVolumeForVelocity(velocity);

                Fixture ownerFixture = ContactUtil.findOwnerContactFixture(physicsEntity, contact);
                Fixture contactFixture = ContactUtil.findContactFixture(physicsEntity, contact);

                // Each fixture's UserData must be a FixtureData, or this cast throws.
                var surfaceType1 = ((FixtureData)ownerFixture.UserData).surfaceType;
                var surfaceType2 = ((FixtureData)contactFixture.UserData).surfaceType;

                // Against a sticky surface only the sticky sound plays. Otherwise both surfaces
                // sound: wood hitting metal plays hit_wood and hit_metal.
                if (surfaceType2 != "sticky")
                {
                    playCollisionSound(surfaceType1, volume);
                }

                playCollisionSound(surfaceType2, volume);
                
                return true;
            }

            return false;
        }

        protected override void onInitialize()
        {
            isUpdatable = true;

            loc.world.getContactListener(_tag, PhysicsTag.COMMON).onContact += onContact;
        }

        protected override void onDispose()
        {
            loc.world.getContactListener(_tag, PhysicsTag.COMMON).onContact -= onContact;
        }

        protected override void onUpdate()
        {
            _soundTimeCounter--;
        }

        private void onContact(PhysicsContact contact)
        {
            if (_soundTimeCounter > 0 || loc.gameState == GameState.LOSE || loc.gameState == GameState.INACTIVE)
                return;

            // Adds the two bodies' speeds: 5 and 4 give 9, just over MIN_VELOCITY (8.1).
            float collisionVelocity = getBodyVelocity() + ContactUtil.findContactBody(physicsEntity, contact).boxBody.LinearVelocity.Length();

            if (tryToPlayCollisionSound(contact, collisionVelocity, physicsEntity))
            {
                // Only a contact that plays a sound restarts the countdown; a quiet contact leaves
                // it expired, so the next contact can still sound.
                _soundTimeCounter = SOUND_PLAY_DELAY;
            }
        }

        private float getBodyVelocity()
        {
            float bodyVelocity = 0;

            // An entity without a body contributes 0, so only the other body's speed counts.
            if (physicsEntity.body != null)
            {
                bodyVelocity = physicsEntity.body.boxBody.LinearVelocity.Length();
            }

            return bodyVelocity;
        }

    }
}
