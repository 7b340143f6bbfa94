/*
 * Names each sound effect as a SoundResource built by create under sounds/SoundRes/, names the
 * menu and level music as MusicResource lists, and builds the bundle objects from them. C# sets
 * static fields in the order they are written, so the effects exist first, then the music arrays,
 * then effectsBundle, the two music bundles and introBundle. The music itself lives in two private
 * nested ContentBundle classes, and outside code reaches it only through MENU_MUSIC_LIST,
 * LOC_MUSIC_LIST, menuMusicBundle and locMusicBundle. introBundle is a bare ResourceBundle rather
 * than a ContentBundle subclass.
 */
using ActionLib.Engine.Resources;

namespace Melrelix.Bundles
{
    /// <summary>
    /// The game's sounds and music. SoundRes itself is the bundle of every sound effect, loaded for
    /// good at start since menus and levels share them; each music list has its own bundle.
    /// </summary>
    public class SoundRes : ContentBundle
    {
        /// <summary>
        /// Prefixes the folder and bundle name, so create("cricket") gives
        /// "sounds/SoundRes/cricket". Every effect below goes through it, so the folder name is
        /// written in this one string only.
        /// </summary>
        private static SoundResource create(string name) { return new SoundResource("sounds/SoundRes/" + name); }

        // Interface
        public static readonly SoundResource button_interface = create("button_interface");
        /// <summary>
        /// Interface sounds are plain SoundResource fields like the rest; which player plays one is
        /// decided by the caller, not by the field.
        /// </summary>
        public static readonly SoundResource interface_switch_on = create("interface_switch_on");
        public static readonly SoundResource paper_on_locked_pack = create("paper_on_locked_pack");
        public static readonly SoundResource bought_wings = create("bought_wings");
        public static readonly SoundResource start_tip = create("start_tip");
        public static readonly SoundResource level_win = create("level_win");
        public static readonly SoundResource pack_win = create("pack_win");
        public static readonly SoundResource lightning = create("lightning");
        public static readonly SoundResource particles_jump_bonus_appear = create("particles_jump_bonus_appear");
        public static readonly SoundResource particles_level_complete_excellent = create("particles_level_complete_excellent");
        public static readonly SoundResource particles_level_complete_good_great_perfect = create("particles_level_complete_good_great_perfect");
        public static readonly SoundResource effect_electric = create("effect_electric");

        // Characters
        public static readonly SoundResource char_an_cough = create("char_an_cough");
        /// <summary>
        /// Character sounds mostly pair a base name with a _purple one, but not always:
        /// char_an_cough, char_an_scratching, char_hits_char, char_pull and fluff_flies have no
        /// purple entry, and the sleep sounds run sleep, sleep2 and sleep3 with a purple twin for
        /// each.
        /// </summary>
        public static readonly SoundResource char_an_died = create("char_an_died");
        public static readonly SoundResource char_an_died_purple = create("char_an_died_purple");
        public static readonly SoundResource char_an_fly = create("char_an_fly");
        public static readonly SoundResource char_an_fly_from_lamp = create("char_an_fly_from_lamp");
        public static readonly SoundResource char_an_fly_from_lamp_purple = create("char_an_fly_from_lamp_purple");
        public static readonly SoundResource char_an_fly_purple = create("char_an_fly_purple");
        public static readonly SoundResource char_an_fly_rebound = create("char_an_fly_rebound");
        public static readonly SoundResource char_an_fly_rebound_purple = create("char_an_fly_rebound_purple");
        public static readonly SoundResource char_an_grabslamp = create("char_an_grabslamp");
        public static readonly SoundResource char_an_grabslamp_purple = create("char_an_grabslamp_purple");
        public static readonly SoundResource char_an_happy2 = create("char_an_happy2");
        public static readonly SoundResource char_an_happy2_purple = create("char_an_happy2_purple");
        public static readonly SoundResource char_an_hit = create("char_an_hit");
        public static readonly SoundResource char_an_hit_purple = create("char_an_hit_purple");
        public static readonly SoundResource char_an_impatient = create("char_an_impatient");
        public static readonly SoundResource char_an_impatient_purple = create("char_an_impatient_purple");
        public static readonly SoundResource char_an_impossible_pull = create("char_an_impossible_pull");
        public static readonly SoundResource char_an_impossible_pull_purple = create("char_an_impossible_pull_purple");
        public static readonly SoundResource char_an_sad = create("char_an_sad");
        public static readonly SoundResource char_an_sad_purple = create("char_an_sad_purple");
        public static readonly SoundResource char_an_scratching = create("char_an_scratching");
        public static readonly SoundResource char_an_sleep = create("char_an_sleep");
        public static readonly SoundResource char_an_sleep2 = create("char_an_sleep2");
        public static readonly SoundResource char_an_sleep2_purple = create("char_an_sleep2_purple");
        public static readonly SoundResource char_an_sleep3 = create("char_an_sleep3");
        public static readonly SoundResource char_an_sleep3_purple = create("char_an_sleep3_purple");
        public static readonly SoundResource char_an_sleep_purple = create("char_an_sleep_purple");
        public static readonly SoundResource char_hits_char = create("char_hits_char");
        public static readonly SoundResource char_pull = create("char_pull");
        public static readonly SoundResource char_returns = create("char_returns");
        public static readonly SoundResource char_returns_purple = create("char_returns_purple");
        public static readonly SoundResource fluff_flies = create("fluff_flies");

        // Level elements
        public static readonly SoundResource car_failed = create("car_failed");
        /// <summary>
        /// Level element sounds have no colour variants; tin_falls and tin_falls_2 are two distinct
        /// paths.
        /// </summary>
        public static readonly SoundResource car_rides = create("car_rides");
        public static readonly SoundResource cube_wood = create("cube_wood");
        public static readonly SoundResource hit_floor_surface = create("hit_floor_surface");
        public static readonly SoundResource hit_metal = create("hit_metal");
        public static readonly SoundResource hit_paper = create("hit_paper");
        public static readonly SoundResource hit_wood = create("hit_wood");
        public static readonly SoundResource insect_hits_lamp = create("insect_hits_lamp");
        public static readonly SoundResource platform_falls = create("platform_falls");
        public static readonly SoundResource platform_shakes = create("platform_shakes");
        public static readonly SoundResource pull_ladder = create("pull_ladder");
        public static readonly SoundResource revolute_always_twists = create("revolute_always_twists");
        public static readonly SoundResource revolute_turn = create("revolute_turn");
        public static readonly SoundResource sticky = create("sticky");
        public static readonly SoundResource sticky_fall = create("sticky_fall");
        public static readonly SoundResource tin_falls = create("tin_falls");
        public static readonly SoundResource tin_falls_2 = create("tin_falls_2");

        // Night ambience
        public static readonly SoundResource cricket = create("cricket");
        /// <summary>
        /// The ambience sounds are created like the others; dog, dog_2 and dog_3 are three separate
        /// paths.
        /// </summary>
        public static readonly SoundResource dog = create("dog");
        public static readonly SoundResource dog_2 = create("dog_2");
        public static readonly SoundResource dog_3 = create("dog_3");
        public static readonly SoundResource night_bird = create("night_bird");
        public static readonly SoundResource night_insect = create("night_insect");

        /// <summary>
        /// Reading MenuMusicBundle.menu_theme runs that nested class's static initializers first,
        /// so the array holds the created resource, not null. The menu list has one entry and the
        /// level list two, loc_theme1 then loc_theme2.
        /// </summary>
        public static readonly MusicResource[] MENU_MUSIC_LIST = { MenuMusicBundle.menu_theme };
        public static readonly MusicResource[] LOC_MUSIC_LIST = { LocMusicBundle.loc_theme1, LocMusicBundle.loc_theme2 };

        /// <summary>
        /// Declared after every sound, so the effects bundle is made once they all exist.
        /// </summary>
        public static readonly ResourceBundle effectsBundle = new SoundRes();
        /// <summary>
        /// menuMusicBundle and locMusicBundle are made after both lists have read the nested
        /// classes' fields, so those static fields are already set when these constructors run.
        /// </summary>
        public static readonly ResourceBundle menuMusicBundle = new MenuMusicBundle();
        public static readonly ResourceBundle locMusicBundle = new LocMusicBundle();
        /// <summary>
        /// The intro clip plays no sound the code names, so its bundle holds none.
        /// </summary>
        public static readonly ResourceBundle introBundle = new ResourceBundle();

        /// <summary>
        /// Its path uses this nested class's own name, music/MenuMusicBundle/, not SoundRes.
        /// </summary>
        private class MenuMusicBundle : ContentBundle
        {
            public static readonly MusicResource menu_theme = new MusicResource("music/MenuMusicBundle/menu_theme");
        }

        /// <summary>
        /// Holds both level themes; their paths follow the same folder, class name and field name
        /// pattern under music/LocMusicBundle/.
        /// </summary>
        private class LocMusicBundle : ContentBundle
        {
            public static readonly MusicResource loc_theme1 = new MusicResource("music/LocMusicBundle/loc_theme1");
            public static readonly MusicResource loc_theme2 = new MusicResource("music/LocMusicBundle/loc_theme2");
        }
    }
}
