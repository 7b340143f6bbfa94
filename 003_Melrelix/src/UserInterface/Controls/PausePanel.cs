/*
 * A pause side panel slides in from the right edge of the screen. It carries a two-strip backdrop,
 * held in its own container under another parent, and five buttons: skip level, level map, music
 * mute, effects mute and help. The constructor builds everything once and works out each button's
 * resting position. show slides the panel and backdrop to screenSize.X minus PANEL_WIDTH and
 * pushes the pause button ahead of the panel's edge; only when that slide finishes do the buttons
 * rise from below in staggered elastic tweens. hide slides both off past the right edge, returns
 * the pause button to its starting X, and when done detaches buttons, backdrop and panel.
 */
using System.Collections.Generic;
using ActionLib.Display;
using ActionLib.Motion;
using ActionLib.Motion.Properties;
using ActionLib.UserInterface;
using ActionLib.UserInterface.Controls;
using Melrelix.Abstracts;
using Melrelix.Bundles;
using Melrelix.Data;
using Melrelix.Location;
using Melrelix.Location.Actions;
using Melrelix.UserInterface.Buttons;
using Microsoft.Xna.Framework;
using ActionLib.Motion.Easing;

namespace Melrelix.UserInterface.Controls
{
	class PausePanel : AppControl
	{
		private const int TWEEN_DURATION = 400;

		/// <summary>
		/// The panel rests this far from the right edge, buttons are right-aligned to it, and
		/// onShowComplete also reuses it as the stagger step between button tweens.
		/// </summary>
		private const int PANEL_WIDTH = 100;

		private readonly Vector2 _screenSize;

		/// <summary>
		/// Kept apart from the panel so it can sit under _backParentContainer; show attaches it
		/// there and onHideComplete detaches it.
		/// </summary>
		private DisplayContainer _backContainer;

		private readonly DisplayContainer _backParentContainer;

		private readonly MelrelixIconButton _pauseButton;

		/// <summary>
		/// Filled in construct and read in onShowComplete as each button's tween target.
		/// </summary>
		private Dictionary<DisplayObject, Vector2> _buttonsEndPositions;

		private DisplayObject[] _buttons;

		/// <summary>
		/// Captured once in the constructor; updateHideButton returns the pause button to this X.
		/// </summary>
		private Vector2 _pauseButtonHiddenPosition;

		/// <summary>
		/// Gap kept between the panel's left edge and the pause button while the panel pushes or
		/// pulls it.
		/// </summary>
		private float _pauseButtonOffset;

		public PausePanel (Vector2 screenSize, DisplayContainer backParentContainer, MelrelixIconButton pauseButton)
		{
			_screenSize = screenSize;
			_backParentContainer = backParentContainer;
			_pauseButton = pauseButton;
			_pauseButtonHiddenPosition = _pauseButton.position;

			construct ();
		}

		private void construct ()
		{
			// For example, a pause button 80 wide gives an offset of 20.
			_pauseButtonOffset = _pauseButton.width * 0.25f;

			_backContainer = new DisplayContainer ();

			// Turned a quarter so that its width, set to the screen height, runs vertically;
			// starting at y equal to the screen height makes it span the whole height.
			var backTop = new Sprite (CommonBundle.buttons_panel_back_top)
			{
				rotation = -(float)System.Math.PI / 2,
				width = _screenSize.Y,
				y = _screenSize.Y,
				parent = _backContainer
			};

			// The bottom strip is shifted right by the top strip's height, which the quarter turn
			// lays across, so the two rotated strips sit side by side.
			var backBottom = new Sprite (CommonBundle.buttons_panel_back_bottom)
			{
				rotation = -(float)System.Math.PI / 2,
				width = _screenSize.Y,
				y = _screenSize.Y,
				x = CommonBundle.buttons_panel_back_top.height,
				parent = _backContainer
			};

			var skipLevel = new MelrelixIconButton (CommonBundle.button_back, CommonBundle.icon_skip);
			// Skipping asks for confirmation first; onConfirmSkipLevel runs only if the dialog is
			// confirmed.
			skipLevel.clickAction = () => Navigation.showConfirmationDialog (messages.skipLevel, messages.skipLevelDialogMsg, onConfirmSkipLevel);
			var currentPackData = PackList.getPackByNum (AppControl.appData.packNum);
			var currentLevelData = currentPackData.getLevelData (AppControl.appData.levelNum);
			// Skip is shown only when a next level exists in this pack and is unlocked; for
			// example, with levelsCount 20, level 20 hides it and level 12 shows it only if level
			// 13 is unlocked.
			if (currentLevelData.levelNum < currentPackData.levelsCount)
				skipLevel.visible = !currentPackData.getLevelData (currentLevelData.levelNum + 1).locked;
			else
				skipLevel.visible = false;

			var levelMap = new MelrelixIconButton (CommonBundle.button_back, CommonBundle.icon_menu);
			levelMap.clickAction = () => {
				AppControl.appData.triesInLevelForTips = 0;
				Navigation.gotoLevelMap (AppControl.app.data.packNum, Navigation.Transitions.LOADING);
			};

			// Each mute button gets a getter and setter over the app's flag, so it reads and
			// writes the app state directly.
			var btnSound = new MuteButton (CommonBundle.icon_music, () => app.musicMuted, v => app.musicMuted = v);
			var btnEffects = new MuteButton (CommonBundle.icon_sound, () => app.effectsMuted, v => app.effectsMuted = v);

			var help = new MelrelixIconButton (CommonBundle.button_back, CommonBundle.icon_question);
			help.clickAction = () => onHelpClick ();

			_buttons = new DisplayObject[]
			{
				skipLevel, levelMap, btnSound, btnEffects, help
			};
			// The layout below multiplies widths and heights by this same constant, so positions
			// match the applied scale.
			foreach (var button in _buttons)
			{
				button.scaleXY = LocConstants.UI_BUTTONS_SCALE;
			}

			// Buttons stack from y 150 with 15 between them, and 150 more after the level map
			// separates navigation from settings; with every scaled height 80: skip 150, map 245,
			// sound 395, effects 490, help 585. Skip keeps its slot even when hidden.
			var y = 150f;
			_buttonsEndPositions = new Dictionary<DisplayObject, Vector2> ();
			_buttonsEndPositions.Add (skipLevel, V (getButtonX (skipLevel), y));
			y += 15f + skipLevel.height * LocConstants.UI_BUTTONS_SCALE;

			_buttonsEndPositions.Add (levelMap, V (getButtonX (levelMap), y));
			y += 150f;

			_buttonsEndPositions.Add (btnSound, V (getButtonX (btnSound), y));
			y += 15f + btnSound.height * LocConstants.UI_BUTTONS_SCALE;

			_buttonsEndPositions.Add (btnEffects, V (getButtonX (btnEffects), y));
			y += 15f + btnEffects.height * LocConstants.UI_BUTTONS_SCALE;

			_buttonsEndPositions.Add (help, V (getButtonX (help), y));
		}

		private void onConfirmSkipLevel ()
		{
			app.analytics.logEvent ("Skip Level");
			new SkipLevelCommand ().execute ();
		}

		private void onHelpClick ()
		{
			Navigation.showHelpDialog (Navigation.Transitions.QUICK);
			// Any window being removed afterwards triggers onWindowRemoved, which fades the panel
			// back in.
			UI.windowRemovedEvent += onWindowRemoved;

			TweenUtil.tweenSelf (this, 300, DisplayObject.ALPHA, 0);
			TweenUtil.tweenSelf (_backContainer, 300, DisplayObject.ALPHA, 0);
			TweenUtil.tweenSelf (_pauseButton, 300, DisplayObject.ALPHA, 0);
		}

		private void onWindowRemoved (WindowBase obj)
		{
			// Unsubscribing first makes this run once per help click.
			UI.windowRemovedEvent -= onWindowRemoved;

			TweenUtil.tweenSelf (this, 300, DisplayObject.ALPHA, 1);
			TweenUtil.tweenSelf (_backContainer, 300, DisplayObject.ALPHA, 1);
			TweenUtil.tweenSelf (_pauseButton, 300, DisplayObject.ALPHA, 1);
		}

		private float getButtonX (DisplayObject item)
		{
			// Right-aligns the scaled button to PANEL_WIDTH; a scaled width of 80 gives x = 20.
			return PANEL_WIDTH - item.width * LocConstants.UI_BUTTONS_SCALE;
		}

		#region Show / hide behavior

		public void show ()
		{
			enabled = true;
			_pauseButton.icon.resource = LocBundle.loc_icon_eject;
			_pauseButton.icon.rotation = -(float)System.Math.PI / 2;
			GameLocation.instance.fadeContent ();

			// The backdrop is re-attached and snapped to the panel's current position so the two
			// slide in step.
			_backContainer.parent = _backParentContainer;
			_backContainer.position = position;
			// Clearing running tweens first stops a hide still in progress from competing on X and
			// from later firing onHideComplete mid-show.
			TweenUtil.removeSelfTweens (this);
			TweenUtil.removeSelfTweens (_backContainer);
			// Only the panel tween carries callbacks; the backdrop runs an identical tween
			// alongside it.
			TweenUtil.tweenSelf (this, TWEEN_DURATION, DisplayObject.X, _screenSize.X - PANEL_WIDTH).onComplete (onShowComplete).onUpdate (updateShowButton);
			TweenUtil.tweenSelf (_backContainer, TWEEN_DURATION, DisplayObject.X, _screenSize.X - PANEL_WIDTH);
		}

		private void updateShowButton (object obj)
		{
			var panel = obj as DisplayContainer;
			// Once the panel's edge gets within the offset of the pause button, the button is
			// pushed left to keep the gap; with offset 20 and the button at 900, a panel at 915
			// moves the button to 895.
			if (panel.x < (_pauseButton.x + _pauseButtonOffset))
				_pauseButton.x = panel.position.X - _pauseButtonOffset;
		}

		private void onShowComplete ()
		{
			// Each button starts 100 later than the one before: delays 0, 100, 200, 300, 400.
			var tweenDelay = 0;
			foreach (var button in _buttons)
			{
				button.parent = this;
				Vector2 endPos;
				// Every button in _buttons has an entry from construct, so endPos is always found.
				_buttonsEndPositions.TryGetValue (button, out endPos);
				// Each button starts 50 below the screen bottom at its final X, so it rises
				// straight up.
				button.position = V (getButtonX (button), _screenSize.Y + 50);
				TweenUtil.removeSelfTweens (button);
				// With booming
				TweenUtil.tweenSelf (button, tweenDelay).tween (700)
					.easing (Elastic.easeOutWith (7, 10))
					.add (DisplayObject.POSITION, endPos);

				tweenDelay += PANEL_WIDTH;
			}
		}

		public void hide ()
		{
			enabled = false;
			_pauseButton.icon.resource = LocBundle.loc_icon_pause;
			_pauseButton.icon.rotation = 0;
			GameLocation.instance.unfadeContent ();
			TweenUtil.removeSelfTweens (this);
			TweenUtil.removeSelfTweens (_backContainer);
			// Both targets lie past the right edge, taking the panel fully off screen.
			TweenUtil.tweenSelf (_backContainer, TWEEN_DURATION, DisplayObject.X, _screenSize.X + 100);
			TweenUtil.tweenSelf (this, TWEEN_DURATION, DisplayObject.X, _screenSize.X + 100).onComplete (onHideComplete).onUpdate (updateHideButton);
		}

		private void updateHideButton (object obj)
		{
			var panel = obj as DisplayContainer;
			// While the panel moves right, the pause button trails it by the offset until it
			// reaches its starting X; once the panel minus the offset passes that X, the button is
			// set back to it.
			if (panel.x > (_pauseButton.x + _pauseButtonOffset) && _pauseButton.x < _pauseButtonHiddenPosition.X)
				_pauseButton.x = panel.x - _pauseButtonOffset;
			else if ((panel.x - _pauseButtonOffset) > _pauseButtonHiddenPosition.X)
				_pauseButton.x = _pauseButtonHiddenPosition.X;
		}

		private void onHideComplete ()
		{
			// Detaching everything on completion leaves nothing on screen until the next show.
			foreach (var button in _buttons)
			{
				button.detachFromContainer ();
			}
			_backContainer.parent = null;
			parent = null;
		}

		#endregion
	}
}
