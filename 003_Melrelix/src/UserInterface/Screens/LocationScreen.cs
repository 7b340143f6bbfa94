/*
 * Hosts one game location and its HUD. On add it builds the location, buttons, level label,
 * formula control and dialog layer, hooks event handlers and updates the per-level try counters in
 * appData. It then plays an intro effect and activates the location after a 500 ms tween. Pause
 * follows the location's gameState through togglePause and applyPausePanel, while the engine's
 * pause and resume events switch the location content and sounds. The behaviour decides which
 * controls exist, and onRemove unhooks everything, restores the common pixel and disposes the
 * shared GameLocation.
 */
using System;
using ActionLib.Common.Logging;
using ActionLib.Display;
using Melrelix.Abstracts;
using Melrelix.Bundles;
using Melrelix.Data;
using Melrelix.Display.Effects;
using Melrelix.Location;
using Melrelix.Location.Controllers;
using Melrelix.UserInterface.Buttons;
using Melrelix.UserInterface.Controls;
using ActionLib.Engine.Core;
using ActionLib.Engine.Resources;
using ActionLib.Motion;
using ActionLib.Display.Utils;
using Microsoft.Xna.Framework;

namespace Melrelix.UserInterface.Screens
{
	internal class LocationScreen : AppScreen
	{
		private readonly int _levelNum;
		private readonly int _packNum;
		private readonly LocationBehaviour _behaviour;
		private PausePanel _pausePanel;

		/// <summary>
		/// Reads the shared GameLocation singleton, so every use here relies on construct having
		/// created it; onRemove disposes it, after which this property no longer reaches this
		/// screen's location.
		/// </summary>
		public GameLocation loc
		{
			get { return GameLocation.instance; }
		}

		// ________________________________________________________________________________________________
		// construction   
		//

		private static readonly Logger _logger = Logger.create<LocationScreen>();

		/// <summary>
		/// Only stores the arguments and sets bundles and music; all building is deferred to onAdd.
		/// </summary>
		public LocationScreen(int packNum, int levelNum, LocationBehaviour behaviour)
		{
			_levelNum = levelNum;
			_behaviour = behaviour;
			_packNum = packNum;
			bundles = AppBundles.locationBundles;
			music = SoundRes.LOC_MUSIC_LIST;
		}

		// ________________________________________________________________________________________________
		// handlers   
		//

		private void onPause(Engine sender)
		{
			// Runs on the engine's pauseEvent, so any engine pause, including one for a dialog,
			// freezes the location content and its sounds.
			loc.content.enabled = false;
			app.sounds.pauseLocSounds();
		}

		private void onResume(Engine sender)
		{
			loc.content.enabled = true;
			app.sounds.resumeLocSounds();
		}

		// ________________________________________________________________________________________________
		// public api   
		//

		public void togglePause()
		{
			// applyPausePanel rereads gameState after pause or resume, so the panel follows
			// whatever state the call left.
			if (loc.gameState == GameState.PAUSED)
				loc.resume();
			else
				loc.pause();
			applyPausePanel();
		}

		private void applyPausePanel()
		{
			if (loc.gameState == GameState.PAUSED)
			{
				// The panel starts at the right edge of the screen and is added to the dialog
				// layer again on each pause.
				_pausePanel.x = size.X;
				addDialog(_pausePanel);
				_pausePanel.show();
				_buttonsContainer.visible = false;
			}
			else
			{
				_buttonsContainer.visible = true;
				_pausePanel.hide();
			}
		}

		public void addDialog(DisplayObject dialog)
		{
			_dialogsContainer.addChild(dialog);
		}

		// ________________________________________________________________________________________________
		// overrides 
		//

		private DisplayContainer _dialogsContainer;
		private DisplayContainer _buttonsContainer;
		private MelrelixIconButton _pauseButton;
		private DisplayContainer _pausePanelBackContainer;
		private DisplayContainer _locationContainer;
		private MelrelixIconButton _replayLevelBtn;
		private MelrelixIconButton _btnSkipTutorial;
		private TutorialMovieButton _tutorialMovieButton;
		private LocationFormulaControl _formulaControl;

		protected override void onAdd()
		{
			// Swapped for the location's pixel frame while this screen is shown; onRemove puts the
			// common one back.
			Stage.pixel = LocBundle.loc_pixel.frames[0];

			// construct must run first, because addListeners and refresh use the location instance
			// and buttons it creates.
			construct();
			addListeners();
			refresh();

            // Replaying the same level in GAME_PLAY adds one to both counters, and a different
            // level resets both to zero. The same level in another behaviour leaves them alone.
            // Only the level number is compared, so level 3 of pack 0 followed by level 3 of pack
            // 1 counts as the same level.
            if (appData.lastPlayedLevel == _levelNum && _behaviour == LocationBehaviour.GAME_PLAY)
            {
                appData.triesInLevel++;
                appData.triesInLevelForTips++;
            }
            else if (appData.lastPlayedLevel != _levelNum)
            {
                appData.triesInLevelForTips = 0;
                appData.triesInLevel = 0;
            }
			appData.lastPlayedLevel = _levelNum;

			loc.showParticleEffect(LocParticles.lamp_reaction, loc.lamp.position, loc.foreLayer);
			// Input and the location stay off until the 500 ms tween ends and
			// doLocationStartAction turns them back on.
			enabled = false;
			loc.deactivate();
			SoundHelper.playShort(SoundRes.effect_electric);

			this.tweenSelf(500).onComplete(doLocationStartAction);

			app.music.defaultVolume = app.data.gameMusicVolume;

			// Advances the world by 20 forced steps and the engine by 8 while the location is
			// still deactivated.
			loc.world.doForceStep(20);
			loc.engine.doStepsForce(8);

			if (_behaviour == LocationBehaviour.TUTORIAL_READ)
			{
				SoundHelper.playUi(SoundRes.start_tip, true);
				drawOptions = new DrawOptions{effect = new SepiaEffect(Stage.graphicsDevice, EffectsBundle.sepia)};

				// Devices with a performance level below 2 get the low movie effect.
				var res = app.performanceLevel.level < 2 ? LocBundle.movie_effect_low : LocBundle.movie_effect;
				var movie = new MovieClip(res);
				// Scales from the 768x1024 base to the screen; a 1536x2048 screen gives 2.0 on
				// both axes.
				movie.scaleX = size.X/768f;
				movie.scaleY = size.Y/1024f;
				movie.parent = this;
				AnimationUtil.play(movie);
			}

			if (_behaviour == LocationBehaviour.GAME_PLAY)
			{
                // The tip shows after five tracked tries, or on level 5 of pack 0 until the movie
                // button has been used once; the argument tells the button which case applies.
                // Resetting the counter means another five tries are needed.
                if (appData.triesInLevelForTips >= 5 || (!appData.movieTutorialButtonWasPressed && _levelNum == 5 && _packNum == 0))
                {
                    _tutorialMovieButton.showTipsMessage(!appData.movieTutorialButtonWasPressed && _levelNum == 5 && _packNum == 0);
                    appData.triesInLevelForTips = 0;
                }
			}
		}

		private void doLocationStartAction()
		{
			enabled = true;
			loc.activate();

			// Fires on levels that are multiples of 7 (7, 14, and also 0), only in GAME_PLAY, and
			// once per level. It tests appData.levelNum, not _levelNum.
			if (app.data.showJoinFacebookDialog && appData.levelNum % 7 == 0 && _behaviour == LocationBehaviour.GAME_PLAY && appData.lastLevelJoinFaceebookDialog != appData.levelNum)
			{
				appData.lastLevelJoinFaceebookDialog = appData.levelNum;
				Navigation.showJoinFacebookDialog(() =>
					Navigation.showCaptureDialog(() =>
					{
						appData.showJoinFacebookDialog = false;
						Navigation.gotoFaceBookPage();
						loc.engine.resume();
					}
					, loc.engine.resume
					, Navigation.Transitions.QUICK)
					, loc.engine.resume);

				// The engine is paused right after the dialog is queued, and every dialog outcome
				// calls loc.engine.resume.
				loc.engine.pause();
			}
		}

		protected override void onRemove()
		{
			Stage.pixel = CommonBundle.pixel.frames[0];
			removeListeners();
			this.removeSelfTweens();

			if (_behaviour == LocationBehaviour.TUTORIAL_READ)
				SoundHelper.fadeOutAndStop(SoundRes.start_tip, 400);

			// After this the loc property no longer refers to this screen's location.
			GameLocation.disposeInstance();
			// The skip button sits on Stage.root rather than this screen, so it has to be detached
			// by hand.
			_btnSkipTutorial.parent = null;
		}

		protected override void onBackButton()
		{
			// Back does nothing after GOAL or LOSE, since only PLAY and PAUSED toggle.
			if (loc.gameState == GameState.PLAY || loc.gameState == GameState.PAUSED)
				togglePause();
		}

		protected override void onMenuButton()
		{
			if (loc.gameState == GameState.PLAY || loc.gameState == GameState.PAUSED)
				togglePause();
		}

		private void addListeners()
		{
			loc.engine.pauseEvent += onPause;
			loc.engine.resumeEvent += onResume;
			// refresh reruns when appData's movies change, so the tutorial button's lock follows
			// purchases.
			appData.moviesChangeEvent += refresh;
			loc.gameStateChangeEvent += onGameStateChange;
		}

		private void onGameStateChange()
		{
			// The three buttons are disabled once the level ends, and nothing here enables them
			// again.
			if(loc.gameState == GameState.GOAL || loc.gameState == GameState.LOSE)
			{
				_pauseButton.clickEnabled = false;
				_replayLevelBtn.clickEnabled = false;
				_tutorialMovieButton.clickEnabled = false;
			}
		}

		private void removeListeners()
		{
			loc.engine.pauseEvent -= onPause;
			loc.engine.resumeEvent -= onResume;
			appData.moviesChangeEvent -= refresh;
			loc.gameStateChangeEvent -= onGameStateChange;
		}

		private void refresh()
		{
			LevelData levelData = PackList.getLevelDataByNum(_packNum, _levelNum);

			_tutorialMovieButton.visible = _behaviour == LocationBehaviour.GAME_PLAY;
			// The button stays locked unless all movies are owned or this level's tutorial is
			// free.
			_tutorialMovieButton.isLocked = !(appData.haveAllMovies || levelData.tutorialIsFree);

			_pauseButton.visible = _behaviour == LocationBehaviour.GAME_PLAY;
			_replayLevelBtn.visible = _behaviour == LocationBehaviour.GAME_PLAY;
			// In TUTORIAL_READ the skip button goes on the stage root; otherwise it is detached.
			_btnSkipTutorial.parent = _behaviour == LocationBehaviour.TUTORIAL_READ ? Stage.root : null;
		}

		// ________________________________________________________________________________________________
		// construction  
		//

		/** Construct this LocationScreen interface and init all fields */
		private void construct()
		{
			// location
			_locationContainer = new DisplayContainer();
			addChild(_locationContainer);
			DisplayContainer locContainer = new DisplayContainer();
			_locationContainer.addChild(locContainer);

			// Centres the 768x1024 location area in the app; an 800x1280 app gives an offset of
			// (16, 128).
			_locationContainer.position = new Vector2((Melrelix.Abstracts.AppContext.appSize.X - 768f) / 2, (Melrelix.Abstracts.AppContext.appSize.Y - 1024f) / 2);
			GameLocation.createInstance(_packNum, _levelNum, locContainer, _behaviour);

			// buttons
			createButtons();
			// Built after createButtons, because the panel takes the pause button and its back
			// container.
			_pausePanel = new PausePanel(size, _pausePanelBackContainer, _pauseButton);

			if (_behaviour == LocationBehaviour.TUTORIAL_WRITE)
				new RecIndicator(this, new Vector2(20f, 25f));

			new TextLabel(this, AppFont.LOC_FONT_40)
			{
				text = messages.level + ": " + _levelNum,
				hAlignment = HAlign.CENTER,
				vAlignment = VAlign.MID,
				position = V(size.X*0.5f, 30f)
			};

			_formulaControl = new LocationFormulaControl {parent = this};
			loc.engine.addComponent(new CharJumpBonusController(_formulaControl.jumpInfoPanel));

			// Centred horizontally, then shifted 60 px right, and placed 49 px above the bottom
			// edge.
			_formulaControl.position =
				new Vector2(
					(size.X - _formulaControl.internalBounds.Width)*.5f + 60f,
					size.Y - 49f);

			// Added last so that dialogs draw above everything else on the screen.
			addChild(_dialogsContainer = new DisplayContainer());
		}

		private void createButtons()
		{
			addChild(_buttonsContainer = new DisplayContainer());
			addChild(_pausePanelBackContainer = new DisplayContainer());

			// Without walkthrough entries the movie button is half transparent and gets no click
			// action.
			var hasTutorials = loc.walkthroughConfig.data.Count > 0;

			_pauseButton = new MelrelixIconButton(LocBundle.loc_button_back, LocBundle.loc_icon_pause)
			{
				clickAction = () => togglePause(),
				scaleXY = LocConstants.UI_BUTTONS_SCALE,
				parent = this,
				position = V(size.X - LocBundle.loc_button_back.width * LocConstants.UI_BUTTONS_SCALE, 0)
			};

			// Widens the touch area to 20 px beyond the drawn button on the left and top and 40 px
			// beyond it on the right and bottom.
			_pauseButton.hitArea = new Rectangle(-20, -20,
				(int)(LocBundle.loc_button_back.width * LocConstants.UI_BUTTONS_SCALE) + 60,
				(int)(LocBundle.loc_button_back.height * LocConstants.UI_BUTTONS_SCALE) + 60);

			_replayLevelBtn = new MelrelixIconButton(LocBundle.loc_button_back, LocBundle.loc_icon_reset)
			{
				clickAction = () => { enabled = false;loc.deactivate(); app.sounds.stopLocSounds(); Navigation.replayLevel(Navigation.Transitions.QUICK);}
				, scaleXY = LocConstants.UI_BUTTONS_SCALE
			};

			_tutorialMovieButton = new TutorialMovieButton
			{
				parent = this, alpha = hasTutorials ? 1 : 0.5f,
				position = V(LocBundle.loc_button_walkthrough.width*0.25f, LocBundle.loc_button_walkthrough.width*0.25f)
			};

			var levelData = PackList.getLevelDataByNum(_packNum, _levelNum);

			if (hasTutorials)
			{
				_tutorialMovieButton.clickAction += () =>
				{
					if (appData.haveAllMovies || levelData.tutorialIsFree)
						Navigation.showConfirmationDialog(messages.movieTips, messages.movieTipsDialogMsg,
							() => onConfirmMovies(),
							() => onCancelMovies(),
							Navigation.Transitions.QUICK);
					else
						Navigation.gotoTutorialShop(Navigation.Transitions.QUICK, this);
				};
			}

			var buttons = new DisplayObject[]
			{
				_replayLevelBtn
			};
			// Lays the listed buttons out left to right with a 1 px gap; the list holds only the
			// replay button.
			float dx = 0;
			foreach (var button in buttons)
			{
				button.x = dx;
				button.parent = _buttonsContainer;
				dx += 1 + button.width;
			}

			_btnSkipTutorial = new MelrelixIconButton(LocBundle.loc_button_back, LocBundle.loc_icon_skip)
			{
				clickAction = () => Navigation.replayLevel(Navigation.Transitions.NONE), scaleXY = LocConstants.UI_BUTTONS_SCALE,
				position = V(size.X - LocBundle.loc_button_back.width*LocConstants.UI_BUTTONS_SCALE, size.Y - LocBundle.loc_button_back.height*LocConstants.UI_BUTTONS_SCALE)
			};

            // Places the button row to the left of the pause button, 1 px apart.
            _buttonsContainer.position = V(size.X - _buttonsContainer.width - _pauseButton.width * LocConstants.UI_BUTTONS_SCALE - 1, 0);            
		}

		private void onCancelMovies()
		{
			// Cancel only resumes the engine; confirm leaves it and navigates away.
			loc.engine.resume();
		}

		private void onConfirmMovies()
		{
            // Marks the movie button as used, which stops the level 5 tip for pack 0. It also
            // counts one watch on both the pack and the level and resets the tip counter. The
            // tutorial then plays for appData's pack and level, not this screen's fields.
            appData.movieTutorialButtonWasPressed = true;
            var packData = PackList.getPackByNum(_packNum);
            packData.movieWatchCount++;
            var levelData = packData.getLevelData(_levelNum);
            levelData.movieWatchCount++;
		    appData.triesInLevelForTips = 0;
			Navigation.playTutorial(appData.packNum, appData.levelNum, Navigation.Transitions.NONE);
			appData.achievements.useTV();
		}
	}
}
