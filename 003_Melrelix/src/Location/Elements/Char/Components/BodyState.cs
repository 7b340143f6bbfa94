/*
 * Two values, SLEEP and WAKE, for a body's sleep state.
 */
using System;

namespace Melrelix.Location.Elements.Char.Components
{
	public enum BodyState
	{
		SLEEP,
		WAKE
	}
}
