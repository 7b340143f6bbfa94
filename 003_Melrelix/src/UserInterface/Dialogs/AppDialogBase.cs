/*
 * Base for modal dialogs that hooks its own window events in the constructor and turns them into
 * the onAdd, onRemove, onActivate and onDeactivate overrides. When added, it places a full-app hit
 * area directly beneath itself to block input. It runs the optional show transition with input
 * disabled until it finishes, and hides or dims the other windows. hide reverses this, through the
 * hide transition or at once, and restores the windows beneath. A lazily created tween manager is
 * cleared on removal.
 */
using System;
using ActionLib.Display;
using ActionLib.UserInterface.Controls;
using ActionLib.UserInterface;
using ActionLib.Common.Logging;
using ActionLib.Common.Utils;
using Melrelix.Abstracts;
using Melrelix.Data;
using Melrelix.Data.Localization;
using Melrelix.UserInterface.Transitions;
using ActionLib.Motion;
using Microsoft.Xna.Framework;
using ActionLib.Motion.Easing;
using Microsoft.Xna.Framework.Input;
namespace Melrelix.UserInterface.Dialogs {
    class AppDialogBase : WindowBase {
        private static readonly Logger _logger = Logger.create<AppDialogBase>();

        /// <summary>
        /// Brightness that windows beneath a non-full-screen dialog are faded to.
        /// </summary>
        public const float BOTTOM_CONTENT_FADE = 0.35f;

        /// <summary>
        /// Read only when the modal frame is built on add, so a subclass must set it in its
        /// constructor.
        /// </summary>
        protected bool hideOnClick;
        protected bool keepScreenFaded;
        protected bool fullScreen;

        protected HitArea modalFrame;
        protected TransitionBase transition;
        private TweenManager _tweenManager;

        public static Application app {
            get {
                return Application.instance;
            }
        }

        public static AppData appData {
            get {
                return Application.instance.data;
            }
        }

        public static LocalizedMessages messages {
            get {
                return Application.instance.data.messages;
            }
        }

        public AppDialogBase() {
            addedEvent += processAdding;
            removedEvent += processRemoving;
            activatedEvent += processActivate;
            deactivatedEvent += processDeactivate;
            keyboardEvent += onKeyboard;

        }

        protected TweenManager tweenManager {
            get {
                // Created on first use; processRemoving clears tweens only if it exists.
                return _tweenManager ?? (_tweenManager = new TweenManager());
            }
        }

        private void processAdding(WindowBase sender) {
            _logger.infoFormat("{0} added", GetType().Name);

            // Needs parent to be set, which holds once the dialog has been added. The frame is
            // inserted before this dialog so it sits under it.
            createModalFrame();

            onAdd();
            if (transition != null) {
                // Input stays off until the show transition completes and onShowComplete
                // re-enables it.
                enabled = false;
                transition.showCompleteEvent += onShowComplete;
                transition.show();
            } 
            UI.forEachWindow(hideUnderlayedContent);
        }


        private void createModalFrame() {
            modalFrame = new HitArea();
            modalFrame.size = Abstracts.AppContext.appSize;
            if (hideOnClick) {
                modalFrame.releaseEvent += onClickOutside;
            }
            parent.addChildBefore(this, modalFrame);
        }

        private void processRemoving(WindowBase sender) {
            _logger.infoFormat("{0} removed", GetType().Name);
            modalFrame.detachFromContainer();
            if (_tweenManager != null) {
                _tweenManager.removeAllTweens();
            }
            onRemove();
        }

        private void processActivate(WindowBase sender) {
            onActivate();
        }

        private void processDeactivate(WindowBase sender) {
            onDeactivate();

        }

        private void onKeyboard(WindowBase obj) {
            // Keys.Back routes to onBackButton, which hides the dialog unless a subclass overrides
            // it.
            if (Stage.input.isKeyDown(Keys.Back)) {
                onBackButton();
            }
        }




        private void onShowComplete() {
            transition.showCompleteEvent -= onShowComplete;
            enabled = true;
        }

        public void showAtCenter() {
            UI.showDialog(this);
        }

        public virtual void show() {
            UI.showDialog(this, position);
        }

        protected virtual void hide() {
            modalFrame.releaseEvent -= onClickOutside;

            if (transition != null) {
                // With a transition, UI.hideDialog runs only in onHideComplete, after the hide
                // animation.
                enabled = false;
                transition.hideCompleteEvent += onHideComplete;
                transition.hide();
            } else {
                UI.hideDialog(this);
            }
            // With another dialog open, only the dialog listed just before this one is restored.
            // Otherwise every window is restored, unless keepScreenFaded keeps them dimmed.
            if (UI.dialogs.Count >= 2) {
                showUnderlayedContent(UI.dialogs[UI.dialogs.IndexOf(this) - 1]);
            } else if (!keepScreenFaded) {
                UI.forEachWindow(showUnderlayedContent);
            }

        }


        protected virtual void onBackButton() {
            hide();
        }

        private void onHideComplete() {
            transition.hideCompleteEvent -= onHideComplete;
            UI.hideDialog(this);
        }

        private void onClickOutside(HitArea hitArea) {
            // Ignores clicks while a transition has input disabled or while this dialog is not
            // active.
            if (isActive && enabled) {
                hide();
            }
        }

        private void hideUnderlayedContent(WindowBase window) {
            if (window == this) {
                return;
            }
            // Full-screen dialogs hide the windows beneath outright. Others tween those windows'
            // brightness to 0.35 with a duration of 300, skipping screens that handle their own
            // fade.
            if (fullScreen) {
                window.visible = false;
            } else {
                if (!isSelfFaded(window)) {
                    window.tweenSelf(300, DisplayObject.BRIGHTNESS, BOTTOM_CONTENT_FADE, Linear.easeNone);
                }
            }
        }

        private void showUnderlayedContent(WindowBase window) {
            if (window == this) {
                return;
            }
            if (fullScreen) {
                window.visible = true;
            } else {
                if (!isSelfFaded(window)) {
                    window.tweenSelf(300, DisplayObject.BRIGHTNESS, 1f, Linear.easeNone);
                }
            }
        }

        private bool isSelfFaded(WindowBase window) {
            return window is AppScreen && (window as AppScreen).isSelfFaded;
        }

        protected virtual void onAdd() {
        }

        protected virtual void onActivate() {
        }

        protected virtual void onDeactivate() {
        }

        protected virtual void onRemove() {
        }

    }
}
