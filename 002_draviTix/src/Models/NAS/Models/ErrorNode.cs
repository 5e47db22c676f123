/*
 * Non-drawable node whose only data is an error message text, set by the constructor and
 * changeable afterwards.
 */
using Teigha.Geometry;
using _draviTix.Models.NAS.Models.Core;

namespace _draviTix.Models.NAS.Models
{
    public class ErrorNode : NonDrawable
    {
        public ErrorNode(string message)
        {
            ErrorMessage = message;
        }
        public string ErrorMessage { get; set; }
    }
}
