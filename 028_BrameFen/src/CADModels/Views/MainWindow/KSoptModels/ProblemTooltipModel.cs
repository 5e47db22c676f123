/*
 * Fills a value-problem list with numbered placeholder errors. The constructor adds one, "problem
 * 2". Setting ProblemCount to 3 clears the list and adds problems 0, 1 and 2; reading it counts
 * the current problems.
 */
using BrameFen.Views.KSoptModels;
using System;
using System.Linq;

namespace BrameFen.CADModels.Views.MainWindow.KSoptModels
{
    public class ProblemTooltipModel : SewageElementValueProblem
    {
        public SewageElementValueProblem Problem { get; }
        public int ProblemCount
        {
            get => Problems.Count();
            set
            {
                ClearProblems();
                for (int i = 0; i < value; i++)
                    AddProblem("This is problem " + i, ValueProblemType.Error, "Solution to problem " + i);
            }
        }



        public ProblemTooltipModel()
        {
            int i = 2;
            AddProblem("This is problem " + i, ValueProblemType.Error, "Solution to problem " + i);
        }
    }
}
