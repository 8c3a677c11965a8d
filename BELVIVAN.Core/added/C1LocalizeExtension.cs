// Written from its callers (219's GanttViewLocalizeExtension): the XAML markup extension that gives a localized
// string of an assembly's string tables. Key is "Table.Name" (a key without a table name reads the "Resources"
// table); no table or no entry gives DefaultValue (or the key).
using System;
using System.Reflection;
using System.Windows.Markup;

namespace BELVIVAN.Localization
{
    [MarkupExtensionReturnType(typeof(string))]
    public class C1LocalizeExtension : MarkupExtension
    {
        public C1LocalizeExtension()
        {
        }

        public C1LocalizeExtension(string key)
        {
            Key = key;
        }

        public C1LocalizeExtension(string key, string defaultValue)
        {
            Key = key;
            DefaultValue = defaultValue;
        }

        /// <summary>The string's key, "Table.Name".</summary>
        public string Key { get; set; }

        /// <summary>The text given when no table holds the key.</summary>
        public string DefaultValue { get; set; }

        /// <summary>The assembly whose string tables are read.</summary>
        protected Assembly CurrentAssembly { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            string key = Key ?? string.Empty;
            string defaultValue = DefaultValue ?? key;
            if (CurrentAssembly == null)
                return defaultValue;
            string table = "Resources";
            int dot = key.IndexOf('.');
            if (dot > 0)
            {
                table = key.Substring(0, dot);
                key = key.Substring(dot + 1);
            }
            return C1Localizer.GetString(CurrentAssembly.GetName().Name, table, key, defaultValue);
        }
    }
}
