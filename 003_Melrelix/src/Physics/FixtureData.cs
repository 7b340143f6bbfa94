namespace Melrelix.Physics
{
	/// <summary>
	/// Value type; the default has null tag, surfaceType and userData.
	/// </summary>
	public struct FixtureData
	{
		public string tag;
		public string surfaceType;
		public object userData;
	}
}
