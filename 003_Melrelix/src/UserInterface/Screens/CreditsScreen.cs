/*
 * Builds the credits screen: a cave background, dust particles, shadow and lighting controllers, a
 * vertically scrolling list of labels made from the credits text, a back button, a version label
 * and a privacy policy button. Both the hardware back action and the back button return to the
 * main menu. The credits text is split into one label per line, and lines wrapped in braces become
 * larger white headings.
 */
using System;
using ActionLib.Display;
using ActionLib.Display.Utils;
using ActionLib.Engine.Core;
using ActionLib.Engine.Particles;
using Melrelix.Abstracts;
using Melrelix.Bundles;
using Melrelix.Location.Elements;
using Melrelix.Location.Shadow;
using Melrelix.UserInterface.Buttons;
using Melrelix.UserInterface.Controls;
using Melrelix.UserInterface.Controls.Scroll;
using Microsoft.Xna.Framework;
using ActionLib.Engine.Data;
using AppContext = Melrelix.Abstracts.AppContext;

namespace Melrelix.UserInterface.Screens
{
	internal class CreditsScreen : AppScreen
	{
		private VerticalScroll _scrollContainer;

		public CreditsScreen() {
			music = SoundRes.MENU_MUSIC_LIST;
			bundles = AppBundles.mainMenuBundles;
		}
		
		protected override void onAdd() {
			base.onAdd();
			construct();
		}

		protected override void onBackButton()
		{
			Navigation.gotoMainMenu(false);
		}
		
		private void construct() {
			createBack();
			// initEngine runs before engine.start and before the controllers are added.
			initEngine();
			var light=new ActorEntity();
			light.position=new Position( size.X*0.5, 512);
			var dust = ParticlesEmitter.create (CommonParticles.main_dust);
			dust.autoPutToPool = false;
			dust.position =  new Vector2 (size.X / 2, size.Y / 2); 
			addChild(dust);
			
			engine.start();
			// Shadows are drawn into the screen itself.
			var lightController= new GlobalShadowController( ()=>{return light;},this );
			engine.addComponent(lightController);
			var lighting=new ScreenLightingController(lightController, null);
			lighting.turnOn ();
			engine.addComponent(lighting);
			createScrollContainer ();

			
			var backButton = new MelrelixIconButton(this,CommonBundle.button_back,CommonBundle.icon_next);
			// A rotation of pi radians (180 degrees) flips the next icon so it points back.
			backButton.icon.rotation = 3.14159265f;
			backButton.position = new Vector2(0, size.Y - backButton.height);
			backButton.clickAction = () => {
				Navigation.gotoMainMenu(false);
			};
			var versionLabel = new TextLabel(AppFont.FONT_20);
			versionLabel.hAlignment = HAlign.RIGHT;
			versionLabel.position = new Vector2(size.X, 5);
			// The label is right-aligned at the right edge and joins the app version, build number
			// and build config.
			versionLabel.text = Application.APP_VERSION + " rev: " + VersionInfo.buildNumber + "-" + app.buildConfig;
			versionLabel.parent = this;


			var privacyPolicyButton = new ThreePieceButton(CommonBundle.btn_buy_blue, CommonBundle.btn_buy_blue_down);
			privacyPolicyButton.parent = this;
			privacyPolicyButton.clickAction = () => { Navigation.showCaptureDialog(Navigation.gotoPrivacyPolicy, null, Navigation.Transitions.QUICK); };
			var privacyPolicyTitle = new TextLabel(AppFont.FONT_25);
			privacyPolicyTitle.color = FontColor.SHOP_YELLOW;
			privacyPolicyTitle.hAlignment = HAlign.CENTER;
			privacyPolicyTitle.vAlignment = VAlign.CENTER;
			privacyPolicyTitle.parent = this;
			privacyPolicyTitle.text = messages.privacyPolicy;
			// The button's size comes from the title's text width plus 30 of padding, so the title
			// text must be set first. The button then sits at the bottom right, 5 above the edge,
			// with the title centered on it and raised 5.
			privacyPolicyButton.size = V(privacyPolicyTitle.textWidth+30, 40);
			privacyPolicyButton.position = V(size.X - privacyPolicyButton.size.X ,
				size.Y - privacyPolicyButton.height - 5);
			privacyPolicyTitle.position = V(privacyPolicyButton.position.X + privacyPolicyButton.size.X * 0.5f , 
				privacyPolicyButton.y +  privacyPolicyButton.size.Y * 0.5f - 5); 


		}


		private void createScrollContainer()
		{
			int centerX = (int)(0.5f*width);
			// The rectangle starts at -centerX because the container itself is placed at centerX,
			// so items are laid out around the screen's horizontal middle. Its height leaves out
			// 250.
			var textFieldsCont = new Rectangle(-centerX, 0, (int)(width), (int)(height - 250)); 
			var  scrollSize = AppContext.appSize;
			var scroll = new Rectangle(0,0,(int)scrollSize.X,(int)scrollSize.Y-100); 
			
			_scrollContainer = new VerticalScroll (5, textFieldsCont, scroll);
			_scrollContainer.position = V (centerX, 130);

			// The [version] placeholder is replaced before splitting, and each '\n'-separated line
			// becomes one label.
			var labels = messages.creditsText.Replace ("[version]", Application.APP_VERSION).Split(new[]{'\n'});
			foreach (var s in labels) {
				var textStr = s;
				var color = new Microsoft.Xna.Framework.Color (255, 204, 00);
				var font = AppFont.FONT_30;
				var textStrLast = textStr.Length - 1;
				// The length check keeps empty lines as plain labels. Example: "{Team}" becomes
				// "Team" in white FONT_40. The last brace is removed first so that index 0 is
				// still valid.
				if (textStr.Length > 0 && textStr [0] == '{' && textStr [textStrLast] == '}') {
					color = FontColor.WHITE;
					font = AppFont.FONT_40;
					textStr = textStr.Remove (textStrLast, 1);
					textStr = textStr.Remove (0, 1);
				}

				var label = new TextLabel(font);
				label.text = textStr;
				label.color = color;
				label.hAlignment = HAlign.CENTER;
				label.shadowColor = FontColor.BLUE_SHADOW;
				label.shadowOffset = V(4, 4);
				
				// Each label is wrapped in its own container before being added to the scroll.
				_scrollContainer.addItem(DisplayContainer.createFrom(label)); 
			}
			addChild(_scrollContainer);
		}

		



		private void createBack()
		{
			var back = new CaveBackground(size);
			back.parent = this;
		}
	}
}
