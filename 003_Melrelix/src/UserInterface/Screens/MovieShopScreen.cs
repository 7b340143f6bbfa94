/*
 * Runs the shop screen that sells the "all movies" product: a panel with a sepia-tinted TV
 * animation, tip texts, a buy button and, off Android, a restore-purchases panel. onAdd starts the
 * screen's engine before construct, because the cave background registers a shadow controller with
 * that engine. Product data is requested now if the network is up, otherwise when connectivity or
 * the app returns. Each data event passes through refreshPurchasePanelsState, which enables or
 * disables buying and stops the loading indicators. isLoading blocks repeated buy or restore
 * requests while one is pending.
 */
using System;
using Melrelix.Abstracts;
using Melrelix.Bundles;
using Melrelix.Data;
using Melrelix.Display.Effects;
using Melrelix.UserInterface.Buttons;
using Melrelix.UserInterface.Controls;
using ActionLib.Display;
using ActionLib.Display.Utils;
using ActionLib.Platforms;
using ActionLib.Services.Connectivity.Android;
using ActionLib.UserInterface.Controls;
using Melrelix.Services;
using Melrelix.Location.Elements;
using Melrelix.Location.Shadow;
using ActionLib.Engine.Data;

namespace Melrelix.UserInterface.Screens
{
	internal class MovieShopScreen : AppScreen
	{
		readonly AppScreen _lastScreen;

		DisplayContainer _movieContainer;
		LoadingBuyButton _buyButton;
		RestorePurchasesPanel _restorePurchasesButton;
		SpriteButton _hiddenButton;
		Sprite _movieIcon;

		public MovieShopScreen(AppScreen lastScreen = null)
		{
			_lastScreen = lastScreen;

			music = SoundRes.MENU_MUSIC_LIST;

			bundles = AppBundles.movieShopScreenBundles;
		}

		/// <summary>
		/// On Android only the buy button is checked, because the restore panel is never created
		/// there.
		/// </summary>
		bool isLoading
		{
			get
			{
				if (app.gameConfig.os == PlatformOS.ANDROID) return _buyButton.isLoading;

				return _restorePurchasesButton.restoreButton.isLoading || _buyButton.isLoading;
			}
		}

		protected override void onAdd()
		{
			base.onAdd();

			initEngine();

			engine.start();

			construct();

			// The state is refreshed once before subscribing, so the buy button starts disabled
			// until product data has been received.
			refreshPurchasePanelsState();

			AppPlatform.appActivateEvent += onAppActivate;
			PurchasesService.dataReceivedEvent += refreshPurchasePanelsState;

			if (!PurchasesService.isDataReceived)
			{
				if (NetworkStatus.getConnectivityStatus(Microsoft.Xna.Framework.Game.Activity.ApplicationContext).isConnected)
				{
					tryToRequestProductData();
				}
				else
				{
					// With no connection, the request is deferred until onConectivityChange sees
					// the network come back.
					NetworkStatus.onNetworkStatusChange += onConectivityChange;
				}
			}
		}

		void onConectivityChange(NetworkStatus.ConnectionStatus status)
		{
			if (status.isConnected && !PurchasesService.isDataReceived)
			{
				tryToRequestProductData();
			}
		}

		void tryToRequestProductData()
		{
			if (PurchasesService.isDataReceived) return;

			// The purchase request is queued through Stage.addEvent rather than called inline.
			Stage.addEvent(() => app.purchases.api.requestProductData());
		}

		protected override void onRemove()
		{
			base.onRemove();

			engine.stop();

			AppPlatform.appActivateEvent -= onAppActivate;
			PurchasesService.dataReceivedEvent -= refreshPurchasePanelsState;
			// Removing the network handler is harmless even if it was never added, because
			// unsubscribing an absent delegate from a C# event does nothing.
			NetworkStatus.onNetworkStatusChange -= onConectivityChange;
		}

		public bool isProductAvailable(string productId)
		{
			// A product counts as available only if the store's product list contains an entry
			// with the same productId.
			return app.purchases.api.availableProducts.Find(productInfo => productInfo.productId == productId) != null;
		}

		//***********************************************************************************
		protected override void onBackButton()
		{
			goBack();
		}

		private void goBack()
		{
			// Returning to a level replays the level saved in appData. Any other source screen,
			// including a null one, goes to the pack map.
			if (_lastScreen is LocationScreen)
			{
				Navigation.playLevel(appData.packNum, appData.levelNum);
			}
			else
			{
				Navigation.gotoPackMap(Navigation.Transitions.NONE);
			}
		}

		private void construct()
		{
			createBack();

			Slice9Panel panel = new Slice9Panel(CommonBundle.blue_panel_bg);
			panel.size = DisplayObject.V(520, 750);
			panel.parent = this;
			panel.position = DisplayObject.V((size.X - panel.size.X) * 0.5, (size.Y - panel.size.Y) * 0.5 - 20);

			_movieContainer = new DisplayContainer();
			_movieContainer.parent = this;
			_movieContainer.position = panel.position;

			Sprite moveLeftMask = new Sprite(CommonBundle.television_mask);
			moveLeftMask.position = panel.position;
			moveLeftMask.parent = this;

			Sprite rightMask = new Sprite(CommonBundle.television_mask);
			rightMask.parent = this;
			// The second mask is mirrored and anchored at the panel's right edge, so the flipped
			// copy frames the right side.
			rightMask.scaleX = -1;
			rightMask.position = DisplayObject.V(panel.position.X + panel.size.X, panel.position.Y);

			MelrelixIconButton backButton = new MelrelixIconButton(this, CommonBundle.button_back, CommonBundle.icon_next);
			// Rotating the "next" icon by pi makes it point backwards.
			backButton.icon.rotation = (float)Math.PI;
			backButton.position = DisplayObject.V(0, size.Y - backButton.height);

			backButton.clickAction = goBack;

			MovieClip movie = new MovieClip(CommonBundle.animation_tv);
			movie.parent = _movieContainer;
			AnimationUtil.play(movie);
			movie.position = DisplayObject.V(100, 10);

			DrawOptions options = new DrawOptions();

			SepiaEffect effect = new SepiaEffect(Stage.graphicsDevice, EffectsBundle.sepia);

			options.effect = effect;

			movie.drawOptions = options;

			var tipsTextLabel = new LimitedWidthTextField(this, AppFont.FONT_45);
			tipsTextLabel.parent = this;
			tipsTextLabel.position = DisplayObject.V(size.X * 0.5, 240 + panel.position.Y);
			tipsTextLabel.textField.hAlignment = HAlign.CENTER;
			tipsTextLabel.color = FontColor.YELLOW;
			tipsTextLabel.textField.shadowColor = FontColor.BLUE_SHADOW;
			tipsTextLabel.textField.shadowOffset = DisplayObject.V(0, 4);
			tipsTextLabel.text = messages.videoTips;
			tipsTextLabel.width = size.X - 50;

			TextField tipsMessageLabel = new TextField(AppFont.FONT_35);
			tipsMessageLabel.lineWidth = panel.size.X - 80;
			// Each block is stacked below the previous one: the message sits 10 px under the tips
			// label's rendered height, the shine 150 px under the message, and the buy button 40
			// px below the icon.
			tipsMessageLabel.position = DisplayObject.V(size.X * 0.5, tipsTextLabel.position.Y + tipsTextLabel.textField.textHeight + 10);
			tipsMessageLabel.hAlignment = HAlign.CENTER;
			tipsMessageLabel.vAlignment = VAlign.TOP;
			tipsMessageLabel.parent = this;
			tipsMessageLabel.text = messages.useVideoTipsMsg;

			Sprite buttonShine = new Sprite(CommonBundle.shop_shine);
			buttonShine.setAnchorAtCenter();
			buttonShine.scaleXY = 1.5f;
			buttonShine.alpha = 0.5f;
			_movieIcon = new Sprite(CommonBundle.button_walkthrough);

			buttonShine.position = DisplayObject.V(size.X * 0.5f, tipsMessageLabel.y + tipsMessageLabel.textHeight + 150);
			_movieIcon.position = buttonShine.position;

			_hiddenButton = new SpriteButton(CommonBundle.pixel);
			_hiddenButton.color = new Microsoft.Xna.Framework.Color(100, 0, 0);
			_hiddenButton.size = DisplayObject.V(170, 260);
			// The invisible 170x260 button sits over the movie icon, so pressing the icon also
			// starts a purchase.
			_hiddenButton.alpha = 0;
			_hiddenButton.pressEvent += onHiddenButtonPress;
			_hiddenButton.position = _movieIcon.position - DisplayObject.V(_movieIcon.width * 0.5f, 90);

			_buyButton = new LoadingBuyButton(StuffData.MOVIES_ALL);
			_buyButton.position = DisplayObject.V(size.X * 0.5f, _movieIcon.y + 40);
			_buyButton.clickAction += onBuyButtonClick;

			buttonShine.parent = this;
			_movieIcon.parent = this;
			_hiddenButton.parent = this;
			_buyButton.parent = this;

			if (app.gameConfig.os != PlatformOS.ANDROID)
			{
				_restorePurchasesButton = new RestorePurchasesPanel();
				_restorePurchasesButton.parent = this;
				_restorePurchasesButton.position = DisplayObject.V(size.X - _restorePurchasesButton.internalBounds.Width, size.Y - _restorePurchasesButton.internalBounds.Height - 10);

				_restorePurchasesButton.restoreButton.clickAction += onRestoreClick;
			}
		}


		void onHiddenButtonPress(SpriteButton obj)
		{
			// The hidden button also checks _buyButton.active, so the icon cannot buy while the
			// product is unavailable or already owned.
			if (isLoading || !_buyButton.active) return;

			onBuyButtonClick(_buyButton);
		}

		void onBuyButtonClick(BuyButton obj)
		{
			if (isLoading) return;

			app.analytics.logEvent("IAP_initiated", appData.levelNum.ToString(), string.Empty);

			Navigation.showCaptureDialog(() =>
			{
				SoundHelper.playUi(SoundRes.bought_wings, false);

				app.purchases.api.purchaseProduct(obj.data.productId);

				// The sound, the purchase and the loading indicators only start once the capture
				// dialog runs its callback.
				startLoading();
			});
		}

		void onRestoreClick()
		{
			if (isLoading) return;

			app.analytics.logEvent("IAP_try_to_restore", appData.levelNum.ToString());

			Navigation.showCaptureDialog(() =>
			{
				app.purchases.api.restoreCompletedTransactions();
			});

			// Loading starts immediately here, not inside the dialog callback.
			startLoading();
		}

		private void createBack()
		{
			CaveBackground back = new CaveBackground(size);
			back.parent = this;

			DisplayContainer locationObject = new DisplayContainer();
			locationObject.parent = this;

			ActorEntity light = new ActorEntity();
			// A single light at the screen centre drives the global shadow controller for the
			// decorative location layer.
			light.position = new Position(size.X * 0.5, size.Y * 0.5);

			GlobalShadowController shadowController = new GlobalShadowController(() => light, locationObject);
			engine.addComponent(shadowController);

			shadowController.setLightingModelScreenLight();
		}

		void refreshPurchasePanelsState()
		{
			_buyButton.refresh();

			bool purched = app.purchases.api.isProductPurchased(StuffData.MOVIES_ALL.productId);
			bool available = isProductAvailable(StuffData.MOVIES_ALL.productId);

			// Buying is possible only after data has been received, while the product is not yet
			// owned and the store lists it. For example, data received, not owned and listed gives
			// true, while owned gives false whatever the listing says.
			_buyButton.active = (!PurchasesService.isDataReceived || purched) ? false : available;
			_movieIcon.enabled = _buyButton.active;

			// Every data event ends loading, so a pending buy or restore spinner stops when the
			// store answers.
			stopLoading();
		}

		protected override void onActivate()
		{
			base.onActivate();

			// Coming back to the screen retries the request if no product data has arrived yet.
			if (!PurchasesService.isDataReceived) tryToRequestProductData();
		}

		void onAppActivate()
		{
			// tryToRequestProductData returns at once if data is already received, so frequent app
			// activations cost nothing.
			tryToRequestProductData();
		}

		void startLoading()
		{
			if (app.gameConfig.os != PlatformOS.ANDROID)
			{
				_restorePurchasesButton.restoreButton.startLoading();
			}

			_buyButton.startLoading();
		}

		void stopLoading()
		{
			if (app.gameConfig.os != PlatformOS.ANDROID)
			{
				_restorePurchasesButton.restoreButton.stopLoading();
			}

			_buyButton.stopLoading();
		}
	}
}
