/*
 * Sends each output line to the form held in m_pForm.
 */
namespace C123Defs
{
	public class COutputMainForm : COutputBase
	{
		public FormMain m_pForm;
		
		
		public COutputMainForm()
		{
		}

		public override void Write(string sOut)
		{
			this.m_pForm.Write(sOut);
		}
	}
}
