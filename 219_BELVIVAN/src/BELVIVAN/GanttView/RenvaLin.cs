/*
 * Persists the RenvaLin Gantt control's settings as XML and carries out the toolbar's file,
 * undo/redo, filter, sort and group actions. Saving wraps the attributes and child sections
 * written by SaveInner in a ganttView element. Loading finds that element and applies its values
 * through LoadInner while updates and the task model are suspended; both are restored and the
 * model refreshed afterwards, even when loading throws. Colors are written only when set locally
 * and are read back only while no theme is applied. Undo and redo move commands between two stacks
 * and then update the toolbar's command enablement, and the splitter handlers keep GridWidth in
 * step with the grid's column.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.IO;
using System.Xml;
using System.Text;
using System.Windows.Markup;
using Microsoft.Win32;
using C1.Schedule;
using BELVIVAN.Core;
using BELVIVAN.Grid;
using BELVIVAN.Ribbon;
using BELVIVAN;
using C1.GanttView;
using C1.Schedule.Localization;
using C1.Util.Licensing;
using C1.CodeGeneration;
using System.Drawing.Printing;
using System.Windows.Threading;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Represents control that display the list of tasks in a grid with a corresponding Gantt chart with horizontal bars representing task durations.
    /// </summary>
    [LicenseProvider(typeof(LicenseHelper))]
    [C1ControlAttribute(GenerateTheme = false, NeedsInitializeStatic = true)]
    [C1TemplatePart(Name = "GridView", Type = typeof(GridView))]
    [C1TemplatePart(Name = "GanttChartView", Type = typeof(GanttChartView))]
    [C1TemplatePart(Name = "MainToolBar", Type = typeof(C1ToolStrip))]
    [C1TemplatePart(Name = "Splitter", Type = typeof(GridSplitter))]
    [C1TemplatePart(Name = "NotificationGrid", Type = typeof(System.Windows.Controls.Grid))]
    public partial class RenvaLin : Control, IComponent, IDisposable
    {
        /// <summary>
        /// Shared by every instance because it is static; nothing in this file reads or writes it.
        /// </summary>
        internal static string resourceAssemblyName;
        private Project _project;
        private RenvaLinStorage _dataStorage;
        private NestedPropertySetterCollection _nestedSetters;
        /// <summary>
        /// Not read or written in this file.
        /// </summary>
        private bool _initializing;
        private bool _inserting;
        private ProgressLine _progressLine;
        private ColumnCollection _columns;
        private Timescale _timescale;
        private C1.GanttView.Schedule _schedule;
        private bool _showProjectSummary;
        private bool _allowRebinding;
        /// <summary>
        /// An int rather than a bool, so it can hold a count; BeginUpdate and EndUpdate, called in
        /// pairs by LoadXml, are declared outside this file.
        /// </summary>
        private int _updating;
        internal HitTestChartInfo _hitTestChartInfo;
        private HitTestChartInfo _splitNotificationHitTestInfo;
        private SplitTaskNotification _splitTaskNotification;
        private bool _isInitialized;
        private bool _editMode;
        private bool _prevTbEnabled;
        private bool _inactive;
        private bool _sorting;
        private Task _selectedTaskBeforeSort;
        /// <summary>
        /// Commands that can be undone. Undo takes from here and, on success, pushes onto
        /// _redoCommands; AddCommand adds here. Loading a file empties both stacks.
        /// </summary>
        private CommandStack _undoCommands;
        /// <summary>
        /// Commands that can be redone. Redo takes from here and, on success, pushes back onto
        /// _undoCommands; ClearRedo empties it.
        /// </summary>
        private CommandStack _redoCommands;
        private TaskFilterHandler _filter;
        private FilterDefinition _filterDefinition;
        private GroupDefinition _groupDefinition;
        private bool _ignoreZoomFactorChanged;
        private bool _isZoomFactorAssignBySetMethod;
        private bool _adaptiveBarHeight;
        internal ReportOptions _report;

        // save the value when the ShowProjectSummary set before the project set.
        private bool? _deferred_showProjectSummary;

        /// <summary>
        /// Each field marked with C1DependencyProperty is only reached through its public property
        /// in this file, and the ShouldSerialize and Reset helpers below work on the matching
        /// dependency property, not on the field.
        /// </summary>
        [C1DependencyProperty]
        private Color _nonworkingTimeColor;
        /// <summary>
        /// Represents the <see cref="ShowToday"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowTodayProperty;

        [C1DependencyProperty]
        private Color _todayLineColor;
        /// <summary>
        /// Represents the <see cref="ShowToolbar"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowToolbarProperty;

        [C1DependencyProperty]
        private Color _startFinishLineColor;
        /// <summary>
        /// Represents the <see cref="NonworkingTimeColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NonworkingTimeColorProperty;

        [C1DependencyProperty]
        private Color _marqueeColor;
        /// <summary>
        /// Represents the <see cref="TodayLineColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TodayLineColorProperty;

        [C1DependencyProperty]
        private Brush _gridForeColor;
        /// <summary>
        /// Represents the <see cref="ShowNonworkingTime"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowNonworkingTimeProperty;

        [C1DependencyProperty]
        private Brush _highlightBackColor;
        /// <summary>
        /// Represents the <see cref="StartFinishLineColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StartFinishLineColorProperty;

        [C1DependencyProperty]
        private Brush _highlightForeColor;
        /// <summary>
        /// Represents the <see cref="ShowStartFinish"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowStartFinishProperty;

        [C1DependencyProperty]
        private bool _readOnly;
        /// <summary>
        /// Represents the <see cref="MarqueeColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MarqueeColorProperty;

        [C1DependencyProperty]
        private Brush _splitterColor;
        /// <summary>
        /// Represents the <see cref="GridForeColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GridForeColorProperty;

        [C1DependencyProperty]
        private Brush _toolbarBackColor;
        /// <summary>
        /// Represents the <see cref="HighlightBackColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HighlightBackColorProperty;

        [C1DependencyProperty]
        private DateTime? _chartStartDate;
        /// <summary>
        /// Represents the <see cref="HighlightForeColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HighlightForeColorProperty;

        [C1DependencyProperty]
        private DateTime? _chartFinishDate;
        /// <summary>
        /// Represents the <see cref="ReadOnly"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ReadOnlyProperty;

        [C1DependencyProperty]
        private Brush _barTextForeColor;

        /// <summary>
        /// Represents the <see cref="SplitterColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SplitterColorProperty;

        /// <summary>
        /// Represents the <see cref="ToolbarBackColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ToolbarBackColorProperty;

        /// <summary>
        /// Represents the <see cref="ChartStartDate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ChartStartDateProperty;

        /// <summary>
        /// Represents the <see cref="ChartFinishDate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ChartFinishDateProperty;

        /// <summary>
        /// Represents the <see cref="BarTextFontFamily"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BarTextFontFamilyProperty;

        /// <summary>
        /// Represents the <see cref="BarTextFontSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BarTextFontSizeProperty;

        /// <summary>
        /// Represents the <see cref="BarTextFontWeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BarTextFontWeightProperty;

        /// <summary>
        /// Represents the <see cref="SummaryFontFamily"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SummaryFontFamilyProperty;

        /// <summary>
        /// Represents the <see cref="SummaryFontSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SummaryFontSizeProperty;

        /// <summary>
        /// Represents the <see cref="SummaryFontWeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SummaryFontWeightProperty;

        /// <summary>
        /// Represents the <see cref="GroupFontFamily"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupFontFamilyProperty;

        /// <summary>
        /// Represents the <see cref="GroupFontSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupFontSizeProperty;

        /// <summary>
        /// Represents the <see cref="GroupFontWeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupFontWeightProperty;

        /// <summary>
        /// Represents the <see cref="BarTextForeColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BarTextForeColorProperty;

        /// <summary>
        /// Represents the <see cref="GridWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GridWidthProperty;

        [C1DependencyProperty]
        private Brush _groupBackColor;

        /// <summary>
        /// Each control instance gets its own empty ResourceDictionary here, so instances never
        /// share one dictionary through this initializer.
        /// </summary>
        [C1DependencyProperty]
        private ResourceDictionary _theme = new ResourceDictionary();

        /// <summary>
        /// Identifies the <see cref="GroupBackColor" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupBackColorProperty;

        /// <summary>
        /// Identifies the <see cref="Theme" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty ThemeProperty;

        [C1DependencyProperty]
        private Brush _viewHeaderForeground;

		/// <summary>
        /// Identifies the <see cref="ViewHeaderForeground" /> dependency property.
		/// </summary>
        public static readonly DependencyProperty ViewHeaderForegroundProperty;

        /// <summary>
        /// Not read or written in this file.
        /// </summary>
        private Brush _actualViewHeaderForeground;

        /// <summary>
        /// The template parts listed in the class attributes. This file dereferences
        /// _elementGridView, _elementGanttChartView and _elementMainToolBar without null checks, so
        /// those handlers and methods expect the template to be applied first.
        /// </summary>
        private GridView _elementGridView;
        private GanttChartView _elementGanttChartView;
        private C1ToolStrip _elementMainToolBar;
        private GridSplitter _elementSplitter;
        private System.Windows.Controls.Grid _elementNotificationGrid;

        #region XML save/load

        #region save/load for auto generated properties


        /// <summary>
        /// Sizes the grid area to fit its columns on a splitter double-click: the width is the sum
        /// of the row-header column widths plus every data column's ActualWidth. For example, a
        /// 20-pixel row header with columns of 100 and 80 gives a GridWidth of 200.
        /// </summary>
        private void _elementSplitter_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Runs only when the grid view sits directly inside a Grid panel; with any other
            // parent the double-click changes nothing.
            if (_elementGridView.Parent is System.Windows.Controls.Grid)
            {
                double width = _elementGridView.RowHeaders.Columns.Select(c => c.ActualWidth).Sum();
                foreach (GridColumn column in _elementGridView.Columns)
                {
                    width += column.ActualWidth;
                }
                GridWidth = width;
            }
        }

        /// <summary>
        /// Ends any cell edit in the grid before the splitter moves, so no editor is left open
        /// while the grid column is being resized.
        /// </summary>
        private void _elementSplitter_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            _elementGridView.FinishEditing(false);
        }

        private void _elementSplitter_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            // After a drag, the first column of the grid view's parent Grid holds the width the
            // splitter produced. That value is copied into GridWidth, so GridWidth and later saves
            // reflect the dragged size. When the parent is not a Grid, nothing is copied.
            System.Windows.Controls.Grid parent = _elementGridView.Parent as System.Windows.Controls.Grid;
            if (parent != null)
                GridWidth = parent.ColumnDefinitions[0].Width.Value;
        }

        /// <summary>
        /// LayoutUpdated can fire on every layout pass, so Culture is reassigned from the current
        /// UI culture's LCID each time; a change of UI culture at run time is picked up on the next
        /// pass.
        /// </summary>
        private void OnGanttViewLayoutUpdated(object sender, System.EventArgs e)
        {
            Culture = CultureInfo.CurrentUICulture.LCID;
        }

        /// <summary>
        /// Writes the current RenvaLin object defined in XML into the file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public void SaveXml(String fileName)
        {
            // Defaults to UTF-8; the overload below does the writing.
            SaveXml(fileName, Encoding.UTF8);
        }

        /// <summary>
        /// Writes the current RenvaLin object defined in XML into the file with specific <see cref="Encoding"/>.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="encoding">Encoding value.</param>
        public void SaveXml(String fileName, Encoding encoding)
        {
            // Declared outside the try so the finally block can close the writer. If
            // XmlWriter.Create throws, it stays null and nothing is closed.
            XmlWriter xmlWriter = null;
            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = encoding;
                // Indented output only changes whitespace; LoadXml reads the result the same way
                // with or without it.
                settings.Indent = true;
                xmlWriter = XmlWriter.Create(fileName, settings);
                this.SaveXml(xmlWriter);
                // Flushes before the finally block closes the writer; Close runs even when SaveXml
                // throws, which releases the file handle.
                xmlWriter.Flush();
            }
            finally
            {
                if (xmlWriter != null)
                {
                    xmlWriter.Close();
                }
            }
        }

        /// <summary>
        /// Writes the current RenvaLin object defined in XML into a stream.
        /// </summary>
        /// <param name="stream">The stream to which the XML will be written.</param>
        public void SaveXml(Stream stream)
        {
            // Same UTF-8 default as the file overload.
            SaveXml(stream, Encoding.UTF8);
        }

        /// <summary>
        /// Writes the current RenvaLin object defined in XML into a stream.
        /// </summary>
        /// <param name="stream">The stream to which the XML will be written.</param>
        /// <param name="encoding">Encoding value.</param>
        public void SaveXml(Stream stream, Encoding encoding)
        {
            XmlWriter xmlWriter = null;
            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = encoding;
                settings.Indent = true;
                // Created with default settings apart from encoding and indent, and
                // XmlWriterSettings.CloseOutput defaults to false, so closing this writer leaves
                // the caller's stream open for the caller to dispose.
                xmlWriter = XmlWriter.Create(stream, settings);
                this.SaveXml(xmlWriter);
                xmlWriter.Flush();
            }
            finally
            {
                if (xmlWriter != null)
                {
                    xmlWriter.Close();
                }
            }
        }

        /// <summary>
        /// Writes the current RenvaLin object defined in XML into the passed <see cref="XmlWriter"/>.
        /// </summary>
        /// <param name="writer">The <see cref="XmlWriter"/> to which the XML will be written.</param>
        public void SaveXml(XmlWriter writer)
        {
            // The single ganttView element is what LoadXml(XmlDocument) looks for as the
            // document's root child. SaveInner writes its attributes first and its child sections
            // after them, because an XmlWriter only accepts attributes before any element content.
            writer.WriteStartElement("ganttView");
            //write RenvaLin members
            this.SaveInner(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Loads the RenvaLin object defined in XML from the specified file into a RenvaLin object.
        /// </summary>
        /// <param name="fileName">The file containing the XML to load into the object.</param>
        public void LoadXml(String fileName)
        {
            XmlDocument doc = new XmlDocument();
            // With XmlResolver set to null, the document does not resolve external resources such
            // as DTDs or external entities while loading from a path.
            doc.XmlResolver = null;
            doc.Load(fileName);
            // Parsing happens here and in the stream overload; applying the values is done only by
            // the XmlDocument overload.
            LoadXml(doc);
        }

        /// <summary>
        /// Loads the RenvaLin object defined in XML from the specified stream into a RenvaLin object.
        /// </summary>
        /// <param name="stream">The stream containing the XML to load into the object.</param>
        public void LoadXml(System.IO.Stream stream)
        {
            XmlDocument doc = new XmlDocument();
            // Same as the file overload: external resources are not resolved while loading from
            // the stream.
            doc.XmlResolver = null;
            doc.Load(stream);
            LoadXml(doc);
        }

        /// <summary>
        /// Loads the RenvaLin object defined in XML from the specified <see cref="XmlDocument"/> into a RenvaLin object.
        /// </summary>
        /// <param name="doc">The <see cref="XmlDocument"/> containing the XML to load into the object.</param>
        public void LoadXml(XmlDocument doc)
        {
            // The path is relative to the document, so the document's root element must be named
            // ganttView. A file whose root is anything else is rejected with a localized
            // XmlException, before any state is suspended or changed.
            XmlNode node = doc.SelectSingleNode("ganttView");
            if (node == null)
            {
                throw new XmlException(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "GanttViewNotFound", "Definition of a Gantt View is not found."));
            }
            // Updates and the task model are suspended before any property is applied, so the many
            // assignments in LoadInner do not each trigger their own refresh.
            this.BeginUpdate();

            _project.TaskModel.SuspendTaskModel();

            try
            {
                this.LoadInner(node);

                // Marks the chart view to adjust its scroll position; the flag is set only when
                // LoadInner finishes without throwing.
                _elementGanttChartView._needScrollAdjust = true;
            }
            finally
            {
                // Runs whether or not LoadInner threw. The order is: end the update batch, resume
                // the task model, refresh the model, then update the sort check mark in the
                // toolbar. On a failed load, values applied before the failure stay in place.
                this.EndUpdate();
                _project.TaskModel.ResumeTaskModel();
                RefreshTaskModel();

                UpdateSortCheckMark();
            }
        }

        /// <summary>
        /// Writes scalar attributes first, then the child sections, because XmlWriter rejects
        /// attributes once element content has begun. Each XmlUtil.Write call passes the attribute
        /// name, the current value and a default. The section names match those that LoadInner
        /// passes to XmlUtil.GetSubNode.
        /// </summary>
        private void SaveInner(XmlWriter writer)
        {
            // The format version is written as 1 with a default of 0. LoadInner reads it back with
            // a default of 1.
            XmlUtil.Write(writer, "version", 1, 0);
            // Uses the lowercase name "barheight". A second, camel-cased "barHeight" attribute is
            // written further down when BarHeight differs from 11.0.
            XmlUtil.Write(writer, "barheight", BarHeight, 11.0);
            XmlUtil.Write(writer, "gridWidth", GridWidth, 300.0);
            XmlUtil.Write(writer, "showToolBar", ShowToolbar, true);
            XmlUtil.Write(writer, "showNonworkingTime", this.ShowNonworkingTime, true);
            // A color is written only when it is set locally on this control, so a value that
            // comes from a style, a theme or the property default is not written.
            if (ShouldSerializeNonworkingTimeColor())
                writer.WriteAttributeString("nonworkingTimeColor", Util.FormatColor(NonworkingTimeColor));
            XmlUtil.Write(writer, "showStartFinish", ShowStartFinish, true);
            if (this.ShouldSerializeStartFinishLineColor())
                writer.WriteAttributeString("startFinishLineColor", Util.FormatColor(StartFinishLineColor));
            XmlUtil.Write(writer, "showToday", ShowToday, true);
            if (this.ShouldSerializeTodayLineColor())
                writer.WriteAttributeString("todayLineColor", Util.FormatColor(TodayLineColor));
            if (ShouldSerializeMarqueeColor())
                writer.WriteAttributeString("marqueeColor", Util.FormatColor(MarqueeColor));
            // Only a local SolidColorBrush is written, since the file stores a single color. A
            // local brush of any other type is not saved.
            if (ShouldSerializeGridForeColor() && GridForeColor is SolidColorBrush)
                writer.WriteAttributeString("gridForeColor", Util.FormatColor((GridForeColor as SolidColorBrush).Color));
            // The attribute names "hightlightBackColor" and "hightlightForeColor" are spelled as
            // they stand here; LoadInner reads the same names, so they must change together.
            if (ShouldSerializeHighlightBackColor() && HighlightBackColor is SolidColorBrush)
                writer.WriteAttributeString("hightlightBackColor", Util.FormatColor((HighlightBackColor as SolidColorBrush).Color));
            if (ShouldSerializeHighlightForeColor() && HighlightForeColor is SolidColorBrush)
                writer.WriteAttributeString("hightlightForeColor", Util.FormatColor((HighlightForeColor as SolidColorBrush).Color));
            if (ShouldSerializeSplitterColor() && SplitterColor is SolidColorBrush)
                writer.WriteAttributeString("splitterColor", Util.FormatColor((SplitterColor as SolidColorBrush).Color));
            if (ShouldSerializeToolbarBackColor() && ToolbarBackColor is SolidColorBrush)
                writer.WriteAttributeString("toolbarBackColor", Util.FormatColor((ToolbarBackColor as SolidColorBrush).Color));
            if (ShouldSerializeBarTextForeColor() && BarTextForeColor is SolidColorBrush)
                writer.WriteAttributeString("barTextForeColor", Util.FormatColor((BarTextForeColor as SolidColorBrush).Color));

            XmlUtil.Write(writer, "barTextFontSize", BarTextFontSize, 12.0);
            // Font families are stored by their Source string, and weights as OpenType integers,
            // where normal is 400.
            XmlUtil.Write(writer, "barTextFontFamily", BarTextFontFamily.Source, "Segoe UI");
            XmlUtil.Write(writer, "barTextFontWeight", BarTextFontWeight.ToOpenTypeWeight(), FontWeights.Normal.ToOpenTypeWeight());

            XmlUtil.Write(writer, "groupFontSize", GroupFontSize, 12.0);
            XmlUtil.Write(writer, "groupFontFamily", GroupFontFamily.Source, "Segoe UI");
            XmlUtil.Write(writer, "groupFontWeight", GroupFontWeight.ToOpenTypeWeight(), FontWeights.Normal.ToOpenTypeWeight());

            XmlUtil.Write(writer, "summaryFontSize", SummaryFontSize, 12.0);
            XmlUtil.Write(writer, "summaryFontFamily", SummaryFontFamily.Source, "Segoe UI");
            XmlUtil.Write(writer, "summaryFontWeight", SummaryFontWeight.ToOpenTypeWeight(), FontWeights.Normal.ToOpenTypeWeight());

            if (this.ShouldSerializeGroupBackColor() && GroupBackColor is SolidColorBrush)
                writer.WriteAttributeString("groupBackColor", Util.FormatColor((GroupBackColor as SolidColorBrush).Color));

            // Written only when BarHeight is not 11.0, which is the value LoadInner falls back to
            // when this attribute is absent.
            if (this.ShouldSerializeBarHeight())
                XmlUtil.Write(writer, "barHeight", BarHeight, 11.0);

            // Reads the private field directly, since no property wraps it in this file.
            XmlUtil.Write(writer, "adaptiveBarHeight", _adaptiveBarHeight, false);
            // From here on each call writes a child element, so no further attributes can be added
            // to ganttView after this line.
            this.Timescale.Save(writer, "timescale");
            this.ProgressLine.Save(writer, "progressLine");
            this.Schedule.Save(writer, "schedule");
            this.Project.Save(writer, "project");
            this.Columns.Save(writer, "columns");
            this.GroupDefinition.Save(writer, "groupDefinition");
            this.FilterDefinition.Save(writer, "filterDefinition");
        }

        /// <summary>
        /// Applies values in a fixed order: scalar attributes, then the theme-dependent colors and
        /// fonts, then the child sections. Missing attributes fall back to the defaults passed to
        /// XmlUtil.Read, so loading a sparse file also overwrites values that were set earlier.
        /// </summary>
        private void LoadInner(XmlNode node)
        {
            Version = XmlUtil.Read(node, "version", 1);
            // BarHeight is assigned twice. The later read of "barHeight" overrides this one, so
            // the final value is the camel-cased attribute, or 11.0 when it is absent. For
            // example, barheight="15" alone gives 15 here and then 11.0.
            BarHeight = XmlUtil.Read(node, "barheight", 11.0);
            GridWidth = XmlUtil.Read(node, "gridWidth", 300.0);
            ShowToolbar = XmlUtil.Read(node, "showToolBar", true);
            ShowNonworkingTime = XmlUtil.Read(node, "showNonworkingTime", true);
            ShowStartFinish = XmlUtil.Read(node, "showStartFinish", true);
            ShowToday = XmlUtil.Read(node, "showToday", true);

            // While a theme is applied, every color and font attribute in the file is skipped, so
            // the theme's values stay in effect.
            if (!ThemeApplied)
            {
                // An absent color attribute reads as the empty default, and the local value is
                // then cleared. The property falls back to its style or default value instead of
                // keeping the previous local color.
                string c = XmlUtil.Read(node, "nonworkingTimeColor", String.Empty);
                if (c.Length > 0)
                    NonworkingTimeColor = Util.ParseMColor(c);
                else
                    this.ResetNonworkingTimeColor();
                c = XmlUtil.Read(node, "startFinishLineColor", String.Empty);
                if (c.Length > 0)
                    StartFinishLineColor = Util.ParseMColor(c);
                else
                    this.ResetStartFinishLineColor();
                c = XmlUtil.Read(node, "todayLineColor", String.Empty);
                if (c.Length > 0)
                    TodayLineColor = Util.ParseMColor(c);
                else
                    this.ResetTodayLineColor();
                c = XmlUtil.Read(node, "marqueeColor", String.Empty);
                if (c.Length > 0)
                    MarqueeColor = Util.ParseMColor(c);
                else
                    this.ResetMarqueeColor();
                c = XmlUtil.Read(node, "gridForeColor", String.Empty);
                if (c.Length > 0)
                    GridForeColor = new SolidColorBrush(Util.ParseMColor(c));
                else
                    this.ResetGridForeColor();
                c = XmlUtil.Read(node, "hightlightBackColor", String.Empty);
                if (c.Length > 0)
                    HighlightBackColor = new SolidColorBrush(Util.ParseMColor(c));
                else
                    this.ResetHighlightBackColor();
                c = XmlUtil.Read(node, "hightlightForeColor", String.Empty);
                if (c.Length > 0)
                    HighlightForeColor = new SolidColorBrush(Util.ParseMColor(c));
                else
                    this.ResetHighlightForeColor();
                c = XmlUtil.Read(node, "splitterColor", String.Empty);
                if (c.Length > 0)
                    SplitterColor = new SolidColorBrush(Util.ParseMColor(c));
                else
                    this.ResetSplitterColor();
                c = XmlUtil.Read(node, "toolbarBackColor", String.Empty);
                if (c.Length > 0)
                    ToolbarBackColor = new SolidColorBrush(Util.ParseMColor(c));
                else
                    this.ResetToolbarBackColor();
                c = XmlUtil.Read(node, "barTextForeColor", String.Empty);
                if (c.Length > 0)
                    BarTextForeColor = new SolidColorBrush(Util.ParseMColor(c));
                else
                    this.ResetBarTextForeColor();

                // Font sizes read with an integer default of 12, while SaveInner writes them with
                // a 12.0 default; when the attribute is present, its stored value is what gets
                // used.
                BarTextFontSize = XmlUtil.Read(node, "barTextFontSize", 12);
                // The family is rebuilt from the stored Source string, with "Segoe UI" when the
                // attribute is missing.
                BarTextFontFamily = new FontFamily(XmlUtil.Read(node, "barTextFontFamily", "Segoe UI"));
                BarTextFontWeight = FontWeight.FromOpenTypeWeight(XmlUtil.Read(node, "barTextFontWeight", FontWeights.Normal.ToOpenTypeWeight()));

                GroupFontSize = XmlUtil.Read(node, "groupFontSize", 12);
                GroupFontFamily = new FontFamily(XmlUtil.Read(node, "groupFontFamily", "Segoe UI"));
                GroupFontWeight = FontWeight.FromOpenTypeWeight(XmlUtil.Read(node, "groupFontWeight", FontWeights.Normal.ToOpenTypeWeight()));

                SummaryFontSize = XmlUtil.Read(node, "summaryFontSize", 12);
                SummaryFontFamily = new FontFamily(XmlUtil.Read(node, "summaryFontFamily", "Segoe UI"));
                SummaryFontWeight = FontWeight.FromOpenTypeWeight(XmlUtil.Read(node, "summaryFontWeight", FontWeights.Normal.ToOpenTypeWeight()));                

                c = XmlUtil.Read(node, "groupBackColor", String.Empty);
                if (c.Length > 0)
                    GroupBackColor = new SolidColorBrush(Util.ParseMColor(c));
                else
                    this.ResetGroupBackColor();
            }

            // Takes effect after the earlier "barheight" read and replaces it.
            BarHeight = XmlUtil.Read(node, "barHeight", 11.0);
            // Sets the field directly, so no property-change logic runs for it here.
            _adaptiveBarHeight = XmlUtil.Read(node, "adaptiveBarHeight", false);
            // Each GetSubNode result is handed to the sub-object's Load. GroupDefinition and
            // FilterDefinition are loaded before Project here, although SaveInner writes Project
            // before them.
            this.Timescale.Load(XmlUtil.GetSubNode(node, "timescale"));
            this.ProgressLine.Load(XmlUtil.GetSubNode(node, "progressLine"));
            this.Schedule.Load(XmlUtil.GetSubNode(node, "schedule"));
            this.GroupDefinition.Load(XmlUtil.GetSubNode(node, "groupDefinition"));
            this.FilterDefinition.Load(XmlUtil.GetSubNode(node, "filterDefinition"));
            this.Project.Load(XmlUtil.GetSubNode(node, "project"));
            // Columns load last, after the project data and the group and filter definitions.
            this.Columns.Load(XmlUtil.GetSubNode(node, "columns"));
        }

        /// <summary>
        /// Tells SaveInner whether to emit the extra "barHeight" attribute: only when the value
        /// differs from the 11.0 that the loader assumes when the attribute is absent.
        /// </summary>
        private bool ShouldSerializeBarHeight()
        {
            return (this.BarHeight != 11.0);
        }

        private bool ShouldSerializeNonworkingTimeColor()
        {
            // ReadLocalValue returns UnsetValue when no local value exists, so this is true only
            // for a color assigned directly on the control or loaded by LoadInner, not one coming
            // from a style.
            return this.ReadLocalValue(RenvaLin.NonworkingTimeColorProperty) != System.Windows.DependencyProperty.UnsetValue;
        }

        private void ResetNonworkingTimeColor()
        {
            // Clearing the local value lets the style, theme or property default show through
            // again. LoadInner does this when a file has no attribute for this color.
            this.ClearValue(RenvaLin.NonworkingTimeColorProperty);
        }

        private bool ShouldSerializeStartFinishLineColor()
        {
            return this.ReadLocalValue(RenvaLin.StartFinishLineColorProperty) != System.Windows.DependencyProperty.UnsetValue;
        }

        private void ResetStartFinishLineColor()
        {
            this.ClearValue(RenvaLin.StartFinishLineColorProperty);
        }

        private bool ShouldSerializeTodayLineColor()
        {
            return this.ReadLocalValue(RenvaLin.TodayLineColorProperty) != System.Windows.DependencyProperty.UnsetValue;
        }

        private void ResetTodayLineColor()
        {
            this.ClearValue(RenvaLin.TodayLineColorProperty);
        }

        private bool ShouldSerializeMarqueeColor()
        {
            return this.ReadLocalValue(RenvaLin.MarqueeColorProperty) != System.Windows.DependencyProperty.UnsetValue;
        }

        private void ResetMarqueeColor()
        {
            this.ClearValue(RenvaLin.MarqueeColorProperty);
        }

        internal bool ShouldSerializeGridForeColor()
        {
            // For brushes, the effective value must also be non-null. SaveInner additionally
            // writes the brush only when it is a SolidColorBrush.
            return GridForeColor != null && this.ReadLocalValue(GridForeColorProperty) != DependencyProperty.UnsetValue;
        }

        private void ResetGridForeColor()
        {
            this.ClearValue(RenvaLin.GridForeColorProperty);
        }

        private bool ShouldSerializeHighlightBackColor()
        {
            return HighlightBackColor != null && this.ReadLocalValue(HighlightBackColorProperty) != DependencyProperty.UnsetValue;
        }

        private void ResetHighlightBackColor()
        {
            this.ClearValue(RenvaLin.HighlightBackColorProperty);
        }

        private bool ShouldSerializeHighlightForeColor()
        {
            return HighlightForeColor != null && this.ReadLocalValue(HighlightForeColorProperty) != DependencyProperty.UnsetValue;
        }

        private void ResetHighlightForeColor()
        {
            this.ClearValue(RenvaLin.HighlightForeColorProperty);
        }

        private bool ShouldSerializeSplitterColor()
        {
            return SplitterColor != null && this.ReadLocalValue(SplitterColorProperty) != DependencyProperty.UnsetValue;
        }

        private void ResetSplitterColor()
        {
            this.ClearValue(RenvaLin.SplitterColorProperty);
        }

        private bool ShouldSerializeToolbarBackColor()
        {
            return ToolbarBackColor != null && this.ReadLocalValue(ToolbarBackColorProperty) != DependencyProperty.UnsetValue;
        }

        private void ResetToolbarBackColor()
        {
            this.ClearValue(RenvaLin.ToolbarBackColorProperty);
        }

        private bool ShouldSerializeBarTextForeColor()
        {
            return BarTextForeColor != null && this.ReadLocalValue(BarTextForeColorProperty) != DependencyProperty.UnsetValue;
        }

        private void ResetBarTextForeColor()
        {
            this.ClearValue(RenvaLin.BarTextForeColorProperty);
        }

        private bool ShouldSerializeGroupBackColor()
        {
            // Same rule as the other brush checks: non-null and set locally.
            return this.GroupBackColor != null && this.ReadLocalValue(GroupBackColorProperty) != DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// Resets the <see cref="GroupBackColor"/> dependency property.
        /// </summary>
        public void ResetGroupBackColor()
        {
            this.ClearValue(RenvaLin.GroupBackColorProperty);
        }

        /// <summary>
        /// Asks for a target file through the standard save dialog with an .xml default, then
        /// writes it with the UTF-8 SaveXml overload. When the dialog is cancelled, nothing is
        /// written.
        /// </summary>
        internal void Save()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.DefaultExt = ".xml";
            dialog.FileName = "ganttview";
            dialog.Filter = C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "FileNameFilter", "XML files|*.xml|All files|*.*");
            dialog.Title = C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Title_SaveAsXml", "Save As XML File");
            if (dialog.ShowDialog().Value)
                SaveXml(dialog.FileName);
        }

        /// <summary>
        /// Opens an XML file picked by the user and loads it. Any exception from loading is shown
        /// as a localized message box instead of propagating to the caller.
        /// </summary>
        internal void Load()
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.DefaultExt = ".xml";
            dialog.Filter = C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "FileNameFilter", "XML files|*.xml|All files|*.*");
            dialog.Title = C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Title_LoadFromXml", "Load From XML File");
            if (dialog.ShowDialog().Value)
            {
                try
                {
                    LoadXml(dialog.FileName);
                }
                catch (Exception)
                {
                    MessageBox.Show(C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Error_BadXml", "Bad RenvaLin XML."), dialog.Title);
                    // Returning from the catch still runs the finally block, so the undo and redo
                    // history is discarded after a failed load as well as after a successful one.
                    return;
                }
                finally
                {
                    // Recorded commands refer to the state from before the load, so both stacks
                    // are cleared and disposed, and the toolbar's Undo and Redo buttons are
                    // disabled to match.
                    _undoCommands.ClearAndDispose();
                    _redoCommands.ClearAndDispose();

                    // When the toolbar's DataContext is not a ToolBarViewModel, the stacks are
                    // still cleared and only the button state update is skipped.
                    var viewModel = _elementMainToolBar.DataContext as ToolBarViewModel;
                    if (viewModel != null)
                    {
                        (viewModel.RedoCommand as GanttViewCommand).CanExecute = false;
                        (viewModel.UndoCommand as GanttViewCommand).CanExecute = false;
                    }
                }
            }
        }

        /// <summary>
        /// Public undo path: the undone command moves onto the redo stack. Undo(false) would drop
        /// it instead.
        /// </summary>
        internal bool Undo()
        {
            return Undo(true);            
        }

        /// <summary>
        /// Returns true when there is nothing to redo, and in that case leaves the toolbar
        /// untouched.
        /// </summary>
        internal bool Redo()
        {
            var res = true;
            if (_redoCommands.Count > 0)
            {
                // Peek rather than Pop: the command leaves the redo stack only when Execute
                // reports success. A failed command stays on top, and res becomes false.
                var cmd = _redoCommands.Peek();
                if (res = cmd.Execute(true))
                {
                    _redoCommands.Pop();
                    _undoCommands.Push(cmd);
                }

                // Runs whether or not the command succeeded, so the buttons reflect the stack
                // counts. For example, with one redo and no undo entries, a successful redo
                // disables Redo and enables Undo.
                var viewModel = _elementMainToolBar.DataContext as ToolBarViewModel;
                if (viewModel != null)
                {
                    (viewModel.RedoCommand as GanttViewCommand).CanExecute = _redoCommands.Count > 0;
                    (viewModel.UndoCommand as GanttViewCommand).CanExecute = _undoCommands.Count > 0;
                }
            }

            return res;
        }

        /// <summary>
        /// Mirror of Redo: Unexecute is tried on the top undo command, and it is popped only on
        /// success. When addToRedo is false, the popped command is not kept anywhere.
        /// </summary>
        private bool Undo(bool addToRedo)
        {
            var res = true;
            if (_undoCommands.Count > 0)
            {
                var cmd = _undoCommands.Peek();
                // Assigns and tests in one step, so res carries the command's result out of the
                // method. With an empty stack it stays true.
                if (res = cmd.Unexecute(true))
                {
                    _undoCommands.Pop();
                    if (addToRedo)
                        _redoCommands.Push(cmd);
                }

                var viewModel = _elementMainToolBar.DataContext as ToolBarViewModel;
                if (viewModel != null)
                {
                    (viewModel.RedoCommand as GanttViewCommand).CanExecute = _redoCommands.Count > 0;
                    (viewModel.UndoCommand as GanttViewCommand).CanExecute = _undoCommands.Count > 0;
                }
            }
            return res;
        }

        internal void NoFilter()
        {
            // A null filter passed to FilterCommand stands for showing every task.
            new FilterCommand(this, null).Execute();
        }

        internal void FilterByCompletedTasks()
        {
            new FilterCommand(this, new CompletedTasksFilter()).Execute();
        }

        internal void FilterByIncompleteTasks()
        {
            new FilterCommand(this, new IncompleteTasksFilter()).Execute();
        }

        /// <summary>
        /// Late is measured against the progress line's status date when one is set, otherwise
        /// against today. With StatusDate set to the 10th, that date is used even if today is the
        /// 20th.
        /// </summary>
        internal void FilterByLateTasks()
        {
            var dt = DateTime.Today;
            if (ProgressLine.StatusDate != null)
                dt = ProgressLine.StatusDate.Value;
            new FilterCommand(this, new LateTasksFilter(dt)).Execute();
        }

        internal void FilterByMilestoneTasks()
        {
            new FilterCommand(this, new MilestoneTasksFilter()).Execute();
        }

        internal void FilterBySummaryTasks()
        {
            new FilterCommand(this, new SummaryTasksFilter()).Execute();
        }

        internal void FilterByDurationOnlyTasks()
        {
            // Calls ApplyFilter directly instead of creating a FilterCommand, as the other filter
            // methods do.
            ApplyFilter(new DurationOnlyTasksFilter());
        }

        internal void NoSort()
        {
            // A null sort passed to SortCommand stands for no sorting.
            new SortCommand(this, null).Execute();
        }

        /// <summary>
        /// Pushes onto the undo stack and enables only the Undo button. It does not touch the redo
        /// stack; callers that need it emptied call ClearRedo.
        /// </summary>
        internal void AddCommand(BaseCommand cmd)
        {
            _undoCommands.Push(cmd);

            var viewModel = _elementMainToolBar.DataContext as ToolBarViewModel;
            if (viewModel != null)
            {
                (viewModel.UndoCommand as GanttViewCommand).CanExecute = true;
            }
        }

        internal void ClearRedo()
        {
            // Redo entries are disposed as well as removed. The Undo button is then re-synced from
            // the undo count, while Redo is always disabled.
            _redoCommands.ClearAndDispose();

            var viewModel = _elementMainToolBar.DataContext as ToolBarViewModel;
            if (viewModel != null)
            {
                (viewModel.RedoCommand as GanttViewCommand).CanExecute = false;
                (viewModel.UndoCommand as GanttViewCommand).CanExecute = _undoCommands.Count > 0;
            }
        }

        internal void GroupByTaskMode()
        {
            // The new grouping is stored on the command before Execute, the same sequence that
            // GroupByTaskComplete uses with a different group model.
            var groupCmd = new GroupCommand(this);
            groupCmd.SaveNewGroupModels(new TaskModeGroup(true));
            groupCmd.Execute();
        }

        internal void GroupByTaskComplete()
        {
            var groupCmd = new GroupCommand(this);
            groupCmd.SaveNewGroupModels(new TaskCompleteGroup(true));
            groupCmd.Execute();
        }
#endregion save/load for auto generated properties
#endregion XML save/load

    }
}
