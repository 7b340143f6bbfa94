/*
 * Declares static handles to game content by relative path: a button control built from a movie
 * clip, particle effects paired with a texture sprite, shader effects, and the intro scene's
 * sprites and movie clips. Most resources are built once, in static field initializers, and then
 * shared through the fields. Each movie clip lists the resources it needs in a `depends` lambda.
 * The list is only built when the lambda is called, so a clip can name a field that is declared
 * further down in its class.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using ActionLib.Engine.Resources;
using ActionLib.Display;
using ActionLib.UserInterface.Controls;


namespace Melrelix.Bundles
{
public class McWoolTextBtn : TextButton
{
    /// <summary>
    /// The parameterless button takes its layout from `CommonBundle.mcWoolTextBtn`; the second
    /// constructor lets a caller supply a different movie clip.
    /// </summary>
    public McWoolTextBtn() : base(CommonBundle.mcWoolTextBtn){}
    public McWoolTextBtn(MovieClipResource res) : base(res){}
    /// <summary>
    /// Chains to the parameterless constructor first, so the default resource is applied before
    /// `parent` is assigned.
    /// </summary>
    public McWoolTextBtn(DisplayContainer parent) : this() 
    {
        this.parent = parent;
    }
    /// <summary>
    /// Returns three display objects in a fixed order: the `btn_wool_up` panel, the text label,
    /// then the `btn_wool_down` panel. Both panels are 247 by 68; the label is narrower at 223 by
    /// 42.
    /// </summary>
    protected override DisplayObject[] constructInstances ()
    {
        return new DisplayObject[]{
            new SliceSetHPanel(CommonBundle.btn_wool_up){size=new Vector2(247f,68f)},
            new TextLabel("DR Agu",35){text="msg",textColor=new Color(255,255,255,255),hAlignment=HAlign.center,size=new Vector2(223f,42f),shadowColor=new Color(0,0,0,255),shadowOffset=new Vector2(2f,2f)},
            new SliceSetHPanel(CommonBundle.btn_wool_down){size=new Vector2(247f,68f)},
        };
    }
}

public class CommonParticles : ContentBundle
{
    /// <summary>
    /// Prefixes the name with "particles/" and pairs it with a texture sprite; for example,
    /// `create("main_dust", CommonBundle.ball)` gives the path "particles/main_dust".
    /// </summary>
    public static ParticleResource create(string name, SpriteResource textureRes) { return new ParticleResource("particles/" + name, textureRes); }
    
    /// <summary>
    /// These initializers read `CommonBundle` fields directly rather than through a lambda, so
    /// reading them makes the runtime initialize `CommonBundle`'s static fields first.
    /// </summary>
    public static readonly ParticleResource level_complete_lamp_flies = create("level_complete_lamp_flies", CommonBundle.ball);
    public static readonly ParticleResource main_dust = create("main_dust", CommonBundle.ball);
    public static readonly ParticleResource main_lamp_appear = create("main_lamp_appear", CommonBundle.ball_star);
    public static readonly ParticleResource main_name_appear = create("main_name_appear", CommonBundle.ball);
    public static readonly ParticleResource word_appear = create("word_appear", CommonBundle.star);
    
    public static readonly ParticleResource star_appear = create("star_appear", CommonBundle.star);
    public static readonly ParticleResource flash_appear = create("flash_appear", CommonBundle.ball);
    public static readonly ParticleResource jump_bonus_appear = create("jump_bonus_appear", CommonBundle.star);
    
    public static readonly ParticleResource lamp_shine = create("lamp_shine", CommonBundle.lamp_shine_ball);
    public static readonly ParticleResource level_button_select = create("level_button_select", CommonBundle.ball);
}

internal class EffectsBundle : ContentBundle
{
    /// <summary>
    /// Only prefixes "shaders/"; callers pass the whole file name with its extension, so
    /// `grayscale` resolves to "shaders/grayscale.ogl.mgfxo".
    /// </summary>
    public static EffectResource create(string name){ return new EffectResource("shaders/" + name); }
    
    /// <summary>
    /// Declared `internal`, so these effect handles are visible only inside this assembly.
    /// </summary>
    public static readonly EffectResource grayscale = create("grayscale.ogl.mgfxo");
    public static readonly EffectResource invert = create("invert.ogl.mgfxo");
    public static readonly EffectResource old_movie = create("old_movie.ogl.mgfxo");
    public static readonly EffectResource saturate = create("saturate.ogl.mgfxo");
    public static readonly EffectResource sepia = create("sepia.ogl.mgfxo");
}

public class IntroBundle : ContentBundle
{
    /// <summary>
    /// The background clip depends on the wall, floor and ceiling sprites from `LocBundle`.
    /// </summary>
    static public readonly MovieClipResource bg_scene = new MovieClipResource("intro/IntroBundle/bg_scene"){depends = () => new object[]{LocBundle.back01_wall, LocBundle.back01_floor, LocBundle.back01_ceiling}};
    /// <summary>
    /// `box_paper_2` is declared further down. A direct reference here would read null during
    /// static initialization, because static field initializers run in textual order; the lambda
    /// defers the read until after all fields are set.
    /// </summary>
    static public readonly MovieClipResource box_2 = new MovieClipResource("intro/IntroBundle/box_2"){depends = () => new object[]{box_paper_2}};
    static public readonly MovieClipResource box_blue_2 = new MovieClipResource("intro/IntroBundle/box_blue_2"){depends = () => new object[]{box_paper_blue_2}};
    /// <summary>
    /// An empty dependency list means this clip names no other resources.
    /// </summary>
    static public readonly MovieClipResource box_paint_can_blue = new MovieClipResource("intro/IntroBundle/box_paint_can_blue"){depends = () => new object[]{}};
    static public readonly MovieClipResource box_paper = new MovieClipResource("intro/IntroBundle/box_paper"){depends = () => new object[]{}};
    
    /// <summary>
    /// Plain sprites carry no dependency list; the clips below refer to them by field.
    /// </summary>
    static public readonly SpriteResource ball = new SpriteResource("intro/IntroBundle/intro_parts/Ball");
    static public readonly SpriteResource black_mask = new SpriteResource("intro/IntroBundle/intro_parts/black_mask");
    static public readonly SpriteResource box_paper_2 = new SpriteResource("intro/IntroBundle/intro_parts/box_paper_2");
    static public readonly SpriteResource box_paper_blue_2 = new SpriteResource("intro/IntroBundle/intro_parts/box_paper_blue_2");
    static public readonly SpriteResource guitar = new SpriteResource("intro/IntroBundle/intro_parts/guitar");
    static public readonly SpriteResource hole_char_pupil = new SpriteResource("intro/IntroBundle/intro_parts/hole_char_pupil");
    static public readonly SpriteResource hole_char_purple = new SpriteResource("intro/IntroBundle/intro_parts/hole_char_purple");
    static public readonly SpriteResource hole_char_red = new SpriteResource("intro/IntroBundle/intro_parts/hole_char_red");
    static public readonly SpriteResource hole_in_wall = new SpriteResource("intro/IntroBundle/intro_parts/hole_in_wall");
    static public readonly SpriteResource hole_in_wall_base = new SpriteResource("intro/IntroBundle/intro_parts/hole_in_wall_base");
    static public readonly SpriteResource lamp_lace1 = new SpriteResource("intro/IntroBundle/intro_parts/lamp_lace1");
    static public readonly SpriteResource light = new SpriteResource("intro/IntroBundle/intro_parts/light");
    static public readonly SpriteResource light_2 = new SpriteResource("intro/IntroBundle/intro_parts/light_2");
    static public readonly SpriteResource night = new SpriteResource("intro/IntroBundle/intro_parts/night");
    static public readonly SpriteResource paint_spilled = new SpriteResource("intro/IntroBundle/intro_parts/paint_spilled");
    static public readonly SpriteResource ship_in_bottle = new SpriteResource("intro/IntroBundle/intro_parts/ship_in_bottle");
    static public readonly SpriteResource square_shade = new SpriteResource("intro/IntroBundle/intro_parts/square_shade");
    static public readonly SpriteResource square_shade_2 = new SpriteResource("intro/IntroBundle/intro_parts/square_shade_2");
    static public readonly SpriteResource suitcase = new SpriteResource("intro/IntroBundle/intro_parts/suitcase");
    /// <summary>
    /// The intro scene depends on `bg_scene`, many `LocBundle` props and this bundle's sprites.
    /// `LocBundle.box_paper` is named explicitly because an unqualified `box_paper` here would mean
    /// this class's own clip.
    /// </summary>
    static public readonly MovieClipResource intro_scene = new MovieClipResource("intro/IntroBundle/intro_scene"){depends = () => new object[]{bg_scene, LocBundle.torn_wallpaper3, LocBundle.ventilation, LocBundle.torn_wallpaper4, LocBundle.box_paper, LocBundle.blob1, LocBundle.socket, LocBundle.s_web_04, LocBundle.s_web_01, LocBundle.s_web_02, LocBundle.s_web_03, LocBundle.mark_box1, LocBundle.mark_box2, square_shade, LocBundle.base_wooden_2, LocBundle.box_paint_can, paint_spilled, suitcase, LocBundle.box_wood, ship_in_bottle, guitar, LocBundle.tin_2, LocBundle.tin_1, ball, square_shade_2, hole_in_wall_base, hole_char_red, hole_char_purple, hole_char_pupil, hole_in_wall}};
    /// <summary>
    /// Lists every dependency of `intro_scene`, plus the boxes, lamp lace, night sprite, and both
    /// lamp states. Keep the two lists in step when changing shared props.
    /// </summary>
    static public readonly MovieClipResource intro_scene_2 = new MovieClipResource("intro/IntroBundle/intro_scene_2"){depends = () => new object[]{bg_scene, LocBundle.torn_wallpaper3, LocBundle.ventilation, LocBundle.torn_wallpaper4, LocBundle.box_paper, LocBundle.blob1, LocBundle.socket, LocBundle.s_web_04, LocBundle.s_web_01, LocBundle.s_web_02, LocBundle.s_web_03, LocBundle.mark_box1, LocBundle.mark_box2, square_shade, LocBundle.base_wooden_2, LocBundle.box_paint_can, paint_spilled, suitcase, LocBundle.box_wood, ship_in_bottle, guitar, LocBundle.tin_2, LocBundle.tin_1, ball, box_blue_2, box_paper_blue_2, lamp_lace1, LocBundle.lamp_off, night, square_shade_2, box_2, box_paper_2, LocBundle.lamp, hole_in_wall_base, hole_char_red, hole_char_purple, hole_char_pupil, hole_in_wall}};
    /// <summary>
    /// The three lamp animations differ only in their lamp sprite: lit, off, or both.
    /// </summary>
    static public readonly MovieClipResource lamp_animation = new MovieClipResource("intro/IntroBundle/lamp_animation"){depends = () => new object[]{lamp_lace1, LocBundle.lamp}};
    static public readonly MovieClipResource lamp_animation_2 = new MovieClipResource("intro/IntroBundle/lamp_animation_2"){depends = () => new object[]{lamp_lace1, LocBundle.lamp_off}};
    static public readonly MovieClipResource lamp_animation_3 = new MovieClipResource("intro/IntroBundle/lamp_animation_3"){depends = () => new object[]{lamp_lace1, LocBundle.lamp, LocBundle.lamp_off}};
    /// <summary>
    /// Like `box_paint_can_blue`, this clip declares no dependencies.
    /// </summary>
    static public readonly MovieClipResource ship_in_bottle_blue = new MovieClipResource("intro/IntroBundle/ship_in_bottle_blue"){depends = () => new object[]{}};
}
}
