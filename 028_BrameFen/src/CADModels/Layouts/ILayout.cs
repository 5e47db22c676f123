/*
 * Contract for one drawing layout of a network. It reports its mode, element counts and the ids of
 * its pipes and shafts; draws, redraws, deletes and recolors element entities; reloads itself from
 * the named objects dictionary; and returns the entities of one element by id.
 */
using BrameFen.Networks;
using BrameFen.SewageElements;
using System.Collections.Generic;

namespace BrameFen.CADModels.Layouts
{
    interface ILayout
    {
        LayoutModes CurrentMode { get; }
        int TotalElements { get; }
        int TotalPipes { get; }
        int TotalShafts { get; }


        IEnumerable<int> AllPipesId { get; }
        IEnumerable<int> AllShaftsId { get; }


        /// <summary>
        /// Receives the previous settings together with the elements to update.
        /// </summary>
        void UpdateDrawingSettings(ILayoutSettings oldSettings, IEnumerable<SewageElement> elements);
        void RefreshColors(ISewageNetwork network);
        void DrawElements(IEnumerable<SewageElement> elements);
        /// <summary>
        /// Differs from DrawElements only in deleting existing entities as part of drawing.
        /// </summary>
        void DrawElementsWithDelete(IEnumerable<SewageElement> elements);
        void DeleteElements(IEnumerable<SewageElement> elements);
        void DeleteLayout();
        void LoadFromNod();
        ElementEntities GetEntities(int elementId);
    }

    public enum LayoutModes
    {
        Layout2d,       // Schemazeichnung Regel
        Layout3d,       // Entwurfszeichnung
        Layout3dVisual, // 3D
        DIN
    }
}
