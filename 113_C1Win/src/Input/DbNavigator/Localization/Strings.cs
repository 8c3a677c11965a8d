/*
 * Runtime texts for the navigator, grouped into nested classes for error messages, general UI text
 * and button tool tips. Every property passes its own getter, via MethodBase.GetCurrentMethod,
 * together with an English default to StringsManager.GetString and returns the result.
 */
using System.Globalization;
using System.Reflection;
using System.Resources;
using SmartAssembly.Attributes;

namespace C1.Win.Input.DbNavigator.Localization
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    public static class Strings
    {
        #region fields

        /// <summary>
        /// Null until assigned through ResourceManager; this class never sets it itself.
        /// </summary>
        private static ResourceManager s_ResourceManager;

        #endregion

        #region public

        /// <summary>
        /// Manager used to retrieve localized strings from the resource table.
        /// </summary>
        public static ResourceManager ResourceManager
        {
            get { return s_ResourceManager; }
            set { s_ResourceManager = value; }
        }
        #endregion

        #region UI

        /// <summary>
        /// UI culture. Set to CurrentUICulture. If thread's language changes, this reflects it. 
        /// </summary>
        public static CultureInfo UICulture
        {
            // Read fresh on every access rather than cached, so a change to the thread's UI
            // culture takes effect at once.
            get { return CultureInfo.CurrentUICulture; }
        }

        #endregion

        #region Strings
            /// <summary>
            /// Error texts. EmptyPropertyName is the message NavModel.SetProperty throws when it is
            /// given no property name.
            /// </summary>
            public static class Errors {
                /// <summary>
                /// "Property name can't be empty."
                /// </summary>
                public static string EmptyPropertyName {
                    get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Property name can't be empty."); }
                }
            }


            public static class UI {
                /// <summary>
                /// "of {1}"
                /// </summary>
                public static string OfFmt {
                    // The placeholder is {1}, not {0}, so the format call needs at least two
                    // arguments with the total second. For example, string.Format(OfFmt, 3, 10)
                    // gives "of 10".
                    get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "of {1}"); }
                }
            

                /// <summary>
                /// "Do you want to delete the row?"
                /// </summary>
                public static string ConfirmRecordDelete {
                    get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Do you want to delete the row?"); }
                }
            }


            /// <summary>
            /// Tool tip texts named after the button kinds that NavModel.Populate adds, plus a
            /// MoreButton text.
            /// </summary>
            public static class ToolTips {
                /// <summary>
                /// "First record"
                /// </summary>
                public static string First {
                    get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "First record"); }
                }
            

                /// <summary>
                /// "Previous record"
                /// </summary>
                public static string Previous {
                    get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Previous record"); }
                }
            

                /// <summary>
                /// "Next record"
                /// </summary>
                public static string Next {
                    get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Next record"); }
                }
            

                /// <summary>
                /// "Last record"
                /// </summary>
                public static string Last {
                    get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Last record"); }
                }
            

                /// <summary>
                /// "Add record"
                /// </summary>
                public static string Add {
                    get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add record"); }
                }
            

                /// <summary>
                /// "Delete record"
                /// </summary>
                public static string Delete {
                    get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Delete record"); }
                }
            

                /// <summary>
                /// "Apply"
                /// </summary>
                public static string Apply {
                    get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Apply"); }
                }
            

                /// <summary>
                /// "Cancel"
                /// </summary>
                public static string Cancel {
                    get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cancel"); }
                }
            

                /// <summary>
                /// "Refresh"
                /// </summary>
                public static string Refresh {
                    get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Refresh"); }
                }
            

                /// <summary>
                /// "More Items..."
                /// </summary>
                public static string MoreButton {
                    get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "More Items..."); }
                }
            }

        #endregion
    }
}
