/*
 * Screen for browsing the available level packs as scrolling pages, with a preview of the selected
 * pack in the centre. When the pack's select-screen graphics are locked, the preview is replaced
 * by a grid over the vent and a paper animation. onAdd subscribes to app data's pack-change and
 * wings-count events, builds the display tree, starts the engine and adds a shadow controller lit
 * from above the centre; onRemove stops the engine and drops the handlers. Pack changes reload the
 * preview through setPackScreen. Wings changes and activation run checkPackUnlock, which unlocks
 * at most one affordable pack per call and plays a two-stage timed effect that scrolls to it,
 * saves and reveals its preview.
 */
using System;
using System.Collections.Generic;
using ActionLib.Display;
using ActionLib.Engine.Core;
using ActionLib.Engine.Data;
using ActionLib.Engine.Particles;
using ActionLib.Motion;
using ActionLib.Motion.Easing;
using ActionLib.UserInterface;
using Melrelix.Abstracts;
using Melrelix.Bundles;
using Melrelix.Data;
using Melrelix.Location.Actions;
using Melrelix.Location.Elements;
using Melrelix.Location.Shadow;
using Melrelix.Utils;
using Melrelix.UserInterface.Buttons;
using Melrelix.UserInterface.Controls;
using Melrelix.UserInterface.Controls.PageScroll;
using Melrelix.UserInterface.LevelsPack;
using Microsoft.Xna.Framework;

namespace Melrelix.UserInterface.Screens
{
	//===========================================
	//
	//  CLASS: PackSelectScreen
	//
	//===========================================

	class PackSelectScreen : AppScreen
	{
		//--------------------------------------
		// CLASS CONSTANTS
		//--------------------------------------

		private static Vector2 _pageBounds           = new Vector2(520, 810);
		/// <summary>
		/// Crop for each preview sprite made in setPackScreen: a 430 by 430 region from the
		/// texture's top-left corner.
		/// </summary>
		private static Rectangle _packScreenScrollRect = new Rectangle(0, 0, 430, 430);

		//--------------------------------------
		// PRIVATE VARIABLES
		//--------------------------------------

		private PackData _packData;

		/// <summary>
		/// Holds the current pack preview; it is shown while the pack's graphics are unlocked and
		/// hidden while they are locked.
		/// </summary>
		private DisplayContainer _packScreenContainer;
		/// <summary>
		/// Layer for the paper animation that setPackScreen adds for packs whose graphics are
		/// locked.
		/// </summary>
		private DisplayContainer _paperAnimationContainer;
		/// <summary>
		/// The current preview sprite; setPackScreen detaches it and makes a new one each time, so
		/// the container holds one preview.
		/// </summary>
		private Sprite _packScreen;
		/// <summary>
		/// The latest paper animation; it fades out over 600 ms on the next setPackScreen call or
		/// when an unlock is revealed.
		/// </summary>
		private PaperAnimation _currentPaperAnimation;

		/// <summary>
		/// Handed to the GlobalShadowController created in onAdd.
		/// </summary>
		private DisplayContainer _globalShadowContainer;
		private DisplayContainer _caveShadowContainer;
		/// <summary>
		/// Shows total wings; clicking it opens the wings tip.
		/// </summary>
		private WingsCountIcon _wingsIcon;
		/// <summary>
		/// Page dots, refreshed on every page change.
		/// </summary>
		private PageIndicatorController _indicatorController;

		/// <summary>
		/// Grid over the vent, visible only while the selected pack's graphics are locked.
		/// </summary>
		private MovieClip _holeGrid;
		private PageScroll _pageScroll;

		/// <summary>
		/// One renderer per available pack, in PackList order, searched by pack data to find a
		/// pack's page.
		/// </summary>
		private List<PackPageRenderer> _pages  = new List<PackPageRenderer>();

		/// <summary>
		/// Non-null only while a tip is on screen.
		/// </summary>
		private WingsScreenTip _helpTips;

		//--------------------------------------
		// CONSTRUCTOR
		//--------------------------------------

		public PackSelectScreen()
		{
			music   = SoundRes.MENU_MUSIC_LIST;
			bundles = AppBundles.selectPackScreenBundles;
		}

		//--------------------------------------
		// OVERRIDDEN METHODS
		//--------------------------------------

		protected override void onAdd()
		{
			base.onAdd();

			initEngine();

			_packData = PackList.getPackByNum(app.data.packNum);
			// Both handlers are removed again in onRemove.
			app.data.packChangeEvent   += onPackChangeEvent;
			app.data.wingsCountChangeEvent += refresh;

			construct();

			initEngine();
			engine.start();

			// The light sits 100 px above the screen centre; the delegate hands this same entity
			// to the shadow controller.
			ActorEntity light = new ActorEntity();
			light.position = new Position(size.X * 0.5, size.Y * 0.5 - 100);

			GlobalShadowController shadowController = new GlobalShadowController(delegate { return light; }, _globalShadowContainer);
			engine.addComponent(shadowController);
			shadowController.setLightingModelScreen();

			//---------------------------------

			ActorEntity animationLight = new ActorEntity();
			animationLight.position = new Position(size.X * 0.5, size.Y * 0.5);

			//---------------------------------

			setPackScreen();
			// Sets visibility at once so the first frame already matches the lock state, without
			// waiting for the 600 ms hide fade that setPackScreen started.
			_holeGrid.visible = _packData.graphicsInSelectScreenLocked;
			_packScreenContainer.visible = !_packData.graphicsInSelectScreenLocked;
		}

		private void refresh()
		{
			_wingsIcon.count = appData.totalWings;

			checkPackUnlock();
		}

		private void checkPackUnlock()
		{
			// A pending unlock takes priority and is cleared so its effect plays once.
			if (appData.justUnlockedPack != null)
			{
				showPackUnlockEffect(appData.justUnlockedPack);
				appData.justUnlockedPack = null;

				return;
			}

			int totalWings = app.data.totalWings;

			// Returns after the first match, so each call unlocks at most one pack. Example: with
			// 30 wings and locked packs costing 25 and 28, only the 25 pack unlocks now; the
			// refresh in the first stage of its effect calls back here and picks up the 28 pack.
			for (int i = 0; i < PackList.packList.Count; i++)
			{
				PackData packData = PackList.getPackByNum(i);

				// A wingsCost of 0 is skipped so free packs never play the unlock effect;
				// comingSoon packs, and packs that are not available and so have no page, never
				// unlock here.
				if (packData.wingsCost <= totalWings && !packData.isUnlocked && !packData.comingSoon && packData.wingsCost != 0 && packData.available)
				{
					app.data.justUnlockedPack = packData;

					// Unlocks the pack and its level 1 in memory; saving happens in the first
					// stage of the effect.
					packData.isUnlocked = true;
					packData.getLevelData(1).locked = false;

					// UNLOCK PACK HERE

					packData.showUnlockMessage = true;

					showPackUnlockEffect(appData.justUnlockedPack);
					appData.justUnlockedPack = null;

					return;
				}
			}
		}

		private void showPackUnlockEffect(PackData packData)
		{
			// Pages exist only for available packs.
			PackPageRenderer activePage = _pages.Find(p => p.packData == packData);
			// Scrolling stays off during the effect and is switched back on in its second stage.
			_pageScroll.scrollEnabledWithoutMove = false;

			// After one second, the effect selects the pack, scrolls to its page, refreshes,
			// clears the graphics lock and saves; after a further second, the page plays its
			// unlock and the preview fades in over the grid.
			this.tweenSelf(1000)
				.onComplete(delegate
				    {
				        app.data.packNum = packData.packNum;
				        _pageScroll.activePage = activePage;
				        _pageScroll.moveToActivePage();
				        refresh();

				        packData.graphicsInSelectScreenLocked = false;

				        LevelData levelData = packData.getLevelData(1);
				        levelData.locked	= false;

				        app.saveNow();
				    })

				.tween(1000)
				.onComplete(delegate
			        {
						activePage.unlock();

						hideSprite(_holeGrid);
						showSprite(_packScreenContainer);
						_pageScroll.scrollEnabled = true;

						// Drops the paper animation with a 600 ms fade.
						if (_currentPaperAnimation != null)
						{
							_currentPaperAnimation.hideAndRemoveSprite(600);
						}
			        });
		}

		protected override void onRemove()
		{
			base.onRemove();

			engine.stop();

			// Stops later wings or pack changes from reaching this removed screen.
			app.data.wingsCountChangeEvent -=	refresh;
			app.data.packChangeEvent	   -=	onPackChangeEvent;
		}

		protected override void onActivate()
		{
			base.onActivate();
			// Scrolling is allowed only while the screen is active; onDeactivate switches it off.
			_pageScroll.scrollEnabled = true;

			// A pack whose cost was met while the screen was inactive unlocks when the screen
			// becomes active again.
			checkPackUnlock();
		}

		protected override void onBackButton()
		{
			// GOTO MAIN MENU
		    Navigation.gotoMainMenu(false, Navigation.Transitions.QUICK);
		}

		protected override void onDeactivate()
		{
			base.onDeactivate();
			_pageScroll.scrollEnabled = false;
		}

		//----------------------------
		// IMAGE CONTROL
		//----------------------------

		private void onPackChangeEvent()
		{
			_packData = PackList.getPackByNum(app.data.packNum);
			setPackScreen();
		}

		private void setPackScreen()
		{
			// If the selected pack is not available, the first available pack in list order is
			// used instead.
			_packData = PackList.getPackByNum(app.data.packNum);

			if (!_packData.available)
			{
				foreach (PackData packData in PackList.packList)
				{
					if (packData.available)
					{
						_packData = packData;
						break;
					}
				}
			}

			if (_packScreen != null)
			{
				_packScreen.detachFromContainer();
			}

			// The switch sound plays only when a real preview is shown.
			if (!_packData.graphicsInSelectScreenLocked)
			{
				SoundHelper.playUi(SoundRes.interface_switch_on);
			}

			if (_currentPaperAnimation != null)
			{
				_currentPaperAnimation.hideAndRemoveSprite(600);
			}

			// Unlocked graphics fade the preview in and the grid out; locked graphics do the
			// reverse and add a new paper animation 50 px above the centre.
			if (!_packData.graphicsInSelectScreenLocked)
			{
				showSprite(_packScreenContainer);
				hideSprite(_holeGrid);
			}
			else
			{
				hideSprite(_packScreenContainer);
				showSprite(_holeGrid);

				_currentPaperAnimation = new PaperAnimation(_packData);
				_currentPaperAnimation.parent = _paperAnimationContainer;

				Vector2 centerPoint = size * 0.5f;
				_currentPaperAnimation.position = new Vector2(centerPoint.X, centerPoint.Y - 50);
				_currentPaperAnimation.showAnimation();
			}

			// The preview is built in both cases, so when an unlock reveals the container, its
			// picture is already there.
			_packScreen = new Sprite(_packData.screen);
			_packScreen.scrollRect = _packScreenScrollRect;

			_packScreenContainer.addChild(_packScreen);
		}

		private void showWingsTip()
		{
			// Only one tip is shown at a time; clicks while a tip is visible are ignored.
			if (_helpTips == null)
			{
				_helpTips = new WingsScreenTip(messages.formulaTip);
				_helpTips.parent = this;
				_helpTips.alpha = 0;

				// The tip fades in for 1 s, holds for 4 s and fades out for 1 s. It is then
				// removed and the field cleared so the next click can show it again, and the wings
				// icon fades back in.
				_helpTips.tweenSelf(1000, DisplayObject.ALPHA, 1f).tween(4000).tween(1000).add(DisplayObject.ALPHA, 0f).onComplete(delegate
				    {
				        _helpTips.detachFromContainer();
				        _helpTips = null;

				        _wingsIcon.tweenSelf(250, DisplayObject.ALPHA, 1f);
				    });

				// The wings icon fades out in 250 ms while the tip covers its corner.
				_wingsIcon.tweenSelf(250, DisplayObject.ALPHA, 0f);
			}
		}

		private void onPageChange()
		{
			// The cast holds because construct adds only PackPageRenderer pages.
			_indicatorController.refreshIndicators();

			// UPDATE ACTIVE PACK NUM
			appData.packNum = ((PackPageRenderer)_pageScroll.activePage).packData.packNum;
		}

		private void showSprite(DisplayObject displayObject)
		{
			// Clears running tweens first, so an unfinished hide cannot set visible to false after
			// this show.
			TweenUtil.removeSelfTweens(displayObject);

			displayObject.visible = true;
			displayObject.alpha = 0;

			displayObject.tweenSelf(600).add(DisplayObject.ALPHA, 1f);
		}

		private void hideSprite(DisplayObject displayObject)
		{
			TweenUtil.removeSelfTweens(displayObject);

			// The object stays visible until the 600 ms fade ends.
			displayObject.tweenSelf(600).add(DisplayObject.ALPHA, 0f).onComplete(delegate
			    {
					displayObject.visible = false;
			    });
		}

		//----------------------------
		// CONSTRUCTION
		//----------------------------

		private void construct()
		{
			Vector2 centerPoint = size * 0.5f;
			// Offsets from the centre; on a 1024 by 768 screen the centre is (512, 384), so the
			// icon point is (248, 65) and the preview sits at (299, 120).
			Vector2 iconsCenterPoint = V(centerPoint.X - 264, centerPoint.Y - 319);
			Vector2 packScreenPosition = V(centerPoint.X - 213, centerPoint.Y - 264);

			CaveBackground backGroundImage = new CaveBackground(size);
			backGroundImage.parent = this;

			Sprite ventilationHoleBack = new Sprite(CommonBundle.ventilation_hole_back);
			ventilationHoleBack.position = iconsCenterPoint;
			ventilationHoleBack.scaleXY = 2;

			MovieClip ventilationHoleForeground = new MovieClip(CommonBundle.ventilation_hole);
			ventilationHoleForeground.position = iconsCenterPoint;

			_holeGrid = new MovieClip(CommonBundle.ventilation_hole_grid);
			_holeGrid.position = iconsCenterPoint;
			_holeGrid.visible = false;

			//---------------------------------

			MovieClip characterPipe = new MovieClip(CommonBundle.chars_on_pipe);
		    // Centred horizontally, 190 px below the middle.
		    characterPipe.position = V((size.X - characterPipe.width) * 0.5f, size.Y * 0.5f + 190);

			//---------------------------------

			_packScreenContainer = new DisplayContainer();
		    _paperAnimationContainer = new DisplayContainer();

			_packScreenContainer.position = packScreenPosition;

			//---------------------------------

			_globalShadowContainer = new DisplayContainer();
			_caveShadowContainer = new DisplayContainer();

			//---------------------------------

			_wingsIcon = new WingsCountIcon(0.6f, null, messages.total);
			_wingsIcon.position = V(size.X - 10, 10);
			_wingsIcon.count = appData.totalWings;
			_wingsIcon.hAlignment = HAlign.RIGHT;
			_wingsIcon.clickAction += showWingsTip;

			//---------------------------------

			_pageScroll = new PageScroll(_pageBounds, -80);

		    // Pages are made only for available packs, so a page's index can differ from its pack
		    // number.
		    foreach (PackData packData in PackList.packList)
			{
		        if (!packData.available)
		            continue;

				PackPageRenderer page = new PackPageRenderer(packData);
				page.showWingsTipEvent	+=	showWingsTip;

				_pages.Add(page);
				_pageScroll.addPage(page);
			}

			_pageScroll.position = V(iconsCenterPoint.X + 70, 80);

			//---------------------------------

			PackData activePack = PackList.getPackByNum(appData.packNum);
			// Falls back to the first page when the stored pack has no page; _pages[0] needs at
			// least one available pack.
			PackPageRenderer packPageRenderer = _pages.Find(p => p.packData == activePack) ?? _pages[0];

			_pageScroll.activePage = packPageRenderer;
			// Jumps straight to the page, with no scroll animation when the screen opens.
			_pageScroll.moveToActivePageImmediately();

			_indicatorController = new PageIndicatorController();
			_indicatorController.addIndicators(_pageScroll.pages);

			const float indicatorPlace = 0.5f;
			// Centres the dots; for example, with a 1024 px screen and a 100 px container, x is
			// 462. The y value puts them two indicator heights above the bottom.
			float indicatorsXPos = indicatorPlace * (size.X - _indicatorController.container.width);
			_indicatorController.container.position = V(indicatorsXPos, size.Y - 2 * _indicatorController.res.height);

			//---------------------------------

			_pageScroll.activePageChangedEvent += onPageChange;
			_indicatorController.refreshIndicators();

			//---------------------
			// SMOKE EMITTER
			//---------------------

		    ParticlesEmitter dust = ParticlesEmitter.create(CommonParticles.main_dust);
		    dust.autoPutToPool = false;
		    dust.position      = V(size.X/2, size.Y/2);

			//---------------------

		    backGroundImage.parent = this;
			ventilationHoleBack.parent = this;
		    _packScreenContainer.parent = this;
		    ventilationHoleForeground.parent = this;
			_holeGrid.parent = this;
			_paperAnimationContainer.parent = this;
		    _caveShadowContainer.parent = this;
		    characterPipe.parent = this;
		    _pageScroll.parent = this;
		    _globalShadowContainer.parent = this;
			_indicatorController.container.parent = this;
			_wingsIcon.parent = this;

		    dust.parent = this;

			//---------------------

			MelrelixIconButton btnBack = new MelrelixIconButton(this, CommonBundle.button_back, CommonBundle.icon_next);
			// Turning the next icon by pi makes it point back.
			btnBack.icon.rotation = (float)Math.PI;
			btnBack.position = V(0, size.Y - btnBack.height);
			btnBack.clickAction = () => Navigation.gotoMainMenu(false, Navigation.Transitions.QUICK);

			if (gameConfig.showFullVersionButton)
			{
				BuyFullVersionPanelPacket buyPanelPacket = new BuyFullVersionPanelPacket(GetType().Name);
				buyPanelPacket.parent = this;
				buyPanelPacket.position = V(size.X - 100, size.Y - 50);
			}
		}
	}
}
