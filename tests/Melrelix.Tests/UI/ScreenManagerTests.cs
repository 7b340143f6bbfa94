/*
 * Checks the order of window lifecycle events when AppUI changes screen, and that a
 * screenChangedEvent handler can close open dialogs. Each window writes its events, tagged with
 * its name, into _log. The log is cleared just before the change under test, so only that change's
 * events are compared. Handlers on the static screenChangedEvent are removed in finally, so they
 * cannot fire during later tests.
 */
using System;
using System.Collections.Generic;
using ActionLib.Common.Errors;
using ActionLib.Display;
using ActionLib.UserInterface.Controls;
using Microsoft.Xna.Framework;
using Xunit;
using AppUI = ActionLib.UserInterface.UI;

namespace Melrelix.Tests.UI
{
    public class ScreenManagerTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test starts with its own empty
        /// log.
        /// </summary>
        private readonly List<string> _log = new List<string>();

        /// <summary>
        /// The UI is set up once per process; the app may have done it already.
        /// </summary>
        internal static void ensureUi()
        {
            // Reading screenExists works as a probe: it throws NotInitializedError until
            // AppUI.initialize has run.
            try
            {
                bool unused = AppUI.screenExists;
            }
            catch (NotInitializedError)
            {
                AppUI.initialize(Stage.root, new Rectangle(0, 0, 640, 960));
            }
        }

        private WindowBase createWindow(string name)
        {
            WindowBase window = new WindowBase();
            window.addedEvent += w => _log.Add(name + " added");
            window.removedEvent += w => _log.Add(name + " removed");
            window.activatedEvent += w => _log.Add(name + " activated");
            window.firstActivatedEvent += w => _log.Add(name + " firstActivated");
            window.deactivatedEvent += w => _log.Add(name + " deactivated");
            return window;
        }

        [Fact]
        public void changeScreenReplacesTheScreenAndRaisesTheWindowEventsInOrder()
        {
            GameThread.invoke(() =>
            {
                ensureUi();
                WindowBase first = createWindow("first");
                WindowBase second = createWindow("second");
                // Logs which window the event reports, so the assertion below also checks the
                // event's argument.
                Action<WindowBase> changed = screen => _log.Add("changed " + (screen == second ? "second" : "first"));
                AppUI.changeScreen(first);
                // Subscribed only after the switch to first, so that earlier change adds nothing
                // to the log.
                AppUI.screenChangedEvent += changed;
                try
                {
                    _log.Clear();
                    AppUI.changeScreen(second);
                }
                finally
                {
                    AppUI.screenChangedEvent -= changed;
                }

                // Expected order: the outgoing screen is deactivated and removed, then the
                // incoming screen is added, activated and first-activated, and screenChangedEvent
                // fires last.
                Assert.Equal(new[] { "first deactivated", "first removed", "second added", "second activated",
                    "second firstActivated", "changed second" }, _log);
                Assert.Same(second, AppUI.currentScreen);
                Assert.Null(first.parent);
                Assert.True(second.isOnStage);
                Assert.True(second.isActive);
                Assert.False(first.isActive);
            });
        }

        [Fact]
        public void aScreenChangeClosesOpenDialogs()
        {
            GameThread.invoke(() =>
            {
                ensureUi();
                WindowBase screen = createWindow("screen");
                WindowBase dialog = createWindow("dialog");
                AppUI.changeScreen(screen);
                // An open dialog takes activity from the screen under it, as the two asserts
                // confirm.
                AppUI.showDialog(dialog);
                Assert.True(dialog.isActive);
                Assert.False(screen.isActive);

                // As the app does: dialogs never survive a screen change.
                Action<WindowBase> closeDialogs = s => AppUI.hideAllDialogs();
                AppUI.screenChangedEvent += closeDialogs;
                WindowBase next = createWindow("next");
                try
                {
                    _log.Clear();
                    AppUI.changeScreen(next);
                }
                finally
                {
                    AppUI.screenChangedEvent -= closeDialogs;
                }

                // The old screen logs no deactivation because the dialog had already made it
                // inactive. The dialog is closed inside the handler, after next is added. next
                // activates only once the dialog is gone.
                Assert.Equal(new[] { "screen removed", "next added", "dialog deactivated", "dialog removed",
                    "next activated", "next firstActivated" }, _log);
                Assert.Empty(AppUI.dialogs);
                Assert.Null(dialog.parent);
                Assert.True(next.isActive);
            });
        }
    }
}
