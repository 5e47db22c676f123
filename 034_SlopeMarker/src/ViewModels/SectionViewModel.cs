/*
 * Wraps one calculated path section for the section list, exposing its left and right sides and
 * the side it was drawn from. Refresh re-raises DrawnFrom after the section has been redrawn from
 * the other side.
 */
using System;
using SlopeMarker.Markings.Models;
using SlopeMarker.Markings.Models.Core;
using System.Linq;

namespace SlopeMarker.ViewModels
{
    class SectionViewModel : Notify, IDisposable
    {
        public int Index => Source.Section.Index + 1; //index starts from 0
        public SectionItem Left { get; set; }
        public SectionItem Right { get; set; }
        /// <summary>
        /// Any CalculatedFrom other than Left shows the Right label.
        /// </summary>
        public string DrawnFrom => Source.CreatedEntities.CalculatedFrom == PathSectionSide.Left ? SourceSideElements.Left.Description : SourceSideElements.Right.Description;

        public PathSectionWrapper Source { get; private set; }

        public SectionViewModel(PathSectionWrapper source)
        {
            Source = source;
            Left = new SectionItem(source.Section.Left);
            Right = new SectionItem(source.Section.Right);
            Refresh();
        }

        public void Refresh()
        {
            OnPropertyChanged(nameof(DrawnFrom));
        }

        public void Dispose()
        {
        }
    }
}
