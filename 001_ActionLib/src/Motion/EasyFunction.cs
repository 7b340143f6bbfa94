namespace ActionLib.Motion
{
    /// <summary>
    /// A function that interpolates velocity. Must return 0 at t=0 and 1 at t=1.
    /// </summary>
    public delegate double EasyFunction(double t);
}
