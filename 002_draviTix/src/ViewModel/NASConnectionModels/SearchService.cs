/*
 * Searches node ids across all groups whenever the model's SearchTerm changes, and writes the
 * results back to the same model. The match is a case-insensitive substring test on the trimmed
 * term. The search runs as a background task, and a version counter lets only the most recent
 * search publish, so a slower earlier search cannot overwrite newer results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace _draviTix.ViewModel.NASConnectionModels
{
    using Models.NAS.Models.Core;

    internal class SearchService
    {
        public SearchService(NASConnectionViewModel model)
        {
            this.model = model;
            model.PropertyChanged += Model_PropertyChanged;
        }


        private async void Refresh()
        {
            var term = model.SearchTerm?.Trim();
            // An empty or whitespace-only term returns early and leaves the previous results and
            // selection in place.
            if (string.IsNullOrEmpty(term)) return;
            term = term.ToLower();
            var version = ++refreshVersion;

            int totalResults = 0;
            List<SearchResultItem> groupResults = null;

            await System.Threading.Tasks.Task.Run(() =>
            {
                var searchResultGroups = model.Items
                    .Where(x => x.Sources.Any(y => Check(y.Id))).ToList();
                // Only the first 20 matches, in group then source order, become result items,
                // while totalResults counts every match. SearchResultCount can therefore be larger
                // than the list.
                groupResults = searchResultGroups
                    .SelectMany(x => x.Sources.Where(y => Check(y.Id)).Select(y => new { Group = x, NASNode = y }))
                    .Take(20)
                    .Select(x => new SearchResultItem
                    {
                        Id = x.NASNode.Id,
                        NASType = x.NASNode.Definition?.Name.Id ?? "-",
                        ParentGroup = x.Group
                    }).ToList();
                totalResults = searchResultGroups.Sum(x => x.Sources.Count(y => Check(y.Id)));
            });
            if (version != refreshVersion) return;
            // The first result's group and id become the selection. With no matches, both become
            // null.
            model.SelectedItem = groupResults?.FirstOrDefault()?.ParentGroup;
            model.SelectedItemId = groupResults?.FirstOrDefault()?.Id;
            model.SearchResultCount = totalResults;
            model.SearchResults = groupResults;

            bool Check(string id)
            {
                if (string.IsNullOrEmpty(id)) return false;
                return id.ToLower().Contains(term);
            }
        }

        private NASConnectionViewModel model;

        private int refreshVersion;

        private void Model_PropertyChanged(object sender,
            System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(model.SearchTerm))
            {
                Refresh();
            }
        }
    }
}
