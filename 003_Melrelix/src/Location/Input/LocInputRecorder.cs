using System.Collections.Generic;

namespace Melrelix.Location.Input
{
    /// <summary>
    /// The real touch input, also kept in history for a tutorial recording.
    /// </summary>
    public class LocInputRecorder : LocInputWrapper
    {
        public List<LocInputState> history { get; private set; }

        public LocInputRecorder()
        {
            history = new List<LocInputState>();
        }

        protected override LocInputState? readState()
        {
            var state = base.readState();
            if (state != null)
            {
                history.Add(state.Value);
            }
            return state;
        }
    }
}
