/*
 * Axis-point validator deriving from ValidatorBase, with no members of its own.
 */
namespace Profiler.Validators
{
	public class ValidatorAxisPoint : ValidatorBase
	{
	}
}
