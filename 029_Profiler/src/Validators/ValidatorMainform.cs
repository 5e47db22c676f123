/*
 * Main-form validator with only an empty public constructor over ValidatorBase.
 */
namespace Profiler.Validators
{
	public class ValidatorMainform : ValidatorBase
	{
		public ValidatorMainform()
		{ }
	}
}
