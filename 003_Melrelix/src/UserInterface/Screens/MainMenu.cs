/*
 * Builds the game's main menu: a background and title that are scaled and offset per device, two
 * particle bursts, a centred play button, a bottom controls panel, and, when the config enables
 * it, a full-version banner with a "free" label on the title. initPhone or initPad sets the play
 * button's distance from the bottom before onAdd calls construct. onAdd can also lay a black
 * shutter over the finished screen and fade it out. While the screen is attached it listens for
 * language changes and rebuilds the banner so it is re-created for the new language.
 */
using Melrelix.Abstracts;
using Melrelix.Bundles;
using Melrelix.Location.Elements;
using Melrelix.UserInterface.Controls;
using Melrelix.Utils;
using ActionLib.Display;
using ActionLib.Display.Utils;
using ActionLib.Engine.Particles;
using ActionLib.Motion;
using ActionLib.Platforms;
using Microsoft.Xna.Framework.Graphics;

namespace Melrelix.UserInterface.Screens
{
	class MainMenu : AppScreen
	{
		private readonly bool _showTransition;
		int _playButtonY;
		int _fullPanelY;

		SpriteButton _playButton;
		DisplayContainer _melrelixNameContainer;
		BuyFullVersionPanel _fullVersionPanel;
		MainMenuControlsPanel _menuButtonsPanel;

		/// <summary>
		/// When showTransition is true, onAdd fades the screen in from black.
		/// </summary>
		public MainMenu(bool showTransition = false)
		{
			_showTransition = showTransition;

			music = SoundRes.MENU_MUSIC_LIST;

			bundles = AppBundles.mainMenuBundles;
		}

		protected override void initPhone()
		{
			base.initPhone();

			// _playButtonY is measured up from the bottom edge: on a 960-high screen the phone
			// button's top sits at y 650.
			_playButtonY = 310;
			_fullPanelY = _playButtonY + 15;
		}

		protected override void initPad()
		{
			base.initPad();

			_playButtonY = 272;
			_fullPanelY = _playButtonY;
		}

		protected override void onAdd()
		{
			base.onAdd();

			construct();

			if (_showTransition)
			{
				Sprite shutter = new Sprite(CommonBundle.pixel);
				shutter.color = new Microsoft.Xna.Framework.Color(0, 0, 0);
				shutter.size = size;
				shutter.parent = this;
				shutter.enabled = false;

				// The shutter is added after construct, so it covers the whole menu. Because it is
				// disabled, it does not block presses while it fades to alpha 0, and it detaches
				// itself when the tween completes.
				TweenUtil.tweenSelf(shutter, 2500, DisplayObject.ALPHA, 0).onComplete(shutter.detachFromContainer);
			}

			// onRemove unsubscribes this handler, so a removed menu no longer rebuilds its banner.
			appData.languageChangeEvent += onLanguageChange;
		}

		protected override void onRemove()
		{
			appData.languageChangeEvent -= onLanguageChange;
		}

		protected override void onMenuButton()
		{
			_menuButtonsPanel.onMenuPressed();
		}

		private void onLanguageChange()
		{
			// With no banner, the config has hidden it and there is nothing to rebuild.
			if (_fullVersionPanel == null) return;

			_fullVersionPanel.parent = null;
			// The old banner is detached and replaced rather than updated. Its position is
			// recomputed from the new panel's width, so a longer translation still ends 20 px from
			// the right edge.
			_fullVersionPanel = new BuyFullVersionPanel(GetType().Name);
			_fullVersionPanel.parent = this;
			_fullVersionPanel.position = DisplayObject.V(size.X - _fullVersionPanel.size.X - 20, _melrelixNameContainer.y + _melrelixNameContainer.internalBounds.Height - 15);
		}

		//***********************************************************************************
		private void construct()
		{
			// Must run first: it creates _melrelixNameContainer, which the banner position
			// below reads.
			createBack();
			
			DisplayContainer levelPanel = new DisplayContainer();
			levelPanel.parent = this;

			_playButton = new SpriteButton(this, MainMenuBundle.button_play);
			_playButton.position = DisplayObject.V(size.X * 0.5 - MainMenuBundle.button_play.width * 0.5, size.Y - _playButtonY);
			UIUtil.setClickHandler(_playButton, () =>
			{
				// The intro plays at most once. The flag is cleared before navigating, so later
				// presses go straight to the pack map. Devices whose performance level is below 1
				// skip it.
				if (appData.showIntroInMainMenu && app.performanceLevel.level >= 1)
				{
					appData.showIntroInMainMenu = false;
					Navigation.gotoIntro(Navigation.Transitions.LOADING);
				}
				else
				{
					Navigation.gotoPackMap(Navigation.Transitions.QUICK);
				}
			});

			_menuButtonsPanel = new MainMenuControlsPanel(size, levelPanel, this);
			_menuButtonsPanel.parent = this;
			_menuButtonsPanel.position = DisplayObject.V(0, size.Y);

			// The level panel is handed to the controls panel and placed at the same origin, on
			// the bottom edge of the screen.
			levelPanel.position = _menuButtonsPanel.position;

			if (app.gameConfig.showFullVersionButton)
			{
				_fullVersionPanel = new BuyFullVersionPanel(GetType().Name);
				_fullVersionPanel.parent = this;
				_fullVersionPanel.position = DisplayObject.V(size.X - _fullVersionPanel.size.X - 20, _melrelixNameContainer.y + _melrelixNameContainer.internalBounds.Height - 15);
			

				MovieClip freeClip = new MovieClip(CommonBundle.free_version);
				freeClip.parent = _melrelixNameContainer;
				freeClip.position = CommonBundle.melrelix_name.points["p_free_label"];
			}
		}

		private void createBack()
		{
			Sprite back = new Sprite(MainMenuBundle.back);
			addChild(back);

			_melrelixNameContainer = new DisplayContainer();

			Sprite name = new Sprite(CommonBundle.melrelix_name);

			float namePaddingY = 0;
			float backgroundOffset = 0;
			float nameScale = 1;

			if (app.platform.deviceType == DeviceType.IPHONE4)
			{
				namePaddingY = 10;
			}
			else if (app.platform.deviceType == DeviceType.IPHONE5)
			{
				namePaddingY = 50;
			}
			else if (app.platform.deviceType == DeviceType.IPAD)
			{
				backgroundOffset = 30;
				namePaddingY = 15;
				nameScale = 0.9f;
			}

			// The background is only ever scaled up, uniformly, to fill the height. For example, a
			// 960-high image on a 1136-high screen gets a scale of about 1.18, and wider overflow
			// is centred off-screen.
			if (back.size.Y < size.Y) back.scaleXY = size.Y / back.size.Y;

			back.position = DisplayObject.V((size.X - back.width) * 0.5, (size.Y - back.height) * 0.5 + backgroundOffset);

			// The title is fitted to the screen width, then shrunk by nameScale on iPad. For
			// example, an 800-wide title on a 640-wide screen gets a scale of 0.8, or 0.72 at 0.9.
			float scale = size.X / name.width * nameScale;

			name.scaleXY = scale;

			// The title is centred horizontally, then shifted 50 px right, and placed namePaddingY
			// from the top.
			_melrelixNameContainer.position = DisplayObject.V((size.X - name.width) * 0.5 + 50, namePaddingY);
			_melrelixNameContainer.parent = this;
			name.parent = _melrelixNameContainer;
			 

			ParticlesEmitter spark = ParticlesEmitter.create(CommonParticles.main_name_appear);
			spark.position = name.position + new Microsoft.Xna.Framework.Vector2(name.width - 100, name.height) * 0.5f;
			spark.parent = this;

			ParticlesEmitter sparkLamp = ParticlesEmitter.create(CommonParticles.main_lamp_appear);
			// The lamp burst is anchored to the background's final position, so it follows the
			// scaling offset and the iPad backgroundOffset.
			sparkLamp.position = back.position + DisplayObject.V(217, 503);
			sparkLamp.parent = this;
		}
	}
}
