/*
 * Holds the fixed values and the localized menu and caption texts that the gauge design-time
 * classes share, so they all read the same key names, resource prefix and strings.
 */
using C1.Win.Gauge.Localization;

namespace PelteVex.Design.C1Gauge
{
	internal class DesignConst
	{
        #region Const values
		internal const string TemplatesValueName = "TemplatesPath";
		/// <summary>
		/// Registry subkey path, relative to a hive chosen by the caller, that goes with
		/// TemplatesValueName.
		/// </summary>
		internal const string TemplatesRegPath = @"Software\VelteNor\C1Gauge";
		/// <summary>
		/// Ends with a dot, so appending a resource name forms a dotted manifest resource name.
		/// </summary>
		internal const string ResourcePrefix = @"C1.Win.Gauge.Gauges.";
		internal const int HatchPreviewWidth = 20;
		#endregion
        #region Localized value
        /// <summary>
        /// These static readonly fields are read once when the type is initialized, so they keep
        /// the localized text current at that moment.
        /// </summary>
        internal static readonly string CategorizedMenuItemText = DesignStrings.Misc.Categorized;
        internal static readonly string AlphabeticMenuItemText = DesignStrings.Misc.Alphabetic;
        internal static readonly string ResetValueMenuItemText = DesignStrings.Misc.Reset;
        internal static readonly string DescriptionMenuItemText = DesignStrings.Misc.Description;
        internal static readonly string LoadTemplateCaption= DesignStrings.Misc.LoadFromTemplate;
        internal static readonly string DefaultGalleryCaption = DesignStrings.Misc.BuiltInGallery;
        internal static readonly string DefaultGroupName = DesignStrings.Misc.DefaultItem;
        internal static readonly string EmptyGaugeName = DesignStrings.Misc.EmptyItem;
        #endregion
    }
}
