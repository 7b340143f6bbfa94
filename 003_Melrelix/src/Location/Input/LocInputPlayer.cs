using System.Collections.Generic;

namespace Melrelix.Location.Input
{
    /// <summary>
    /// Plays a recorded tutorial back frame by frame; the real touch screen is ignored.
    /// </summary>
    public class LocInputPlayer : LocInputWrapper
    {
        private readonly List<LocInputState> _data;
        private int _index;

        public LocInputPlayer(List<LocInputState> data)
        {
            _data = data;
        }

        protected override LocInputState? readState()
        {
            while (_index < _data.Count && _data[_index].frame < frame)
            {
                _index++;
            }

            if (_index < _data.Count && _data[_index].frame == frame)
            {
                return _data[_index++];
            }
            return null;
        }
    }
}
