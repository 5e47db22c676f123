/*
 * Turns property edits from element wrappers into RefreshDrawingNeeded events. It subscribes to
 * the edit events of ModelElements and ModelConnectionElements, and each edit that arrives while
 * refresh is enabled raises the event. A name change, or a ShaftKind change on a start shaft,
 * first has NameUpdateManager recompute names with refresh disabled, so edits caused by renaming
 * do not come back in. DisableRefresh and EnableRefresh let callers batch changes.
 */
using BrameFen.CADModels.Views.MainWindow.KSoptModels.SewageElementWrappers;
using BrameFen.Views.KSoptModels;
using System;

namespace BrameFen.CADModels.Views.MainWindow.KSoptModels
{
    /// <summary>
    /// Class to determine which actions should cause redraw rebuild of LS.
    /// </summary>
    class RefreshDataManager
    {
        private NameUpdateManager nameUpdateManager;
        private ModelElements modelElements;
        private ModelConnectionElements modelConnectionElements;

        public event Action RefreshDrawingNeeded;
        /// <summary>
        /// True unless DisableRefresh was called or SingleRefresh is running.
        /// </summary>
        public bool IsRefreshEnabled=>!ignorePropertyChanged;
        bool ignorePropertyChanged = false;

        public RefreshDataManager(NameUpdateManager nameUpdateManager, ModelElements modelElements, 
            ModelConnectionElements modelConnectionElements)
        {
            this.nameUpdateManager = nameUpdateManager;
            this.modelElements = modelElements;
            this.modelConnectionElements = modelConnectionElements;
            // Both sources share one handler; the flag records whether the edit came from a
            // connection element.
            modelElements.SelectedElementPropertyChanged += (e, a) =>
                SelectedElementPropertyChanged(e, a, false);
            modelConnectionElements.SelectedConnectionElementPropertyChanged += (e, a) =>
                SelectedElementPropertyChanged(e, a, true);
        }

        private void SelectedElementPropertyChanged(SewageElementWrapper arg1, string arg2, bool isConnection)
        {
            if (ignorePropertyChanged) return;
            var refreshDrawing = true;
            // For example, editing Name on any wrapper takes this branch, while editing Diameter
            // goes straight to the event.
            if (arg2 == nameof(SewageElementWrapper.Name) ||
                (arg1 is StartShaftConnectionWrapper && arg2 == nameof(StartShaftConnectionWrapper.ShaftKind)))
            {
                DisableRefresh();
                //it will change LS which will then set this object also... dont please 
                nameUpdateManager.RefreshNames();
                // Passing false re-enables without firing, so the event is raised only once,
                // below.
                EnableRefresh(false);
                refreshDrawing = true;
            }

            if (refreshDrawing)
            {
                RefreshDrawingNeeded?.Invoke();
            }
        }

        /// <summary>
        /// This does not nest: one call re-enables however many times DisableRefresh ran. true also
        /// raises the event once.
        /// </summary>
        public void EnableRefresh(bool triggerRefresh = false)
        {
            ignorePropertyChanged = false;
            if (triggerRefresh)
            {
                RefreshDrawingNeeded?.Invoke();
            }
        }

        public void DisableRefresh()
        {
            ignorePropertyChanged = true;
        }

        /// <summary>
        /// Executes action ignoring event trigger and calls refresh at the end.
        /// </summary>
        private void SingleRefresh(Action action)
        {
            // The flag is restored in finally even if the action throws. In that case the event is
            // not raised, because the exception propagates.
            ignorePropertyChanged = true;
            try
            {
                action();
            }
            finally
            {
                ignorePropertyChanged = false;
            }
            RefreshDrawingNeeded?.Invoke();
        }
    }
}
