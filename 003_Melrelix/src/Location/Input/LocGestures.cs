namespace Melrelix.Location.Input
{
    /// <summary>
    /// Input priorities of the gestures; lower priorities get a touch first.
    /// </summary>
    public static class LocGestures
    {
        public const int CHAR_TOUCH = 20;
    }
}
