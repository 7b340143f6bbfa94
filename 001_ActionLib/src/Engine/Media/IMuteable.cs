/*
 * Object with a settable muted flag and an event for mute changes.
 */
using System;

namespace ActionLib.Engine.Media
{
    public interface IMuteable
    {
        event Action<IMuteable> muteChangeEvent;
        bool muted { get; set; }
    }
}
