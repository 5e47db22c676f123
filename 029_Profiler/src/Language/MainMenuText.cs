/*
 * Groups the main menu's texts: a Language value plus info and error message objects, both
 * declared without members.
 */
namespace Profiler.Language
{
    public class MainMenuErrorMessages
    {
    }

    public class MainMenuText : TextBase
    {

        public virtual MainMenuTextInfoMessages MainMenuTextInfoMessages { get; set; }

        public virtual MainMenuErrorMessages MainMenuErrorMessages { get; set; }
        public virtual Language Language { get; set; }
    }

    public class MainMenuTextInfoMessages
    {
    }



}
