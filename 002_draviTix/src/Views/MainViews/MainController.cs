/*
 * Opens the main parcel window as a modeless BricsCAD window. Four pass-through properties read
 * and write the current view model. Show creates a new view and model on each call, so values set
 * before Show go to a model that is then replaced. Closing relays the window's closing event, and
 * Dispose closes the window and drops both references.
 */
using _draviTix.ViewModel;
using Bricscad.ApplicationServices;
using System;
using System.ComponentModel;

namespace _draviTix.Views.MainViews;
internal class MainController : IDisposable
{
    private MainView view;
    private MainViewModel model;
    public string ParcelNumber
    {
        get => model.CurrentNumber;
        set => model.CurrentNumber = value;
    }
    public string AllNumbers
    {
        get => model.AllNumbers;
        set => model.AllNumbers = value;
    }
    public double Area
    {
        get => model.Area;
        set => model.Area = value;
    }
    public double TotalArea
    {
        get => model.TotalArea;
        set => model.TotalArea = value;
    }
    public event Action Closing;
    public MainController()
    {
        model = new MainViewModel();
    }
    public void Show()
    {
        view = new MainView();
        model = new MainViewModel();
        view.DataContext = model;
        Application.ShowModelessWindow(view);
        view.Closing += View_Closing;
    }

    private void View_Closing(object sender, CancelEventArgs e)
    {
        Closing?.Invoke();
    }
    public void Dispose()
    {
        // After this, model is null, so the pass-through properties must not be used until Show
        // runs again.
        view?.Close();
        view = null;
        model = null;
    }
}
