/*
 * Builds a fixed table of character animation sets as static fields. Each set pairs a plain
 * resource with a purple or violet variant, and some sets also carry matching sounds. The static
 * constructor runs once, before any static member of the class is first used. It fills every field
 * by reading LocParticles, LocBundle and SoundRes at that moment, so a null there is stored as
 * null here. Callers read anims, sounds and autoplay from these shared instances; nothing in this
 * class picks which of the two entries is used.
 */
using ActionLib.Engine.Resources;
using Melrelix.Bundles;

namespace Melrelix.Location.Data
{
    public class CharAnims
    {
        /// <summary>
        /// Shared, process-wide instances; a change to one of them is seen by every caller that
        /// reads it.
        /// </summary>
        public static CharAnims char_beating;
        public static CharAnims char_explosion;
        public static CharAnims char_an_pull;
        public static CharAnims char_an_fly;
        public static CharAnims char_an_fly_rebound;
        public static CharAnims char_an_hit;
        public static CharAnims char_an_post_hit;
        public static CharAnims char_an_grabslamp;
        public static CharAnims char_an_died;
        public static CharAnims char_an_electric;
        public static CharAnims char_an_electric_lamp;
        public static CharAnims char_an_sad;
        public static CharAnims char_an_happy2;
        public static CharAnims char_an_happy3;
        public static CharAnims char_an_impossible_pull;
        public static CharAnims char_an_impatient;
        public static CharAnims char_an_breathe;
        public static CharAnims char_an_fly_from_lamp;
        public static CharAnims char_an_fly_to_lamp;
        public static CharAnims char_an_push;
        public static CharAnims char_an_slip;
        public static CharAnims char_an_slip2;
        public static CharAnims char_an_slip3;
        public static CharAnims char_an_scratching;
        public static CharAnims char_an_cough;

        /// <summary>
        /// Defaults to true; only char_an_fly and char_an_hit turn it off in the static
        /// constructor.
        /// </summary>
        public bool autoplay = true;
        /// <summary>
        /// Two-entry array: index 0 holds the plain resource and index 1 the purple or violet
        /// variant, except in the entries noted below.
        /// </summary>
        public ResourceBase[] anims;
        /// <summary>
        /// Stays null for every entry that sets no sounds, so readers must check for null before
        /// indexing.
        /// </summary>
        public SoundResource[] sounds;

        static CharAnims()
        {
            // These two arrays are created as ParticleResource[] and stored through the
            // ResourceBase[] field by array covariance. Writing any other kind of resource into
            // them later throws ArrayTypeMismatchException.
            char_beating = new CharAnims {
                anims = new ParticleResource[]{LocParticles.char_beating, LocParticles.char_beating_violet}
            };
            char_explosion = new CharAnims {
                anims = new ParticleResource[]{LocParticles.char_explosion, LocParticles.char_explosion_violet}
            };
            char_an_pull = new CharAnims {
                anims = new ResourceBase[]{LocBundle.char_an_pull, LocBundle.char_an_pull_purple}
            };
            // One of the two sets with autoplay off. Its sounds are laid out in the same order as
            // its anims, with the purple variant second.
            char_an_fly = new CharAnims {
                anims = new ResourceBase[]{LocBundle.char_an_fly, LocBundle.char_an_fly_purple},
                sounds = new SoundResource[]{SoundRes.char_an_fly, SoundRes.char_an_fly_purple},
                autoplay = false
            };
            char_an_fly_rebound = new CharAnims {
                anims = new ResourceBase[]{LocBundle.char_an_fly_rebound, LocBundle.char_an_fly_rebound_purple},
                sounds = new SoundResource[]{SoundRes.char_an_fly_rebound, SoundRes.char_an_fly_rebound_purple}
            };
            char_an_hit = new CharAnims {
                anims = new ResourceBase[]{LocBundle.char_an_hit, LocBundle.char_an_hit_purple},
                sounds = new SoundResource[]{SoundRes.char_an_hit, SoundRes.char_an_hit_purple},
                autoplay = false
            };
            char_an_post_hit = new CharAnims {
                anims = new ResourceBase[]{LocBundle.char_an_post_hit, LocBundle.char_an_post_hit_purple}
            };
            char_an_grabslamp = new CharAnims {
                anims = new ResourceBase[]{LocBundle.char_an_grabslamp, LocBundle.char_an_grabslamp_purple},
                sounds = new SoundResource[]{SoundRes.char_an_grabslamp, SoundRes.char_an_grabslamp_purple}
            };
            char_an_died = new CharAnims {
                anims = new ResourceBase[]{LocBundle.char_an_died, LocBundle.char_an_died_purple},
                sounds = new SoundResource[]{SoundRes.char_an_died, SoundRes.char_an_died_purple}
            };
            // Both slots reference the same resource, so either index yields the same animation;
            // the same holds for char_an_electric_lamp below.
            char_an_electric = new CharAnims {
                anims = new ResourceBase[]{LocBundle.char_an_electric, LocBundle.char_an_electric}
            };
            char_an_electric_lamp = new CharAnims {
                anims = new ResourceBase[]{LocBundle.char_an_electric_lamp, LocBundle.char_an_electric_lamp}
            };
            char_an_sad = new CharAnims {
                anims = new ResourceBase[]{LocBundle.char_an_sad, LocBundle.char_an_sad_purple},
                sounds = new SoundResource[]{SoundRes.char_an_sad, SoundRes.char_an_sad_purple}
            };
            char_an_happy2 = new CharAnims {
                anims = new ResourceBase[]{LocBundle.char_an_happy2, LocBundle.char_an_happy2_purple},
                sounds = new SoundResource[]{SoundRes.char_an_happy2, SoundRes.char_an_happy2_purple}
            };
            char_an_happy3 = new CharAnims {
                anims = new ResourceBase[]{LocBundle.char_an_happy3, LocBundle.char_an_happy3_purple}
            };
            char_an_impossible_pull = new CharAnims {
                anims = new ResourceBase[]{LocBundle.char_an_impossible_pull, LocBundle.char_an_impossible_pull_purple},
                sounds = new SoundResource[]{SoundRes.char_an_impossible_pull, SoundRes.char_an_impossible_pull_purple}
            };
            char_an_impatient = new CharAnims {
                anims = new ResourceBase[]{LocBundle.char_an_impatient, LocBundle.char_an_impatient_purple},
                sounds = new SoundResource[]{SoundRes.char_an_impatient, SoundRes.char_an_impatient_purple}
            };
            char_an_breathe = new CharAnims {
                anims = new ResourceBase[]{LocBundle.char_an_breathe, LocBundle.char_an_breathe_purple}
            };
            char_an_fly_from_lamp = new CharAnims {
                anims = new ResourceBase[]{LocBundle.char_an_fly_from_lamp, LocBundle.char_an_fly_from_lamp_purple},
                sounds = new SoundResource[]{SoundRes.char_an_fly_from_lamp, SoundRes.char_an_fly_from_lamp_purple}
            };
            char_an_fly_to_lamp = new CharAnims {
                anims = new ResourceBase[]{LocBundle.char_an_fly_to_lamp, LocBundle.char_an_fly_to_lamp_purple}
            };
            char_an_push = new CharAnims {
                anims = new ResourceBase[]{LocBundle.char_an_push, LocBundle.char_an_push_purple}
            };
            char_an_slip = new CharAnims {
                anims = new ResourceBase[]{LocBundle.char_an_slip, LocBundle.char_an_slip_purple}
            };
            char_an_slip2 = new CharAnims {
                anims = new ResourceBase[]{LocBundle.char_an_slip2, LocBundle.char_an_slip2_purple}
            };
            char_an_slip3 = new CharAnims {
                anims = new ResourceBase[]{LocBundle.char_an_slip3, LocBundle.char_an_slip3_purple}
            };
            // The two animations differ, but both sound slots hold the same SoundResource.
            char_an_scratching = new CharAnims {
                anims = new ResourceBase[]{LocBundle.char_an_scratching, LocBundle.char_an_scratching_purple},
                sounds = new SoundResource[]{SoundRes.char_an_scratching, SoundRes.char_an_scratching}
            };
            // Index 0 is null in both arrays and only index 1 holds a resource, so any reader of
            // slot 0 for this set gets null.
            char_an_cough = new CharAnims {
                anims = new ResourceBase[]{null, LocBundle.char_an_cough_purple},
                sounds = new SoundResource[]{null, SoundRes.char_an_cough}
            };
        }
    }
}
