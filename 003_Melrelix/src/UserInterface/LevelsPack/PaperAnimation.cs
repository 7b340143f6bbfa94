/*
 * Builds a paper card for a pack: drop shadow, paper sprite, wings cost unless the pack is coming
 * soon, and the pack's paper icon at 0.7 scale. The card's container is attached only when
 * showAnimation runs. That call plays a sound and tweens the card over 500 ms from invisible,
 * triple size and upside down to full alpha, normal size and a 0.2 tilt.
 */
namespace Melrelix.UserInterface.LevelsPack {
	using ActionLib.Common.Utils;
	using ActionLib.Display;
	using ActionLib.Motion;

	using Melrelix.Bundles;
	using Melrelix.Data;
	using Melrelix.UserInterface.Controls;

	using Microsoft.Xna.Framework;

	internal class PaperAnimation : DisplayContainer {
		private readonly PackData _packData;
		
		private DisplayContainer _paperContainer;
		
		public PaperAnimation(PackData packData) {
			_packData = packData;
			
			_paperContainer = new DisplayContainer();
			
			Sprite shadow = new Sprite(PackIconsBundle.paper_pack);
			shadow.color = new Color(0, 0, 0);
			shadow.alpha = 0.2f;
			shadow.position = V(10, 10);
			shadow.parent = _paperContainer;
			
			Sprite bg = new Sprite(PackIconsBundle.paper_pack);
			bg.parent = _paperContainer;

            if(packData.comingSoon == false) {
                PaperWingsCountIcon wings = new PaperWingsCountIcon();
                wings.count = _packData.wingsCost;
                wings.parent = _paperContainer;
                // Puts the cost icon half the paper's height above the origin, moved down 10
                // units.
                wings.position = V(0, -(bg.height * 0.5f) + 10);
            }
			Sprite icon = new Sprite(packData.paperIcon);
			icon.parent = _paperContainer;
			icon.scaleXY = 0.7f;
		}
		
		public void showAnimation() {
			SoundHelper.playUi(SoundRes.paper_on_locked_pack);

			_paperContainer.parent = this;
			_paperContainer.alpha = 0;
			_paperContainer.scaleXY = 3;
			_paperContainer.rotation = MathHelper.Pi;
			_paperContainer.tweenSelf(500).
			add(DisplayObject.ALPHA, 1).
			add(DisplayObject.ROTATION, 0.2f).
			add(DisplayObject.SCALE_XY, 1);
		}
	}
}
