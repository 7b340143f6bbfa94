/*
 * Builds and runs the level-select screen for one level pack: a cave background, a shadow-lighting
 * layer, a horizontally paged grid of level buttons, a page indicator, a back button, a wings
 * counter and the pack title. onAdd starts the engine before construct, because construction
 * registers the lighting, field-phase and per-button mover components with it. A tap on a button
 * only starts its blink; when the blink finishes, the screen either navigates to the level (or the
 * intro) or opens the buy-full-version dialog. Each time the active page changes, the lighting
 * intensity is reset from the number of completed levels in the pack.
 */
#region

using System;
using System.Collections.Generic;
using ActionLib.Display;
using ActionLib.Engine.Core;
using ActionLib.Engine.Data;
using ActionLib.Engine.Particles;
using ActionLib.Motion;
using ActionLib.UserInterface.Controls;
using Melrelix.Abstracts;
using Melrelix.Bundles;
using Melrelix.Data;
using Melrelix.Location.Elements;
using Melrelix.Location.Shadow;
using Melrelix.UserInterface.Buttons;
using Melrelix.UserInterface.Controls;
using Melrelix.UserInterface.Controls.PageScroll;
using Melrelix.UserInterface.LevelsPack;
using Microsoft.Xna.Framework;
using MonoGame;
using Math = System.Math;

#endregion

namespace Melrelix.UserInterface.Screens
{
    class LevelSelectScreen : AppScreen
    {

        public LevelSelectScreen()
        {
            // The menu music list plays while this screen is shown.
            music = SoundRes.MENU_MUSIC_LIST;
        }

        /// <summary>
        /// Size of one page, in the same units as the screen size. It is used to centre the
        /// scroller on the screen and to place the full-version ad inside a page.
        /// </summary>
        private static Vector2 _pageBounds = new Vector2(520f, 810f);

        /// <summary>
        /// Horizontal drag distance, in the units of cursorDeltaX, at or below which a press counts
        /// as a tap rather than a page swipe.
        /// </summary>
        private const int MIN_CURSOR_DELTA_X = 20;
        private const int ROWS = 4;
        private const int COLUMNS = 3;

        /// <summary>
        /// Starts at -1 so that the first onActivePageChanged call does not match any real page
        /// index and always applies the lighting.
        /// </summary>
        private int _currentPage = -1;
        private PageScroll _pageScroll;

        private List<LevelButton> _buttons = new List<LevelButton>();
        private List<PageRendererBase> _pages = new List<PageRendererBase>();

        private PackData _packData;
        private TextLabel _levelPackName;
        private WingsCountIcon _wingsIcon;
        private LevelSelectLightingController _lightController;
        private LevelButton _blinkingButton;
        private FieldPhaseController _fieldPhaseController;
        private WingsScreenTip _helpTips;

        private LevelButtonField _levelButtonField;

        protected override void onAdd()
        {
            base.onAdd();

            // Picks the pack from app.data.packNum. It must be set before construct, which reads
            // its title, level count and level data.
            _packData = PackList.getPackByNum(app.data.packNum); 

            // Order matters here: the engine has to exist and be running before construct adds
            // components to it.
            initEngine();
            engine.start();
            construct();

            // A last-played level above 12 lies on the second page, so the scroller jumps straight
            // there without animating.
            if (appData.lastPlayedLevel > 12)
            {
                _pageScroll.activePage = _pages[1];
                _pageScroll.moveToActivePageImmediately();
            }

            showLastPlayedLevelEffect();
            // Called directly so the lighting for the page shown at start is applied even if no
            // page-change event fires.
            onActivePageChanged();
        }

        

        protected override void onRemove()
        {
            base.onRemove();
            engine.stop();
        }

        protected override void onBackButton()
        {
            Navigation.gotoPackMap(Navigation.Transitions.QUICK);
        }

        protected override void onActivate()
        {
            base.onActivate();
            // Swiping is enabled only while the screen is active, and it is disabled again in
            // onDeactivate.
            _pageScroll.scrollEnabled = true;
        }

        protected override void onDeactivate()
        {
            base.onDeactivate();
            _pageScroll.scrollEnabled = false;
        }

        private void onWingsIconClick()
        {
            // Only one tip can be shown at a time. Further clicks do nothing until the current tip
            // has faded out and been cleared in its completion callback.
            if (_helpTips == null)
            { 
                _helpTips = new WingsScreenTip(messages.formulaTip)
                            {
                                parent = this,
                                alpha  = 0
                            };

                // The tip fades in over 1000 ms, holds for 3000 ms and then fades out over 1000
                // ms. The title and the wings icon fade out over 250 ms while it shows, and they
                // fade back in when it is removed.
                _helpTips.tweenSelf(1000, DisplayObject.ALPHA, 1).tween(3000).tween(1000).add(DisplayObject.ALPHA, 0)
                         .onComplete(() =>
                                     {
                                         _helpTips.detachFromContainer();
                                         _helpTips = null;
                                         _levelPackName.tweenSelf(250, DisplayObject.ALPHA, 1);
                                         _wingsIcon.tweenSelf(250, DisplayObject.ALPHA, 1); 
                                     });

                _levelPackName.tweenSelf(250, DisplayObject.ALPHA, 0);
                _wingsIcon.tweenSelf(250, DisplayObject.ALPHA, 0); 
            }
        }

        private void onActivePageChanged()
        {
            if (_currentPage == _pageScroll.activePageIndex) return;

            _currentPage = _pageScroll.activePageIndex;

            var completedLevels = PackList.totalCompletedLevels(_packData);

            float completedColor1;
            float completedColor2;

            // Levels 1 to 12 fill the first page's light and levels 13 to 24 fill the second. For
            // example, 18 completed levels give completedColor1 = 1 and completedColor2 = 6/12 =
            // 0.5.
            if (completedLevels > 12)
            {
                completedColor1 = 1;
                completedColor2 = (completedLevels - 12)/12f;
            }
            else
            {
                completedColor1 = completedLevels/12f;
                completedColor2 = 0;
            }

            _lightController.turnOn();
           
            // Maps the page's completion ratio into the range 0.2 to 1.0. With 18 completed
            // levels, page 0 gets 1 × 0.8 + 0.2 = 1.0 and page 1 gets 0.5 × 0.8 + 0.2 = 0.6. With
            // nothing completed, both pages stay at 0.2.
            _lightController.intensity = _pageScroll.activePageIndex != 0 ? completedColor2 * 0.8f + 0.2f : completedColor1 * 0.8f + 0.2f;
        }

        private void onButtonPress(ButtonBase button)
        {
            var levelButton = (LevelButton)button;

            // Locked levels ignore presses, except in the IOS_FREE configuration. There they still
            // blink, and onButtonBlinkComplete then shows the buy dialog instead of starting the
            // level.
            if (app.gameConfig != GameConfig.IOS_FREE && levelButton.levelData.locked)
            {
                return;
            }

            // A press that ends a drag of more than 20 units is a page swipe and is ignored. Only
            // one button blinks at a time, so any earlier blink is stopped first.
            if (Math.Abs(_pageScroll.cursorDeltaX()) <= MIN_CURSOR_DELTA_X)
            {
                if (_blinkingButton != null)
                {
                    _blinkingButton.stopBlink();
                }

                _blinkingButton = levelButton;
                _blinkingButton.startBlink();
                SoundHelper.playUi(SoundRes.button_interface, false);
            }
        }

        private void onButtonBlinkComplete(LevelButton button)
        {
            if (app.gameConfig == GameConfig.IOS_FREE && button.levelData.locked)
            {
                showBuyFullVersionDialog();
                return;
            }

            var levelData = button.levelNum;

            // Records the chosen pack and level in appData before navigating.
            appData.levelNum = levelData;
            appData.packNum  = _packData.packNum;

            // The first level of pack 0 opens the intro instead of the level when the device
            // performance level is 1 or higher.
            if (_packData.packNum == 0 && appData.levelNum == 1 && app.performanceLevel.level >= 1)
            {
                Navigation.gotoIntro(Navigation.Transitions.LOADING);
                return;
            }

            Navigation.playLevel(_packData.packNum, appData.levelNum, Navigation.Transitions.LOADING);
        }

        private void showBuyFullVersionDialog()
        {
            // Scrolling stays off while the dialog chain is open. In the capture dialog, the first
            // callback opens the full-version screen, tagged with this screen's type name, and the
            // second reopens the buy dialog.
            _pageScroll.scrollEnabled = false;

            Navigation.showBuyFullVersionDialog(() => Navigation.showCaptureDialog(
                () =>
                    {
                        Navigation.gotoFullVersion(GetType().Name);
                    }, showBuyFullVersionDialog, Navigation.Transitions.QUICK), null, Navigation.Transitions.QUICK);
        }

        private void showLastPlayedLevelEffect()
        {
            // Marks the last played level with a particle effect at (65, 65) inside its button.
            // Because autoPutToPool is false, the emitter stays attached instead of returning to
            // the pool.
            var button = _buttons.Find(b => b.levelNum == appData.lastPlayedLevel);

            var effect = ParticlesEmitter.create(CommonParticles.level_button_select);
            effect.position = DisplayObject.V(65, 65);
            effect.autoPutToPool = false;
            button.addChild(effect);
        }

        #region Construction
        private void construct()
        {
            createBack();

            // The single light sits at the screen centre. The shadow controller reads it through
            // the lambda, and the lighting controller drives that mask's intensity.
            var light = new ActorEntity { position = new Position(size.X * 0.5, size.Y * 0.5)};

            var lightingMask = new GlobalShadowController(() => light, this);

            engine.addComponent(lightingMask);

            _lightController = new LevelSelectLightingController(lightingMask, null);
            engine.addComponent(_lightController);

            _pageScroll = new PageScroll(_pageBounds, 350, true);
            _pageScroll.activePageChangedEvent += onActivePageChanged;
            // Centres the scroller. On a 720-wide screen, for example, x = (720 − 520) × 0.5 =
            // 100.
            _pageScroll.position = DisplayObject.V((size.X - _pageBounds.X) * 0.5f,
                                                   (size.Y - _pageBounds.Y) * 0.5f);
            
            createPages();
            _pageScroll.activePage = _pages[0];
            _pageScroll.parent     = this;

            // Created after createPages so that the indicator gets one mark for every page. It is
            // then refreshed on each page change.
            var pageIndicator = new PageIndicatorController();
            pageIndicator.addIndicators(_pageScroll.pages);
            const float INDICATOR_WIDTH = 0.5f;
            // The 0.5 factor centres the indicator row horizontally. It sits two indicator heights
            // above the bottom edge.
            pageIndicator.container.position = new Vector2(INDICATOR_WIDTH * (size.X - pageIndicator.container.width), 
                                                           size.Y - 2 * pageIndicator.res.height);
            _pageScroll.activePageChangedEvent += pageIndicator.refreshIndicators;
            pageIndicator.container.parent = this;

            //controls
            var back = new MelrelixIconButton(this, CommonBundle.button_back, CommonBundle.icon_next);
            // Rotating the "next" icon by π makes it point backwards.
            back.icon.rotation = MathHelper.Pi;
            back.position      = DisplayObject.V(0, size.Y - back.height);
            back.clickAction   = () => Navigation.gotoPackMap(Navigation.Transitions.QUICK);

            _wingsIcon = new WingsCountIcon(0.6f) { parent = this, position = DisplayObject.V(size.X - 10, 10) };
            _wingsIcon.count = appData.totalWings;
            _wingsIcon.hAlignment = HAlign.RIGHT;
            _wingsIcon.clickAction += onWingsIconClick;

            _levelPackName = new TextLabel(AppFont.FONT_35)
                             {
                                 color = FontColor.WHITE,
                                 position = DisplayObject.V(size.X * 0.5, 10),
                                 hAlignment = HAlign.CENTER,
                                 text = _packData.title,
                                 parent = this
                             };

            var dust = ParticlesEmitter.create(CommonParticles.main_dust);
            // The dust emitter is kept out of the pool so that it stays on screen for the screen's
            // lifetime.
            dust.autoPutToPool = false;
            dust.position = DisplayObject.V(size.X/2, size.Y/2);
            dust.parent = this;
        }
        
        private void createPages()
        {
            // The field and its phase controller are shared by every FieldBalloonMover created for
            // the buttons below.
            _levelButtonField = new LevelButtonField() {colsCount = COLUMNS, rowsCount = ROWS};
            _fieldPhaseController = new FieldPhaseController(_levelButtonField);
            engine.addComponent(_fieldPhaseController);

            var buttonSpacing = DisplayObject.V(200, 200);

            var currentPage = createPage(buttonSpacing);

            // The full-version ad goes only on the first page of pack 0, and only in the IOS_FREE
            // configuration.
            if (_packData.packNum == 0 && app.gameConfig == GameConfig.IOS_FREE)
            {
                addFullVersionAdd(currentPage);
            }

            int pageNum = 1;

            _pageScroll.addPage(currentPage);

            // Levels are numbered from 1. When i passes 12 × pageNum, a new page is started. With
            // 20 levels, levels 1 to 12 go on page 0; at i = 13 a second page is added and pageNum
            // becomes 2; levels 13 to 20 fill it.
            for (int i = 1; i < _packData.levelsCount+1; i++)
            {
                if (i > 12*pageNum)
                {
                    currentPage = createPage(buttonSpacing);
                    _pageScroll.addPage(currentPage);

                    pageNum++;
                }

                var levelData = _packData.getLevelData(i);
                var btn = new LevelButton(levelData);

                btn.clickAction = onButtonPress;
                btn.blinkCompleteEvent += onButtonBlinkComplete;

                btn.levelCompleted = levelData.completed;
                currentPage.addItem(btn);

                // Each button gets its own mover component, registered with the engine and tied to
                // the shared button field.
                var mover = new FieldBalloonMover(_levelButtonField, btn);
                engine.addComponent(mover);

                _buttons.Add(btn);
            }
        }

        private void addFullVersionAdd(LevelsPageRenderer currentPage)
        {
            // Placed at the horizontal centre of the page, three quarters of the way down.
            var fullVersionAdd = new FullVersionAdd()
                                 {
                                     position = DisplayObject.V(_pageBounds.X * 0.5f,
                                                                _pageBounds.Y * 0.75f),
                                     parent = currentPage
                                 };
        }

        private LevelsPageRenderer createPage(Vector2 buttonSpacing)
        {
            var currentPage = new LevelsPageRenderer(buttonSpacing, COLUMNS);
            // Pages are recorded here in the same order they are added to the scroller, so the
            // _pages indices match the scroller's page indices.
            _pages.Add(currentPage);
            return currentPage;
        }

        private void createBack()
        {
            var back = new CaveBackground(size)
                     {
                         parent = this
                     };
        }

        #endregion
    }
}
