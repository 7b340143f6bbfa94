/*
 * Runs the screen shown when a pack is finished: on add it loads the current pack's data, clears
 * the pending flag, saves, builds the display tree, attaches a shadow controller and starts a
 * timed reveal. The reveal hides the caption and wings icon, waits, plays the win sound, then
 * fades each element in with its own particle burst before switching to menu music. Its two
 * buttons lead to the level map or the pack map, the second first advancing the pack number when a
 * next pack exists. Removal fades out the win sound and stops the engine.
 */
using System;
using ActionLib.Display;
using ActionLib.Engine.Core;
using ActionLib.Engine.Data;
using ActionLib.Engine.Particles;
using ActionLib.Motion;
using Melrelix.Abstracts;
using Melrelix.Data;
using Melrelix.Location;
using Melrelix.Location.Elements;
using Melrelix.Location.Shadow;
using Melrelix.UserInterface.Buttons;
using Melrelix.UserInterface.Controls;
using Microsoft.Xna.Framework;
using Melrelix.Bundles;
using Microsoft.Xna.Framework.Audio;
using Melrelix.Platforms;

namespace Melrelix.UserInterface.Screens
{
    class PackCompleteScreen : AppScreen
    {
        /// <summary>
        /// Set in onAdd before construct, because createWinsIcon reads it to get the wing total.
        /// </summary>
        PackData _packData;
        ResultLabel _caption;
        /// <summary>
        /// Created in construct and handed to the shadow controller in onAdd, so construct must run
        /// first.
        /// </summary>
        DisplayContainer _shadowContainer;
        /// <summary>
        /// Parent of every particle emitter on this screen, both the constant dust and the reveal
        /// bursts.
        /// </summary>
        DisplayContainer _dustContainer;
        WingsCountIcon _wingsIcon;

        public PackCompleteScreen()
        {
        }

        protected override void onAdd()
        {
            _packData = PackList.getPackByNum(appData.packNum);
            // Cleared before saveNow so the saved data no longer points back to this screen.
            appData.gotoPackComplete = false;
            initEngine();
            app.saveNow();
            construct();
            engine.start();
            // The lambda always returns this one light, so the light source stays fixed at
            // mid-width, y 512.
            ActorEntity light = new ActorEntity();
            light.position = new Position(this.size.X * 0.5, 512);
            GlobalShadowController glc = new GlobalShadowController(() => { return light; }, _shadowContainer);
            engine.addComponent(glc);
            glc.setLightingModelScreen();
            // Must follow construct, since it sets alpha on _caption and _wingsIcon.
            startEffects();
        }

        protected override void onRemove()
        {
            base.onRemove();
            SoundHelper.fadeOutAndStop(SoundRes.pack_win, 200);
            engine.stop();
        }

        void playScreenMusic()
        {
            music = SoundRes.MENU_MUSIC_LIST;
            applyMusic();
        }

        void startEffects()
        {
            _caption.alpha = 0;
            _wingsIcon.alpha = 0;
            // The self-tween is used only for its completion callback, delaying the rest of the
            // reveal by 500.
            TweenUtil.tweenSelf(this, 500).onComplete(continueEffects);
        }

        void continueEffects()
        {
            SoundHelper.playUi(SoundRes.pack_win, false);
            // Menu music replaces the win sound only when this 5000 tween completes.
            TweenUtil.tweenSelf(this, 5000).onComplete(playScreenMusic);
            // Both chains start together: the icon uses tl 700 and the caption 1400, so the
            // caption appears after the icon; each fades alpha from 0 to 1 over 600 and fires its
            // particle effect.
            int tl = 700;
            TweenUtil.tweenSelf(_wingsIcon, tl).onComplete(() => { playWingsEffect(_wingsIcon.position); }).tween(600).add(DisplayObject.ALPHA, 1);
            tl += 700;
            TweenUtil.tweenSelf(_caption, tl).onComplete(() => { playCaptionEffect(_caption.position); }).tween(600).add(DisplayObject.ALPHA, 1);
        }

        void playWingsEffect(Vector2 position)
        {
            ParticlesEmitter emitter = ParticlesEmitter.create(CommonParticles.star_appear);
            emitter.position = position;
            // With pooling off, the burst stays a child of _dustContainer instead of going back to
            // the pool.
            emitter.autoPutToPool = false;
            _dustContainer.addChild(emitter);
        }

        void playCaptionEffect(Vector2 position)
        {
            SoundHelper.playUi(SoundRes.particles_level_complete_good_great_perfect, false);
            ParticlesEmitter emitter = ParticlesEmitter.create(CommonParticles.word_appear);
            emitter.position = position;
            emitter.autoPutToPool = false;
            _dustContainer.addChild(emitter);
            // The rating prompt appears only for the IOS_FREE config and only while the data flag
            // asks for it.
            if (gameConfig == GameConfig.IOS_FREE && app.data.showRateThisAppAlert)
            {
                RateThisAppAlert.show();
            }
        }

        void construct()
        {
            // The background is parented first, before every other child of the screen.
            createBack();
            float centerY = this.size.Y * 0.5f;
            //complete
            _caption = new ResultLabel(ResultLabel.TapeType.PURPLE);
            _caption.text = AppScreen.messages.packComplete;
            _caption.position = DisplayObject.V(this.size.X * 0.5, centerY - 260);
            _caption.parent = this;
            createWinsIcon();
            _dustContainer = new DisplayContainer();
            _dustContainer.parent = this;
            ParticlesEmitter emitter = ParticlesEmitter.create(CommonParticles.main_dust);
            emitter.autoPutToPool = false;
            emitter.position = DisplayObject.V(this.size.X / 2, this.size.Y / 2);
            emitter.parent = _dustContainer;
            _shadowContainer = new DisplayContainer();
            _shadowContainer.parent = this;
            //buttons
            DisplayContainer buttons = new DisplayContainer();
            DisplayObject[] all = new DisplayObject[] 
            { 
                new MelrelixIconButton(CommonBundle.button_back, CommonBundle.icon_menu) { parent = buttons,
                    clickAction = () => { Navigation.gotoLevelMap(app.data.packNum, Navigation.Transitions.NONE); } 
                },
                new MelrelixIconButton(CommonBundle.button_back, CommonBundle.icon_next) { parent = buttons,
                    clickAction = () => { setNextPackActiveInSelectPackScreen(); Navigation.gotoPackMap(Navigation.Transitions.LOADING); } 
                }
            };
            // Each button is placed at xx, which then advances by its scaled width plus a 20 gap;
            // for width 100 at scale 0.8 the second button lands at x 100.
            float xx = 0;
            foreach (DisplayObject d in all)
            {
                d.x = xx;
                d.scaleXY = LocConstants.UI_BUTTONS_SCALE;
                xx += 20 + d.width * LocConstants.UI_BUTTONS_SCALE;
            }
            // Centered horizontally from the row's total width, 370 below the screen's middle.
            buttons.position = DisplayObject.V((this.size.X - buttons.width) * 0.5, centerY + 370);
            buttons.parent = this;
            if (gameConfig.showFullVersionButton)
            {
                BuyFullVersionPanelPacket fullVersiom = new BuyFullVersionPanelPacket(this.GetType().Name, null);
                fullVersiom.parent = this;
                fullVersiom.position = DisplayObject.V(this.size.X - 100, this.size.Y - 50);
            }
        }

        void setNextPackActiveInSelectPackScreen()
        {
            // At the last pack no data is found, packNum stays the same and the pack map opens on
            // the current pack.
            PackData pd = PackList.getPackByNum(appData.packNum + 1);
            if (pd != null)
            {
                appData.packNum += 1;
            }
        }

        void createWinsIcon()
        {
            // Built with empty text; the wing count is assigned a few lines below.
            _wingsIcon = new WingsCountIcon(1f, AppFont.FONT_70, String.Empty);
            _wingsIcon.parent = this;
            _wingsIcon.position = DisplayObject.V(this.size.X * 0.5, 370);
            _wingsIcon.count = PackList.totalWings(_packData);
            _wingsIcon.hAlignment = HAlign.CENTER;
        }

        void createBack()
        {
            Vector2 center = this.size * 0.5f;
            // The vent's back sprite, drawn at scale 2, and its animated clip share this point,
            // offset from the screen center.
            Vector2 ventCenter = DisplayObject.V(center.X - 264, center.Y - 319);
            CaveBackground back = new CaveBackground(this.size);
            back.parent = this;
            Sprite vent2 = new Sprite(CommonBundle.ventilation_hole_back);                           
            vent2.position = ventCenter;
            vent2.scaleXY = 2;
            vent2.parent = this;            
            MovieClip vent = new MovieClip(CommonBundle.ventilation_hole);
            vent.position = ventCenter;
            vent.parent = this;
            MovieClip charsInPipe = new MovieClip(CommonBundle.chars_on_pipe);
            charsInPipe.parent = this;
            // Centered horizontally by its own width, 162 below the vertical middle.
            charsInPipe.position = DisplayObject.V((this.size.X - charsInPipe.width) * 0.5, this.size.Y * 0.5 + 162);
        }
    }
}
