/*
 * A XAML markup extension typed to return a string, whose content sets Key, and whose every
 * constructor sets CurrentAssembly to this class's assembly.
 */
using System.Reflection;
using System.Windows.Markup;
using BELVIVAN.Localization;

namespace BELVIVAN.GanttView
{
    [MarkupExtensionReturnType(typeof(string))]
    [ContentProperty("Key")]
    public class GanttViewLocalizeExtension : C1LocalizeExtension
    {
        public GanttViewLocalizeExtension()
        {
            Init();
        }

        public GanttViewLocalizeExtension(string key, string defaultValue)
            : base(key, defaultValue)
        {
            Init();
        }

        public GanttViewLocalizeExtension(string key)
            : base(key)
        {
            Init();
        }

        private void Init()
        {
            // GetExecutingAssembly gives the assembly holding this code, not the caller's.
            CurrentAssembly = Assembly.GetExecutingAssembly();
        }
    }
}
