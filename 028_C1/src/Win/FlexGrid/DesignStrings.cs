/*
 * Supplies the localizable text for the grid's design-time surfaces: messages about selected
 * columns, task and designer labels, confirmation messages, and the labels of the style editor's
 * alignment controls. Every text property is a getter that passes StringsManager its own accessor,
 * obtained through MethodBase.GetCurrentMethod, together with the English default text, and
 * returns the result. Nothing is cached, so each read performs the lookup again. The nested
 * Messages and StyleEditorUIControl classes follow the same pattern. ResourceManager and UICulture
 * keep state of their own, but none of the text getters shown here read it.
 */
using System;
using System.Resources;
using System.Globalization;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Hides the class from code-completion lists in the editor; it remains public, so code can
    /// still reference it by name.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static class DesignStrings
	{
        /// <summary>
        /// Backing store for ResourceManager. It stays null until a caller assigns it, and the text
        /// getters in this class never read it.
        /// </summary>
        private static ResourceManager _rm;
        /// <summary>
        /// Culture that UICulture caches on its first read; null until then.
        /// </summary>
        private static CultureInfo _ci;
        /// <summary>
        /// Static, so a value assigned here is seen by every later reader in the same application
        /// domain; assigning null simply clears it.
        /// </summary>
        public static ResourceManager ResourceManager
        {
            get
            {
                return _rm;
            }
            set
            {
                _rm = value;
            }

        }

        /// <summary>
        /// Returns the UI culture captured the first time this property is read. Because _ci is
        /// never refreshed, a later change to CultureInfo.CurrentUICulture is not reflected here;
        /// the culture returned is that of whichever thread read the property first.
        /// </summary>
        public static CultureInfo UICulture
        {
            get
            {
                // Only the first read, while _ci is still null, consults the current thread; every
                // later read returns that stored object.
                if (_ci == null)
                {
                    _ci = CultureInfo.CurrentUICulture;
                }
                return _ci;
            }
        }

        /// <summary>
        /// Each getter passes the MethodBase of its own accessor, here get_NoColumnSelected, so
        /// renaming a property changes what StringsManager receives. The second argument is the
        /// English text, and whatever comes back is returned directly without being kept.
        /// </summary>
        public static string NoColumnSelected               { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "No columns selected."); } }
        /// <summary>
        /// Format string with one placeholder, {0}. Filled with a column name such as Amount, the
        /// English text reads "Column Amount selected." A translation needs {0} for the name to
        /// appear.
        /// </summary>
        public static string OneColumnSelectedFmt           { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Column {0} selected."); } }
        /// <summary>
        /// Three placeholders: first column, last column and count. Arguments A, D and 4 give
        /// "Columns A-D selected (4 columns)." The count is a separate argument, so nothing here
        /// checks that it matches the span between the two names.
        /// </summary>
        public static string FewColumnsSelectedFmt          { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Columns {0}-{1} selected ({2} columns)."); } }

        /// <summary>
        /// The labels from here down to VisualStyle share the same getter shape and differ only in
        /// their accessor and default text.
        /// </summary>
        public static string ChooseDataSource               { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Choose Data Source"); } }
        public static string EnableAddingRows               { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Enable Adding Rows"); } }
        public static string EnableDeletingRows             { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Enable Deleting Rows"); } }
        public static string EnableEditing                  { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Enable Editing"); } }
        public static string EnableColumnReordering         { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Enable Column Reordering"); } }
        public static string EnableColumnFiltering          { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Enable Column Filtering"); } }
        /// <summary>
        /// The trailing ellipsis belongs to the default text itself, so a localized value carries
        /// its own ellipsis or none. The same holds for StylesEllipsis, CaptionStyleEllipsis and
        /// ColumnStyleEllipsis.
        /// </summary>
        public static string DesignerEllipsis               { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Designer..."); } }
        public static string StylesEllipsis                 { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Styles..."); } }
        public static string DisplayHiddenColumns           { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Display Hidden Columns"); } }
        public static string ColumnTasks                    { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Column Tasks"); } }
        /// <summary>
        /// The default text contains the grid's name; a localized value replaces the whole string,
        /// name included.
        /// </summary>
        public static string AboutFlexGrid                  { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "About C1FlexGrid"); } }
        public static string ColumnCaption                  { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Column Caption"); } }
        public static string DataField                      { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Data Field"); } }
        public static string DataType                       { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Data Type"); } }
        public static string EditMask                       { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Edit Mask"); } }
        public static string FormatString                   { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Format String"); } }
        public static string ComboList                      { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Combo List"); } }
        public static string AllowSorting                   { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Allow Sorting"); } }
        public static string AllowEditing                   { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Allow Editing"); } }
        public static string AllowResizing                  { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Allow Resizing"); } }
        public static string AllowDragging                  { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Allow Dragging"); } }
        public static string AllowMerging                   { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Allow Merging"); } }
        public static string AllowFiltering                 { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Allow Filtering"); } }
        public static string Visible                        { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Visible"); } }
        /// <summary>
        /// CaptionStyleEllipsis and CaptionStyle below are separate accessors with separate default
        /// texts, so translating one does not translate the other.
        /// </summary>
        public static string CaptionStyleEllipsis           { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Caption Style..."); } }
        public static string ColumnStyleEllipsis            { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Column Style..."); } }
        public static string FlexGridTasks                  { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "C1FlexGrid Tasks"); } }
        public static string CaptionStyle                   { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Caption Style"); } }
        /// <summary>
        /// ColumnStyle and ColumnStyleEllipsis differ only in the ellipsis, yet each is looked up
        /// under its own accessor.
        /// </summary>
        public static string ColumnStyle                    { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Column Style"); } }
        public static string CustomStyles                   { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Custom Styles"); } }
        public static string BuiltInStyles                  { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Built-In Styles"); } }
        public static string PreviewValue                   { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Preview Value"); } }
        /// <summary>
        /// Unlike the neighbouring labels, the default text here has no space between the two
        /// words.
        /// </summary>
        public static string VisualStyle                    { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "VisualStyle"); } }

		/// <summary>
		/// Declare resources of messages to feedback to the user.
		/// </summary>
		public static class Messages
		{
            /// <summary>
            /// Messages reuses the same lookup. The accessor passed is declared on the nested
            /// class, so its declaring type is Messages rather than DesignStrings.
            /// </summary>
            public static string InvalidName               { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Sorry, this name is invalid."); } }
            public static string ConfirmClearStyles        { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Are you sure you want to clear all styles?"); } }
            /// <summary>
            /// A short default text without trailing punctuation, unlike the full-sentence messages
            /// around it.
            /// </summary>
            public static string PleaseConfirm             { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Please confirm"); } }
            /// <summary>
            /// The default text quotes the Aggregate setting and its None value literally, as a
            /// setting name and value rather than as prose.
            /// </summary>
            public static string DisabledExpression        { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "You need to set Aggregate = None to use the expression."); } }
        }

        /// <summary>
        /// Labels for the style editor's alignment choices: seven text alignments, followed by nine
        /// image positions that cover left, center and right against top, middle and bottom.
        /// </summary>
        public static class StyleEditorUIControl
        {
            /// <summary>
            /// The text-alignment entries mix vertical choices (Top, Bottom, Middle) with
            /// horizontal ones (Left, General, Center, Right), each under its own key.
            /// </summary>
            public static string TtTextAlignTop            { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Align Top"); } }
            public static string TtTextAlignBottom         { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Align Bottom"); } }
            public static string TtTextAlignMiddle         { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Align Middle"); } }
            public static string TtTextAlignLeft           { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Align Left"); } }
            public static string TtTextAlignGeneral        { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Align General"); } }
            public static string TtTextAlignCenter         { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Align Center"); } }
            public static string TtTextAlignRight          { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Align Right"); } }
            /// <summary>
            /// Image-position entries name the horizontal part first and the vertical part second;
            /// for example, TtImgRightTop gives "Right Top".
            /// </summary>
            public static string TtImgLeftTop              { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Left Top"); } }
            public static string TtImgCenterTop            { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Center Top"); } }
            public static string TtImgRightTop             { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Right Top"); } }
            /// <summary>
            /// Where a property name says Center for the vertical part, the default text says
            /// Middle: TtImgLeftCenter gives "Left Middle", and TtImgCenterCenter gives "Center
            /// Middle".
            /// </summary>
            public static string TtImgLeftCenter           { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Left Middle"); } }
            public static string TtImgCenterCenter         { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Center Middle"); } }
            public static string TtImgRightCenter          { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Right Middle"); } }
            public static string TtImgLeftBottom           { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Left Bottom"); } }
            public static string TtImgCenterBottom         { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Center Bottom"); } }
            /// <summary>
            /// Last of the nine positions. Declaration order has no effect on lookup, because each
            /// getter identifies itself by its own accessor.
            /// </summary>
            public static string TtImgRightBottom          { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Right Bottom"); } }
        }
    }
}
