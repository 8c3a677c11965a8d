using System.Reflection;

namespace BELVIVAN.Theming.Office2016
{
    /// <summary>
    /// C1ThemeOffice2016Black WPF theme. The color profile is Black.
    /// </summary>
    public class C1ThemeOffice2016Black : C1Theme
    {
        /// <summary>
        /// Creates new instance of C1ThemeOffice2016Black.
        /// </summary>
        public C1ThemeOffice2016Black()
            : this(null, string.Empty)
        { }
        /// <summary>
        /// Creates new instance of C1ThemeOffice2016Black.
        /// </summary>
        /// <param name="assembly">
        /// The assembly containing uri passed in the suceeding parameter.
        /// </param>
        /// <param name="overrides">
        /// The name of the xaml file which contains overriden styles.
        /// </param>
        public C1ThemeOffice2016Black(Assembly assembly, string overrides)
            : base(typeof(C1ThemeOffice2016Black).GetTypeInfo().Assembly, "Office2016Black", "Office2016", assembly, overrides)
        {}
    }
}
