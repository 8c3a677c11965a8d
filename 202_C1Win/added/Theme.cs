// The base of the ribbon's visual-style theme (RibbonTheme : C1.Framework.Theme), in no part; written from that caller.
// It stays in the ribbon's assembly: a public C1.Framework.Theme would clash with other products' Theme classes.
namespace C1.Framework
{
    /// <summary>
    /// A named set of styles for one kind of component (a visual style of a control); a derived theme
    /// names the component it styles.
    /// </summary>
    internal abstract class Theme
    {
        protected Theme(string name)
        {
            Name = name;
        }

        /// <summary>Gets the theme's name (its visual style).</summary>
        public string Name { get; }

        /// <summary>Gets the name of the component type the theme styles.</summary>
        protected abstract string ComponentType { get; }
    }
}
