/*
 * Supplies localized text for the tree view. Two attribute classes tie property descriptions and
 * categories to DesignStrings as their resource source. DesignStrings holds design-time text and
 * Strings holds runtime text and errors, each exposed as a static property. Every getter calls
 * StringsManager.GetString with its own accessor (MethodBase.GetCurrentMethod()) as the lookup
 * identity and an English literal as the default text. Each class also has a settable static
 * ResourceManager and a UICulture, and the two differ in how they read the culture.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Resources.Tools;
using System.Text;

namespace C1.Win.TreeView.Localization
{
	/// <summary>
	/// Passes typeof(DesignStrings) to the base, so a key such as "CheckListItemStyles.Default" is
	/// looked up against DesignStrings, with the English description given alongside.
	/// </summary>
	[System.AttributeUsage(AttributeTargets.All)]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
	{
		public C1DescriptionAttribute(string key, string description) : base(typeof(DesignStrings), key, description) { }
	}

	[System.AttributeUsage(AttributeTargets.All)]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
	{
		/// <summary>
		/// With only a name, the base gets no separate key. The two-argument overload at the next
		/// line supplies both a key and the English category name.
		/// </summary>
		public C1CategoryAttribute(string categoryName) : base(typeof(DesignStrings), categoryName) { }
		public C1CategoryAttribute(string key, string categoryName) : base(typeof(DesignStrings), key, categoryName) { }
	}

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public static class DesignStrings
	{
		/// <summary>
		/// Stays null until something assigns it through ResourceManager, since nothing in this
		/// class creates one.
		/// </summary>
		private static ResourceManager _rm;

		public static ResourceManager ResourceManager { get => _rm; set => _rm = value; }

		private static CultureInfo _ci;

		public static CultureInfo UICulture
		{
			get
			{
				// The culture is read once, on first access, and then cached. A later change to
				// CultureInfo.CurrentUICulture is not picked up here, unlike Strings.UICulture.
				if (_ci == null)
					_ci = CultureInfo.CurrentUICulture;
				return _ci;
			}
		}
		/// <summary>
		/// MethodBase.GetCurrentMethod() inside a getter returns the compiler-generated accessor,
		/// here get_StrAboutVerbCaption, so each property identifies itself without a hand-written
		/// key. The "{0}" placeholder must be filled by the caller with string.Format.
		/// </summary>
		public static string StrAboutVerbCaption { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "About {0}"); } }

		public static string EditItems { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit items..."); } }

		public static string NewItem { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "New item"); } }

		public static string EditNodes { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit nodes..."); } }

		public static string EditColumns { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit columns..."); } }

		public static string NewColName { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "New Column"); } }

		public static string NewNodeName { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "New node"); } }

		public static string FieldNameColumnName { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Field name"); } }

		/// <summary>
		/// Caption and text form a pair for one confirmation prompt. RemoveImagesDialogCaption and
		/// RemoveImagesDialogText below follow the same pattern.
		/// </summary>
		public static string RemoveFieldDialogCaption { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Node will be removed."); } }

		public static string RemoveFieldDialogText { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Do you want to remove this node?"); } }

		public static string RemoveImagesDialogCaption { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Images will be removed."); } }

		public static string RemoveImagesDialogText { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Do you want to remove images from ImageList?"); } }

		public static string CheckAll { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Check all nodes."); } }

		public static string UncheckAll { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Uncheck all nodes."); } }
	}

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	public static class Strings
	{
		static ResourceManager s_ResourceManager;

		public static ResourceManager ResourceManager { get => s_ResourceManager; set => s_ResourceManager = value; }

		/// <summary>
		/// Unlike DesignStrings.UICulture, nothing is cached: every read returns the thread's
		/// current UI culture at that moment.
		/// </summary>
		public static CultureInfo UICulture
		{
			get { return CultureInfo.CurrentUICulture; }
		}

		/// <summary>
		/// The "{0}" slot takes the column identifier, so callers must format the returned string
		/// before showing it.
		/// </summary>
		public static string EditExpression { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit Expression of the {0} column."); } }

		public static string SelectAll { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Select All"); } }

		public static string UnselectAll { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Unselect All"); } }

		/// <summary>
		/// Getters here declare their accessors on Strings.Errors, so the MethodBase passed to
		/// StringsManager carries this nested type rather than Strings.
		/// </summary>
		public static class Errors
		{
			public static string NoTreeViewInXml { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot find 'C1TreeView' node in Xml document."); } }

			public static string InvalidExpressionColumnName { get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "The Name property of the expression column cannot be empty."); } }
		}
	}
}
