/*
 * Runs the editor's entity prompt inside DocumentUserLock.ExecuteWithSelectionAllowed and returns
 * its prompt result unchanged.
 */
using Bricscad.EditorInput;
using CadPlugin.Common.CAD;

namespace CadPlugin.Common
{
	public static class CADEditorHelper
	{
		public static PromptEntityResult GetEntitySafe(this Editor editor, PromptEntityOptions options)
		{
			return DocumentUserLock.ExecuteWithSelectionAllowed(() =>
			{
				return editor.GetEntity(options);
			});
		}
	}
}
