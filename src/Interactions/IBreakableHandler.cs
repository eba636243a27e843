/*
 * Declares a single callback contract for objects that can be broken.
 */
namespace Interactions
{
	public interface IBreakableHandler
	{
		void BreakObject();
	}
}
