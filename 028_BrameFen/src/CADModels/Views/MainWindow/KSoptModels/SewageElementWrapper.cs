/*
 * Serves as the abstract base for view-model wrappers over a SewageElement. Name and Material read
 * and write the element directly and raise PropertyChanged, and the connection-pipe count is
 * fetched from KSoptModel. Subclasses send value edits through ChangeManager.Instance with
 * ApplyChange and extend RefreshProperties to re-announce their own values. They can also override
 * IsNewNameAllowed to reject names.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using CadPlugin.Sewage.Pipe3dProfiles;
using Isybau2015.Isybau2015.ReferenceTableEnums;
using MyLog;
using BrameFen.Calculations.ValueChanges;
using BrameFen.Calculations.ValueChanges.Commands.Core;
using BrameFen.Calculations.ValueChanges.Handlers.Core;
using BrameFen.Calculations.ValueChanges.Handlers.Pipes;
using BrameFen.Calculations.ValueChanges.Handlers.Shafts;
using BrameFen.SewageElements;
using BrameFen.Views.KSoptModels;
using System.ComponentModel;

namespace BrameFen.CADModels.Views.MainWindow.KSoptModels
{
    public abstract class SewageElementWrapper : INotifyPropertyChanged
    {
        private int _connectionPipesCount;

        public SewageElement Element { get; }


        public string Name
        {
            get => Element.Name;
            set
            {
                // A rejected name leaves the element unchanged but still raises PropertyChanged,
                // so a bound view reads the old name back.
                if (IsNewNameAllowed(Element.Name, value))
                {
                    Element.Name = value;
                }
                OnPropertyChanged(nameof(Name));
            }
        }

        public string Material
        {
            get => Element.Material;
            set
            {
                Element.Material = value;
                OnPropertyChanged(nameof(Material));
            }
        }

        public int ConnectionPipesCount
        {
            get => _connectionPipesCount;
            set
            {
                _connectionPipesCount = value;
                OnPropertyChanged(nameof(ConnectionPipesCount));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        #region ProblemProperties
        //problem properties can be here because only pipes and shafts have some validation
        public SewageElementValueProblem ConnectionProblem { get; } = new SewageElementValueProblem();
        #endregion

        /// <summary>
        /// All wrappers apply changes through this one ChangeManager instance.
        /// </summary>
        protected ChangeManager change = ChangeManager.Instance;

        public SewageElementWrapper(SewageElement element)
        {
            this.Element = element;
        }

        /// <summary>
        /// This only raises notifications, and bindings then pull current values from the element.
        /// The base re-announces Name alone.
        /// </summary>
        public virtual void RefreshProperties()
        {
            OnPropertyChanged(nameof(Name));
        }

        /// <summary>
        /// T selects the handler type. The command carries the element and the new value, and
        /// ChangeManager performs the change.
        /// </summary>
        protected virtual void ApplyChange<T>(object value) where T: IChangeHandler
        {
            change.Apply<T>(new ValueChangedCommand(Element, value));
        }

        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// The count is stored and announced through the ConnectionPipesCount setter.
        /// </summary>
        public void RefreshConnectionCount(KSoptModel model)
        {
            var count = model.GetNumberOfConnectionsFor(Element);
            ConnectionPipesCount = count;
        }

        /// <summary>
        /// Checks if shaft can change neme to this new one. (for now allows all).
        /// </summary>
        /// <param name="newName"></param>
        protected virtual bool IsNewNameAllowed(string oldName, string newName) => true;

    }
}
