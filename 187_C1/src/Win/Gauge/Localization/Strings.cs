/*
 * Supplies the gauge library's user-facing message texts, each tied to the property accessor that
 * asks for it. A static ResourceManager slot can be set and read by other code, and UICulture
 * reports the current thread's UI culture. Each property in the nested Common class passes its own
 * getter method and an English text to StringsManager.GetString and returns whatever that call
 * gives back. Nothing is cached here, so every read makes a new lookup call.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using System.Globalization;
using System.Resources;

namespace C1.Win.Gauge.Localization
{
    /// <summary>
    /// Represents strongly typed messages from Resx localization resource files.
    /// </summary>
    [global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [global::SmartAssembly.Attributes.DoNotObfuscateType]
    public static class Strings
    {
        /// <summary>
        /// Static and never assigned inside this class, so it stays null until some caller sets
        /// ResourceManager. All threads share the one value.
        /// </summary>
        private static ResourceManager s_ResourceManager;

        /// <summary>
        /// Gets or sets strongly typed ResourceManager based on the resources.
        /// </summary>
        public static ResourceManager ResourceManager
        {
            // Returns the stored manager as it is, null included.
            get 
            {
                return s_ResourceManager;
            }

            // Replaces the shared manager with no check, so null is accepted.
            set 
            {
                s_ResourceManager = value;
            }
        }
        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all 
        /// resource lookups using this strongly typed resource class.
        /// </summary>
        public static CultureInfo UICulture
        {
            // Read-only, with no setter and no backing field. Each read returns the
            // CurrentUICulture the calling thread has at that moment.
            get
            {
                return CultureInfo.CurrentUICulture;
            }
        }

        /// <summary>
        /// Resources for the Common category.
        /// </summary>
        public static class Common
        {
            public static string ArgumentException
            {
                // GetCurrentMethod here yields this getter itself (get_ArgumentException). That
                // lets GetString tell the properties apart without a separate key string.
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid parameter.");
                }
            }
                        
            public static string CanNotIncrementValue
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Can't increment Value of an orphan C1GaugePointer.");
                }
            }
            
            public static string CanNotUpdateValue
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Can't update Value of an orphan C1GaugePointer.");
                }
            }
            
            public static string DefinitionOfGaugeNotFound
            {
                // The text has a {0} placeholder, so a caller must pass it through string.Format
                // with one argument. For example, "C1BulletGraph" gives "Definition of
                // C1BulletGraph is not found."
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Definition of {0} is not found.");
                }
            }
            
            public static string DefinitionOfViewNotFound
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Definition of {0} view is not found.");
                }
            }
            
            public static string DefinitionOfContainerNotFound
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Definition of a Gauge Container is not found.");
                }
            }
            
            public static string ContainerViewNotFound
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Definition of a View for the Gauge Container is not found.");
                }
            }
            
            public static string NotDerivedFromX
            {
                // The {0} sits inside quotes. Formatting with "Control" yields "Item does not
                // derive from 'Control'."
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Item does not derive from '{0}'.");
                }
            }
            
            public static string GaugeAlreadyAdded
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The Gauge has already been added to some container.");
                }
            }
            
            public static string WrongTypeOfValue
            {
                // This is also a one-placeholder format string, filled with the name of the
                // expected type.
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The type of the given value is not '{0}'.");
                }
            }

            public static string ItemAlreadyAdded
            {
                // The {0} is filled with whatever item kind the caller passes, so one text can
                // name different items.
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "This {0} has already been added to another collection.");
                }
            }
            
            public static string PointerAlreadyUsed
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "This C1GaugePointer is already used in some Gauge.");
                }
            }
            
            public static string ViewCreatedForOtherGauge
            {
                // The {0} is filled by the caller. The container variant below has no placeholder
                // and needs no formatting.
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "This View was created for the other instance of {0}.");
                }
            }
            
            public static string ViewCreatedForOtherContainer
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "This View was created for the other instance of the Gauge Container.");
                }
            }
        }
    }
}
