using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Bricscad.PlottingServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System;

namespace CadPlugin.Common
{
	public class CADHandleHelpers
	{
		/// <summary>
		/// Writes all selected object ids/handles to the command line loop.
		/// </summary>
		/// <param name="doc"></param>
		public static void WriteObjectHandle(Document doc)
		{
			// Repeats until the user cancels; other statuses such as a missed pick just prompt
			// again.
			while (true)
			{
				var per = new PromptEntityOptions("Select object (esc for cancel):\n");
				var pr = doc.Editor.GetEntity(per);
				if (pr.Status == PromptStatus.Cancel)
					return;

				// The handle is printed both as a decimal value and as hexadecimal with a 0x
				// prefix.
				doc.Editor.WriteMessage($"ObjectId = {pr.ObjectId.ToString()}, ObjectHandle = <{pr.ObjectId.Handle.Value.ToString()}> hex: 0x{pr.ObjectId.Handle.Value.ToString("X")}");
			}
		}

		/// <summary>
		/// Selects all objects that handle is given by command-line loop
		/// </summary>
		/// <param name="doc"></param>
		public static void SelectObjectByHandle(Document doc)
		{
			while (true)
			{
				PromptStringOptions pso = new PromptStringOptions("Enter object handle in hex (without 0x)(esc for cancel):");
				var psr = doc.Editor.GetString(pso);
				if (psr.Status == PromptStatus.Cancel)
					return;

				long handleValue;
				try
				{
					// Input is read as hexadecimal without a 0x prefix; text that does not parse
					// reports an error and prompts again.
					handleValue = long.Parse(psr.StringResult,
						System.Globalization.NumberStyles.HexNumber);
				}
				catch (Exception)
				{
					doc.Editor.WriteMessage("Not valid handle!\n");
					continue;
				}

				Handle handle = new Handle(handleValue);

				try
				{
					// A handle not in the drawing makes the lookup throw, which is reported below
					// instead of ending the loop.
					var oid = doc.Database.GetObjectId(false, handle, 0);
					doc.Editor.SetImpliedSelection(new[] { oid });
				}
				catch (Exception)
				{
					doc.Editor.WriteMessage("Not valid oid!\n");
				}
			}
		}
	}
}
