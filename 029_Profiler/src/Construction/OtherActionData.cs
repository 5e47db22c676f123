/*
 * Wraps one value of type T so it can be passed as IActionData.
 */
namespace Profiler.Construction
{
	class OtherActionData<T> : IActionData
	{
		internal T value;
		internal OtherActionData(T value)
		{ this.value = value; }
	}
}
