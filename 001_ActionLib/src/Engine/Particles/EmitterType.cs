/*
 * Particle emitter kinds: GRAVITY or RADIAL, the only two values declared.
 */
namespace ActionLib.Engine.Particles
{
    public enum EmitterType
    {
        GRAVITY, RADIAL,
    }
}
