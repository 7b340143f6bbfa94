namespace Melrelix.Location
{
    /// <summary>
    /// Other names the location code uses for the game states and behaviours.
    /// </summary>
    public static class LocGameState
    {
        public const GameState PLAY = GameState.ACTIVE;
    }

    public static class GameStates
    {
        public const GameState playing = GameState.ACTIVE;
    }

    public static class LocBehaviour
    {
        public const LocationBehaviour GAME = LocationBehaviour.GAME_PLAY;
        public const LocationBehaviour EDITOR = LocationBehaviour.GAME_PLAY;
    }
}
