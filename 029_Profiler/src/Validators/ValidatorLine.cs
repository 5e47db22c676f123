/*
 * Line validator with only an empty public constructor over ValidatorBase.
 */
namespace Profiler.Validators
{
	public class ValidatorLine : ValidatorBase
	{
		public ValidatorLine()
		{  }
	}
}
