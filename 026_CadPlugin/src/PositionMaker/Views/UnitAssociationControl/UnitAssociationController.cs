/*
 * Keeps a UnitAssociations model in sync with the view's four text boxes, one per Unit. Each box's
 * TextChanged, and one seeding call per box in the constructor, splits the text on spaces, drops
 * blank pieces, stores them for that unit and raises AssociationChanged.
 */
using CadPlugin.PositionMaker.Models;
using System;
using System.Linq;
using System.Windows.Forms;

namespace CadPlugin.PositionMaker.Views.UnitAssociationControl
{
    internal class UnitAssociationController
    {
        public UnitAssociations UnitAssociations { get; private set; } = new UnitAssociations();

        public event Action AssociationChanged;


        private IUnitAssociationView view;
        public UnitAssociationController(IUnitAssociationView v)
        {
            view = v;

            view.TextBoxCount.TextChanged += (a, e) => TextBox_TextChanged((TextBox)a, Unit.Count);
            view.TextBoxLength.TextChanged += (a, e) => TextBox_TextChanged((TextBox)a, Unit.Length);
            view.TextBoxArea.TextChanged += (a, e) => TextBox_TextChanged((TextBox)a, Unit.Area);
            view.TextBoxVolume.TextChanged += (a, e) => TextBox_TextChanged((TextBox)a, Unit.Volume);
            

            // Seeds the model from the boxes' current text; no AssociationChanged subscriber can
            // exist yet.
            TextBox_TextChanged(v.TextBoxCount, Unit.Count);
            TextBox_TextChanged(v.TextBoxLength, Unit.Length);
            TextBox_TextChanged(v.TextBoxArea, Unit.Area);
            TextBox_TextChanged(v.TextBoxVolume, Unit.Volume);

        }

        private void TextBox_TextChanged(TextBox t, Unit u)
        {
            var s = t.Text;

            // For "m3  m³" the double space yields "m3", "", "m³"; the filter below drops the
            // empty piece.
            var t2 = s.Split(' ');
            t2 = t2.Where(x => !string.IsNullOrEmpty(x.Trim())).ToArray();

            UnitAssociations.SetUnit(u, t2);

            AssociationChanged?.Invoke();
        }
    }
}
