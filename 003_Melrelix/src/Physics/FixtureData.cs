namespace Melrelix.Physics
{
	/// <summary>
	/// Reference type, so callers may read it with "as"; a new instance has null tag, surfaceType
	/// and userData.
	/// </summary>
	public class FixtureData
	{
		public string tag;
		public string surfaceType;
		public object userData;
	}
}
