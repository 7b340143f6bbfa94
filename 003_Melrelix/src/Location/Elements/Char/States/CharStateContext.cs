/*
 * Base for controllers attached to a character state, giving typed access to that parent state and
 * its entity. Both properties throw if the parent is not a CharState.
 */
using Melrelix.Location.Abstracts;
using Melrelix.Location.Elements.Char.States;
using Melrelix.Location.Elements.Char.States;

namespace Melrelix.Location.Elements.Char.States
{
	public class CharStateContext : LocController
	{
		public CharState charState
		{
			get { return (CharState)parent; }
		}

		public CharEntity charEntity
		{
			get { return ((CharState)parent).charEntity; }
		}

		public CharStateContext(){}
	}
}
