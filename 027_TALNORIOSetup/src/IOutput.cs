/*
 * Defines an output interface and a file implementation. Each message is appended as one line to
 * the configured file, prefixed with the local time and " : ". Both Write overloads behave
 * identically; bDetails is ignored.
 */
using System;
using System.IO;

namespace _TALNORIO_Setup
{
	public interface IOutput
	{
		void Write(string sOutput, bool bDetails);
		void Write(string sOutput);
	}

	public class FileOutput : IOutput
	{
		private string m_sFilePath;
		public string FilePath
		{
			get { return m_sFilePath; }
			set { m_sFilePath = value; }
		}

		public FileOutput()
		{
			m_sFilePath = "";
		}

		public FileOutput(string sFilePath)
		{
			m_sFilePath = sFilePath;
		}

		public void Write(string sOutput, bool bDetails)
		{
			WriteOut(m_sFilePath, sOutput);
		}

		public void Write(string sOutput)
		{
			WriteOut(m_sFilePath, sOutput);
		}

		private static void WriteOut(string sFilePath, string sOutput)
		{
			// A null or empty path, the default constructor's state, makes every write a silent
			// no-op.
			if (!string.IsNullOrEmpty(sFilePath))
			{
				StreamWriter sw = new StreamWriter(sFilePath, true);
				sw.WriteLine(DateTime.Now.ToString() + " : " + sOutput);
				sw.Close();
			}
		}
	}
}
