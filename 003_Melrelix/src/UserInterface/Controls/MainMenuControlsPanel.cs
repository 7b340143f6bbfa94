/*
 * Builds the main menu's options: an options button at the bottom-left and a row of buttons placed
 * in the level panel. The row holds music and sound mute buttons, language, credits and reset,
 * plus tutorial shop and Game Center buttons when the game config enables them. The options button
 * (onMenuPressed) toggles the row, sliding it up into place or back down by its own height and
 * then hiding it. Reset and Game Center log an analytics event before acting.
 */
using System.Collections.Generic;
using ActionLib.Display;
using ActionLib.Motion;
using ActionLib.Services.GameCenter;
using Melrelix.Abstracts;
using Melrelix.Bundles;
using Melrelix.Services;
using Melrelix.UserInterface.Buttons;
using Melrelix.UserInterface.Screens;
using Microsoft.Xna.Framework;

namespace Melrelix.UserInterface.Controls
{
    /// <summary>
    /// The main menu's options, at the bottom edge (its origin is the bottom-left corner). The
    /// options button, or the Menu key, slides a row of buttons up in the level panel and back:
    /// music, sounds, language, credits, resetting the game and, where the edition sells them, the
    /// tutorial movies.
    /// </summary>
    internal class MainMenuControlsPanel : AppControl
    {
        private const int TWEEN_DURATION = 400;
        private const float MARGIN = 10;

        /// <summary>
        /// Passed to the tutorial shop navigation.
        /// </summary>
        private readonly MainMenu _screen;
        private readonly DisplayContainer _row = new DisplayContainer();
        /// <summary>
        /// Both the panel's height and how far the row is pushed down when closed.
        /// </summary>
        private float _rowHeight;
        private bool _isOpen;

        public MainMenuControlsPanel(Vector2 screenSize, DisplayContainer levelPanel, MainMenu screen)
        {
            _screen = screen;

            var optionsButton = new MelrelixIconButton(this, CommonBundle.button_back, CommonBundle.icon_options);
            // The origin is the bottom-left corner, so a negative y lifts the button MARGIN above
            // the bottom edge.
            optionsButton.position = V(MARGIN, -optionsButton.height - MARGIN);
            optionsButton.clickAction = onMenuPressed;

            var credits = new MelrelixIconButton(CommonBundle.button_back, CommonBundle.icon_information);
            credits.clickAction = () => Navigation.gotoCredits(Navigation.Transitions.QUICK);

            var reset = new MelrelixIconButton(CommonBundle.button_back, CommonBundle.icon_dustbin);
            // The game is only reset once the confirmation dialog calls onResetConfirmed.
            reset.clickAction = () => Navigation.showConfirmationDialog(messages.resetGame, messages.resetGameMsg, onResetConfirmed);

            var buttons = new List<DisplayObject>
            {
                new MuteButton(CommonBundle.icon_music, () => app.musicMuted, v => app.musicMuted = v),
                new MuteButton(CommonBundle.icon_sound, () => app.effectsMuted, v => app.effectsMuted = v),
                new ChangeLanguageButton(),
                credits,
                reset
            };
            // Optional buttons are appended, so the row holds five to seven buttons and each step
            // narrows as more are added.
            if (gameConfig.tutorialShopEnabled)
            {
                var shop = new MelrelixIconButton(CommonBundle.button_back, CommonBundle.icon_basket);
                shop.clickAction = () => Navigation.gotoTutorialShop(Navigation.Transitions.QUICK, _screen);
                buttons.Add(shop);
            }
            if (gameConfig.gameCenterEnabled)
            {
                var gameCenter = new LoadingIconButton(CommonBundle.button_back, CommonBundle.icon_award);
                new GameCenterAction(gameCenter, showAchievements);
                buttons.Add(gameCenter);
            }

            // The row takes the width right of the options button, one equal step per button.
            _rowHeight = optionsButton.height + 2 * MARGIN;
            var x = optionsButton.x + optionsButton.width + MARGIN;
            // Example: screen width 768 with the options button at x 10 and width 80 gives x = 100
            // and, for five buttons, step = 668 / 5 = 133.6.
            var step = (screenSize.X - x) / buttons.Count;
            // The background spans the full width and sits above the row's origin, from
            // -_rowHeight to 0.
            new Sprite(CommonBundle.buttons_panel_back_top) { width = screenSize.X, height = _rowHeight, y = -_rowHeight, parent = _row };
            foreach (var button in buttons)
            {
                // Each button is centred in its step and lined up with the options button's y.
                button.position = V(x + (step - button.internalBounds.Width) * 0.5f, -optionsButton.height - MARGIN);
                button.parent = _row;
                x += step;
            }

            // Starts in the closed state: pushed down by its height and invisible.
            _row.position = V(0, _rowHeight);
            _row.visible = false;
            _row.parent = levelPanel;
        }

        public void onMenuPressed()
        {
            _isOpen = !_isOpen;
            // Dropping the running slide lets a press during the motion reverse from where the row
            // is.
            _row.removeSelfTweens();
            if (_isOpen)
            {
                _row.visible = true;
                _row.tweenSelf(TWEEN_DURATION, DisplayObject.POSITION, V(0, 0));
            }
            else
            {
                // The row is hidden only when the slide down finishes.
                _row.tweenSelf(TWEEN_DURATION, DisplayObject.POSITION, V(0, _rowHeight)).onComplete(() => _row.visible = false);
            }
        }

        private void showAchievements()
        {
            // The event is logged before the achievements view opens.
            app.analytics.logEvent(AnalyticsService.GAME_CENTER);
            GameCenterApi.showAchievements();
        }

        private void onResetConfirmed()
        {
            // The event is logged before the game data is reset.
            app.analytics.logEvent(AnalyticsService.RESET_GAME);
            app.userResetGame();
        }
    }
}
