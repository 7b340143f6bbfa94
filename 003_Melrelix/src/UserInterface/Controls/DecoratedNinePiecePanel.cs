/*
 * A nine-slice panel with an extra decoration clip added as a child over its slices.
 */
using ActionLib.Display;
using ActionLib.Engine.Resources;
using ActionLib.UserInterface.Controls;

namespace Melrelix.UserInterface.Controls
{
	internal class DecoratedNinePiecePanel : Slice9Panel
	{
		private DisplayContainer _decorContainer;

		public DecoratedNinePiecePanel(SpriteResource partsRes, MovieClipResource decorResource) : base(partsRes)
		{
			_decorContainer = new MovieClip(decorResource);
			_decorContainer.parent = this;
		}
	}
}
