namespace ActionLib.Engine.Core
{
    /// <summary>
    /// A game object made of the components added to it.
    /// </summary>
    public class Entity : Component
    {
    }
}
