using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;
using SmartAssembly.Attributes;

namespace C1.Win.ExpressionEditor.Localization
{
	/// <summary>
	/// The strings contained within this class are translatable. If you would
	/// like to translate the strings, you should assign a ResourceManager to
	/// the static ResourceManager property before instantiating any C1 controls,
	/// and the controls will use the provided resources if they exist.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public static class DesignStrings
	{
		/// <summary>
		/// Gets or sets the ResourceManager used by this class.
		/// Assign this property with a valid resource manager to
		/// provide localized strings.
		/// </summary>
		public static ResourceManager ResourceManager
		{
			get { return _rm; }
			set { _rm = value; }
		}
		/// <summary>
		/// Gets or sets the culture used to find resources.
		/// </summary>
		public static CultureInfo UICulture
		{
			get
			{
				// The culture is captured on first read and kept; later changes to
				// CultureInfo.CurrentUICulture, on this or any other thread, do not affect the
				// value returned.
				if (_ci == null)
				{
					_ci = CultureInfo.CurrentUICulture;
				}
				return _ci;
			}
		}

		private static ResourceManager _rm;
		private static CultureInfo _ci;

        /// <summary>
        /// Gets or sets a value indicating whether to underline errors.
        /// </summary>
        public static string UnderlineErrors
        {
            // Each getter passes its own accessor from MethodBase.GetCurrentMethod() together with
            // the default English text. Renaming a property therefore changes what StringsManager
            // receives for it.
            get { return Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Gets or sets a value indicating whether to underline errors."); }
        }
        /// <summary>
        /// Gets or sets a value indicating whether to highlight syntax.
        /// </summary>
        public static string SyntaxHighlighting
        {
            get { return Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Gets or sets a value indicating whether to highlight syntax."); }
        }
        /// <summary>
        /// Gets or sets the object used as the data source.
        /// </summary>
        public static string DataSource
        {
            get { return Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Gets or sets the object used as the data source."); }
        }
        /// <summary>
        /// Gets or sets the specific list in a DataSource object.
        /// </summary>
        public static string DataMember
        {
            get { return Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Gets or sets the specific list in a DataSource object."); }
        }
        /// <summary>
        /// Gets or sets related expression editor control.
        /// </summary>
        public static string ExpressionEditor
        {
            get { return Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Gets or sets related expression editor control."); }
        }
        /// <summary>
        /// These captions carry no summary, but they are looked up the same way as the documented
        /// texts above.
        /// </summary>
        public static string ResetCategories
        {
            get { return Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Reset categories"); }
        }
        public static string ChooseDataSource
        {
            get { return Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Choose Data Source"); }
        }
        public static string SetDataMember
        {
            get { return Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Set Data Member"); }
        }
        public static string EnableUnderlineErrors
        {
            get { return Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Enable Underline Errors"); }
        }
        public static string EnableSyntaxHighlighting
        {
            get { return Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Enable Syntax Highlighting"); }
        }
        public static string ChooseExpressionEditor
        {
            get { return Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Choose C1ExpressionEditor"); }
        }
        /// <summary>
        /// ExpressionCategories collection editor
        /// </summary>
        public static string ExpressionItemCategoriesCollectionUITypeEditor
        {
            get { return Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "ExpressionCategories collection editor."); }
        }
        public static string StrAboutVerbCaption
        {
            // The text contains a {0} placeholder and is meant for string.Format with one
            // argument; a translation must keep the placeholder.
            get { return Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "About {0}"); }
        }
        /// <summary>
        /// Data
        /// </summary>
        public static string Data
        {
            get { return Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Data"); }
        }
        /// <summary>
        /// Appearance
        /// </summary>
        public static string Appearance
        {
            get { return Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Appearance"); }
        }
        /// <summary>
        /// OK
        /// </summary>
        public static string OK
        {
            get { return Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "OK"); }
        }
        /// <summary>
        /// Cancel
        /// </summary>
        public static string Cancel
        {
            get { return Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cancel"); }
        }
        /// <summary>
        /// Apply
        /// </summary>
        public static string Apply
        {
            get { return Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Apply"); }
        }
	}
}
