using BELVIVAN.Themes.Primitives;

namespace BELVIVAN.Theming.Primitives
{
    /// <summary>
    /// The merge session of a Material theme: merges like <see cref="ThemingSession"/> and keeps the
    /// name of the theme it builds.
    /// </summary>
    public class MaterialThemingSession : ThemingSession
    {
        public MaterialThemingSession(string themeName)
        {
            ThemeName = themeName;
        }

        public string ThemeName { get; private set; }
    }
}
