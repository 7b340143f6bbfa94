/*
 * Shows the results screen after a level ends, using the level results that appData keeps in
 * tempLevelData. onAdd saves the game, then construct builds the background, lamp with flash slots
 * and wings, caption, jumps panel and buttons, and then startEffects runs. From there control
 * passes through short delays: checkPackUnlock may show a pack-unlocked dialog, then
 * continueEffects schedules the jump count, one reveal per collected flash and the caption, and
 * showCaption ends the sequence. The _effectsCompleted flag is shared by these steps and the next
 * button: a tap before it is set skips straight to showResultsNow, and a tap after it is set
 * leaves the screen.
 */
using ActionLib.Display;
using ActionLib.Display.Utils;
using ActionLib.Engine.Core;
using ActionLib.Engine.Data;
using ActionLib.Engine.Particles;
using ActionLib.Motion;
using Melrelix.Abstracts;
using Melrelix.Bundles;
using Melrelix.Data;
using Melrelix.Display;
using Melrelix.Location;
using Melrelix.Location.Components;
using Melrelix.Location.Elements;
using Melrelix.Location.Shadow;
using Melrelix.Platforms;
using Melrelix.UserInterface.Buttons;
using Melrelix.UserInterface.Controls;
using Melrelix.Utils;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;

namespace Melrelix.UserInterface.Screens
{
	internal class LevelCompleteScreen : AppScreen
	{
		/// <summary>
		/// Set to frame 1 in createLamp, and switched to frame 0 when the caption appears or when
		/// the results are shown at once.
		/// </summary>
		private Sprite _lamp;

		/// <summary>
		/// Three animated flashes, one per slot. Only the first flashesCollected of them are ever
		/// revealed.
		/// </summary>
		private MovieClip[] _activeFlashes;

		/// <summary>
		/// Placeholders at the same positions as the active flashes. Each one fades out as its
		/// active flash fades in.
		/// </summary>
		private Sprite[] _inactiveFlashes;

		/// <summary>
		/// Taken from appData in onAdd before construct runs. Every method reads the level results
		/// from it.
		/// </summary>
		private LevelData _levelData;

		private ResultLabel _caption;

		/// <summary>
		/// Drawing target handed to the GlobalShadowController created in startEffects.
		/// </summary>
		private DisplayContainer _shadowContainer;

		/// <summary>
		/// Receives the dust, star and word particle emitters.
		/// </summary>
		private DisplayContainer _dustContainer;

		private DisplayContainer _wingsContainer;

		private DisplayContainer _lampContainer;

		/// <summary>
		/// Set by showCaption or by the first next tap. continueEffects does nothing once it is
		/// set, and onNextButtonClick navigates only when it is set.
		/// </summary>
		private bool _effectsCompleted;

		/// <summary>
		/// Each addProgress call moves this one frame forward, up to four steps: the jump bonus
		/// plus three flashes.
		/// </summary>
		private Sprite _rightWingProgress;

		private Sprite _leftWingProgress;

		private Sprite _rightWing;

		private Sprite _leftWing;

		private JumpsInfoPanel _jumpsInfoPanel;

		private LimitedWidthTextField _jumpsLabel;

		/// <summary>
		/// The order matters here: _levelData must be set before construct reads it, and construct
		/// creates the containers that startEffects fills.
		/// </summary>
		protected override void onAdd()
		{
			this._levelData = AppScreen.appData.tempLevelData;
			AppScreen.app.saveNow();
			this.construct();
			this.startEffects();
		}

		/// <summary>
		/// Stops the win sound and the engine that startEffects started.
		/// </summary>
		protected override void onRemove()
		{
			base.onRemove();
			SoundHelper.fadeOutAndStop(SoundRes.level_win, 200);
			base.engine.stop();
		}

		private void playScreenMusic()
		{
			base.music = SoundRes.MENU_MUSIC_LIST;
			base.applyMusic();
		}

		/// <summary>
		/// The shadow controller takes a function returning an actor as its light source. Here it
		/// always returns the same actor, fixed at half the screen width and y 512. The 100 ms
		/// self-tween only serves as a delay before checkPackUnlock.
		/// </summary>
		private void startEffects()
		{
			this.initEngine();
			ActorEntity light = new ActorEntity();
			light.position = new Position((double)(base.size.X * 0.5f), 512.0);
			ParticlesEmitter particlesEmitter = ParticlesEmitter.create(CommonParticles.main_dust);
			particlesEmitter.autoPutToPool = false;
			particlesEmitter.position = DisplayObject.V(base.size.X / 2f, base.size.Y / 2f);
			this._dustContainer.addChild(particlesEmitter);
			base.engine.start();
			Func<ActorEntity> playerFunc = () => light;
			GlobalShadowController component = new GlobalShadowController(playerFunc, this._shadowContainer);
			base.engine.addComponent(component);
			component.setLightingModelScreen();
			TweenUtil.tweenSelf(this, 100).onComplete(delegate()
			{
				this.checkPackUnlock();
			});
		}

		/// <summary>
		/// Clears showUnlockMessage before the dialog opens, so a pack's unlock dialog is shown
		/// only once. The effects continue from the dialog's callback, or after a 300 ms delay when
		/// there is nothing to show.
		/// </summary>
		private void checkPackUnlock()
		{
			PackData justUnlockedPack = AppScreen.appData.justUnlockedPack;
			if (justUnlockedPack == null || !justUnlockedPack.showUnlockMessage)
			{
				TweenUtil.tweenSelf(this, 300).onComplete(delegate
				{
					this.continueEffects();
				});
				return;
			}
			justUnlockedPack.showUnlockMessage = false;
			Navigation.showNextPackUnlockedDialog(delegate
			{
				this.continueEffects();
			});
		}

		/// <summary>
		/// Builds the timeline from num, in ms. The jump counter waits 100 ms and counts up for 800
		/// ms. The flashes start at 1600 and are spaced 400 apart, and the caption starts 200 after
		/// the last slot. With 3 flashes the reveals start at 1600, 2000 and 2400, and the caption
		/// at 3000. With none, the caption starts at 1800.
		/// </summary>
		private void continueEffects()
		{
			// A tap on next before this runs has already shown the final results.
			if (this._effectsCompleted)
			{
				return;
			}
			SoundHelper.playUi(SoundRes.level_win, false);
			TweenUtil.tweenSelf(this, 5000).onComplete(delegate
			{
				this.playScreenMusic();
			});
			int num = 100;
			// Animates the panel's TOTAL_JUMPS from the 0 that construct set up to the level's
			// total.
			TweenUtil.tweenSelf(this._jumpsInfoPanel, num).tween(800).add(JumpsInfoPanel.TOTAL_JUMPS, this._levelData.totalJumps).onComplete(delegate
			{
				Melrelix.Utils.UIUtil.showSprite(this._jumpsLabel, 600);
				// The jump bonus, with its particles and one progress step, is given only when the
				// level stayed within maxJumps.
				if (this._levelData.totalJumps <= this._levelData.maxJumps)
				{
					this.playJumpBonusEffect(DisplayObject.V(base.size.X * 0.5f, this._jumpsInfoPanel.y));
					this.addProgress();
				}
			}).onUpdate(delegate
			{
				// Runs on each counter update, so the panel turns to its fail state as soon as the
				// counted value passes maxJumps, and only once.
				if (this._jumpsInfoPanel.totalJumps > this._levelData.maxJumps && !this._jumpsInfoPanel.isFailState)
				{
					this._jumpsInfoPanel.setFailState();
				}
			});
			num += 1500;
			// The arrays hold three entries, so flashesCollected must be between 0 and 3. Slot i
			// is index i - 1.
			for (int i = 1; i <= this._levelData.flashesCollected; i++)
			{
				MovieClip movieClip = this._activeFlashes[i - 1];
				AnimationUtil.gotoRandomFrame(movieClip);
				AnimationUtil.play(movieClip);
				movieClip.visible = true;
				movieClip.alpha = 0f;
				movieClip.scaleXY = 1.3f;
				// movieClip is declared inside the loop, so each callback captures its own flash.
				TweenUtil.tweenSelf(movieClip, num).onComplete(delegate
				{
					this.playFlashParticleEffect(movieClip.position);
					this.addProgress();
				}).tween(300).add(DisplayObject.ALPHA, 1f).add(DisplayObject.SCALE_XY, 1.5f);
				Sprite target = this._inactiveFlashes[i - 1];
				TweenUtil.tweenSelf(target, num).tween(300).add(DisplayObject.ALPHA, 0f);
				num += 400;
			}
			this._caption.text = this.getCaptionMessage();
			this._caption.alpha = 0f;
			num += 200;
			this._caption.scaleXY = 0.9f;
			TweenUtil.tweenSelf(this._caption, num).onComplete(delegate
			{
				this._lamp.currentFrame = 0;
				this.showCaption();
			}).tween(400).add(DisplayObject.ALPHA, 1f).add(DisplayObject.SCALE_XY, 1f);
		}

		/// <summary>
		/// Shared ending of the animated path and of showResultsNow. It adds the lamp flies
		/// renderer to the engine, plays the sound and the caption particles, and with a super
		/// bonus swaps the wing progress for the full wings. Without a super bonus, a tip is shown
		/// the first time only, because wasHelpInCompletedScreen stays set. The tip fades in over 1
		/// s, holds for 3 s, fades out over 1 s and is then detached.
		/// </summary>
		private void showCaption()
		{
			this._effectsCompleted = true;
			ParticleRenderer particleRenderer = new ParticleRenderer(CommonParticles.level_complete_lamp_flies, this._lampContainer);
			particleRenderer.position = new Position(60.0, 60.0);
			base.engine.addComponent(particleRenderer);
			this.playCaptionSoundEffect();
			this.playCaptionEffect(this._caption.position);
			if (this._levelData.superBonusCollected)
			{
				this.playWingsEffect(this._lampContainer.position);
				Melrelix.Utils.UIUtil.hideSprite(this._leftWingProgress, 600);
				Melrelix.Utils.UIUtil.hideSprite(this._rightWingProgress, 600);
				Melrelix.Utils.UIUtil.showSprite(this._leftWing, 600);
				Melrelix.Utils.UIUtil.showSprite(this._rightWing, 600);
			}
			if (!this._levelData.superBonusCollected && !AppScreen.appData.wasHelpInCompletedScreen)
			{
				AppScreen.appData.wasHelpInCompletedScreen = true;
				WingsScreenTip helpTips = new WingsScreenTip(AppScreen.messages.formulaTip);
				helpTips.parent = this;
				helpTips.alpha = 0f;
				TweenUtil.tweenSelf(helpTips, 1000, DisplayObject.ALPHA, 1f, null).tween(3000).tween(1000).add(DisplayObject.ALPHA, 0f).onComplete(delegate
				{
					helpTips.detachFromContainer();
					helpTips = null;
				});
			}
		}

		/// <summary>
		/// Both wings advance together, so they always show the same progress.
		/// </summary>
		private void addProgress()
		{
			AnimationUtil.gotoNextFrame(this._leftWingProgress);
			AnimationUtil.gotoNextFrame(this._rightWingProgress);
		}

		/// <summary>
		/// 0 or 1 flashes give good, 2 give greate, and 3 give perfect, or excellent with a super
		/// bonus. Any other count returns the literal error text.
		/// </summary>
		private string getCaptionMessage()
		{
			switch (this._levelData.flashesCollected)
			{
			case 0:
			case 1:
				return AppScreen.messages.good;
			case 2:
				return AppScreen.messages.greate;
			case 3:
				return (!this._levelData.superBonusCollected) ? AppScreen.messages.perfect : AppScreen.messages.excellent;
			default:
				return "Error!";
			}
		}

		private void playCaptionSoundEffect()
		{
			// The excellent sound needs both the super bonus and all 3 flashes. Every other result
			// plays the shared sound.
			if (this._levelData.superBonusCollected && this._levelData.flashesCollected == 3)
			{
				SoundHelper.playUi(SoundRes.particles_level_complete_excellent, false);
			}
			else
			{
				SoundHelper.playUi(SoundRes.particles_level_complete_good_great_perfect, false);
			}
		}

		/// <summary>
		/// The first tap during the animation only skips to the final results. A tap after that
		/// navigates: pack complete takes priority over all packs complete, and otherwise the game
		/// goes to the next level.
		/// </summary>
		private void onNextButtonClick()
		{
			if (this._effectsCompleted)
			{
				this.stopAllEffects();
				if (AppScreen.appData.gotoPackComplete)
				{
					Navigation.gotoPackComplete(Navigation.Transitions.LOADING);
				}
				else if (AppScreen.appData.gotoAllPacksComplete)
				{
					Navigation.gotoAllPacksPassedScreen(false, Navigation.Transitions.NONE);
				}
				else
				{
					Navigation.gotoNextLevel(Navigation.Transitions.NONE);
				}
			}
			else
			{
				this._effectsCompleted = true;
				this.showResultsNow();
			}
		}

		/// <summary>
		/// Fades out the three effect sounds over 200 ms and cancels the tweens on the screen,
		/// panel, collected flashes and caption. Removing the tweens on this also cancels the
		/// pending delays, such as the music switch and the automatic advance.
		/// </summary>
		private void stopAllEffects()
		{
			SoundHelper.fadeOutAndStop(SoundRes.particles_jump_bonus_appear, 200);
			SoundHelper.fadeOutAndStop(SoundRes.lightning, 200);
			SoundHelper.fadeOutAndStop(SoundRes.level_win, 200);
			TweenUtil.removeSelfTweens(this);
			TweenUtil.removeSelfTweens(this._jumpsInfoPanel);
			for (int i = 1; i <= this._levelData.flashesCollected; i++)
			{
				MovieClip target = this._activeFlashes[i - 1];
				Sprite target2 = this._inactiveFlashes[i - 1];
				TweenUtil.removeSelfTweens(target2);
				TweenUtil.removeSelfTweens(target);
			}
			TweenUtil.removeSelfTweens(this._caption);
		}

		private void onReplay()
		{
			this.stopAllEffects();
			Navigation.replayLevel(Navigation.Transitions.QUICK);
		}

		/// <summary>
		/// Puts everything straight into its final state. For example, with 2 flashes and 12 jumps
		/// against a maximum of 15, both wings go to frame 3. It then calls showCaption and, 2500
		/// ms later, onNextButtonClick. Since _effectsCompleted is already set by then, that call
		/// navigates onward.
		/// </summary>
		private void showResultsNow()
		{
			SoundHelper.fadeOutAndStop(SoundRes.level_win, 400);
			this._lamp.currentFrame = 0;
			TweenUtil.removeSelfTweens(this._jumpsInfoPanel);
			this._jumpsInfoPanel.alpha = 1f;
			this._jumpsInfoPanel.visible = true;
			this._jumpsInfoPanel.totalJumps = this._levelData.totalJumps;
			// Applies the fail state directly, because the counter update that would have set it
			// was removed.
			if (this._levelData.totalJumps > this._levelData.maxJumps)
			{
				this._jumpsInfoPanel.setFailState();
			}
			Melrelix.Utils.UIUtil.showSprite(this._jumpsLabel, 600);
			for (int i = 1; i <= this._levelData.flashesCollected; i++)
			{
				MovieClip movieClip = this._activeFlashes[i - 1];
				AnimationUtil.gotoRandomFrame(movieClip);
				TweenUtil.removeSelfTweens(movieClip);
				AnimationUtil.play(movieClip);
				movieClip.visible = true;
				movieClip.alpha = 1f;
				movieClip.scaleXY = 1.5f;
				Sprite target = this._inactiveFlashes[i - 1];
				TweenUtil.removeSelfTweens(target);
				target.alpha = 0f;
			}
			TweenUtil.removeSelfTweens(this._caption);
			this._caption.text = this.getCaptionMessage();
			this._caption.scaleXY = 1f;
			this._caption.alpha = 1f;
			// The wing progress takes the steps that the removed tweens would have added.
			this._leftWingProgress.currentFrame = this._levelData.flashesCollected + (this._levelData.totalJumps <= this._levelData.maxJumps ? 1 : 0);
			this._rightWingProgress.currentFrame = this._leftWingProgress.currentFrame;
			this.showCaption();
			TweenUtil.tweenSelf(this, 2500).onComplete(delegate
			{
				this.onNextButtonClick();
			});
		}

		private void construct()
		{
			// num is the vertical centre. The caption, panel and buttons are placed relative to
			// it. Children are attached in the order they are built.
			float num = base.size.Y * 0.5f;
			this.createBack();
			this.createLamp();
			this._shadowContainer = new DisplayContainer();
			this._shadowContainer.parent = this;
			// The caption tape is platinum for a super bonus run. The text set here is replaced in
			// continueEffects, or in showResultsNow, before the caption becomes visible.
			this._caption = new ResultLabel((!this._levelData.superBonusCollected) ? ResultLabel.TapeType.REGULAR : ResultLabel.TapeType.PLATINUM);
			this._caption.text = AppScreen.messages.greate;
			this._caption.position = DisplayObject.V((double)(base.size.X * 0.5f), (double)(num - 340f));
			this._caption.parent = this;
			this._caption.alpha = 0f;
			this._dustContainer = new DisplayContainer();
			this._dustContainer.parent = this;
			this._jumpsInfoPanel = new JumpsInfoPanel();
			this._jumpsInfoPanel.parent = this;
			// The panel is shifted 75 to the left and drawn at scale 1.5.
			this._jumpsInfoPanel.position = DisplayObject.V(base.size.X * 0.5f - 75f, num);
			this._jumpsInfoPanel.scaleXY = 1.5f;
			// Starts at 0 so the tween in continueEffects can count up to the real total.
			this._jumpsInfoPanel.totalJumps = 0;
			this._jumpsInfoPanel.maxJumps = this._levelData.maxJumps;
			this._jumpsLabel = new LimitedWidthTextField(AppFont.FONT_45);
			this._jumpsLabel.width = 320f;
			this._jumpsLabel.position = DisplayObject.V((double)(base.size.X * 0.5f), (double)(this._jumpsInfoPanel.position.Y + 60f));
			this._jumpsLabel.textField.hAlignment = HAlign.CENTER;
			this._jumpsLabel.parent = this;
			this._jumpsLabel.visible = false;
			// The jumps label text is chosen now but stays hidden until the counter finishes or
			// the results are shown at once.
			if (this._levelData.totalJumps <= this._levelData.maxJumps)
			{
				this._jumpsLabel.text = AppScreen.messages.goodJumps;
			}
			else
			{
				this._jumpsLabel.text = AppScreen.messages.badJumps;
				this._jumpsLabel.color = FontColor.GRAY;
			}
			DisplayContainer displayContainer = new DisplayContainer();
			List<MelrelixIconButton> list = new List<MelrelixIconButton>();
			MelrelixIconButton item = new MelrelixIconButton(CommonBundle.button_back, CommonBundle.icon_reset)
			{
				clickAction = new Action(this.onReplay)
			};
			MelrelixIconButton item2 = new MelrelixIconButton(CommonBundle.button_back, CommonBundle.icon_menu)
			{
				clickAction = delegate
				{
					this.stopAllEffects();
					Navigation.gotoLevelMap(AppScreen.app.data.packNum, Navigation.Transitions.NONE);
				}
			};
			MelrelixIconButton item3 = new MelrelixIconButton(CommonBundle.button_back, CommonBundle.icon_next)
			{
				clickAction = new Action(this.onNextButtonClick)
			};
			// When the game is heading to a pack-complete screen, only the next button is offered.
			// Otherwise replay, menu and next are shown.
			if (AppScreen.appData.gotoPackComplete || AppScreen.appData.gotoAllPacksComplete)
			{
				list.Add(item3);
			}
			else
			{
				list.Add(item);
				list.Add(item2);
				list.Add(item3);
			}
			// Each button is placed at the running x, which then grows by the button's scaled
			// width plus a 20 gap. For example, two buttons 100 wide after scaling sit at x 0 and
			// 120. The row is then centred horizontally, 370 below the centre.
			float num2 = 0f;
			foreach (MelrelixIconButton current in list)
			{
				current.parent = displayContainer;
				current.x = num2;
				current.scaleXY = LocConstants.UI_BUTTONS_SCALE;
				num2 += 20f + current.width * LocConstants.UI_BUTTONS_SCALE;
			}
			displayContainer.position = DisplayObject.V((double)((base.size.X - displayContainer.width) * 0.5f), (double)(num + 370f));
			displayContainer.parent = this;
			// When showRateThisAppAlert is set, the rate alert appears at pack 0 level 4 and at
			// any level number divisible by 10, including 0. Both conditions can never hold at
			// once, because 4 is not a multiple of 10.
			if (AppScreen.appData.packNum == 0 && AppScreen.appData.levelNum == 4 && AppScreen.app.data.showRateThisAppAlert)
			{
				RateThisAppAlert.show();
			}
			if (AppScreen.app.data.showRateThisAppAlert && AppScreen.appData.levelNum % 10 == 0)
			{
				RateThisAppAlert.show();
			}
		}

		/// <summary>
		/// Builds the lamp group in container coordinates. Slot 0 is at (-25, 110), slot 1 sits
		/// lower at (50, 140), and slot 2 is at (125, 110), and each active flash shares its
		/// position with its placeholder. Every flash and the whole container get a
		/// DisplayObjectMover.
		/// </summary>
		private void createLamp()
		{
			float num = base.size.Y * 0.5f;
			this._lampContainer = new DisplayContainer();
			this._lamp = new Sprite(CommonBundle.icon_lamp);
			this._lamp.flipVertical = true;
			this._lamp.currentFrame = 1;
			this._activeFlashes = new MovieClip[3];
			this._inactiveFlashes = new Sprite[3];
			for (int i = 0; i < 3; i++)
			{
				MovieClip movieClip = new MovieClip(CommonBundle.flash_effect_static);
				movieClip.visible = false;
				movieClip.parent = this._lampContainer;
				movieClip.scaleXY = 1.5f;
				this._activeFlashes[i] = movieClip;
				Sprite sprite = new Sprite(CommonBundle.flash_effect_inactive);
				sprite.parent = this._lampContainer;
				this._inactiveFlashes[i] = sprite;
				new DisplayObjectMover(this._activeFlashes[i], 1000, 5f, 0f, true, 0f);
				new DisplayObjectMover(this._inactiveFlashes[i], 1000, 5f, 0f, true, 0f);
			}
			Sprite sprite3 = this._inactiveFlashes[1];
			Microsoft.Xna.Framework.Vector2 position = DisplayObject.V(50f, 140f);
			this._activeFlashes[1].position = position;
			sprite3.position = position;
			Sprite sprite4 = this._inactiveFlashes[0];
			position = DisplayObject.V(-25f, 110f);
			this._activeFlashes[0].position = position;
			sprite4.position = position;
			Sprite sprite5 = this._inactiveFlashes[2];
			position = DisplayObject.V(125f, 110f);
			this._activeFlashes[2].position = position;
			sprite5.position = position;
			// The progress and full wing sprites share positions: the right wing at x 85, and the
			// left wing mirrored by scaleX -1 at x 55. The full wings stay hidden unless
			// showCaption reveals them.
			this._wingsContainer = new DisplayContainer();
			this._rightWing = new Sprite(CommonBundle.wing);
			this._rightWing.position = DisplayObject.V(85f, 2f);
			this._rightWing.visible = false;
			this._rightWingProgress = new Sprite(CommonBundle.wing_progress);
			this._rightWingProgress.position = this._rightWing.position;
			this._leftWing = new Sprite(CommonBundle.wing);
			this._leftWing.scaleX = -1f;
			this._leftWing.position = DisplayObject.V(55f, 2f);
			this._leftWing.visible = false;
			this._leftWingProgress = new Sprite(CommonBundle.wing_progress);
			this._leftWingProgress.scaleX = -1f;
			this._leftWingProgress.position = this._leftWing.position;
			this._leftWingProgress.parent = this._wingsContainer;
			this._rightWingProgress.parent = this._wingsContainer;
			this._rightWing.parent = this._wingsContainer;
			this._leftWing.parent = this._wingsContainer;
			this._wingsContainer.position = DisplayObject.V(0f, 0f);
			this._wingsContainer.parent = this._lampContainer;
			this._lamp.parent = this._lampContainer;
			this._lampContainer.position = DisplayObject.V(base.size.X * 0.5f - 65f, num - 230f);
			this._lampContainer.parent = this;
			new DisplayObjectMover(this._lampContainer, 1000, 5f, 0f, true, 0f);
		}

		/// <summary>
		/// The ventilation hole back and its animated hole share a point offset (-272, -319) from
		/// the screen centre. The characters sprite is centred horizontally, 162 below the centre.
		/// </summary>
		private void createBack()
		{
			Microsoft.Xna.Framework.Vector2 vector = base.size * 0.5f;
			Microsoft.Xna.Framework.Vector2 position = DisplayObject.V(vector.X - 272f, vector.Y - 319f);
			CaveBackground caveBackground = new CaveBackground(base.size);
			caveBackground.parent = this;
			Sprite sprite = new Sprite(CommonBundle.ventilation_hole_back);
			sprite.position = position;
			sprite.parent = this;
			sprite.scaleXY = 2f;
			MovieClip movieClip = new MovieClip(CommonBundle.ventilation_hole);
			movieClip.position = position;
			movieClip.parent = this;
			MovieClip movieClip2 = new MovieClip(CommonBundle.chars_on_pipe);
			movieClip2.parent = this;
			movieClip2.position = DisplayObject.V((double)((base.size.X - movieClip2.width) * 0.5f), (double)(base.size.Y * 0.5f + 162f));
		}

		/// <summary>
		/// The flash positions are in lamp container coordinates, so the emitter goes into
		/// _lampContainer, offset by (20, 20) from the flash.
		/// </summary>
		private void playFlashParticleEffect(Microsoft.Xna.Framework.Vector2 position)
		{
			SoundHelper.playUi(SoundRes.lightning, false);
			Microsoft.Xna.Framework.Vector2 vector = DisplayObject.V(20f, 20f);
			ParticlesEmitter particlesEmitter = ParticlesEmitter.create(CommonParticles.flash_appear);
			particlesEmitter.position = position + vector;
			particlesEmitter.autoPutToPool = false;
			this._lampContainer.addChild(particlesEmitter);
		}

		/// <summary>
		/// Receives the lamp container's screen position, so the emitter goes into the screen-level
		/// _dustContainer, offset by (70, 30).
		/// </summary>
		private void playWingsEffect(Microsoft.Xna.Framework.Vector2 position)
		{
			ParticlesEmitter particlesEmitter = ParticlesEmitter.create(CommonParticles.star_appear);
			particlesEmitter.position = position + DisplayObject.V(70f, 30f);
			particlesEmitter.autoPutToPool = false;
			this._dustContainer.addChild(particlesEmitter);
		}

		/// <summary>
		/// Added directly to the screen, at the panel's height and half the screen width.
		/// </summary>
		private void playJumpBonusEffect(Microsoft.Xna.Framework.Vector2 position)
		{
			SoundHelper.playUi(SoundRes.particles_jump_bonus_appear, false);
			ParticlesEmitter particlesEmitter = ParticlesEmitter.create(CommonParticles.jump_bonus_appear);
			particlesEmitter.position = position;
			particlesEmitter.autoPutToPool = false;
			this.addChild(particlesEmitter);
		}

		private void playCaptionEffect(Microsoft.Xna.Framework.Vector2 position)
		{
			ParticlesEmitter particlesEmitter = ParticlesEmitter.create(CommonParticles.word_appear);
			particlesEmitter.position = position;
			particlesEmitter.autoPutToPool = false;
			this._dustContainer.addChild(particlesEmitter);
		}
	}
}
