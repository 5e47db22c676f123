/*
 * Abstract base for keeping layout pipes and shafts in the drawing's named objects dictionary. It
 * holds the document and the id of the layout's dictionary for subclasses, fixes the shared entry
 * names DwgData, Pipes and Shafts, and converts element ids to and from dictionary keys.
 * Subclasses supply the save, load, list and delete operations.
 */
using Bricscad.ApplicationServices;
using BrameFen.CADModels.Layouts.Entities;
using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace BrameFen.CADModels.NamedObjectsDictionary
{
    internal abstract class NodLayoutBase : INodLayout
    {
        public static readonly string LayoutDataEntry = "DwgData";

        public static string PipesLayoutNodEntry { get; } = "Pipes";

        public static string ShaftsLayoutNodEntry { get; } = "Shafts";

        protected Document doc;

        /// <summary>
        /// Dictionary of the layout this instance serves; subclasses read and write their pipe and
        /// shaft entries under it.
        /// </summary>
        protected ObjectId layoutNodDic { get; set; }


        protected NodLayoutBase(Document d, ObjectId layoutDic)
        {
            doc = d;
            layoutNodDic = layoutDic;

        }

        /// <summary>
        /// Keys are plain decimal integers, the form ElementIdToString writes: id 42 is stored
        /// under "42" and parsed back to 42; int.Parse throws on any other key.
        /// </summary>
        public static int ParseElementId(string dbDicKey) => int.Parse(dbDicKey);
        public static string ElementIdToString(int id) => id.ToString();

        public abstract void SavePipe(PipeEntity pipe);
        public abstract void SaveShaft(ShaftEntity shaft);

        public abstract void LoadPipe(PipeEntity pipe);
        public abstract void LoadShaft(ShaftEntity shaft);

        public abstract IEnumerable<int> GetAllPipeIds();

        public abstract IEnumerable<int> GetAllShaftIds();
        public abstract void DeleteLayout();
        public abstract void DeletePipes(params PipeEntity[] pipe);
        public abstract void DeleteShafts(params ShaftEntity[] shaft);
        public abstract void SavePipes(IEnumerable<PipeEntity> pipes);

        public abstract void SaveShafts(IEnumerable<ShaftEntity> shafts);
    }
}
