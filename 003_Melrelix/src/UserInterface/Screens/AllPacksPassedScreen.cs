/*
 * Shows the end screen after every pack has been passed. On add it clears the gotoAllPacksComplete
 * flag, saves, builds the display tree, starts the engine and attaches a shadow controller lit
 * from just above screen center. The effects run as a chain of tween callbacks: a short wait, then
 * the win sound, the next button becoming enabled and the caption fading in with a particle burst,
 * and later the menu music. The next button picks the highest available pack and opens the pack
 * map, and removal fades out the win sound and stops the engine.
 */
using ActionLib.Display;
using ActionLib.Display.Utils;
using ActionLib.Engine.Core;
using ActionLib.Engine.Particles;
using ActionLib.Motion;
using ActionLib.Motion.Easing;
using Melrelix.Abstracts;
using Melrelix.Bundles;
using Melrelix.Data;
using Melrelix.Location;
using Melrelix.Location.Elements;
using Melrelix.Location.Shadow;
using Melrelix.Platforms;
using Melrelix.UserInterface.Buttons;
using Melrelix.UserInterface.Controls;
using Microsoft.Xna.Framework;

namespace Melrelix.UserInterface.Screens
{
	internal class AllPacksPassedScreen : AppScreen
	{
		
		private ResultLabel _caption;
		private DisplayContainer _shadowContainer;
		private DisplayContainer _dustContainer;
		private MelrelixIconButton _nextButton;


		public AllPacksPassedScreen() {
			bundles = new[] {AppBundles.location,AppBundles.common};
		}

		protected override void onAdd() {
			// The flag is cleared before app.saveNow, so the saved data holds it as false.
			appData.gotoAllPacksComplete = false;
			this.initEngine();
			app.saveNow();
			// construct must run before the light setup and startEffects, which use
			// _shadowContainer and _caption; both are null until then.
			this.construct();
			
			engine.start();
			ActorEntity light = new ActorEntity();
			// Example: for a 768x1024 size the light sits at (384, 412), 100 above the vertical
			// center.
			light.position = new ActionLib.Engine.Data.Position(size.X * 0.5, size.Y * 0.5f - 100);
			// Shadows go into _shadowContainer, which construct adds after the dust container and
			// before the next button.
			var lightController = new GlobalShadowController(()=>{return light;},_shadowContainer);
			engine.addComponent(lightController);
			lightController.setLightingModelScreen();
			startEffects();
		}


		protected override void onRemove()
		{
			base.onRemove();			
			SoundHelper.fadeOutAndStop(SoundRes.pack_win,200);
			engine.stop();
		}
		

		private void playScreenMusic()
		{
			music = SoundRes.MENU_MUSIC_LIST;
			applyMusic();
		}

		private void startEffects() {
			_caption.alpha = 0;
			// This self-tween of length 500 only acts as a timer before continueEffects.
			this.tweenSelf(500).onComplete(continueEffects);
		}

		private void continueEffects()
		{
			SoundHelper.playUi(SoundRes.pack_win,false);
			// The button stays disabled from construct until this point, so it cannot be used
			// before the win sound starts.
			_nextButton.enabled =  true;
			this.tweenSelf(5000).onComplete (playScreenMusic);

			const int speed = 700;
			// The caption waits 700, then spawns the particle burst at its position, and a
			// 600-long tween then raises its alpha from 0 to 1.
			_caption.tweenSelf(speed).onComplete (()=>{ playCaptionEffect(_caption.position); }).tween(600).add(DisplayObject.ALPHA,1f);
		}
		private void playCaptionEffect(Vector2 position) {			
			SoundHelper.playUi(SoundRes.particles_level_complete_good_great_perfect,false);
			var dustEmitter =  ParticlesEmitter.create(CommonParticles.word_appear);
			dustEmitter.position = position;
			dustEmitter.autoPutToPool = false;			
			_dustContainer.addChild(dustEmitter);
			// The rating alert is shown only in the IOS_FREE config, and only while the data flag
			// asks for it.
			if (gameConfig == GameConfig.IOS_FREE && app.data.showRateThisAppAlert) {
				RateThisAppAlert.show();
			}
		}
				
		private void construct() {


			createBack();

			var center = size.Y*0.5f;
			_caption = new ResultLabel(ResultLabel.TapeType.PURPLE);
			_caption.text = messages.youDidIt;
			_caption.position = V (size.X * 0.5, center-260);
			_caption.parent = this;
			
			_dustContainer  = new DisplayContainer();
			_dustContainer.parent = this;

			var dust1Emitter = ParticlesEmitter.create(CommonParticles.main_dust);
			dust1Emitter.autoPutToPool = false;
			dust1Emitter.position = V (size.X/2, size.Y/2);
			dust1Emitter.parent = _dustContainer;
			
				
			_shadowContainer  = new DisplayContainer();
			_shadowContainer.parent = this;		
			
			_nextButton = new MelrelixIconButton(CommonBundle.button_back,CommonBundle.icon_next);
			_nextButton.parent = this;
			_nextButton.clickAction = () => {
				// The loop scans from the last pack down and stops at the first available one.
				// With 5 packs where 0 to 3 are available, packNum becomes 3. If none is
				// available, packNum keeps its old value and navigation still happens.
				for (int packNum = PackList.packList.Count - 1; packNum >= 0; packNum--) {
					PackData packData = PackList.getPackByNum(packNum);
					if (packData.available) {
						appData.packNum = packNum;
						break;
					}
				}
				
				Navigation.gotoPackMap();
			};
			_nextButton.scaleXY = LocConstants.UI_BUTTONS_SCALE;
			// The button is centered using its scaled width and placed 370 below center.
			_nextButton.position = V ((size.X - _nextButton.width*LocConstants.UI_BUTTONS_SCALE) * 0.5, center+370);
			_nextButton.enabled = false;

			
			var textField = new TextField(AppFont.FONT_40);
			// This is half the gap between center+180 and the button's y, so the text lands midway
			// between the two. Example: center 512 and button y 882 give a gap of 190, an offset
			// of 95 and a text y of 787.
			var textFieldYOffset = (( _nextButton.y - center - 180) * 0.5f);
			textField.parent = this;
			textField.width = size.X-100;
			textField.position = V((size.X - textField.width) * 0.5f, center + 180+textFieldYOffset);
			textField.text = messages.allPacksPassedMsg;
			textField.shadowColor = FontColor.BLUE_SHADOW;
			textField.shadowOffset = V (3, 4);
			textField.hAlignment = HAlign.CENTER;
			textField.vAlignment = VAlign.CENTER;

			var lightning = new MovieClip(CommonBundle.mcWinScreenConfetti);
			lightning.parent = this;
			lightning.scaleXY = 1.5f;
			lightning.position = V(( size.X - lightning.width ) * 0.5f, 0 );
			AnimationUtil.play(lightning);

		}
		
		private void createBack()
		{
			var center = size * 0.5f;

			// All vent pieces share this anchor, 264 left of center and 319 above it. They are
			// added back sprite first, then the animated clip 50 lower, then the front hole.
			var ventilationPos = V (center.X - 264 ,center.Y - 319);

			var back = new CaveBackground(size);
			back.parent = this;
			
			var ventilationBack =  new Sprite (CommonBundle.ventilation_hole_back);
			ventilationBack.position =  ventilationPos;
			ventilationBack.scaleXY = 2;
			ventilationBack.parent = this;

			var ventilationBackClip = new MovieClip(LocBundle.game_complete);
			ventilationBackClip.position = V( ventilationPos.X, ventilationPos.Y+50);
			ventilationBackClip.parent = this;
			AnimationUtil.play(ventilationBackClip);

			var ventilation = new MovieClip(CommonBundle.ventilation_hole);
			ventilation.position = ventilationPos;
			ventilation.parent = this;
		}
	}
}
