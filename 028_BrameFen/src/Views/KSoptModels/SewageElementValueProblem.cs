/*
 * Collects the problems found for one sewage element's value and keeps the worst severity in
 * ProblemType. Every add or clear raises change notifications for ProblemType and Problems, so
 * bound views update.
 */
using BrameFen.CADModels.Views.MainWindow.KSoptModels;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace BrameFen.Views.KSoptModels
{
    public class SewageElementValueProblem : System.ComponentModel.INotifyPropertyChanged
    {
        public ValueProblemType ProblemType { get; private set; } = ValueProblemType.None;
        List<SingleProblem> problems { get; } = new List<SingleProblem>();
        public IEnumerable<SingleProblem> Problems { get => problems; }

        /// <summary>
        /// ProblemType only rises: adding a Warning after an Error keeps Error. The comparison
        /// relies on the numeric order of ValueProblemType.
        /// </summary>
        public void AddProblem(string? msg = null, ValueProblemType type = ValueProblemType.Error, string? solution = null)
        {
            if(ProblemType < type)
                ProblemType = type;
            problems.Add(new SingleProblem { Message = msg, ProblemType = type,Solution =  solution });
            OnPropertyChanged(nameof(ProblemType));
            OnPropertyChanged(nameof(Problems));
        }
        /// <summary>
        /// Clearing empties the list and resets the severity to None.
        /// </summary>
        public void ClearProblems()
        {
            problems.Clear();
            ProblemType = ValueProblemType.None;
            OnPropertyChanged(nameof(ProblemType));
            OnPropertyChanged(nameof(Problems));
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(
              this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }
    }
    
}
