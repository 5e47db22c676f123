/*
 * Silent output sink: Write discards all text unless it is overridden.
 */
namespace C123Defs
{
	public class COutputBase
	{
		public COutputBase()
		{
		}
		
		public virtual void Write(string sOut)
		{
		}
	}
}
