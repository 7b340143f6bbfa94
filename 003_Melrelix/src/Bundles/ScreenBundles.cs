/*
 * Declares the small asset bundles of the menus and the pack screens as ContentBundle subclasses
 * whose static readonly fields hold resources. Each path is built from folder, class name and
 * field name, such as "ui/MainMenuBundle/button_play". LocParticles is the exception: its fields
 * come from CommonParticles.create with an effect name and a CommonBundle sprite, so setting them
 * reads CommonBundle's static fields first.
 */
using ActionLib.Engine.Resources;

namespace Melrelix.Bundles
{
    public class PreloaderBundle : ContentBundle
    {
        public static readonly SpriteResource cyvotix_logo = new SpriteResource("ui/PreloaderBundle/cyvotix_logo");
    }

    public class MainMenuBundle : ContentBundle
    {
        public static readonly SpriteResource back = new SpriteResource("ui/MainMenuBundle/back");
        public static readonly SpriteResource button_play = new SpriteResource("ui/MainMenuBundle/button_play");
    }

    public class IntroMusic : ContentBundle
    {
        /// <summary>
        /// This is the only MusicResource here, under music/IntroMusic/; IntroMusic is a bundle of
        /// its own, apart from the screen sprites.
        /// </summary>
        public static readonly MusicResource intro_start = new MusicResource("music/IntroMusic/intro_start");
    }

    /// <summary>
    /// The pictures of the packs on the selection screen and the parts of the lock drawn over a
    /// locked one.
    /// </summary>
    public class PackScreenBundle : ContentBundle
    {
        /// <summary>
        /// The pack pictures are numbered from 0, pack0_screen to pack4_screen, five in all; the
        /// three lock sprites follow.
        /// </summary>
        public static readonly SpriteResource pack0_screen = new SpriteResource("ui/PackScreenBundle/pack0_screen");
        public static readonly SpriteResource pack1_screen = new SpriteResource("ui/PackScreenBundle/pack1_screen");
        public static readonly SpriteResource pack2_screen = new SpriteResource("ui/PackScreenBundle/pack2_screen");
        public static readonly SpriteResource pack3_screen = new SpriteResource("ui/PackScreenBundle/pack3_screen");
        public static readonly SpriteResource pack4_screen = new SpriteResource("ui/PackScreenBundle/pack4_screen");
        public static readonly SpriteResource lock_el1 = new SpriteResource("ui/PackScreenBundle/lock_el1");
        public static readonly SpriteResource lock_el2 = new SpriteResource("ui/PackScreenBundle/lock_el2");
        public static readonly SpriteResource lock_hole = new SpriteResource("ui/PackScreenBundle/lock_hole");
    }

    /// <summary>
    /// The paper note of a locked pack and the pack icons drawn on it; also shown in a level when a
    /// pack opens.
    /// </summary>
    public class PackIconsBundle : ContentBundle
    {
        public static readonly SpriteResource paper_pack = new SpriteResource("ui/PackIconsBundle/paper_pack");
        /// <summary>
        /// Three named pack icons are declared here, against five pack pictures in
        /// PackScreenBundle.
        /// </summary>
        public static readonly SpriteResource icon_pack_kitchen = new SpriteResource("ui/PackIconsBundle/icon_pack_kitchen");
        public static readonly SpriteResource icon_pack_playroom = new SpriteResource("ui/PackIconsBundle/icon_pack_playroom");
        public static readonly SpriteResource icon_pack_bank = new SpriteResource("ui/PackIconsBundle/icon_pack_bank");
    }

    /// <summary>
    /// Particle effects of a level; the textures are the shared particle sprites.
    /// </summary>
    public class LocParticles : ContentBundle
    {
        public static readonly ParticleResource char_beating = CommonParticles.create("char_beating", CommonBundle.star);
        /// <summary>
        /// Each _violet effect reuses the texture of its base effect (char_beating with star,
        /// char_explosion with dust_particle1), so only the effect name tells each pair apart.
        /// </summary>
        public static readonly ParticleResource char_beating_violet = CommonParticles.create("char_beating_violet", CommonBundle.star);
        public static readonly ParticleResource char_explosion = CommonParticles.create("char_explosion", CommonBundle.dust_particle1);
        public static readonly ParticleResource char_explosion_violet = CommonParticles.create("char_explosion_violet", CommonBundle.dust_particle1);
        public static readonly ParticleResource char_trail1 = CommonParticles.create("char_trail1", CommonBundle.ball);
        public static readonly ParticleResource lamp_reaction = CommonParticles.create("lamp_reaction", CommonBundle.lamp_shine_ball);
    }
}
