/*
 * Turns the drawing entities created for the selected section red while the view model's
 * HighlightSelected is on, and later restores their earlier colours. It reacts to changes of
 * HighlightSelected and SelectedSection. Each update first restores whatever is currently
 * highlighted, then highlights the new section if there is one. originalSection, originalColor and
 * originalColors carry the restore data from one transaction to the next.
 */
using Bricscad.ApplicationServices;
using System.Collections.Generic;
using System.ComponentModel;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

namespace SlopeMarker.ViewModels
{
    class SelectedSectionHighlight
    {
        private SlopeViewModel model;
        private Document doc;

        private Color highlightColor = Color.FromColor(System.Drawing.Color.Red);
        /// <summary>
        /// Colour of the first entity highlighted; used as a fallback when an entity has no saved
        /// colour of its own.
        /// </summary>
        private Color originalColor;
        private Dictionary<Teigha.DatabaseServices.ObjectId, Color> originalColors = new Dictionary<Teigha.DatabaseServices.ObjectId, Color>();
        private SectionViewModel originalSection;

        public SelectedSectionHighlight(SlopeViewModel model, Document doc)
        {
            this.model = model;
            this.doc = doc;
            model.PropertyChanged += Model_PropertyChanged;
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(model.HighlightSelected))
            {
                CreateOrUpdate(model.SelectedSection);
            }
            else if (e.PropertyName == nameof(model.SelectedSection))
            {
                UpdateCurrent();
            }

        }

        public void Update(SectionViewModel m = null)
        {
            CreateOrUpdate(m);
        }

        public void UpdateCurrent()
        {
            CreateOrUpdate(model.SelectedSection);
        }



        private void CreateOrUpdate(SectionViewModel m)
        {
            using (var tr = doc.StartTransaction(true))
            {
                ClearAll(tr);

                // Clearing happens before this check, so turning highlighting off or selecting no
                // section simply removes the highlight.
                if (m == null || !model.HighlightSelected)
                    return;

                IReadOnlyList<Teigha.DatabaseServices.ObjectId> items = m.Source.CreatedEntities.ObjectsIds;

                foreach (var id in items)
                {
                    var ent = tr.GetObjectWrite<Entity>(id);
                    // Each entity's own colour is saved, so every entity is restored to the
                    // colour it had before highlighting.
                    if (originalColor == null)
                    {
                        // originalSection is set only here, so a section with no created entities
                        // leaves nothing for ClearAll to restore.
                        originalColor = ent.Color;
                        originalSection = m;
                    }
                    // Keeps the first saved colour if an id appears twice, so red is never saved
                    // as the original.
                    if (!originalColors.ContainsKey(id))
                        originalColors[id] = ent.Color;
                    ent.Color = highlightColor;

                }

            }
        }

        public void ClearAll()
        {
            using (var tr = doc.StartTransaction(true))
            {
                ClearAll(tr);
            }
        }

        public void ClearAll(TransactionWrapper tw)
        {
            // Does nothing when no section is currently highlighted.
            if (originalSection != null)
            {

                // The source or its entity list may be null, in which case no colours are restored
                // but the state is still reset.
                var ids = originalSection.Source?.CreatedEntities?.ObjectsIds;
                if (ids != null)
                {
                    foreach (var id in originalSection.Source.CreatedEntities.ObjectsIds)
                    {
                        Color saved;
                        // Each entity gets its own saved colour, or the first entity's colour if
                        // none was saved for it.
                        tw.GetObjectWrite<Entity>(id).Color = originalColors.TryGetValue(id, out saved) ? saved : originalColor;
                    }
                }


                // The state is reset so the next highlight records colours afresh.
                originalColor = null;
                originalColors.Clear();
                originalSection = null;
            }
        }

    }
}
