/*
 * Describes one problem with a severity, a message and a suggested solution, and raises
 * PropertyChanged whenever one of them is set.
 */
using System.Runtime.CompilerServices;

namespace BrameFen.Views.KSoptModels
{
    public class SingleProblem : System.ComponentModel.INotifyPropertyChanged
    {
        ValueProblemType problemType = ValueProblemType.None;
        public ValueProblemType ProblemType
        {
            get => problemType;
            set { problemType = value; OnPropertyChanged(); }
        }
        string message;
        public string Message
        {
            get => message;
            set { message = value; OnPropertyChanged(); }
        }
        string solution;
        public string Solution
        {
            get => solution;
            set { solution = value; OnPropertyChanged(); }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the setters pass no argument.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(
              this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }
    }

}
