using Teigha.DatabaseServices;

namespace CadPlugin.Common
{
	public class CADDBDictionaryHelper
	{
		/// <summary>
		/// Opens the named dictionary with the name sub-dictionary.
		/// </summary>
		/// <param name="tr">Active transaction</param>
		/// <param name="currentDictionaryId">Dictionary Id of the in which will be searching for sub dictionary</param>
		/// <param name="subNames">Nested names of sub dictionaries to be searched</param>
		/// <returns>Null is returned if any specified dictionary does not exists.</returns>
		public static DBDictionary GetSubDictionary(Transaction tr, ObjectId currentDictionaryId,
			params string[] subNames)
		{
			// Follows the names in order, one nesting level per name, starting from the given
			// dictionary.
			DBDictionary dictionary = tr.GetObject(currentDictionaryId, OpenMode.ForRead) as DBDictionary;

			return dictionary.OpenSubDictionary(tr, subNames);
		}
	}
}
