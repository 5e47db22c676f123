/*
 * Builds the load selection window with a new view model from the given declaration as its data
 * context, and keeps that model in a field.
 */
using _draviTix.ViewModel;

namespace _draviTix.Views.LoadSelections;
internal class LoadSelectionController
{
    private LoadSelectionViewModel model;
    public LoadSelection CreateView(
        Models.IO.NASFileDeclaration declaration)
    {
        model = new LoadSelectionViewModel(declaration);
        var view = new LoadSelection() 
        {  
            DataContext = model
        };
        return view;
    }
}
