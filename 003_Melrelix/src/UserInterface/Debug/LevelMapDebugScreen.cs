/*
 * Debug screen that lists every level pack as a grid of numbered buttons, each of which launches
 * its level directly. On add it picks spacing by device, stacks one PackPanel per pack in a
 * container, and wraps that container in a vertical-only scroll view. The stage fill color is on
 * while the screen is shown. Each PackPanel reads its pack's title and level count and lays out up
 * to 40 buttons in four rows of ten.
 */
using ActionLib.Display;
using ActionLib.UserInterface.Controls;
using Microsoft.Xna.Framework;
using Melrelix.UserInterface.Controls.Scroll;
using ActionLib.Platforms;
using ActionLib.Projects.Debug;
using Melrelix.Abstracts;
using Melrelix.Bundles;
using Melrelix.Data;

namespace Melrelix.UserInterface.Debug {
    class LevelMapDebugScreen:AppScreen {
        private static Vector2 _startPosition;
        private static Vector2 _buttonsDistance;

        public LevelMapDebugScreen() {
            music = Bundles.SoundRes.MENU_MUSIC_LIST;
        }
        protected override void onAdd() {
            // iPad gets wider spacing (70 instead of 62) and a lower start. Buttons are 60 wide,
            // so the gaps are 10 or 2 pixels.
            if (AppPlatform.instance.deviceType != DeviceType.IPAD) {
                _startPosition = new Vector2(0, 30);
                _buttonsDistance = new Vector2(62,62);
            } else {
                _startPosition = new Vector2(0, 40);
                _buttonsDistance = new Vector2(70,70);
            }
            createLevelButtons();
            Stage.useFillColor = true;
        }

        protected override void onRemove() {
            Stage.useFillColor = false;
        }

        private void createLevelButtons() {
            var lvlsContainer = new DisplayContainer();

            var bPosition = _startPosition;
            int i;
            for (i = 0; i < PackList.packList.Count; i++) {
                var packPanel = new PackPanel(i, _buttonsDistance);
                packPanel.parent = lvlsContainer;
                packPanel.position = bPosition;
                var x = bPosition.X;
                var y = bPosition.Y;
                Rectangle bounds = packPanel.internalBounds;
                // The next panel starts 15 pixels below this one's measured bounds, so panels with
                // different row counts stack without overlapping.
                bPosition = new Vector2(x, y + bounds.Height + 15);
            }

            var scroll = new ScrollContainer();
            // Centers the pack column horizontally, shifted 10 pixels left. The width is measured
            // after all panels are added.
            scroll.x = -10 + (this.size.X - lvlsContainer.internalBounds.Width) * 0.5f;
            scroll.y = 10;
            scroll.width = this.width;
            scroll.height = this.height;
            scroll.content = lvlsContainer;
            scroll.lockHorizontal = true;
            scroll.vScrollBar = new Slice3VPanel(CommonBundle.scroll_roller);
            scroll.parent = this;

        }
    }

    class PackPanel:DisplayContainer {
        private const int BUTTON_ROWS = 4;
        private const int BUTTON_COLS = 10;
        /// <summary>
        /// Static, so each new PackPanel overwrites the spacing shared by all instances.
        /// </summary>
        private static Vector2 _buttonsDistance;
        private readonly int _packNum;

        public PackPanel(int packNum, Vector2 buttonsDistance) {
            _packNum = packNum;
            _buttonsDistance = buttonsDistance;
            construct();
        }

        private void construct() {
            var bg = new Slice9Panel(CommonBundle.black_panel_bg);
            bg.parent = this;
            var lvlNum = 1;
            var data = PackList.getPackByNum(_packNum);

            var title = new TextField(AppFont.FONT_30);
            title.hAlignment = HAlign.LEFT;
            title.text = "Pack: " + _packNum + " " + data.title;
            title.parent = this;
            title.x = 15;

            var dy = title.textHeight + 5;

            for (int i = 0; i < BUTTON_ROWS; i++) {
                for (int j = 0; j < BUTTON_COLS; j++) {
                    // Same as lvlNum > levelsCount. The break leaves only the column loop, and
                    // each later row breaks at once. With 25 levels, the rows hold 10, 10 and 5
                    // buttons.
                    if (lvlNum+1 > data.levelsCount+1) {
                        break;
                    }
                    var button = createButton(_packNum, lvlNum++);
                    button.position = new Vector2(_buttonsDistance.X * j, dy + _buttonsDistance.Y * i);
                    addChild(button);
                }
            }
            // Bounds are taken after the title and buttons are added, so the backing covers them
            // with 25 pixels left and right, 10 above and 20 below.
            var bounds = internalBounds;
            bg.size = V(bounds.Width + 50, bounds.Height + 30);
            bg.position = V(-25, -10);
        }

        private DebugButton createButton(int packNum,int levelNum,string caption=null) {
            caption = caption ?? levelNum.ToString();
            // levelNum is this call's own parameter, so each lambda launches its own level; button
            // 7 of pack 2 plays pack 2, level 7.
            var btn = new DebugButton(caption, () => { Navigation.playLevel(packNum, levelNum, Navigation.Transitions.QUICK); });
            btn.backgroundColor = Stage.fillColor;
            btn.size = new Vector2(60);
            return btn;
        }

    }
}
