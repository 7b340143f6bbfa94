/*
 * Tracks the level's jump count, keeps the jumps panel updated and decides when the level fails or
 * restarts. On each change the panel total is set. Past 30 jumps the level replays; past the
 * level's maxJumps the panel enters its fail state once. When the last allowed jump is used, the
 * controller subscribes to each character still flying and counts them. As each one reaches a stay
 * or sticked state the count drops, and reaching zero triggers the fail state.
 */
using Melrelix.Location.Abstracts;
using Melrelix.UserInterface.Controls;
using Melrelix.Location.Elements.Char;
using Melrelix.Location.Elements.Char.States;

namespace Melrelix.Location.Controllers
{
    internal class CharJumpBonusController : LocController
    {
        private const int MAX_JUMPS_TO_RESTART = 30;

        private int _charCount;

        private LocJumpsInfoPanel _jumpInfoPanel;
        private bool _failState;

        public CharJumpBonusController(LocJumpsInfoPanel jumpsInfoPanel)
        {
            _jumpInfoPanel = jumpsInfoPanel;

        }

        protected override void onInitialize()
        {
            loc.jumpCountChangeEvent += onJumpCountChange;
        }

        private void onJumpCountChange()
        {
            // The allowance left after this jump: maxJumps 5 with jumpsCount 5 gives 0, which arms
            // the landing check below.
            int lastJumps = loc.levelConfig.maxJumps - loc.jumpsCount;

            _jumpInfoPanel.totalJumps = loc.jumpsCount;

            // Checked before the fail state, so the level restarts past this count either way.
            if (loc.jumpsCount > MAX_JUMPS_TO_RESTART)
            {
                //we need a restart!
                Navigation.replayLevel(Navigation.Transitions.NONE);
                return;
            }

            if (_failState)
                return;

            if (loc.jumpsCount > loc.levelConfig.maxJumps)
            {
                _failState = true;
                _jumpInfoPanel.setFailState();
                return;
            }

            _jumpInfoPanel.showJumpEffect();

            if (lastJumps == 0)
            {
                if (loc.charRed != null)
                {
                    addCharHandler(loc.charRed);
                }

                if (loc.charPurple != null)
                {
                    addCharHandler(loc.charPurple);
                }
            }

        }

        protected override void onDispose()
        {
            loc.jumpCountChangeEvent -= onJumpCountChange;

            // Removing a handler that was never added to a C# event does nothing, so this is
            // harmless for characters that were not tracked.
            if (loc.charRed != null)
            {
                loc.charRed.statePostChangeEvent -= onCharStateChange;
            }

            if (loc.charPurple != null)
            {
                loc.charPurple.statePostChangeEvent -= onCharStateChange;
            }
        }

        private void addCharHandler(CharEntity charEntity)
        {
            // A character that is not flying at that moment is neither tracked nor counted.
            if (!(charEntity.state is CharFlyState)) return;

            charEntity.statePostChangeEvent += onCharStateChange;
            _charCount++;
        }

        private void onCharStateChange(ActorState state)
        {
            if (_failState)
                return;

            if (state is CharStayState || state is CharStickedState)
            {
                // Other state changes leave the count alone but still reach the zero check below.
                _charCount--;
            }

            if (_charCount == 0)
            {
                _jumpInfoPanel.setFailState(); ;
                _failState = true;
            }
        }
    }
}
