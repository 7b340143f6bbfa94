/*
 * Game states; PLAY and GAME share ACTIVE's value and are not extra states.
 */
namespace Melrelix.Location
{
	public enum GameState
	{
		ACTIVE,
		INACTIVE,
		LOSE,
		GOAL,
		PAUSED,
		DISPOSING,
		PLAY = ACTIVE,
		GAME = ACTIVE
	}
}
