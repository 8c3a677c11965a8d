/*
 * Supplies the designer's user-visible text: captions, tooltips, menu labels, field descriptions
 * and exception messages. Every property getter passes two arguments to StringsManager.GetString
 * and returns its result: its own method, obtained through MethodInfo.GetCurrentMethod, and an
 * English string. Each lookup is therefore tied to that getter and to the nested class declaring
 * it. Nested static classes group the text by the designer part it belongs to. Names ending in Fmt
 * mostly hold numbered placeholders such as {0}. Tooltip text marks line breaks with <br> and bold
 * with <b>, not with newline characters.
 */
namespace C1.Win.FlexReport.FlexDesigner
{
	using System;
	using System.Reflection;
	using System.Resources;
	public class Strings
	{
		// Introduces a way of substituting resource manager.
		public static ResourceManager ResourceManager
		{
			// Returns whatever was last assigned; s_ResourceManager has no initializer, so this is
			// null until the setter has been called.
			get
			{
				return s_ResourceManager;
			}
			set
			{
				s_ResourceManager = value;
			}
		}
		/// <summary>
		/// Unlike DesignStrings.UICulture, nothing is cached here: every read returns the thread's
		/// CurrentUICulture at that moment.
		/// </summary>
		public static System.Globalization.CultureInfo UICulture
		{
			// Returns the current language currently in effect.
			get
			{
				return System.Globalization.CultureInfo.CurrentUICulture;
			}
		}
        /// <summary>
        /// Has no placeholders, so the returned text can be shown as it is.
        /// </summary>
        public static string NotSpecified
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Not Specified");
            }
        }
        /// <summary>
        /// Joins two values with a slash, so formatting with "Detail" and "Sub1" gives "Detail /
        /// Sub1".
        /// </summary>
        public static string SectionSubSectionCaptionFmt
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "{0} / {1}");
            }
        }
        /// <summary>
        /// Wraps a single value in angle brackets, so formatting with "2" gives "&lt;2&gt;".
        /// </summary>
        public static string UnnamedSubSectionFmt
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "<{0}>");
            }
        }
        /// <summary>
        /// The three Undo exception texts differ only in the operation name. Each one says its call
        /// is meant for top-level operations only.
        /// </summary>
        public static string Exception_Undo_CreateSavedState
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Undo_CreateSavedState is for top-level operations only.");
            }
        }
        public static string Exception_Undo_PushSavedState
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Undo_PushSavedState is for top-level operations only.");
            }
        }
        public static string Exception_Undo_DiscardSavedState
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Undo_DiscardSavedState is for top-level operations only.");
            }
        }
        /// <summary>
        /// Exception message text with no placeholders; the question at its end is part of the
        /// message.
        /// </summary>
        public static string Exception_MakeUniqueFieldName
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot make unique name. Too many objects in the collection?");
            }
        }
        /// <summary>
        /// Requires an array of at least three values; the message below, from a different getter,
        /// requires at least two levels instead.
        /// </summary>
        public static string Exception_BorderMulti
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "BorderMulti needs an array with at least three values.");
            }
        }
        public static string Exception_BuildMultiBorder
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "BorderMulti needs at least two levels");
            }
        }
        /// <summary>
        /// Plain text naming a platform requirement, with no placeholders.
        /// </summary>
        public static string DXSupportInfo
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Requires Windows 7 Platform Update");
            }
        }
        /// <summary>
        /// Backing field for ResourceManager. Being static, one assignment is seen by every reader
        /// of Strings.ResourceManager.
        /// </summary>
        private static ResourceManager s_ResourceManager;

        /// <summary>
        /// The class is not static, so this public constructor lets instances be created, though
        /// every member shown is static.
        /// </summary>
        public Strings()
        {
        }

        /// <summary>
        /// Chart messages for a chart with no series. NoSeriesSpecified splits its two sentences
        /// with \n, not &lt;br&gt;.
        /// </summary>
        public static class FlexChartField
        {
            public static string NoSeriesSpecified
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "No Series specified for {0}.\nUse Series property to add series.");
                }
            }
            public static string NoSeriesUseGroups
            {
                get
                {
                    // Placeholder {2} appears twice, and composite formatting reuses the same
                    // argument, so three arguments are enough: 2, 1 and "Chart1" begin the text as
                    // "2 CategoryGroups and 1 SeriesGroups specified for Chart1".
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "{0} CategoryGroups and {1} SeriesGroups specified for {2}, but where are no series in {2}.Series collection which should display grouped data.");
                }
            }
            /// <summary>
            /// A single word with no placeholder, looked up through its own getter like every other
            /// entry.
            /// </summary>
            public static string Series
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Series");
                }
            }
        }
        /// <summary>
        /// Tooltip texts. Line breaks are written as &lt;br&gt; and emphasis as
        /// &lt;b&gt;…&lt;/b&gt;, so showing this text as plain text would display the tags
        /// literally.
        /// </summary>
        public static class Tooltips
        {
            public static string ReportSelector
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Click to select the report object.<br>Selected objects' properties are shown in the Properties window.");
                }
            }
            public static string LeftIndicatorMargin
            {
                get
                {
                    // Three sentences, each separated by <br>, and no placeholders.
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicator strip shows color-coded section types.<br>Headers and footers of the same type have the same color.<br>Sub-sections in a section are indicated by lighter tones of the base color.");
                }
            }
            public static string SectionCollapseButton
            {
                get
                {
                    // The section-level and band-level collapse tooltips differ only in scope: all
                    // sub-sections here, the current sub-section in the next one.
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Collapse or expand all sub-sections within the current section.<br>Note that when moved or resized, fields snap only to objects in expanded sections.");
                }
            }
            public static string BandCollapseButton
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Collapse or expand the current sub-section.<br>Note that when moved or resized, fields snap only to objects in expanded sub-sections.");
                }
            }
            /// <summary>
            /// The five fixed band captions starting here take no arguments; only the group and
            /// sub-section captions further down are format strings.
            /// </summary>
            public static string BandCaption_Detail
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Detail section: repeated for every record in the main data source.");
                }
            }
            public static string BandCaption_Header
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Report header section: appears once, in the beginning of the report.");
                }
            }
            public static string BandCaption_Footer
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Report footer section: appears once, in the end of the report.");
                }
            }
            public static string BandCaption_PageHeader
            {
                get
                {
                    // Refers to the Layout.PageHeader property by name inside the text, as the
                    // page footer caption below does for Layout.PageFooter.
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Page header section: appears at the top of every page, subject to the setting of the Layout.PageHeader property.");
                }
            }
            public static string BandCaption_PageFooter
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Page footer section: appears at the bottom of every page, subject to the setting of the Layout.PageFooter property.");
                }
            }
            public static string BandCaption_GroupHeaderFmt
            {
                get
                {
                    // Seven placeholders, {0} to {6}, in the order group level, section name,
                    // sub-section, group name, GroupBy, KeepTogether, Sort. Formatting with fewer
                    // than seven arguments throws FormatException.
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Group header section (appears before level {0} groups)<br>Section name: <b>{1}</b> (SubSection <b>{2}</b>)<br>Group name: <b>{3}</b><br>GroupBy: <b>{4}</b><br>KeepTogether: <b>{5}</b><br>Sort: <b>{6}</b>");
                }
            }
            public static string BandCaption_GroupFooterFmt
            {
                get
                {
                    // Same seven placeholders in the same order as the header text; only the
                    // wording "appears after" differs.
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Group footer section (appears after level {0} groups)<br>Section name: <b>{1}</b> (SubSection <b>{2}</b>)<br>Group name: <b>{3}</b><br>GroupBy: <b>{4}</b><br>KeepTogether: <b>{5}</b><br>Sort: <b>{6}</b>");
                }
            }
            public static string BandCaption_SubSectionFmt
            {
                get
                {
                    // {0} is the sub-section and {1} the section, so "2" and "Detail" give
                    // "Sub-section 2 of the Detail section."
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Sub-section {0} of the {1} section.");
                }
            }
            public static string FieldInfoFmt
            {
                get
                {
                    // Six placeholders: name, type, then left, top, width and height. Numeric
                    // arguments are inserted with their default string form unless formatted
                    // first.
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Name: <b>{0}</b><br>Type: <b>{1}</b><br>Left: <b>{2}</b>, Top: <b>{3}</b>, Width: <b>{4}</b>, Height: <b>{5}</b>");
                }
            }
        }
        /// <summary>
        /// Labels for the expression commands. The shortcuts Ctrl+N and Ctrl+E are only part of the
        /// displayed text; nothing here binds a key.
        /// </summary>
        public static class PagagraphEditor
        {
            public static string InsertExpression
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Insert Expression... (Ctrl+N)");
                }
            }
            public static string EditExpression
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit Expression... (Ctrl+E)");
                }
            }
            public static string ExpressionName
            {
                get
                {
                    // A bare label with no placeholder or shortcut, unlike the two command texts
                    // above it.
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Expression");
                }
            }
        }
        /// <summary>
        /// Description and collapse or expand command labels for visual objects; none of them take
        /// arguments.
        /// </summary>
        public static class VisualObjectDesigner
        {
            public static string Description
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "FlexReport visual.");
                }
            }
            public static string Collapse
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Collapse");
                }
            }
            public static string Expand
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Expand");
                }
            }
            public static string CollapseAllButThis
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Collapse All But This");
                }
            }
        }
        public static class SectionDesigner
        {
            public static string DescriptionFmt
            {
                get
                {
                    // {0} and {1} are joined with no separator, so any spacing must come from the
                    // second argument: "Detail" and " (2)" give "Section type: Detail (2)".
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Section type: {0}{1}");
                }
            }
            public static string AddSubSection
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add SubSection");
                }
            }
        }
        public static class SubSectionDesigner
        {
            /// <summary>
            /// The period at the end is part of the text, and there are no placeholders.
            /// </summary>
            public static string Hidden
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Hidden.");
                }
            }
            /// <summary>
            /// Same English text as SectionDesigner.AddSubSection. Its getter belongs to a
            /// different declaring class, though, so each property passes a different method to
            /// GetString.
            /// </summary>
            public static string AddSubSection
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add SubSection");
                }
            }
            /// <summary>
            /// The up and down labels differ only in their last word; neither takes arguments.
            /// </summary>
            public static string MoveSubSectionUp
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Move SubSection Up");
                }
            }
            public static string MoveSubSectionDown
            {
                get
                {
                    return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Move SubSection Down");
                }
            }
        }
        /// <summary>
        /// Field designer text grouped by field kind, plus a Common group whose entries are not
        /// named after any one kind.
        /// </summary>
        public static class FieldDesigners
        {
            public static class Common
            {
                public static string Databound
                {
                    get
                    {
                        // The English text is "Calculated", while the method passed to the lookup
                        // is the Databound getter.
                        return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Calculated");
                    }
                }
                public static string Static
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Static");
                    }
                }
                /// <summary>
                /// The parentheses are part of the text, here and in EmptyInParens below.
                /// </summary>
                public static string UnknownInParens
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "(unknown)");
                    }
                }
                public static string EmptyInParens
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "(empty)");
                    }
                }
                public static string EditExpression
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit Expression...");
                    }
                }
                public static string Edit
                {
                    get
                    {
                        // The F2 shortcut is written into the label text.
                        return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit Text (F2)");
                    }
                }
            }
            /// <summary>
            /// This nested class has the same name as the FieldBase type used by the designer
            /// model. Inside FieldDesigners, the simple name FieldBase resolves to this string
            /// holder.
            /// </summary>
            public static class FieldBase
            {
                public static string Description
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "FlexReport field.");
                    }
                }
            }
            public static class BarCodeField
            {
                public static string DescriptionFmt
                {
                    get
                    {
                        // Two placeholders: {0} opens the text and {1} follows "Barcode type".
                        return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "{0}, Barcode type {1}.");
                    }
                }
            }
            public static class ChartField
            {
                public static string ExceptionOccurs
                {
                    get
                    {
                        // Puts the exception text on its own line using \r\n rather than <br>.
                        return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Exception occurs:\r\n{0}");
                    }
                }
                public static string DefaultDataSource
                {
                    get
                    {
                        // The parentheses are part of the returned text.
                        return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "(Default)");
                    }
                }
                public static string DescriptionFmt
                {
                    get
                    {
                        // {0} follows "Data source:" and {1} follows "Visualization:"; the
                        // trailing period is fixed text.
                        return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Data source: {0}, Visualization: {1}.");
                    }
                }
                /// <summary>
                /// The ellipses in the three chart context-menu texts are part of the strings.
                /// </summary>
                public static string ContextMenu_DataSource
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Chart Data Source...");
                    }
                }
                public static string ContextMenu_ChartProperties
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Chart Properties...");
                    }
                }
                public static string ContextMenu_VisualEffects
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Chart Visual Effects...");
                    }
                }
                /// <summary>
                /// Tooltips for the chart data page; only the color-by-category text contains a
                /// &lt;br&gt; break.
                /// </summary>
                public static class DataGeneralPage
                {
                    public static string ToolTip_CheckboxForEach
                    {
                        get
                        {
                            return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The data is not grouped and the first category group provides labels in X-Axis.");
                        }
                    }
                    public static string ToolTip_CheckboxColorByCategory
                    {
                        get
                        {
                            return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "By default, the point colors are generated by each series.<br>Check this to generate the colors by each category.");
                        }
                    }
                    public static string ToolTip_CheckboxStacked
                    {
                        get
                        {
                            return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Stack the data of each series (for appropriate chart types).");
                        }
                    }
                    public static string ToolTip_Checkbox100Percentage
                    {
                        get
                        {
                            return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Specify the stacked chart is a 100% chart. Applies only for line, bar and area charts.");
                        }
                    }
                }
                /// <summary>
                /// Four sort choices for a combo box, with texts only; the items' order or meaning
                /// in a list is not fixed here.
                /// </summary>
                public static class DataGroupEditor
                {
                    public static string Combobox_InAscendingOrder
                    {
                        get
                        {
                            return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "In ascending order");
                        }
                    }
                    public static string Combobox_InDescendingOrder
                    {
                        get
                        {
                            return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "In descending order");
                        }
                    }
                    public static string Combobox_InOriginalOrder
                    {
                        get
                        {
                            return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "In original order");
                        }
                    }
                    public static string Combobox_DoesNotSort
                    {
                        get
                        {
                            return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Does not sort");
                        }
                    }
                    public static string ToolTip_TextName
                    {
                        get
                        {
                            // The <br> here follows a space, so the space stays at the end of the
                            // first line.
                            return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The name of the data group. <br>Can be referenced as the data scope name in the expression for this ChartField.");
                        }
                    }
                    public static string ToolTip_ExpressionGroupBy
                    {
                        get
                        {
                            return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The grouping expression for this data group. <br>The data is grouped base on the value of this expression.");
                        }
                    }
                    public static string ToolTip_ExpressionSortBy
                    {
                        get
                        {
                            return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The sorting expression for this data group. <br>The data groups are sorted based on the value of this expression.");
                        }
                    }
                    public static string ToolTip_ExpressionLabelBy
                    {
                        get
                        {
                            return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The label expression for this data group. <br>Specifies the label which is shown in the chart axis.<br>The group value is used if the label expression is empty.");
                        }
                    }
                    public static string ToolTip_ExpressionFilterBy
                    {
                        get
                        {
                            return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The filtering expression for this data group. <br>The group is filtered based on the value of this expression.");
                        }
                    }
                    public static string ToolTip_TextFilterOut
                    {
                        get
                        {
                            return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The name of the new group which hold all data in the filtered out gorups.");
                        }
                    }
                    public static string ToolTip_CheckboxFilterOut
                    {
                        get
                        {
                            // The text ends with a space inside the string.
                            return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Uncheck it to discard the groups which are filtered out. ");
                        }
                    }
                    public static string ToolTip_ComboboxSortType
                    {
                        get
                        {
                            return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The sorting type for this data group.");
                        }
                    }
                }
                /// <summary>
                /// Tooltips for the chart field's data page; both use &lt;br&gt; to break after
                /// their first sentence.
                /// </summary>
                public static class FieldDataGeneralPage
                {
                    public static string ToolTip_ExpressionFilter
                    {
                        get
                        {
                            return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The external filter expression for custom data source. <br>Available when the Data Source Name is not empty.");
                        }
                    }
                    public static string ToolTip_DataSourceEditor
                    {
                        get
                        {
                            return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Select the data source name for this ChartField. <br>Empty string means using the default main data source with default data scope.");
                        }
                    }
                }
                public static class GeneralSimple2DPage
                {
                    public static string ToolTip_CheckBoxSimple2DChart
                    {
                        get
                        {
                            // The numbered list 1) to 6) is held inline in one string, each item
                            // preceded by <br>.
                            return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Select it to make it a simple 2D chart, with the following settings:<br>1) VisualizationType is Chart2D.<br>2) ChartType is XYPlot, Bar, Pie or Area.<br>3) ChartData.IsForEachRecord is true.<br>4) Has one category group (except XYPlot chart).<br>5) Has no series group.<br>6) Has one series value.");
                        }
                    }
                    public static string ToolTip_CheckBoxUse3D
                    {
                        get
                        {
                            return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Select it to show the chart plot area in 3D view port.");
                        }
                    }
                }
                public static class SeriesGeneralEditor
                {
                    public static string ToolTip_TextLabel
                    {
                        get
                        {
                            // Plain tooltip with no tags or placeholders.
                            return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The label of the series. It specifies the text of the legend entry.");
                        }
                    }
                }
                public static class SeriesStyleEditor
                {
                    public static string ToolTip_CheckboxSmoothed
                    {
                        get
                        {
                            // Two sentences separated by <br>.
                            return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Line passes smoothly through each data point.<br>There are no sharp corners and no abrupt changes in the tightness of the curve.");
                        }
                    }
                }
            }
            /// <summary>
            /// Image field texts. The four labels from Expression to Unknown each end with a colon
            /// and hold only the label, not the value shown after it.
            /// </summary>
            public static class ImageField
            {
                public static string ContextMenu_EditPicture
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit Picture...");
                    }
                }
                public static string ContextMenu_ClearPicture
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Clear Picture");
                    }
                }
                public static string DescriptionFmt
                {
                    get
                    {
                        // One placeholder following "Image source:".
                        return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Image source: {0}");
                    }
                }
                public static string Expression
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Expression:");
                    }
                }
                public static string File
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "File:");
                    }
                }
                public static string Url
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Url:");
                    }
                }
                public static string Unknown
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Unknown:");
                    }
                }
            }
            public static class Field
            {
                public static string DescriptionFmt
                {
                    get
                    {
                        // One placeholder; the custom-field variant below takes two, {0} the field
                        // and {1} the calculated value.
                        return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Legacy field, Calculated: {0}");
                    }
                }
                public static string CustomFieldDescriptionFmt
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Custom field {0}, Calculated: {1}");
                    }
                }
                public static string SubreportText
                {
                    get
                    {
                        // Ends with a space and has no placeholder, as does the filter text below,
                        // so text joined after either needs no leading space.
                        return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Subreport: ");
                    }
                }
                public static string SubreportFilterText
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Filter expression: ");
                    }
                }
                public static string SubreportParameterValues
                {
                    get
                    {
                        // Starts with a space and has no placeholder, so text placed directly
                        // before it needs no trailing space.
                        return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), " parameter(s) passed to subreport");
                    }
                }
            }
            public static class ShapeField
            {
                public static string DescriptionFmt
                {
                    get
                    {
                        // One placeholder followed by a fixed period.
                        return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Shape type: {0}.");
                    }
                }
            }
            public static class SubreportField
            {
                public static string DescriptionFmt
                {
                    get
                    {
                        // The placeholder sits inside escaped double quotes, so "Orders" gives:
                        // Subreport: "Orders".
                        return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Subreport: \"{0}\".");
                    }
                }
                public static string LinkSubreport
                {
                    get
                    {
                        return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Link Subreport...");
                    }
                }
                public static string GoToSubreport
                {
                    get
                    {
                        // The English text reads "Edit Subreport", although the property is named
                        // GoToSubreport.
                        return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit Subreport");
                    }
                }
            }
            public static class ParagraphField
            {
                public static string DescriptionFmt
                {
                    get
                    {
                        // Despite the Fmt suffix there is no placeholder; formatting it with
                        // arguments returns the text unchanged, since unused arguments are
                        // ignored.
                        return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Formatted text.");
                    }
                }
            }
            public static class RtfField
            {
                public static string DescriptionFmt
                {
                    get
                    {
                        // One placeholder following "RTF text,".
                        return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "RTF text, {0}");
                    }
                }
            }
        }
    }
}
