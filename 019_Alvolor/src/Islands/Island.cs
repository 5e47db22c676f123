/*
 * Abstract base for island shapes. It holds the editor, database, main line and secondary line
 * given at construction, and each subclass builds its shape in CreateIsland.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;

namespace Alvolor.Islands
{
    public abstract class Island
    {
        public abstract void CreateIsland();
        protected Editor editor;
        protected Database database;
        protected LineInfo mainLine;
        protected LineInfo secondaryLine;
        public bool CreateHatches = false;
        public Alvolor.Hatches.LargeCustomHatches Hatches = null;

        protected Island(Editor e, Database d, LineInfo ml, LineInfo sl)
        {
            editor = e;
            database = d;
            mainLine = ml;
            secondaryLine = sl;
        }
    }
}
