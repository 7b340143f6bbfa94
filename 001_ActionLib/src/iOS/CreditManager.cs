/*
 * Declares a public class with no members or behavior.
 */
namespace ActionLib.iOS
{
	public class CreditManager
	{
	}
}
