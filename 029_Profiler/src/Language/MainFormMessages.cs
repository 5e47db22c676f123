/*
 * Declares empty error and info message holders for the main form.
 */
namespace Profiler.Language
{
    public class MainFormErrorMessages : ErrorMessagesBase
    {
      
    }

    public class MainFormInfoMessages
    {
        
    }
}
