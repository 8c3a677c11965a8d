using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Documents;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using BELVIVAN.Themes.Primitives;
using System.Collections.ObjectModel;

namespace BELVIVAN.Themes
{
    using System = global::System;

    /// <summary>
    /// Every constructor builds one merged XAML stream and hands it to the base. The shared generic
    /// document of the loaded C1 assemblies is built once in the static constructor and added to
    /// every part-based merge.
    /// </summary>
    public abstract class C1Theme : Theme
    {
        /// <summary>
        /// Occurs when one or more errors are produced when loading a theme.
        /// </summary>
        public static event EventHandler<C1ThemeLoadingErrorEventArgs> LoadingError;

        internal const string RunTimeNameSuffix = "";

        internal const string prefix = "BELVIVAN";

        private static List<string> _assemblyNames;

        public static XDocument _c1GenericsMergedDoc;
        public static List<string> _c1MergeErrors;

        private const string C1_Theming_Namespace = "BELVIVAN.Themes";
        private const string MS_Theming_Namespace = "Theme";

        private static Collection<Type> _inheritedTypes;

        /// <summary>
        /// Runs once, before first use of the type. Only assemblies that
        /// MiscUtils.FindLoadedAssembly finds at that moment contribute; the merged document is not
        /// rebuilt here afterwards.
        /// </summary>
        static C1Theme()
        {
            // List of assemblies that need styling.
            _assemblyNames = new List<string>()
            {
                "BELVIVAN.Core",
                "BELVIVAN.Accordion",
                "BELVIVAN.BarCode",
                "BELVIVAN.Calendar",
                "BELVIVAN.Chart",
                "BELVIVAN.Chart.Finance",
                "BELVIVAN.ColorPicker",
                "BELVIVAN.DataFilter",
                "BELVIVAN.DataPager",
                "BELVIVAN.DateTimeEditors",
                "BELVIVAN.Docking",
                "BELVIVAN.Grid",
                "BELVIVAN.GridControl",
                "BELVIVAN.Input",
                "BELVIVAN.ListView",
                "BELVIVAN.Maps",
                "BELVIVAN.Menu",
                "BELVIVAN.Pivot",
                "BELVIVAN.PropertyGrid",
                "BELVIVAN.Ribbon",
                "BELVIVAN.RichTextBox",
                "BELVIVAN.RichTextBox.Ribbon",
                "BELVIVAN.Schedule",
                "BELVIVAN.Sparkline",
                "BELVIVAN.GanttView",
                "BELVIVAN.TabControl",
                "BELVIVAN.TreeView",
                "BELVIVAN.Viewer"
            };

            _inheritedTypes = new Collection<Type>();

            var session = new ThemingSession();
            var currentAssembly = Assembly.GetExecutingAssembly();

            // merge the generic resources of every loaded assembly
            foreach (var assemblyName in _assemblyNames)
            {
                if (MiscUtils.FindLoadedAssembly(assemblyName) != null)
                {
                    // The resource is looked up in this assembly, not in the control assembly,
                    // e.g. "BELVIVAN.Grid" gives "BELVIVAN.Themes.Generic.BELVIVAN.Grid.Generic.xaml".
                    var resource = "BELVIVAN.Themes.Generic." + assemblyName + ".Generic.xaml";
                    var document = GetDocument(currentAssembly, resource);
                    if (document != null)
                    {
                        session.Add(document, assemblyName, assemblyName);
                    }
                }
            }
            _c1GenericsMergedDoc = session.MergedDocument;

            // Kept so that every later Merge reports these errors again along with its own.
            _c1MergeErrors = session.Errors;
        }

        protected static string C1ResName(string themeName)
        {
            // E.g. "Dark" gives "BELVIVAN.Themes.Dark.xaml".
            return string.Format("{1}.{0}.xaml", themeName, C1_Theming_Namespace);
        }

        protected static string C1ResName(string themeName, string nsLastName)
        {
            // E.g. ("Dark", "Grid") gives "BELVIVAN.Themes.Grid.Dark.xaml".
            return string.Format("{0}.{1}.{2}.xaml", C1_Theming_Namespace, nsLastName, themeName);
        }

        private static string MSResName(string themeName)
        {
            // E.g. "Dark" gives "BELVIVAN.Themes.Dark.Theme.xaml".
            return string.Format("{1}.{0}.{2}.xaml", themeName, C1_Theming_Namespace, MS_Theming_Namespace);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Theme"/> class
        /// with theme of a specified name from a specified resource assembly.
        /// </summary>
        /// <param name="resAssembly">The resource assembly containing the theme.</param>
        /// <param name="themeName">The name of the theme within the resource assembly.</param>
        public C1Theme(Assembly resAssembly, string themeName)
            : base(Merge(resAssembly, C1ResName(themeName), resAssembly, MSResName(themeName), null, string.Empty))
        {
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Theme"/> class
        /// with theme of a specified name from a specified resource assembly,
        /// with overridden theme from another assembly and a specified URI source.
        /// </summary>
        /// <param name="resAssembly">The resource assembly containing the theme.</param>
        /// <param name="themeName">The name of the theme within the resource assembly.</param>
        /// <param name="assemblyOverrides">The assembly containing overridden theme resources.</param>
        /// <param name="customOverrides">The overriden theme resources.</param>
        public C1Theme(Assembly resAssembly, string themeName, Assembly assemblyOverrides, string customOverrides)
            : base(Merge(resAssembly, C1ResName(themeName), resAssembly, MSResName(themeName), assemblyOverrides, customOverrides))
        {
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Theme"/> class
        /// with theme of a specified name from a specified resource assembly,
        /// with overridden theme from another assembly and a specified URI source.
        /// </summary>
        /// <param name="assemblyName">The name of the assembly the theme belongs to.</param>
        /// <param name="themeUri">The URI of the theme resource within the application.</param>
        /// <param name="assemblyOverrides">The assembly containing overridden theme resources.</param>
        /// <param name="customOverrides">The overriden theme resources.</param>
        public C1Theme(string assemblyName, Uri themeUri, Assembly assemblyOverrides, string customOverrides)
            : base(Merge(assemblyName, themeUri, assemblyOverrides, customOverrides))
        {
            Initialize();
        }

        private static Stream Merge(string assemblyName, Uri themeUri, Assembly resAssembly3, string name3)
        {
            // If no stream is returned, the StreamReader constructor throws ArgumentNullException.
            // Only this one document is merged here; the shared generic document is not added.
            var xe = XDocument.Load(new StreamReader(MiscUtils.GetApplicationResourceStream(themeUri)));
            var session = new ThemingSession();
            session.Add(xe, "MergedDictionary", assemblyName);
            return Merge(session);
        }

        private static Stream Merge(
            Assembly resAssembly1, string name1,
            Assembly resAssembly2, string name2,
            Assembly resAssembly3, string name3)
        {
            // All parts go into After, so they are merged after the shared generic document: the
            // second part (the base theme) first, then the theme, then the overrides. A null
            // assembly drops its part.
            var parts = new C1ThemeParts
            {
                After = new List<C1ThemePart>(),
                Before = new List<C1ThemePart>()
            };

            if (resAssembly2 != null)
            {
                parts.After.Add(new C1ThemePart { Assembly = resAssembly2, UriSource = name2 });
            }

            if (resAssembly1 != null)
            {
                parts.After.Add(new C1ThemePart { Assembly = resAssembly1, UriSource = name1 });
            }

            if (resAssembly3 != null)
            {
                parts.After.Add(new C1ThemePart { Assembly = resAssembly3, UriSource = name3 });
            }

            return Merge(parts);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Theme"/> class
        /// from a specified resource assembly with specified nsLastName and theme.
        /// </summary>
        /// <param name="resAssembly">The resource assembly containing the theme.</param>
        /// <param name="themeName">The name of the theme within the resource assembly.</param>
        /// <param name="nsLastName">The individual namespace.</param>
        /// <param name="assemblyOverrides">The assembly containing overridden theme resources.</param>
        /// <param name="customOverrides">The overriden theme resources.</param>
        protected C1Theme(Assembly resAssembly, string themeName, string nsLastName, Assembly assemblyOverrides, string customOverrides)
            : base(Merge(resAssembly, C1ResName(themeName, nsLastName), resAssembly, MSResName(nsLastName), assemblyOverrides, customOverrides))
        {
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Theme"/> class
        /// with a specified URI source from a specified <i>assembly</i>.
        /// The file indicating base theme is taken from a specified <i>baseUri</i>.
        /// </summary>
        /// <param name="assembly">The assebmly from which to load resources.</param>
        /// <param name="overridesUri">The URI of the theme to load.</param>
        /// <param name="baseUri">The URI of the base theme.</param>
        /// <exception cref="C1ResourceNotFoundException">The specified resource could not be found
        /// in the specified assembly.</exception>
        public C1Theme(Assembly assembly, string overridesUri, string baseUri)
            : base(Merge(assembly, overridesUri, assembly, baseUri, null, string.Empty))
        {
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Theme"/> class
        /// from specified parent <paramref name="themeResourceStream"/>.
        /// </summary>
        /// <param name="themeResourceStream">The stream from which C1 theme resources are loaded.</param>
        protected C1Theme(Stream themeResourceStream)
            : base(themeResourceStream)
        {
            Initialize();
        }

        #region implementation

        /// <summary>
        /// Every constructor ends here, so a theme used as a container stretches itself and its
        /// content to the space it is given.
        /// </summary>
        private void Initialize()
        {
            base.HorizontalAlignment = HorizontalAlignment.Stretch;
            base.VerticalAlignment = VerticalAlignment.Stretch;
            base.HorizontalContentAlignment = HorizontalAlignment.Stretch;
            base.VerticalContentAlignment = VerticalAlignment.Stretch;
        }

        /// <summary>
        /// Merge order is Before, then the shared generic document, then After. Both lists must be
        /// non-null, because enumerating a null list throws NullReferenceException.
        /// </summary>
        protected static Stream Merge(C1ThemeParts parts)
        {
            var session = new ThemingSession();

            AddParts(session, parts.Before);
            // The label becomes "C1Theme.MergedC1Assemblies".
            session.Add(_c1GenericsMergedDoc, string.Format("{0}.{1}", typeof(C1Theme).Name, "MergedC1Assemblies"), "");
            AddParts(session, parts.After);

            return Merge(session);
        }

        /// <summary>
        /// The caller owns the returned MemoryStream. LoadingError is raised on every call, even
        /// when the error list is empty, so handlers should check Count.
        /// </summary>
        protected static Stream Merge(MergeSession session)
        {
            var stream = session.MergedDocument.ToMemoryStream();

            // Copied so that AddRange never grows the shared static list.
            var errors = new List<string>(_c1MergeErrors);
            errors.AddRange(session.Errors);

            OnLoadingError(errors, null);

            return stream;
        }

        protected static void AddParts(MergeSession session, List<C1ThemePart> list)
        {
            foreach (var part in list)
            {
                // A missing part throws C1ResourceNotFoundException and aborts the whole merge
                // rather than being skipped.
                var document = GetDocument(part.Assembly, part.UriSource);
                if (document != null)
                {
                    session.Add(document, part.Assembly.FullName, part.Assembly.FullName.Split(',')[0]);
                }
            }
        }

        private static XDocument GetDocumentFromApplication(string assemblyName, string resource)
        {
            var stream = MiscUtils.GetApplicationResourceStream(new Uri(assemblyName + resource, UriKind.Relative));

            return stream == null ? null : XDocumentExtensions.Load(stream);
        }

        protected static XDocument GetDocument(System.Reflection.Assembly assembly, string resourceName)
        {
            using var s = assembly.GetManifestResourceStream(resourceName);

            if (s == null)
            {
                // The message is formatted with the current culture; the Uri carries the manifest
                // resource name as a relative URI.
                throw new C1ResourceNotFoundException(
                    string.Format(System.Globalization.CultureInfo.CurrentCulture, "Resource not found at {0}", resourceName),
                    new Uri(resourceName, UriKind.Relative));
            }

            return XDocumentExtensions.Load(s);
        }

        protected static void OnLoadingError(IList<string> errors, C1Theme source)
        {
            // The sender is the source argument; the Theme property of the arguments is always
            // null here.
            LoadingError?.Invoke(source, new C1ThemeLoadingErrorEventArgs { Errors = errors, Theme = null });
        }

        #endregion implementation

        /// <summary>
        /// Gets or sets the font-family that is used when operational text
        /// (such as text in editors or tree structures) is rendered.
        /// </summary>
        public string DefaultFontFamily { get; set; }

        /// <summary>
        /// Gets the <see cref="ResourceDictionary"/> with resources of current C1 assemblies.
        /// </summary>
        public static ResourceDictionary GetDefaultResources()
        {
            // Each call parses anew and returns a new dictionary holding only the shared generic
            // resources; it also raises LoadingError with the static-constructor errors.
            var session = new ThemingSession();
            session.Add(_c1GenericsMergedDoc, string.Format("{0}.{1}", typeof(C1Theme).Name, "MergedC1Assemblies"), "");

            using var stream = Merge(session);

            var data = ResourceParser.ParseXaml(stream, true);

            // Yields null when the parsed root is not a ResourceDictionary.
            return XamlReader.Parse(data) as ResourceDictionary;
        }

        /// <summary>
        /// Gets the resources used for render. The returned value's fallback is the C1 resources.
        /// </summary>
        public static ResourceDictionary GetCurrentThemeResources(FrameworkElement element)
        {
            // This is the single dictionary that ApplyTheme placed there. With no merged
            // dictionaries it is null, and for a C1Theme the writes below then throw
            // NullReferenceException.
            var resources = element.Resources.MergedDictionaries.FirstOrDefault();

            if (element is C1Theme theme)
            {
                // Written into the shared dictionary, so the change is seen by every element that
                // merged it. A null DefaultFontFamily is stored as null, and ApplyTheme then keeps
                // the system font.
                resources["DefaultFontFamily"] = theme.DefaultFontFamily;
                // Only a locally set FontSize counts; inherited or styled sizes are ignored, and
                // ApplyTheme then keeps the system size.
                var value = theme.ReadLocalValue(Control.FontSizeProperty);
                if (value != DependencyProperty.UnsetValue)
                {
                    resources["DefaultFontSize"] = value;
                }
            }

            return resources;
        }

        /// <summary>
        /// Replaces every merged dictionary of the element with the given one, so a previous theme
        /// is removed.
        /// </summary>
        public static void ApplyTheme(FrameworkElement element, ResourceDictionary value)
        {
            var dictionary = element.Resources;

            dictionary.BeginInit();

            dictionary.MergedDictionaries.Clear();
            dictionary.MergedDictionaries.Add(value);

            // Despite the key name, the value must be a Brush. A missing or non-Brush value clears
            // the local value, so a previous theme's colour does not remain.
            if (value["ForegroundBrushColor"] is Brush b)
            {
                element.SetValue(Control.ForegroundProperty, b);
            }
            else
            {
                element.ClearValue(Control.ForegroundProperty);
            }

            if (value["WindowBackgroundBrush"] is Brush w)
            {
                element.SetValue(Control.BackgroundProperty, w);
            }
            else
            {
                element.ClearValue(Control.BackgroundProperty);
            }

            dictionary.EndInit();

            // Set default font-family:
            var family = SystemFonts.MessageFontFamily;
            TextBlock.SetFontFamily(element, family);
            TextElement.SetFontFamily(element, family);

            // Check for an override to default font-family on the theme:
            if (value.Contains("DefaultFontFamily"))
            {
                // Only apply the override when it is a string:
                if (value["DefaultFontFamily"] is string fontFamilyString)
                {
                    // A comma-separated list of names yields fallback families in that order.
                    family = new FontFamily(fontFamilyString);
                    TextBlock.SetFontFamily(element, family);
                    TextElement.SetFontFamily(element, family);
                }
            }

            // Set default font-size:
            TextBlock.SetFontSize(element, SystemFonts.MessageFontSize);
            // A DefaultFontSize entry must be a boxed double; the cast below throws
            // InvalidCastException for anything else, including null or a boxed int.
            TextElement.SetFontSize(element, SystemFonts.MessageFontSize);

            // Check for an override to default font-size on the theme:
            if (value.Contains("DefaultFontSize"))
            {
                // Apply the font size:
                var fontSize = (double)value["DefaultFontSize"];
                TextBlock.SetFontSize(element, fontSize);
                TextElement.SetFontSize(element, fontSize);
            }
        }

        /// <summary>
        /// Sets current resources of the Visual tree for the specified element
        /// to the settings provided by a specified theme.
        /// </summary>
        /// <param name="element">The visual element to apply the theme for.</param>
        /// <param name="theme">The theme to apply to the specified visual element.</param>
        public static void ApplyTheme(FrameworkElement element, Theme theme)
        {
            // A null theme gives an empty dictionary: foreground and background are cleared, and
            // the system message font family and size are applied.
            var values = theme == null ? new ResourceDictionary() : GetCurrentThemeResources(theme);

            ApplyTheme(element, values);

            // Adorners are drawn outside the element's subtree, so the adorner layer gets the same
            // resources. It is null when no AdornerDecorator is above the element.
            var layer = AdornerLayer.GetAdornerLayer(element);
            if (layer != null)
            {
                // The layer is shared by every element under the same decorator, so the theme
                // applied last wins for all their adorners.
                ApplyTheme(layer, values);
            }
        }

        public void Apply(FrameworkElement element)
        {
            ApplyTheme(element, this);
        }

        /// <summary>
        /// Gets the C1 Inherited styles.
        /// </summary>
        public static Collection<Type> InheritedTypes
        {
            // Created empty in the static constructor and shared by all themes; callers add to
            // this same instance.
            get { return _inheritedTypes; }
        }
    }

    /// <summary>
    /// Provides data for <see cref="C1Theme.LoadingError"/> event.
    /// </summary>
    public class C1ThemeLoadingErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Gets errors found when loading the theme.
        /// </summary>
        public IList<string> Errors
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets the theme that experienced a loading error.
        /// </summary>
        public C1Theme Theme
        {
            get;
            internal set;
        }
    }

    /// <summary>
    /// Both properties must be set before merging, because AddParts reads the resource from
    /// Assembly and uses its FullName.
    /// </summary>
    public struct C1ThemePart
    {
        /// <summary>
        /// gets or sets a reference to the assembly providing the
        /// resource.
        /// </summary>
        public Assembly Assembly { get; set; }
        /// <summary>
        /// Gets or sets a URI source of the entity to add.
        /// </summary>
        public string UriSource { get; set; }
    }

    /// <summary>
    /// The default value leaves both lists null; Merge enumerates both, so set each one, using an
    /// empty list when there are no parts.
    /// </summary>
    public struct C1ThemeParts
    {
        /// <summary>
        /// Gets or sets the parts merged after the shared resources.
        /// </summary>
        public List<C1ThemePart> After { get; set; }
        /// <summary>
        /// Gets or sets the parts merged before the shared resources.
        /// </summary>
        public List<C1ThemePart> Before { get; set; }
    }
}
