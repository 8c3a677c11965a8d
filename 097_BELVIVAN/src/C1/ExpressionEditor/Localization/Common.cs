namespace C1.ExpressionEditor.Localization
{
    using System;
    using System.Globalization;
    using System.Resources;
    using System.Text.RegularExpressions;
    using System.Windows;

    // declare a non-static class (otherwise cannot inherit from it)
    public class Common<R> where R : Common<R>, new()
    {
        private static ResourceManager _resMgrC1;
        private static ResourceManager _resMgrApp;

        /// <summary>
        /// Creates the resource managers on first access and reuses them; S is a value type that
        /// only forwards lookups to them.
        /// </summary>
        public static S ResourceManager
        {
            get
            {
                if (_resMgrC1 == null)
                {
                    // Takes the simple assembly name from the full name, then strips a dot
                    // followed by a digit, e.g. "Lib.4.6.2" becomes "Lib.6.2" because each match
                    // removes only the dot and its first digit.
                    string baseName = typeof(R).Assembly.FullName.Split(',')[0];
                    baseName = Regex.Replace(baseName, @"\.\d", "");

                    var className = typeof(R).Name.Replace("_", ".");
                    var classNamespace = typeof(R).Namespace;
                    if (baseName == "BELVIVAN.Extended")
                    {
                        // The Extended DLL doesn't share the common namespace with the other DLLs but uses the Control base namespace. Explicitly specify it:
                        classNamespace = "BELVIVAN.Extended.Resources";
                    }
                    else
                    {
                        // Resources in Theme assembly are in a WPF folder (BELVIVAN.Theme.*) NOT in a Silverlight folder C1.Silverlight.Theme (which was part of Silverlight)
                        // If the resource ResourceManager / Type lookup fails, try making it the WPF namespace
                        classNamespace = classNamespace.Replace("Silverlight", "WPF");
                    }

                    // The library's own strings always come from this fixed resource name,
                    // whatever className and classNamespace hold.
                    _resMgrC1 = new ResourceManager("BELVIVAN.ExpressionEditor.Shared.Localization.RuntimeLocalizationStrings", typeof(R).Assembly);

                    var app = Application.Current;
                    if (app != null)
                    {
                        var mainType = app.GetType();
                        var mainAssembly = mainType.Assembly;
                        // An application can override strings with a resource named after its main
                        // type's namespace plus ".Resources." plus baseName; if no culture has
                        // that set, the second name without ".Resources" is tried.
                        _resMgrApp = new ResourceManager(mainType.Namespace + ".Resources." + baseName, mainAssembly);
                        CheckResourceSetExists();

                        if (_resMgrApp == null)
                        {
                            _resMgrApp = new ResourceManager(mainType.Namespace + "." + baseName, mainAssembly);
                            CheckResourceSetExists();
                        }
                    }
                }

                return new S();
            }
        }

        // Find the requested resource set if available; otherwise go to parent cultures until finding something that is available
        // necessary to fix the CodeReview-US 10.1 issue with French Canada. They fall back to English, but US English is not a parent of CA English
        private static void CheckResourceSetExists()
        {
            try
            {
                var culture = CultureInfo.CurrentUICulture;
                while (true)
                {
                    // Walks up parent cultures until one has a resource set. Reaching invariant
                    // with nothing found, or any exception, clears _resMgrApp so lookups fall back
                    // to the library resources.
                    if (_resMgrApp.GetResourceSet(culture, true, false) != null)
                    {
                        break;
                    }

                    if (culture == CultureInfo.InvariantCulture)
                    {
                        _resMgrApp = null;
                        break;
                    }

                    culture = culture.Parent;
                }
            }
            catch
            {
                _resMgrApp = null;
            }
        }

        public struct S
        {
            public string GetString(string name, CultureInfo culture)
            {
                // An application string wins when found; if the lookup throws, the library
                // resource is used. A null result from the app manager also falls back to the library resource.
                if (_resMgrApp != null)
                {
                    try
                    {
                        var result = _resMgrApp.GetString(name, culture);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                    catch
                    {
                    }
                }

                return _resMgrC1.GetString(name, culture);
            }
        }
    }
}
