/*
 * Declares the common bundle's assets as static readonly handles: sprites, one font and movie
 * clips, each built from a path string under a characters, fonts, particles or ui folder. Sprite
 * and font handles carry only their path. Each movie clip also gets a depends lambda that returns
 * an array of the handles it draws on, a few of them from LocBundle and PackScreenBundle. Because
 * depends is a lambda, that array is built only when the lambda is called, so a clip may name
 * fields declared further down or in other bundle classes. Every handle is created during the
 * class's static initialization, in the order the fields are written.
 */
using ActionLib.Engine.Resources;

namespace Melrelix.Bundles
{
    /// <summary>
    /// Has no methods or constructor of its own. Everything it adds to ContentBundle is a public
    /// static readonly field, so other code reads a handle as CommonBundle.name and can never
    /// reassign it. C# runs these initializers top to bottom when the type is initialized, so a
    /// plain initializer that read a later field would see null.
    /// </summary>
    public class CommonBundle : ContentBundle
    {
        /// <summary>
        /// Lists pl_tv, declared just below, alongside eleven LocBundle sprites. An array built
        /// eagerly here would hold null in pl_tv's slot, because pl_tv's initializer has not run
        /// yet; the lambda defers the read until depends() is called. Calling it also reads
        /// LocBundle's static fields, which initializes that class if nothing has done so yet.
        /// Every call allocates a fresh twelve-entry array.
        /// </summary>
        public static readonly MovieClipResource animation_tv = new MovieClipResource("characters/CommonBundle/animation_tv") { depends = () => new object[] { LocBundle.back01_wall, LocBundle.back01_floor, LocBundle.char_horn_left, LocBundle.char_horn_right, LocBundle.char_body_forstatic2, LocBundle.char_hand, LocBundle.char_eye, LocBundle.char_pupil, LocBundle.hit_mouth, pl_tv, LocBundle.char_body_forstatic, LocBundle.char_red_mouth_static } };
        /// <summary>
        /// A plain sprite with no depends of its own. It appears in animation_tv's list, so
        /// renaming or removing it means editing that lambda as well.
        /// </summary>
        public static readonly SpriteResource pl_tv = new SpriteResource("characters/CommonBundle/pl_tv");
        /// <summary>
        /// The only FontResource in the bundle; like the sprites, it is built from a path alone.
        /// </summary>
        public static readonly FontResource font1 = new FontResource("fonts/CommonBundle/font1");
        /// <summary>
        /// Particle sprites follow, all under particles/CommonBundle; none of them appears in a
        /// depends list in this class.
        /// </summary>
        public static readonly SpriteResource ball = new SpriteResource("particles/CommonBundle/ball");
        public static readonly SpriteResource ball_star = new SpriteResource("particles/CommonBundle/ball_star");
        public static readonly SpriteResource dust = new SpriteResource("particles/CommonBundle/dust");
        public static readonly SpriteResource dust_particle1 = new SpriteResource("particles/CommonBundle/dust_particle1");
        public static readonly SpriteResource lamp_shine_ball = new SpriteResource("particles/CommonBundle/lamp_shine_ball");
        public static readonly SpriteResource star = new SpriteResource("particles/CommonBundle/star");
        /// <summary>
        /// shop_shine is declared much further down with the plain sprites; the deferred lambda is
        /// what lets this clip name it before its initializer has run.
        /// </summary>
        public static readonly MovieClipResource buy_button_shine_anim = new MovieClipResource("ui/CommonBundle/anim/interface/buy_button_shine_anim") { depends = () => new object[] { CommonBundle.shop_shine } };
        /// <summary>
        /// Both buy_full_version animations share buy_full_version_anim_lamp and box_green1. The
        /// second one adds char_buy_full_version, so its array has three entries where this one has
        /// two. All three sprites sit under buy_full_version_anim_parts.
        /// </summary>
        public static readonly MovieClipResource buy_full_version_animation_1 = new MovieClipResource("ui/CommonBundle/anim/interface/buy_full_version_animation_1") { depends = () => new object[] { CommonBundle.buy_full_version_anim_lamp, CommonBundle.box_green1 } };
        public static readonly MovieClipResource buy_full_version_animation_2 = new MovieClipResource("ui/CommonBundle/anim/interface/buy_full_version_animation_2") { depends = () => new object[] { CommonBundle.buy_full_version_anim_lamp, CommonBundle.char_buy_full_version, CommonBundle.box_green1 } };
        /// <summary>
        /// Names a clip as well as a sprite. level_complete_chars is itself a MovieClipResource
        /// whose own depends lists menu_char_red and menu_char_purple. A consumer that follows
        /// depends recursively therefore reaches those two sprites two levels down.
        /// </summary>
        public static readonly MovieClipResource chars_on_pipe = new MovieClipResource("ui/CommonBundle/anim/interface/chars_on_pipe") { depends = () => new object[] { CommonBundle.pipe_wall, CommonBundle.level_complete_chars } };
        /// <summary>
        /// Pairs flash_off and flash_on, both declared among the plain sprites further down.
        /// </summary>
        public static readonly MovieClipResource flash_activation = new MovieClipResource("ui/CommonBundle/anim/interface/flash_activation") { depends = () => new object[] { CommonBundle.flash_off, CommonBundle.flash_on } };
        /// <summary>
        /// All three entries come from effects/effects_parts; the names are used exactly as they
        /// appear in the field declarations.
        /// </summary>
        public static readonly MovieClipResource flash_effect_static = new MovieClipResource("ui/CommonBundle/anim/interface/flash_effect_static") { depends = () => new object[] { CommonBundle.liggt_glowing, CommonBundle.light_base, CommonBundle.flash_element_little } };
        /// <summary>
        /// A single-entry list holding tips_3. That sprite is named in eight depends lists in this
        /// class (this one, six loc_tip clips and wings_tip), so changing its path affects all of
        /// them.
        /// </summary>
        public static readonly MovieClipResource formula_back = new MovieClipResource("ui/CommonBundle/anim/interface/formula_back") { depends = () => new object[] { CommonBundle.tips_3 } };
        public static readonly MovieClipResource free_version = new MovieClipResource("ui/CommonBundle/anim/interface/free_version") { depends = () => new object[] { CommonBundle.free_label } };
        /// <summary>
        /// Serves both as a clip of its own and as a dependency of chars_on_pipe, which is declared
        /// above it. That forward reference works for the same deferred-lambda reason.
        /// </summary>
        public static readonly MovieClipResource level_complete_chars = new MovieClipResource("ui/CommonBundle/anim/interface/level_complete_chars") { depends = () => new object[] { CommonBundle.menu_char_red, CommonBundle.menu_char_purple } };
        /// <summary>
        /// Draws only on PackScreenBundle sprites. Calling depends therefore initializes
        /// PackScreenBundle if nothing has done so yet, even though the clip itself lives in this
        /// bundle.
        /// </summary>
        public static readonly MovieClipResource lock_front = new MovieClipResource("ui/CommonBundle/anim/interface/lock_front") { depends = () => new object[] { PackScreenBundle.lock_hole, PackScreenBundle.lock_el1, PackScreenBundle.lock_el2 } };
        /// <summary>
        /// Five panel decor clips list the same eight dek sprites with no duplicates: this one,
        /// movie_tips_dialog_decor, select_pack_panel_decor, skip_level_dialog_decor and
        /// wings_shop_panel_decor. This list and select_pack_panel_decor put dek6 before dek7,
        /// while the other three swap that pair. Each lambda builds its own array, so the lists
        /// share elements but not storage.
        /// </summary>
        public static readonly MovieClipResource locked_pack_info_panel_decor = new MovieClipResource("ui/CommonBundle/anim/interface/locked_pack_info_panel_decor") { depends = () => new object[] { CommonBundle.dek2, CommonBundle.dek3, CommonBundle.dek4, CommonBundle.dek5, CommonBundle.dek6, CommonBundle.dek7, CommonBundle.dek1, CommonBundle.dek8 } };
        public static readonly MovieClipResource movie_button_tip = new MovieClipResource("ui/CommonBundle/anim/interface/movie_button_tip") { depends = () => new object[] { CommonBundle.tips_4 } };
        /// <summary>
        /// Same eight dek sprites as locked_pack_info_panel_decor, with dek7 ahead of dek6.
        /// </summary>
        public static readonly MovieClipResource movie_tips_dialog_decor = new MovieClipResource("ui/CommonBundle/anim/interface/movie_tips_dialog_decor") { depends = () => new object[] { CommonBundle.dek2, CommonBundle.dek3, CommonBundle.dek4, CommonBundle.dek5, CommonBundle.dek7, CommonBundle.dek6, CommonBundle.dek1, CommonBundle.dek8 } };
        /// <summary>
        /// The longest list in the class, at eighteen entries: nine loc_tip clips and nine
        /// tips_parts sprites. The clips carry their own depends, so the full set of sprites behind
        /// this one is larger than the array. For example, tips_2a is named here directly and again
        /// inside loc_tip_2, so a recursive walk meets it twice.
        /// </summary>
        public static readonly MovieClipResource pause_menu_help = new MovieClipResource("ui/CommonBundle/anim/interface/pause_menu_help") { depends = () => new object[] { CommonBundle.base_wooden_1, CommonBundle.loc_tip_1, CommonBundle.loc_tip_2, CommonBundle.tips_2a, CommonBundle.sticky_2, CommonBundle.sticky_2_front, CommonBundle.loc_tip_4, CommonBundle.base_wooden_2, CommonBundle.loc_tip_5, CommonBundle.thorn_2, CommonBundle.sticky_round_back, CommonBundle.sticky_round_front, CommonBundle.joint_revolute_touch_for_tip, CommonBundle.loc_tip_6, CommonBundle.loc_tip_7, CommonBundle.loc_tip_8, CommonBundle.loc_tip_9, CommonBundle.loc_tip_10 } };
        public static readonly MovieClipResource select_pack_panel_decor = new MovieClipResource("ui/CommonBundle/anim/interface/select_pack_panel_decor") { depends = () => new object[] { CommonBundle.dek2, CommonBundle.dek3, CommonBundle.dek4, CommonBundle.dek5, CommonBundle.dek6, CommonBundle.dek7, CommonBundle.dek1, CommonBundle.dek8 } };
        public static readonly MovieClipResource skip_level_dialog_decor = new MovieClipResource("ui/CommonBundle/anim/interface/skip_level_dialog_decor") { depends = () => new object[] { CommonBundle.dek2, CommonBundle.dek3, CommonBundle.dek4, CommonBundle.dek5, CommonBundle.dek7, CommonBundle.dek6, CommonBundle.dek1, CommonBundle.dek8 } };
        /// <summary>
        /// The four edge sprites, listed bottom, right, top and left.
        /// </summary>
        public static readonly MovieClipResource ventilation_hole = new MovieClipResource("ui/CommonBundle/anim/interface/ventilation_hole") { depends = () => new object[] { CommonBundle.ventilation_hole_bottom, CommonBundle.ventilation_hole_right, CommonBundle.ventilation_hole_top, CommonBundle.ventilation_hole_left } };
        /// <summary>
        /// Built from one row sprite and one column element, both plain sprites declared near the
        /// end of the class.
        /// </summary>
        public static readonly MovieClipResource ventilation_hole_grid = new MovieClipResource("ui/CommonBundle/anim/interface/ventilation_hole_grid") { depends = () => new object[] { CommonBundle.ventilation_grid_row, CommonBundle.grid_column_element } };
        public static readonly MovieClipResource wings_shop_panel_decor = new MovieClipResource("ui/CommonBundle/anim/interface/wings_shop_panel_decor") { depends = () => new object[] { CommonBundle.dek2, CommonBundle.dek3, CommonBundle.dek4, CommonBundle.dek5, CommonBundle.dek7, CommonBundle.dek6, CommonBundle.dek1, CommonBundle.dek8 } };
        /// <summary>
        /// The loc_tip clips sit under ui/CommonBundle/anim and draw on tips_parts sprites. The
        /// fields follow the text order of their paths, which is why loc_tip_10 comes right after
        /// loc_tip_1 and not after loc_tip_9.
        /// </summary>
        public static readonly MovieClipResource loc_tip_1 = new MovieClipResource("ui/CommonBundle/anim/loc_tip_1") { depends = () => new object[] { CommonBundle.tips_1, CommonBundle.tips_4, CommonBundle.tips_3, CommonBundle.tips_7, CommonBundle.tips_6 } };
        /// <summary>
        /// Only this clip names the three tip18 sprites; it pairs them with tips_2b.
        /// </summary>
        public static readonly MovieClipResource loc_tip_10 = new MovieClipResource("ui/CommonBundle/anim/loc_tip_10") { depends = () => new object[] { CommonBundle.tip18_el1, CommonBundle.tip18_el2, CommonBundle.tip18_el3, CommonBundle.tips_2b } };
        public static readonly MovieClipResource loc_tip_2 = new MovieClipResource("ui/CommonBundle/anim/loc_tip_2") { depends = () => new object[] { CommonBundle.tips_2, CommonBundle.tips_3, CommonBundle.tips_11, CommonBundle.tips_2a } };
        public static readonly MovieClipResource loc_tip_3 = new MovieClipResource("ui/CommonBundle/anim/loc_tip_3") { depends = () => new object[] { CommonBundle.tips_8, CommonBundle.tips_3, CommonBundle.tips_9 } };
        /// <summary>
        /// Two entries, both shared with other tip clips: tips_3 with six loc_tip clips and tips_2b
        /// with loc_tip_7 and loc_tip_10.
        /// </summary>
        public static readonly MovieClipResource loc_tip_4 = new MovieClipResource("ui/CommonBundle/anim/loc_tip_4") { depends = () => new object[] { CommonBundle.tips_3, CommonBundle.tips_2b } };
        public static readonly MovieClipResource loc_tip_5 = new MovieClipResource("ui/CommonBundle/anim/loc_tip_5") { depends = () => new object[] { CommonBundle.tips_10, CommonBundle.tips_5 } };
        public static readonly MovieClipResource loc_tip_6 = new MovieClipResource("ui/CommonBundle/anim/loc_tip_6") { depends = () => new object[] { CommonBundle.tips_3, CommonBundle.tips_4 } };
        public static readonly MovieClipResource loc_tip_7 = new MovieClipResource("ui/CommonBundle/anim/loc_tip_7") { depends = () => new object[] { CommonBundle.tips_2, CommonBundle.tips_12, CommonBundle.tips_3, CommonBundle.tips_2b } };
        /// <summary>
        /// loc_tip_8 and loc_tip_9 list the same six sprites, tip15_car_cabin, tip16_car_dr,
        /// tip17_el1, tip17_el2, tip19_el and tips_4, in different orders. A change meant for both
        /// has to be made in each lambda.
        /// </summary>
        public static readonly MovieClipResource loc_tip_8 = new MovieClipResource("ui/CommonBundle/anim/loc_tip_8") { depends = () => new object[] { CommonBundle.tip15_car_cabin, CommonBundle.tip16_car_dr, CommonBundle.tip17_el1, CommonBundle.tip17_el2, CommonBundle.tips_4, CommonBundle.tip19_el } };
        public static readonly MovieClipResource loc_tip_9 = new MovieClipResource("ui/CommonBundle/anim/loc_tip_9") { depends = () => new object[] { CommonBundle.tip15_car_cabin, CommonBundle.tip16_car_dr, CommonBundle.tip19_el, CommonBundle.tips_4, CommonBundle.tip17_el1, CommonBundle.tip17_el2 } };
        /// <summary>
        /// Depends on a clip rather than a sprite: mcSingleConfetti, declared on the next line,
        /// which in turn lists confetti_element. mcConfettiFall and mcWinScreenConfetti both name
        /// mcSingleConfetti, so changing that one list changes what all three clips reach.
        /// </summary>
        public static readonly MovieClipResource mcConfettiFall = new MovieClipResource("ui/CommonBundle/anim/mcConfettiFall") { depends = () => new object[] { CommonBundle.mcSingleConfetti } };
        public static readonly MovieClipResource mcSingleConfetti = new MovieClipResource("ui/CommonBundle/anim/mcSingleConfetti") { depends = () => new object[] { CommonBundle.confetti_element } };
        public static readonly MovieClipResource mcWinScreenConfetti = new MovieClipResource("ui/CommonBundle/anim/mcWinScreenConfetti") { depends = () => new object[] { CommonBundle.mcSingleConfetti } };
        /// <summary>
        /// tips_13 and tips_14 are named only here; tips_8 is shared with loc_tip_3, and tips_3
        /// with many clips.
        /// </summary>
        public static readonly MovieClipResource wings_tip = new MovieClipResource("ui/CommonBundle/anim/wings_tip") { depends = () => new object[] { CommonBundle.tips_8, CommonBundle.tips_3, CommonBundle.tips_13, CommonBundle.tips_14 } };
        /// <summary>
        /// Plain sprites follow, built from a path alone with no depends set. They are the leaves
        /// that the clip lists above point at.
        /// </summary>
        public static readonly SpriteResource award_jump = new SpriteResource("ui/CommonBundle/award_jump");
        public static readonly SpriteResource big_arrow = new SpriteResource("ui/CommonBundle/big_arrow");
        public static readonly SpriteResource black_panel_bg = new SpriteResource("ui/CommonBundle/black_panel_bg");
        public static readonly SpriteResource blue_panel_bg = new SpriteResource("ui/CommonBundle/blue_panel_bg");
        /// <summary>
        /// Unlike the sprites around it, this clip does set depends, but the lambda returns an
        /// empty array, so a call yields zero entries rather than leaving depends unassigned. Its
        /// path segment starts with a capital M while the field starts in lower case; the string is
        /// used as written.
        /// </summary>
        public static readonly MovieClipResource mcWoolTextBtn = new MovieClipResource("ui/CommonBundle/buttons/McWoolTextBtn") { depends = () => new object[] { } };
        /// <summary>
        /// Buy buttons come in pairs, a base sprite and a _down sprite for each colour. The wool
        /// pair below uses _up and _down instead.
        /// </summary>
        public static readonly SpriteResource btn_buy_blue = new SpriteResource("ui/CommonBundle/buttons/btn_buy_blue");
        public static readonly SpriteResource btn_buy_blue_down = new SpriteResource("ui/CommonBundle/buttons/btn_buy_blue_down");
        public static readonly SpriteResource btn_buy_red = new SpriteResource("ui/CommonBundle/buttons/btn_buy_red");
        public static readonly SpriteResource btn_buy_red_down = new SpriteResource("ui/CommonBundle/buttons/btn_buy_red_down");
        public static readonly SpriteResource btn_wool_down = new SpriteResource("ui/CommonBundle/buttons/btn_wool_down");
        public static readonly SpriteResource btn_wool_up = new SpriteResource("ui/CommonBundle/buttons/btn_wool_up");
        public static readonly SpriteResource button_back = new SpriteResource("ui/CommonBundle/buttons/button_back");
        public static readonly SpriteResource button_facebook = new SpriteResource("ui/CommonBundle/buttons/button_facebook");
        public static readonly SpriteResource button_lamp_blick = new SpriteResource("ui/CommonBundle/buttons/button_lamp_blick");
        /// <summary>
        /// One language button per three-letter suffix. Each is an independent sprite, and none is
        /// named in a depends list here.
        /// </summary>
        public static readonly SpriteResource button_language_bra = new SpriteResource("ui/CommonBundle/buttons/button_language_bra");
        public static readonly SpriteResource button_language_chn = new SpriteResource("ui/CommonBundle/buttons/button_language_chn");
        public static readonly SpriteResource button_language_deu = new SpriteResource("ui/CommonBundle/buttons/button_language_deu");
        public static readonly SpriteResource button_language_esp = new SpriteResource("ui/CommonBundle/buttons/button_language_esp");
        public static readonly SpriteResource button_language_fra = new SpriteResource("ui/CommonBundle/buttons/button_language_fra");
        public static readonly SpriteResource button_language_gbr = new SpriteResource("ui/CommonBundle/buttons/button_language_gbr");
        public static readonly SpriteResource button_language_ita = new SpriteResource("ui/CommonBundle/buttons/button_language_ita");
        public static readonly SpriteResource button_language_jpn = new SpriteResource("ui/CommonBundle/buttons/button_language_jpn");
        public static readonly SpriteResource button_language_kor = new SpriteResource("ui/CommonBundle/buttons/button_language_kor");
        public static readonly SpriteResource button_language_ndl = new SpriteResource("ui/CommonBundle/buttons/button_language_ndl");
        public static readonly SpriteResource button_language_rus = new SpriteResource("ui/CommonBundle/buttons/button_language_rus");
        public static readonly SpriteResource button_language_ukr = new SpriteResource("ui/CommonBundle/buttons/button_language_ukr");
        public static readonly SpriteResource button_tweet = new SpriteResource("ui/CommonBundle/buttons/button_tweet");
        public static readonly SpriteResource button_walkthrough = new SpriteResource("ui/CommonBundle/buttons/button_walkthrough");
        public static readonly SpriteResource buttons_panel_back_bottom = new SpriteResource("ui/CommonBundle/buttons/buttons_panel_back_bottom");
        public static readonly SpriteResource buttons_panel_back_top = new SpriteResource("ui/CommonBundle/buttons/buttons_panel_back_top");
        public static readonly SpriteResource buttons_panel_button_back = new SpriteResource("ui/CommonBundle/buttons/buttons_panel_button_back");
        /// <summary>
        /// These are the three sprites named by the two buy_full_version animations. box_green1 and
        /// buy_full_version_anim_lamp are shared by both; char_buy_full_version is used only by the
        /// second.
        /// </summary>
        public static readonly SpriteResource box_green1 = new SpriteResource("ui/CommonBundle/buy_full_version_anim_parts/box_green1");
        public static readonly SpriteResource buy_full_version_anim_lamp = new SpriteResource("ui/CommonBundle/buy_full_version_anim_parts/buy_full_version_anim_lamp");
        public static readonly SpriteResource char_buy_full_version = new SpriteResource("ui/CommonBundle/buy_full_version_anim_parts/char_buy_full_version");
        public static readonly SpriteResource capture_back = new SpriteResource("ui/CommonBundle/capture_back");
        public static readonly SpriteResource capture_figures = new SpriteResource("ui/CommonBundle/capture_figures");
        public static readonly SpriteResource confetti_element = new SpriteResource("ui/CommonBundle/confetti_element");
        public static readonly SpriteResource flare = new SpriteResource("ui/CommonBundle/controls/flare");
        /// <summary>
        /// dek1 to dek8 are the sprites that every panel decor clip lists. Because those lists are
        /// written out five times, adding or removing a decor sprite means editing each lambda
        /// separately.
        /// </summary>
        public static readonly SpriteResource dek1 = new SpriteResource("ui/CommonBundle/decor/dek1");
        public static readonly SpriteResource dek2 = new SpriteResource("ui/CommonBundle/decor/dek2");
        public static readonly SpriteResource dek3 = new SpriteResource("ui/CommonBundle/decor/dek3");
        public static readonly SpriteResource dek4 = new SpriteResource("ui/CommonBundle/decor/dek4");
        public static readonly SpriteResource dek5 = new SpriteResource("ui/CommonBundle/decor/dek5");
        public static readonly SpriteResource dek6 = new SpriteResource("ui/CommonBundle/decor/dek6");
        public static readonly SpriteResource dek7 = new SpriteResource("ui/CommonBundle/decor/dek7");
        public static readonly SpriteResource dek8 = new SpriteResource("ui/CommonBundle/decor/dek8");
        /// <summary>
        /// Named only by chars_on_pipe, whose lambda reads it here.
        /// </summary>
        public static readonly SpriteResource pipe_wall = new SpriteResource("ui/CommonBundle/decor/pipe_wall");
        public static readonly SpriteResource blusk = new SpriteResource("ui/CommonBundle/effects/effects_parts/blusk");
        /// <summary>
        /// flash_element_little, liggt_glowing and light_base are the entries of
        /// flash_effect_static's list; blusk, in the same folder, is not named in any list.
        /// </summary>
        public static readonly SpriteResource flash_element_little = new SpriteResource("ui/CommonBundle/effects/effects_parts/flash_element_little");
        public static readonly SpriteResource liggt_glowing = new SpriteResource("ui/CommonBundle/effects/effects_parts/liggt_glowing");
        public static readonly SpriteResource light_base = new SpriteResource("ui/CommonBundle/effects/effects_parts/light_base");
        /// <summary>
        /// The flash_activation clip names flash_off and flash_on but not flash_effect_inactive.
        /// </summary>
        public static readonly SpriteResource flash_effect_inactive = new SpriteResource("ui/CommonBundle/flash_effect_inactive");
        public static readonly SpriteResource flash_off = new SpriteResource("ui/CommonBundle/flash_off");
        public static readonly SpriteResource flash_on = new SpriteResource("ui/CommonBundle/flash_on");
        public static readonly SpriteResource free_label = new SpriteResource("ui/CommonBundle/free_label");
        public static readonly SpriteResource grid_column_element = new SpriteResource("ui/CommonBundle/grid_column_element");
        /// <summary>
        /// Icon sprites under icons/; none appears in a depends list in this class.
        /// </summary>
        public static readonly SpriteResource icon_award = new SpriteResource("ui/CommonBundle/icons/icon_award");
        public static readonly SpriteResource icon_basket = new SpriteResource("ui/CommonBundle/icons/icon_basket");
        public static readonly SpriteResource icon_buy = new SpriteResource("ui/CommonBundle/icons/icon_buy");
        public static readonly SpriteResource icon_dustbin = new SpriteResource("ui/CommonBundle/icons/icon_dustbin");
        public static readonly SpriteResource icon_eject = new SpriteResource("ui/CommonBundle/icons/icon_eject");
        public static readonly SpriteResource icon_icloud = new SpriteResource("ui/CommonBundle/icons/icon_icloud");
        public static readonly SpriteResource icon_information = new SpriteResource("ui/CommonBundle/icons/icon_information");
        public static readonly SpriteResource icon_key = new SpriteResource("ui/CommonBundle/icons/icon_key");
        public static readonly SpriteResource icon_lamp = new SpriteResource("ui/CommonBundle/icons/icon_lamp");
        public static readonly SpriteResource icon_lock = new SpriteResource("ui/CommonBundle/icons/icon_lock");
        public static readonly SpriteResource icon_menu = new SpriteResource("ui/CommonBundle/icons/icon_menu");
        public static readonly SpriteResource icon_music = new SpriteResource("ui/CommonBundle/icons/icon_music");
        public static readonly SpriteResource icon_next = new SpriteResource("ui/CommonBundle/icons/icon_next");
        public static readonly SpriteResource icon_no = new SpriteResource("ui/CommonBundle/icons/icon_no");
        public static readonly SpriteResource icon_ok = new SpriteResource("ui/CommonBundle/icons/icon_ok");
        public static readonly SpriteResource icon_options = new SpriteResource("ui/CommonBundle/icons/icon_options");
        public static readonly SpriteResource icon_page = new SpriteResource("ui/CommonBundle/icons/icon_page");
        public static readonly SpriteResource icon_pause = new SpriteResource("ui/CommonBundle/icons/icon_pause");
        public static readonly SpriteResource icon_play = new SpriteResource("ui/CommonBundle/icons/icon_play");
        public static readonly SpriteResource icon_question = new SpriteResource("ui/CommonBundle/icons/icon_question");
        public static readonly SpriteResource icon_rating = new SpriteResource("ui/CommonBundle/icons/icon_rating");
        public static readonly SpriteResource icon_reset = new SpriteResource("ui/CommonBundle/icons/icon_reset");
        public static readonly SpriteResource icon_restore_purchases = new SpriteResource("ui/CommonBundle/icons/icon_restore_purchases");
        public static readonly SpriteResource icon_skip = new SpriteResource("ui/CommonBundle/icons/icon_skip");
        public static readonly SpriteResource icon_sound = new SpriteResource("ui/CommonBundle/icons/icon_sound");
        public static readonly SpriteResource jumps_panel_back = new SpriteResource("ui/CommonBundle/jumps_panel_back");
        public static readonly SpriteResource level_button_lock = new SpriteResource("ui/CommonBundle/level_button_lock");
        public static readonly SpriteResource melrelix_name = new SpriteResource("ui/CommonBundle/melrelix_name");
        public static readonly SpriteResource loading_little = new SpriteResource("ui/CommonBundle/loading_little");
        public static readonly SpriteResource menu_back = new SpriteResource("ui/CommonBundle/menu_back");
        /// <summary>
        /// menu_char_purple and menu_char_red are reached through level_complete_chars, which
        /// chars_on_pipe names in turn.
        /// </summary>
        public static readonly SpriteResource menu_char_purple = new SpriteResource("ui/CommonBundle/menu_char_purple");
        public static readonly SpriteResource menu_char_red = new SpriteResource("ui/CommonBundle/menu_char_red");
        public static readonly SpriteResource panel_share = new SpriteResource("ui/CommonBundle/panel_share");
        public static readonly SpriteResource panel_yellow_text = new SpriteResource("ui/CommonBundle/panel_yellow_text");
        public static readonly SpriteResource paper_wing = new SpriteResource("ui/CommonBundle/paper_wing");
        public static readonly SpriteResource pixel = new SpriteResource("ui/CommonBundle/pixel");
        public static readonly SpriteResource pixel_transparent = new SpriteResource("ui/CommonBundle/pixel_transparent");
        public static readonly SpriteResource scroll_roller = new SpriteResource("ui/CommonBundle/scroll_roller");
        /// <summary>
        /// Named by buy_button_shine_anim, declared near the top of the class, whose lambda reads
        /// this field only when called.
        /// </summary>
        public static readonly SpriteResource shop_shine = new SpriteResource("ui/CommonBundle/shop_shine");
        public static readonly SpriteResource simple_blue_panel_bg = new SpriteResource("ui/CommonBundle/simple_blue_panel_bg");
        public static readonly SpriteResource tape_blue = new SpriteResource("ui/CommonBundle/tape_blue");
        public static readonly SpriteResource tape_purple = new SpriteResource("ui/CommonBundle/tape_purple");
        public static readonly SpriteResource tape_shadow = new SpriteResource("ui/CommonBundle/tape_shadow");
        public static readonly SpriteResource television_mask = new SpriteResource("ui/CommonBundle/television_mask");
        public static readonly SpriteResource tip_ring = new SpriteResource("ui/CommonBundle/tip_ring");
        /// <summary>
        /// tips_parts sprites are the building blocks of the loc_tip clips, formula_back,
        /// movie_button_tip, wings_tip and pause_menu_help. Several of them, such as tips_3 and
        /// tips_4, are named by more than one clip.
        /// </summary>
        public static readonly SpriteResource base_wooden_1 = new SpriteResource("ui/CommonBundle/tips_parts/base_wooden_1");
        public static readonly SpriteResource base_wooden_2 = new SpriteResource("ui/CommonBundle/tips_parts/base_wooden_2");
        public static readonly SpriteResource joint_revolute_touch_for_tip = new SpriteResource("ui/CommonBundle/tips_parts/joint_revolute_touch_for_tip");
        public static readonly SpriteResource sticky_2 = new SpriteResource("ui/CommonBundle/tips_parts/sticky_2");
        public static readonly SpriteResource sticky_2_front = new SpriteResource("ui/CommonBundle/tips_parts/sticky_2_front");
        public static readonly SpriteResource sticky_round_back = new SpriteResource("ui/CommonBundle/tips_parts/sticky_round_back");
        public static readonly SpriteResource sticky_round_front = new SpriteResource("ui/CommonBundle/tips_parts/sticky_round_front");
        public static readonly SpriteResource thorn_2 = new SpriteResource("ui/CommonBundle/tips_parts/thorn_2");
        /// <summary>
        /// tip15_car_cabin, tip16_car_dr, tip17_el1, tip17_el2 and tip19_el appear only in
        /// loc_tip_8 and loc_tip_9; the tip18 sprites appear only in loc_tip_10.
        /// </summary>
        public static readonly SpriteResource tip15_car_cabin = new SpriteResource("ui/CommonBundle/tips_parts/tip15_car_cabin");
        public static readonly SpriteResource tip16_car_dr = new SpriteResource("ui/CommonBundle/tips_parts/tip16_car_dr");
        public static readonly SpriteResource tip17_el1 = new SpriteResource("ui/CommonBundle/tips_parts/tip17_el1");
        public static readonly SpriteResource tip17_el2 = new SpriteResource("ui/CommonBundle/tips_parts/tip17_el2");
        public static readonly SpriteResource tip18_el1 = new SpriteResource("ui/CommonBundle/tips_parts/tip18_el1");
        public static readonly SpriteResource tip18_el2 = new SpriteResource("ui/CommonBundle/tips_parts/tip18_el2");
        public static readonly SpriteResource tip18_el3 = new SpriteResource("ui/CommonBundle/tips_parts/tip18_el3");
        public static readonly SpriteResource tip19_el = new SpriteResource("ui/CommonBundle/tips_parts/tip19_el");
        public static readonly SpriteResource tips_1 = new SpriteResource("ui/CommonBundle/tips_parts/tips_1");
        public static readonly SpriteResource tips_10 = new SpriteResource("ui/CommonBundle/tips_parts/tips_10");
        public static readonly SpriteResource tips_11 = new SpriteResource("ui/CommonBundle/tips_parts/tips_11");
        public static readonly SpriteResource tips_12 = new SpriteResource("ui/CommonBundle/tips_parts/tips_12");
        public static readonly SpriteResource tips_13 = new SpriteResource("ui/CommonBundle/tips_parts/tips_13");
        public static readonly SpriteResource tips_14 = new SpriteResource("ui/CommonBundle/tips_parts/tips_14");
        public static readonly SpriteResource tips_2 = new SpriteResource("ui/CommonBundle/tips_parts/tips_2");
        public static readonly SpriteResource tips_2a = new SpriteResource("ui/CommonBundle/tips_parts/tips_2a");
        public static readonly SpriteResource tips_2b = new SpriteResource("ui/CommonBundle/tips_parts/tips_2b");
        public static readonly SpriteResource tips_3 = new SpriteResource("ui/CommonBundle/tips_parts/tips_3");
        public static readonly SpriteResource tips_4 = new SpriteResource("ui/CommonBundle/tips_parts/tips_4");
        public static readonly SpriteResource tips_5 = new SpriteResource("ui/CommonBundle/tips_parts/tips_5");
        public static readonly SpriteResource tips_6 = new SpriteResource("ui/CommonBundle/tips_parts/tips_6");
        public static readonly SpriteResource tips_7 = new SpriteResource("ui/CommonBundle/tips_parts/tips_7");
        public static readonly SpriteResource tips_8 = new SpriteResource("ui/CommonBundle/tips_parts/tips_8");
        public static readonly SpriteResource tips_9 = new SpriteResource("ui/CommonBundle/tips_parts/tips_9");
        /// <summary>
        /// The ventilation sprites feed the two ventilation clips: the row sprite goes to
        /// ventilation_hole_grid, and the bottom, left, right and top sprites go to
        /// ventilation_hole.
        /// </summary>
        public static readonly SpriteResource ventilation_grid_row = new SpriteResource("ui/CommonBundle/ventilation_grid_row");
        public static readonly SpriteResource ventilation_hole_back = new SpriteResource("ui/CommonBundle/ventilation_hole_back");
        public static readonly SpriteResource ventilation_hole_bottom = new SpriteResource("ui/CommonBundle/ventilation_hole_bottom");
        public static readonly SpriteResource ventilation_hole_left = new SpriteResource("ui/CommonBundle/ventilation_hole_left");
        public static readonly SpriteResource ventilation_hole_right = new SpriteResource("ui/CommonBundle/ventilation_hole_right");
        public static readonly SpriteResource ventilation_hole_top = new SpriteResource("ui/CommonBundle/ventilation_hole_top");
        /// <summary>
        /// wing and wing_progress close the class. Like the other plain sprites, they are named by
        /// no clip here and are the last initializers to run.
        /// </summary>
        public static readonly SpriteResource wing = new SpriteResource("ui/CommonBundle/wing");
        public static readonly SpriteResource wing_progress = new SpriteResource("ui/CommonBundle/wing_progress");
    }
}
