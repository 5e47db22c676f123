/*
 * Common base class for all validator types; it declares no members.
 */
namespace Profiler.Validators
{
	public class ValidatorBase
	{
	}
}
