/*
 * Location modes; INTERACTIVE shares GAME_PLAY's value, so the two compare equal.
 */
namespace Melrelix.Location
{
	public enum LocationBehaviour
	{
		GAME_PLAY,
		TUTORIAL_WRITE,
		TUTORIAL_READ,
		INTERACTIVE = GAME_PLAY
	}
}
