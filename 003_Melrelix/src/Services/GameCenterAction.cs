/*
 * Runs a Game Center action from a loading button, connecting first when needed. If the player is
 * already connected, the action runs at once. Otherwise the button is disabled and shows its
 * loading state until the connect event arrives, then it is restored, the listener is removed and
 * the action runs. Removing the button from the stage also removes the connect listener, so a late
 * connection does not touch a detached button.
 */
using System;


using Melrelix.UserInterface.Buttons;

using ActionLib.Common.Logging;
using ActionLib.Display;
using ActionLib.Services.GameCenter;

using Melrelix.Abstracts;
using AppContext = Melrelix.Abstracts.AppContext;

namespace Melrelix.Services
{
    public class GameCenterAction : AppContext
    {
        private readonly LoadingIconButton _button;
        private readonly Action _gameCenterAction;

        public GameCenterAction(LoadingIconButton button, Action gameCenterAction)
        {
            _button = button;
            _gameCenterAction = gameCenterAction;

            _button.clickAction += onButtonClick;
            _button.removedFromStageEvent += onButtonRemoved;
        }

        /// <summary>
        /// Only the connect listener is removed. The click and removal subscriptions on the button
        /// stay in place.
        /// </summary>
        private void onButtonRemoved(DisplayObject obj)
        {
            removeConnectListeners();
        }

        private void onConnect()
        {
            _button.stopLoading();
            _button.enabled = true;

            // Unsubscribes before running the action, so the action runs once for this connection
            // wait.
            removeConnectListeners();
            _gameCenterAction();
        }

        protected void onButtonClick()
        {
            if (GameCenterApi.isConnected)
            {
                _gameCenterAction();
            }
            else
            {
                _button.enabled = false;
                _button.startLoading();
                GameCenterApi.connect();
                // The listener is added after connect is called. The button stays disabled until
                // onConnect re-enables it.
                addConnectListeners();
            }
        }

        private void addConnectListeners()
        {
            GameCenterApi.connectEvent += onConnect;
        }

        private void removeConnectListeners()
        {
            GameCenterApi.connectEvent -= onConnect;
        }
    }
}
