/*
 * Names the assets of a level as static readonly fields of LocBundle: sprites, movie clips and one
 * font, each built from a path when the class's static fields are first set. Code reaches an asset
 * through its field, such as LocBundle.lamp, rather than by writing the path again. Every path has
 * three parts: a folder for the kind of asset, the class name and the field name, so loc_pixel
 * maps to "ui/LocBundle/loc_pixel". Movie clips also carry a depends delegate; the sprites and the
 * font do not.
 */
using ActionLib.Engine.Resources;

namespace Melrelix.Bundles
{
    /// <summary>
    /// Resources of a level: its interface, the characters, the elements and the decor. Loaded with
    /// the location and, for the decor the intro scenes share, with the intro.
    /// </summary>
    public class LocBundle : ContentBundle
    {
        // Level interface: the HUD buttons and icons, the formula panel and the level overlays.
        public static readonly SpriteResource loc_pixel = new SpriteResource("ui/LocBundle/loc_pixel");
        /// <summary>
        /// The HUD entries are all sprites. A new one takes the same "ui/LocBundle/" prefix
        /// followed by its own field name, as loc_button_back does, so the field name and the last
        /// part of the path stay the same word.
        /// </summary>
        public static readonly SpriteResource loc_button_back = new SpriteResource("ui/LocBundle/loc_button_back");
        public static readonly SpriteResource loc_button_walkthrough = new SpriteResource("ui/LocBundle/loc_button_walkthrough");
        public static readonly SpriteResource loc_icon_pause = new SpriteResource("ui/LocBundle/loc_icon_pause");
        public static readonly SpriteResource loc_icon_reset = new SpriteResource("ui/LocBundle/loc_icon_reset");
        public static readonly SpriteResource loc_icon_skip = new SpriteResource("ui/LocBundle/loc_icon_skip");
        public static readonly SpriteResource loc_icon_eject = new SpriteResource("ui/LocBundle/loc_icon_eject");
        /// <summary>
        /// loc_wing and loc_wing_progress are two separate sprites, each naming its own path under
        /// ui/LocBundle/.
        /// </summary>
        public static readonly SpriteResource loc_wing = new SpriteResource("ui/LocBundle/loc_wing");
        public static readonly SpriteResource loc_wing_progress = new SpriteResource("ui/LocBundle/loc_wing_progress");
        /// <summary>
        /// loc_jumps_panel_back and loc_award_jump are the last sprites of the interface group; the
        /// entries after them are movie clips.
        /// </summary>
        public static readonly SpriteResource loc_jumps_panel_back = new SpriteResource("ui/LocBundle/loc_jumps_panel_back");
        public static readonly SpriteResource loc_award_jump = new SpriteResource("ui/LocBundle/loc_award_jump");
        /// <summary>
        /// From here the interface entries are MovieClipResource objects, each given a depends
        /// lambda in an object initializer. The lambda builds a new empty array on every call, so
        /// the clip names no other resource. Because it is a lambda, anything it named would be
        /// read when it is called, not while these static fields are still being set, so it could
        /// refer to fields declared lower down.
        /// </summary>
        public static readonly MovieClipResource loc_formula_back = new MovieClipResource("ui/LocBundle/loc_formula_back") { depends = () => new object[] { } };
        public static readonly MovieClipResource loc_flash_activation = new MovieClipResource("ui/LocBundle/loc_flash_activation") { depends = () => new object[] { } };
        /// <summary>
        /// movie_effect and movie_effect_low are two clips with their own paths. They use the
        /// movie_ prefix rather than loc_, and the last part of each path still repeats the field
        /// name exactly.
        /// </summary>
        public static readonly MovieClipResource movie_effect = new MovieClipResource("ui/LocBundle/movie_effect") { depends = () => new object[] { } };
        public static readonly MovieClipResource movie_effect_low = new MovieClipResource("ui/LocBundle/movie_effect_low") { depends = () => new object[] { } };
        /// <summary>
        /// game_complete also sits under ui/LocBundle/ and has an empty depends list, like the
        /// other interface clips.
        /// </summary>
        public static readonly MovieClipResource game_complete = new MovieClipResource("ui/LocBundle/game_complete") { depends = () => new object[] { } };
        /// <summary>
        /// This is the only FontResource here, and the only entry whose folder is fonts/ instead of
        /// ui/, even though it is listed with the interface assets.
        /// </summary>
        public static readonly FontResource loc_font1 = new FontResource("fonts/LocBundle/loc_font1");
        // The two characters: red and, as the _purple twins, purple.
        public static readonly MovieClipResource char_an_pull = new MovieClipResource("characters/LocBundle/char_an_pull") { depends = () => new object[] { } };
        /// <summary>
        /// From char_an_pull through char_an_scratching the entries are declared base first, then
        /// _purple. Each pair shares every part of its path except that suffix, so a new
        /// animation's pair fits the layout when both entries are kept together.
        /// </summary>
        public static readonly MovieClipResource char_an_pull_purple = new MovieClipResource("characters/LocBundle/char_an_pull_purple") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_fly = new MovieClipResource("characters/LocBundle/char_an_fly") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_fly_purple = new MovieClipResource("characters/LocBundle/char_an_fly_purple") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_fly_rebound = new MovieClipResource("characters/LocBundle/char_an_fly_rebound") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_fly_rebound_purple = new MovieClipResource("characters/LocBundle/char_an_fly_rebound_purple") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_hit = new MovieClipResource("characters/LocBundle/char_an_hit") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_hit_purple = new MovieClipResource("characters/LocBundle/char_an_hit_purple") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_post_hit = new MovieClipResource("characters/LocBundle/char_an_post_hit") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_post_hit_purple = new MovieClipResource("characters/LocBundle/char_an_post_hit_purple") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_grabslamp = new MovieClipResource("characters/LocBundle/char_an_grabslamp") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_grabslamp_purple = new MovieClipResource("characters/LocBundle/char_an_grabslamp_purple") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_died = new MovieClipResource("characters/LocBundle/char_an_died") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_died_purple = new MovieClipResource("characters/LocBundle/char_an_died_purple") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_sad = new MovieClipResource("characters/LocBundle/char_an_sad") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_sad_purple = new MovieClipResource("characters/LocBundle/char_an_sad_purple") { depends = () => new object[] { } };
        /// <summary>
        /// The happy clips are numbered from 2: char_an_happy2 and char_an_happy3 are declared with
        /// their purple pairs, and no unnumbered or happy1 entry is declared in this class.
        /// </summary>
        public static readonly MovieClipResource char_an_happy2 = new MovieClipResource("characters/LocBundle/char_an_happy2") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_happy2_purple = new MovieClipResource("characters/LocBundle/char_an_happy2_purple") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_happy3 = new MovieClipResource("characters/LocBundle/char_an_happy3") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_happy3_purple = new MovieClipResource("characters/LocBundle/char_an_happy3_purple") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_impossible_pull = new MovieClipResource("characters/LocBundle/char_an_impossible_pull") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_impossible_pull_purple = new MovieClipResource("characters/LocBundle/char_an_impossible_pull_purple") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_impatient = new MovieClipResource("characters/LocBundle/char_an_impatient") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_impatient_purple = new MovieClipResource("characters/LocBundle/char_an_impatient_purple") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_breathe = new MovieClipResource("characters/LocBundle/char_an_breathe") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_breathe_purple = new MovieClipResource("characters/LocBundle/char_an_breathe_purple") { depends = () => new object[] { } };
        /// <summary>
        /// fly_from_lamp and fly_to_lamp are separate clips, each with its own purple pair, so each
        /// direction has a different path.
        /// </summary>
        public static readonly MovieClipResource char_an_fly_from_lamp = new MovieClipResource("characters/LocBundle/char_an_fly_from_lamp") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_fly_from_lamp_purple = new MovieClipResource("characters/LocBundle/char_an_fly_from_lamp_purple") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_fly_to_lamp = new MovieClipResource("characters/LocBundle/char_an_fly_to_lamp") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_fly_to_lamp_purple = new MovieClipResource("characters/LocBundle/char_an_fly_to_lamp_purple") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_push = new MovieClipResource("characters/LocBundle/char_an_push") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_push_purple = new MovieClipResource("characters/LocBundle/char_an_push_purple") { depends = () => new object[] { } };
        /// <summary>
        /// The slip clips run char_an_slip, char_an_slip2 and char_an_slip3, the first without a
        /// number, each followed by its _purple entry.
        /// </summary>
        public static readonly MovieClipResource char_an_slip = new MovieClipResource("characters/LocBundle/char_an_slip") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_slip_purple = new MovieClipResource("characters/LocBundle/char_an_slip_purple") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_slip2 = new MovieClipResource("characters/LocBundle/char_an_slip2") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_slip2_purple = new MovieClipResource("characters/LocBundle/char_an_slip2_purple") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_slip3 = new MovieClipResource("characters/LocBundle/char_an_slip3") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_slip3_purple = new MovieClipResource("characters/LocBundle/char_an_slip3_purple") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_scratching = new MovieClipResource("characters/LocBundle/char_an_scratching") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_scratching_purple = new MovieClipResource("characters/LocBundle/char_an_scratching_purple") { depends = () => new object[] { } };
        /// <summary>
        /// The pairing ends here. char_an_cough_purple has no plain char_an_cough clip in this
        /// class, and char_an_electric and char_an_electric_lamp have no _purple entries.
        /// </summary>
        public static readonly MovieClipResource char_an_cough_purple = new MovieClipResource("characters/LocBundle/char_an_cough_purple") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_electric = new MovieClipResource("characters/LocBundle/char_an_electric") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_an_electric_lamp = new MovieClipResource("characters/LocBundle/char_an_electric_lamp") { depends = () => new object[] { } };
        /// <summary>
        /// char_eyes and char_eyes_fly are the last character clips. Every character entry from
        /// char_pupil down is a plain SpriteResource with no depends list and no purple pair.
        /// </summary>
        public static readonly MovieClipResource char_eyes = new MovieClipResource("characters/LocBundle/char_eyes") { depends = () => new object[] { } };
        public static readonly MovieClipResource char_eyes_fly = new MovieClipResource("characters/LocBundle/char_eyes_fly") { depends = () => new object[] { } };
        public static readonly SpriteResource char_pupil = new SpriteResource("characters/LocBundle/char_pupil");
        public static readonly SpriteResource char_floor_shadow = new SpriteResource("characters/LocBundle/char_floor_shadow");
        public static readonly SpriteResource char_wall_shadow = new SpriteResource("characters/LocBundle/char_wall_shadow");
        public static readonly SpriteResource char_tongue_el1 = new SpriteResource("characters/LocBundle/char_tongue_el1");
        public static readonly SpriteResource char_tongue_el2 = new SpriteResource("characters/LocBundle/char_tongue_el2");
        public static readonly SpriteResource char_body_forstatic = new SpriteResource("characters/LocBundle/char_body_forstatic");
        public static readonly SpriteResource char_body_forstatic2 = new SpriteResource("characters/LocBundle/char_body_forstatic2");
        public static readonly SpriteResource char_hand = new SpriteResource("characters/LocBundle/char_hand");
        public static readonly SpriteResource char_eye = new SpriteResource("characters/LocBundle/char_eye");
        /// <summary>
        /// char_horn_left and char_horn_right are separate sprites, one path for each side.
        /// </summary>
        public static readonly SpriteResource char_horn_left = new SpriteResource("characters/LocBundle/char_horn_left");
        public static readonly SpriteResource char_horn_right = new SpriteResource("characters/LocBundle/char_horn_right");
        public static readonly SpriteResource char_red_mouth_static = new SpriteResource("characters/LocBundle/char_red_mouth_static");
        /// <summary>
        /// hit_mouth is stored under characters/LocBundle/ like the char_ sprites, although its
        /// name lacks the char_ prefix; the path uses the name as written.
        /// </summary>
        public static readonly SpriteResource hit_mouth = new SpriteResource("characters/LocBundle/hit_mouth");
        // Level elements, effects and decor.
        public static readonly MovieClipResource flash_effect_static = new MovieClipResource("location/LocBundle/flash_effect_static") { depends = () => new object[] { } };
        public static readonly MovieClipResource destroyable_platform = new MovieClipResource("location/LocBundle/destroyable_platform") { depends = () => new object[] { } };
        /// <summary>
        /// dream_tip1 to dream_tip5 are five clips numbered from 1 with no gaps. The number is part
        /// of both the field name and the path.
        /// </summary>
        public static readonly MovieClipResource dream_tip1 = new MovieClipResource("location/LocBundle/dream_tip1") { depends = () => new object[] { } };
        public static readonly MovieClipResource dream_tip2 = new MovieClipResource("location/LocBundle/dream_tip2") { depends = () => new object[] { } };
        public static readonly MovieClipResource dream_tip3 = new MovieClipResource("location/LocBundle/dream_tip3") { depends = () => new object[] { } };
        public static readonly MovieClipResource dream_tip4 = new MovieClipResource("location/LocBundle/dream_tip4") { depends = () => new object[] { } };
        public static readonly MovieClipResource dream_tip5 = new MovieClipResource("location/LocBundle/dream_tip5") { depends = () => new object[] { } };
        /// <summary>
        /// car_lamp1 to car_lamp3 are three numbered clips. The car's other parts further down
        /// (fire_car_base, fire_car_wheel and car_fire_ladder) are sprites, not clips.
        /// </summary>
        public static readonly MovieClipResource car_lamp1 = new MovieClipResource("location/LocBundle/car_lamp1") { depends = () => new object[] { } };
        public static readonly MovieClipResource car_lamp2 = new MovieClipResource("location/LocBundle/car_lamp2") { depends = () => new object[] { } };
        public static readonly MovieClipResource car_lamp3 = new MovieClipResource("location/LocBundle/car_lamp3") { depends = () => new object[] { } };
        /// <summary>
        /// flash_effect_matching and flash_wall_shadow are sprites, while flash_effect_static above
        /// is a clip; the shared prefix does not mean the same resource type.
        /// </summary>
        public static readonly SpriteResource flash_effect_matching = new SpriteResource("location/LocBundle/flash_effect_matching");
        public static readonly SpriteResource flash_wall_shadow = new SpriteResource("location/LocBundle/flash_wall_shadow");
        public static readonly SpriteResource fire_car_base = new SpriteResource("location/LocBundle/fire_car_base");
        public static readonly SpriteResource fire_car_wheel = new SpriteResource("location/LocBundle/fire_car_wheel");
        public static readonly SpriteResource car_fire_ladder = new SpriteResource("location/LocBundle/car_fire_ladder");
        /// <summary>
        /// joint_prismatic_carfire1 and joint_prismatic_carfire2 are two sprites numbered 1 and 2,
        /// each with its own path.
        /// </summary>
        public static readonly SpriteResource joint_prismatic_carfire1 = new SpriteResource("location/LocBundle/joint_prismatic_carfire1");
        public static readonly SpriteResource joint_prismatic_carfire2 = new SpriteResource("location/LocBundle/joint_prismatic_carfire2");
        public static readonly SpriteResource butterfly = new SpriteResource("location/LocBundle/butterfly");
        public static readonly SpriteResource sticky_particle = new SpriteResource("location/LocBundle/sticky_particle");
        public static readonly SpriteResource sticky_round_front = new SpriteResource("location/LocBundle/sticky_round_front");
        /// <summary>
        /// lamp and lamp_off are two separate sprites, one path each.
        /// </summary>
        public static readonly SpriteResource lamp = new SpriteResource("location/LocBundle/lamp");
        public static readonly SpriteResource lamp_off = new SpriteResource("location/LocBundle/lamp_off");
        /// <summary>
        /// The back01_ sprites are the wall, floor and ceiling: three paths sharing that prefix.
        /// </summary>
        public static readonly SpriteResource back01_wall = new SpriteResource("location/LocBundle/back01_wall");
        public static readonly SpriteResource back01_floor = new SpriteResource("location/LocBundle/back01_floor");
        public static readonly SpriteResource back01_ceiling = new SpriteResource("location/LocBundle/back01_ceiling");
        /// <summary>
        /// Only torn_wallpaper3 and torn_wallpaper4 are declared; the numbers 1 and 2 do not appear
        /// in this class.
        /// </summary>
        public static readonly SpriteResource torn_wallpaper3 = new SpriteResource("location/LocBundle/torn_wallpaper3");
        public static readonly SpriteResource torn_wallpaper4 = new SpriteResource("location/LocBundle/torn_wallpaper4");
        public static readonly SpriteResource ventilation = new SpriteResource("location/LocBundle/ventilation");
        public static readonly SpriteResource box_paper = new SpriteResource("location/LocBundle/box_paper");
        public static readonly SpriteResource blob1 = new SpriteResource("location/LocBundle/blob1");
        public static readonly SpriteResource socket = new SpriteResource("location/LocBundle/socket");
        /// <summary>
        /// The web sprites use two-digit numbers, s_web_01 to s_web_04, unlike the single digits of
        /// tin_1 and tin_2, and each path writes the number the same way.
        /// </summary>
        public static readonly SpriteResource s_web_01 = new SpriteResource("location/LocBundle/s_web_01");
        public static readonly SpriteResource s_web_02 = new SpriteResource("location/LocBundle/s_web_02");
        public static readonly SpriteResource s_web_03 = new SpriteResource("location/LocBundle/s_web_03");
        public static readonly SpriteResource s_web_04 = new SpriteResource("location/LocBundle/s_web_04");
        /// <summary>
        /// mark_box1 and mark_box2 carry their number with no underscore, while base_wooden_2,
        /// tin_1, tin_2, sticky_2 and thorn_2 use one; each path copies its name as written.
        /// </summary>
        public static readonly SpriteResource mark_box1 = new SpriteResource("location/LocBundle/mark_box1");
        public static readonly SpriteResource mark_box2 = new SpriteResource("location/LocBundle/mark_box2");
        public static readonly SpriteResource base_wooden_2 = new SpriteResource("location/LocBundle/base_wooden_2");
        public static readonly SpriteResource box_paint_can = new SpriteResource("location/LocBundle/box_paint_can");
        public static readonly SpriteResource box_wood = new SpriteResource("location/LocBundle/box_wood");
        public static readonly SpriteResource tin_1 = new SpriteResource("location/LocBundle/tin_1");
        public static readonly SpriteResource tin_2 = new SpriteResource("location/LocBundle/tin_2");
        public static readonly SpriteResource sticky_2 = new SpriteResource("location/LocBundle/sticky_2");
        /// <summary>
        /// sticky_2 and sticky_2_front are separate sprites, as is sticky_round_front above, which
        /// has no matching sticky_round entry in this class.
        /// </summary>
        public static readonly SpriteResource sticky_2_front = new SpriteResource("location/LocBundle/sticky_2_front");
        public static readonly SpriteResource thorn_2 = new SpriteResource("location/LocBundle/thorn_2");
        /// <summary>
        /// cockroach is the last field. The class body holds only these static readonly fields,
        /// with no constructor or methods of its own.
        /// </summary>
        public static readonly SpriteResource cockroach = new SpriteResource("location/LocBundle/cockroach");
    }
}
