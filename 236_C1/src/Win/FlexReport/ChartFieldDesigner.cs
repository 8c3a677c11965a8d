/*
 * Provides the report-designer behaviour for a chart field. It draws a cached design-time image of
 * the chart, offers context commands and a double-click action, and opens editing dialogs whose
 * changes go through the designer's undo stack. Each dialog command takes an undo snapshot, shows
 * a modal editor, and keeps the snapshot only when the editor reports a change; otherwise it
 * discards it. The properties and visual-effects editors work on a temporary chart control built
 * from the field, and Chart2DConverter or Chart3DConverter copy the edited settings back, turning
 * pixel sizes into twips. TweakDialog posts a callback that finds the modal dialog once its
 * message loop runs and adjusts it, mainly to apply the designer theme, while dialog bounds are
 * loaded before and saved after each dialog when a settings persister service exists.
 */
using C1.Util.VisualEffects;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using C1.Win.C1Chart;
using C1.Win.C1Chart3D;
using C1.Win.CalviNix;
using C1.Win.C1Document;
using C1.Win.FlexReport.Chart;
using C1.Win.FlexReport.FlexDesigner;
using C1.Win.FlexReport.FlexDesigner.Common;
using C1.Win.FlexReport.FlexObjectDesigners.Chart;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Designer-side companion of one ChartField: it keeps a single cached preview image and
    /// creates fresh converters, charts and dialogs for every edit.
    /// </summary>
    internal class ChartFieldDesigner : FieldBaseDesigner
    {
        // Property pages shown in the 2D chart properties dialog
        private const PropertyPageFlags Chart2DPropertyPages = (PropertyPageFlags)0x08000103;
        /// <summary>
        /// Extra page flags OR'ed into the 2D properties dialog when group 0 of the field holds
        /// unbound series (see Show2DChartProperties).
        /// </summary>
        private const PropertyPageFlags Group0DataPages = (PropertyPageFlags)0x14;
        /// <summary>
        /// Extra page flags OR'ed in when group 1 holds unbound series or has no bound data
        /// definitions at all.
        /// </summary>
        private const PropertyPageFlags Group1DataPages = (PropertyPageFlags)0xA0;

        /// <summary>
        /// Cached design-time rendering of the chart; null means the next DrawContent call must
        /// render again. It is cleared on any field property change and whenever the field has no
        /// drawable size.
        /// </summary>
        private Image _image;

        public ChartFieldDesigner(C1FlexReportDesigner owner, ChartField field)
            : base(owner, field)
        {
            // Any property change invalidates the cached preview, so the next paint re-renders
            // instead of showing a stale picture.
            field.PropertyChanged += (s, e) =>
            {
                _image = null;
            };
        }

        /// <summary>
        /// Typed view of the base field; the constructor only accepts a ChartField, so the cast
        /// holds for the field passed in there.
        /// </summary>
        public new ChartField Field
        {
            get { return (ChartField)base.Field; }
        }

        /// <summary>
        /// Builds a new collection with three commands on each call, in the order data source,
        /// chart properties, visual effects; each routes to a click handler that wraps its editor
        /// in an undo snapshot.
        /// </summary>
        public override ContextActionCollection GetContextActions()
        {
            var actions = new ContextActionCollection();

            var dataCommand = new C1.Win.CalviNix.CalviNix();
            dataCommand.Text = FlexDesigner.Strings.FieldDesigners.ChartField.ContextMenu_DataSource;
            dataCommand.Click += doData_Click;
            actions.Commands.Add(dataCommand);

            var propsCommand = new C1.Win.CalviNix.CalviNix();
            propsCommand.Text = FlexDesigner.Strings.FieldDesigners.ChartField.ContextMenu_ChartProperties;
            propsCommand.Click += doProps_Click;
            actions.Commands.Add(propsCommand);

            var visualEffectsCommand = new C1.Win.CalviNix.CalviNix();
            visualEffectsCommand.Text = FlexDesigner.Strings.FieldDesigners.ChartField.ContextMenu_VisualEffects;
            visualEffectsCommand.Click += doVisualEffects_Click;
            actions.Commands.Add(visualEffectsCommand);

            return actions;
        }

        private void doData_Click(object sender, ClickEventArgs e)
        {
            DoDataEditor();
        }

        private void doProps_Click(object sender, ClickEventArgs e)
        {
            // The snapshot is taken before the dialog opens because the 2D and 3D properties
            // dialogs write edits into the field while they are still showing.
            var savedState = _owner.Undo_CreateSavedState(true);
            // Only the 3D renderer uses the 3D properties dialog; every other visualization type
            // goes to the 2D dialog.
            var changed = Field.VisualizationType == ChartVisualizationType.ChartRenderer3D
                ? Show3DChartProperties()
                : Show2DChartProperties();
            // Only a reported change keeps the snapshot as an undo step; Cancel or a chart that
            // could not be built discards it, so no empty undo entry is recorded.
            if (changed)
            {
                _owner.Undo_PushSavedState(savedState, true);
                return;
            }
            _owner.Undo_DiscardSavedState(savedState, true);
        }

        private void doVisualEffects_Click(object sender, ClickEventArgs e)
        {
            // Same snapshot, push or discard pattern as doProps_Click, but the visual-effects
            // editor writes to the field only after OK.
            var savedState = _owner.Undo_CreateSavedState(true);
            if (ShowVisualEffectsEditor())
            {
                _owner.Undo_PushSavedState(savedState, true);
                return;
            }
            _owner.Undo_DiscardSavedState(savedState, true);
        }

        public override string Description
        {
            get
            {
                // A null or empty data source is shown as the localized default text, so a field
                // without DataSource still gets a readable description.
                var dataSource = Field.DataSource;
                if (string.IsNullOrEmpty(dataSource))
                {
                    dataSource = FlexDesigner.Strings.FieldDesigners.ChartField.DefaultDataSource;
                }
                return string.Format(FlexDesigner.Strings.FieldDesigners.ChartField.DescriptionFmt, dataSource, Field.VisualizationType);
            }
        }

        public override bool IsDataBound
        {
            get
            {
                // For 2D charts the field counts as data bound when group 0 has no unbound series,
                // or when group 1 has no unbound series but has category, series-group or value
                // definitions; && binds tighter than ||, so the group 1 test forms one clause.
                if (Field.VisualizationType == ChartVisualizationType.ChartRenderer2D)
                {
                    var group0 = Field.ChartGroups2D.Group0;
                    var group1 = Field.ChartGroups2D.Group1;
                    var group0Unbound = group0.ChartData.UnboundSeriesList.Count > 0;
                    var group1Unbound = group1.ChartData.UnboundSeriesList.Count > 0;
                    var group1HasData = group1.ChartData.CategoryGroups.Count > 0 ||
                        group1.ChartData.SeriesGroups.Count > 0 || group1.ChartData.SeriesValues.Count > 0;
                    // For example, group 0 with two unbound series and group 1 with no definitions
                    // gives false || (true && false), so the field is reported as not data bound.
                    return !group0Unbound || !group1Unbound && group1HasData;
                }
                // 3D charts look only at group 0: the field is data bound unless that group
                // reports unbound data.
                return !Field.ChartGroups3D.Group0.ChartData.UnboundData.HasUnboundData();
            }
        }

        /// <summary>
        /// Double-clicking opens the same data editor as the Data Source context command, including
        /// its undo handling.
        /// </summary>
        public override void DoDoubleClick()
        {
            DoDataEditor();
        }

        protected override void DrawContent(C1.Win.C1Document.Util.C1DXGraphics graphics, ref VisualDrawParams vdp)
        {
            // A zero or negative width or height cannot be rendered; the cache is dropped so that
            // a later valid size renders afresh.
            if (Field.Width <= 0 || Field.Height <= 0)
            {
                _image = null;
                return;
            }

            Image image;
            // A cached image is reused so repeated repaints do not rebuild the chart; only a
            // property change or an empty size clears it.
            if (_image != null)
            {
                image = _image;
            }
            else
            {
                try
                {
                    // Rendering uses the field's own width and height; the result is then
                    // stretched into the pixel content bounds below.
                    image = ChartRenderer.RenderDesignTimeImage(Field, Field.Width, Field.Height);
                }
                catch (Exception ex)
                {
                    // A failed render is drawn as text instead and nothing is cached, so the next
                    // paint tries to render again.
                    DrawException(graphics, vdp, ex);
                    return;
                }
                _image = image;
            }

            // If rendering produced null, nothing is drawn, and with _image still null the next
            // paint retries.
            if (_image == null)
            {
                return;
            }
            // The image is stretched to fill the content bounds and clipped to that same
            // rectangle.
            graphics.DrawImage(new C1Image(image), vdp.ContentBoundsPx, new C1.Win.Interop.Rect?(vdp.ContentBoundsPx), C1.Win.C1Document.ImageAlign.StretchImage);
        }

        /// <summary>
        /// Draws the exception text from the top-left of the content area in the report font and
        /// the system window-text colour; ex.ToString() includes type, message and stack trace, so
        /// the drawing is clipped to the content bounds to keep it inside the field.
        /// </summary>
        private void DrawException(C1.Win.C1Document.Util.C1DXGraphics graphics, VisualDrawParams vdp, Exception ex)
        {
            var textLayout = graphics.TextLayout;
            BuildTextLayout(graphics, textLayout, vdp.ContentBoundsPx.Width, vdp.ContentBoundsPx.Height,
                C1.Win.C1Document.AlignHorzEnum.Left, C1.Win.C1Document.AlignVertEnum.Top, default(C1.Win.C1Document.WritingMode),
                Field.ActualRightToLeft, true, 100d, 0f);
            var text = string.Format(FlexDesigner.Strings.FieldDesigners.ChartField.ExceptionOccurs, ex.ToString());
            textLayout.AddText(text, GetTextFormat(Field.ParentReport.Font, SystemColors.WindowText));
            using (graphics.SetClip(vdp.ContentBoundsPx))
            {
                textLayout.MeasureAndDraw(graphics, vdp.ContentBoundsPx.Left, vdp.ContentBoundsPx.Top);
            }
        }

        private void DoDataEditor()
        {
            // Snapshot before the data editor opens; it is pushed only if the editor closes with
            // OK and discarded otherwise.
            var savedState = _owner.Undo_CreateSavedState(true);
            if (ShowDataEditor())
            {
                _owner.Undo_PushSavedState(savedState, true);
                return;
            }
            _owner.Undo_DiscardSavedState(savedState, true);
        }

        /// <summary>
        /// Builds a temporary 2D chart from the field, shows its properties dialog and copies every
        /// ChartChanged edit back into the field while the dialog is open. Returns false without
        /// showing anything when no chart can be built, otherwise true only for an OK result.
        /// </summary>
        internal bool Show2DChartProperties()
        {
            var converter = new Chart2DConverter();
            var chart = converter.ConvertToC1Chart(Field);
            if (chart == null)
            {
                return false;
            }

            var group0 = Field.ChartGroups2D.Group0;
            // Wizard props remember line, symbol, fit and slice choices for one chart type; when
            // the group's chart type differs from the saved one they are reset for the current
            // type before sample series are styled from them.
            if (group0.WizardProps != null && group0.WizardProps.ChartType != group0.ChartType)
            {
                group0.WizardProps.Reset(group0.ChartType);
            }
            var group0Unbound = group0.ChartData.UnboundSeriesList.Count > 0;
            // A bound group 0 has no real values at design time, so sample series are added to the
            // dialog chart; ApplyGroup copies only styles for bound groups, so this sample data is
            // never written back into the field.
            if (!group0Unbound)
            {
                converter.AddSampleData(chart, group0.WizardProps);
            }

            var group1 = Field.ChartGroups2D.Group1;
            var group1Unbound = group1.ChartData.UnboundSeriesList.Count > 0;
            var group1HasData = group1.ChartData.CategoryGroups.Count > 0 ||
                group1.ChartData.SeriesGroups.Count > 0 || group1.ChartData.SeriesValues.Count > 0;

            // Base pages plus data pages only for groups edited as unbound data; for example group
            // 0 bound and group 1 without definitions gives Chart2DPropertyPages |
            // Group1DataPages.
            var pages = Chart2DPropertyPages;
            if (group0Unbound)
            {
                pages |= Group0DataPages;
            }
            if (group1Unbound || !group1HasData)
            {
                pages |= Group1DataPages;
            }

            // Each change in the dialog is written into the field at once inside
            // BeginUpdate/EndUpdate, and the wizard props are then refreshed from the chart's
            // first series.
            chart.ChartChanged += (s, e) =>
            {
                Field.BeginUpdate();
                converter.ConvertFromC1Chart(chart, Field);
                converter.SaveWizardProps(group0.WizardProps, chart);
                Field.EndUpdate(true);
            };

            // Without a settings service the bounds stay those of a new UiWindowState; the dialog
            // receives them by ref and returns its final bounds, which are saved back when the
            // service exists.
            var state = new UiWindowState();
            var settings = _owner.HostServices.GetService(typeof(ISettingsPersisterService)) as ISettingsPersisterService;
            if (settings != null)
            {
                settings.LoadObject("ChartField2DChartPropertiesState", state);
            }
            var bounds = state.Bounds;
            var result = DialogResult.No;
            var actionArgs = new TweakDialogActionArgs { HostServices = _owner.HostServices };
            // The TweakDialog has to exist before ShowProperties blocks, so its posted callback
            // runs inside the dialog's message loop; disposing it once the dialog closes stops any
            // remaining retries.
            using (new TweakDialog(_owner.FindForm(), actionArgs, TweakChart2DPropertiesDialogAction))
            {
                result = chart.ShowProperties(pages, ref bounds);
            }
            if (settings != null)
            {
                state.Bounds = bounds;
                settings.SaveObject("ChartField2DChartPropertiesState", state);
            }
            return result == DialogResult.OK;
        }

        /// <summary>
        /// Runs on the window owned by the designer form once TweakDialog finds it: it removes the
        /// minimize and maximize buttons, themes the dialog and themes tab pages that the dialog
        /// adds later to its top-level tab control.
        /// </summary>
        private void TweakChart2DPropertiesDialogAction(IntPtr handle, object args)
        {
            var dialog = Control.FromHandle(handle);
            var form = dialog as Form;
            if (form != null)
            {
                form.MaximizeBox = false;
                form.MinimizeBox = false;
            }
            var actionArgs = args as TweakDialogActionArgs;
            if (actionArgs != null)
            {
                ApplyTheme(dialog, actionArgs.HostServices);
            }
            // The search is not recursive: only a direct child named tabControl1 is used, and
            // without one the method stops after theming the dialog itself.
            var found = dialog.Controls.Find("tabControl1", false);
            if (found.Length == 0)
            {
                return;
            }
            var tabControl = found[0] as TabControl;
            if (tabControl == null)
            {
                return;
            }
            if (actionArgs != null)
            {
                var tabNames = new List<string>();
                // Pages added after the dialog is found are themed as they arrive; tabNames
                // ensures each page name is themed only once, even if a page with that name is
                // added again.
                tabControl.ControlAdded += (s, e) =>
                {
                    if (e.Control != null && !tabNames.Contains(e.Control.Name))
                    {
                        tabNames.Add(e.Control.Name);
                        ApplyTheme(e.Control, actionArgs.HostServices);
                    }
                };
            }
        }

        /// <summary>
        /// 3D counterpart of Show2DChartProperties with no sample data, page selection or wizard
        /// props; edits are copied back on every ChartChanged, and only OK counts as a change.
        /// </summary>
        internal bool Show3DChartProperties()
        {
            var converter = new Chart3DConverter();
            var chart = converter.ConvertToC1Chart3D(Field);
            if (chart == null)
            {
                return false;
            }

            chart.ChartChanged += (s, e) =>
            {
                Field.BeginUpdate();
                converter.ConvertFromC1Chart3D(chart, Field);
                Field.EndUpdate(true);
            };

            var state = new UiWindowState();
            var settings = _owner.HostServices.GetService(typeof(ISettingsPersisterService)) as ISettingsPersisterService;
            if (settings != null)
            {
                settings.LoadObject("ChartField3DChartPropertiesState", state);
            }
            var bounds = state.Bounds;
            DialogResult result;
            var actionArgs = new TweakDialogActionArgs { HostServices = _owner.HostServices };
            using (new TweakDialog(_owner.FindForm(), actionArgs, TweakChart3DPropertiesDialogAction))
            {
                result = chart.ShowProperties(ref bounds);
            }
            if (settings != null)
            {
                state.Bounds = bounds;
                settings.SaveObject("ChartField3DChartPropertiesState", state);
            }
            return result == DialogResult.OK;
        }

        /// <summary>
        /// Besides removing the window buttons and theming, it removes the page at index 1 of the
        /// dialog's top-level tab control, so that page is never offered for 3D chart fields.
        /// </summary>
        private void TweakChart3DPropertiesDialogAction(IntPtr handle, object args)
        {
            var dialog = Control.FromHandle(handle);
            var form = dialog as Form;
            if (form != null)
            {
                form.MaximizeBox = false;
                form.MinimizeBox = false;
            }
            var actionArgs = args as TweakDialogActionArgs;
            if (actionArgs != null)
            {
                ApplyTheme(dialog, actionArgs.HostServices);
            }
            var found = dialog.Controls.Find("tabControl1", false);
            if (found.Length == 0)
            {
                return;
            }
            var tabControl = found[0] as TabControl;
            if (tabControl == null)
            {
                return;
            }
            tabControl.TabPages.RemoveAt(1);
        }

        /// <summary>
        /// Opens the visual-effects editor on a temporary 2D chart; unlike the properties dialogs,
        /// the field changes only after the editor closes with OK, by parsing the chart's
        /// serialized effects.
        /// </summary>
        internal bool ShowVisualEffectsEditor()
        {
            var converter = new Chart2DConverter();
            var chart = converter.ConvertToC1Chart(Field);
            if (chart == null)
            {
                return false;
            }

            var state = new UiWindowState();
            var settings = _owner.HostServices.GetService(typeof(ISettingsPersisterService)) as ISettingsPersisterService;
            if (settings != null)
            {
                settings.LoadObject("ChartFieldVisualEffectsEditorState", state);
            }
            Form hostForm = null;
            var bounds = state.Bounds;
            // Only when bounds were saved is the chart placed on a hidden helper form, which is
            // disposed after the editor closes; empty bounds leave the chart without a parent.
            if (!bounds.IsEmpty)
            {
                hostForm = new Form();
                hostForm.Controls.Add(chart);
            }
            DialogResult result;
            var actionArgs = new TweakDialogActionArgs { HostServices = _owner.HostServices };
            using (new TweakDialog(_owner.FindForm(), actionArgs, TweakChartVisualEffectsDialogAction))
            {
                result = chart.ShowVisualEffectsEditor(ref bounds);
            }
            if (hostForm != null)
            {
                // Disposing the helper form also disposes the chart it contains, because WinForms
                // disposes child controls with their parent.
                hostForm.Dispose();
            }
            if (settings != null)
            {
                state.Bounds = bounds;
                settings.SaveObject("ChartFieldVisualEffectsEditorState", state);
            }
            // Bounds were saved whatever the result, but the field itself is changed only on OK.
            if (result == DialogResult.OK)
            {
                Field.BeginUpdate();
                converter.ConvertVisualEffectsFromC1Chart(chart, Field);
                Field.EndUpdate(true);
            }
            return result == DialogResult.OK;
        }

        /// <summary>
        /// The visual-effects editor only gets the designer theme; its buttons and pages stay as
        /// they are.
        /// </summary>
        private void TweakChartVisualEffectsDialogAction(IntPtr handle, object args)
        {
            var dialog = Control.FromHandle(handle);
            var actionArgs = args as TweakDialogActionArgs;
            if (actionArgs != null)
            {
                ApplyTheme(dialog, actionArgs.HostServices);
            }
        }

        /// <summary>
        /// Shows the chart data editor for the field as a modal form, restoring its last position
        /// and size first and storing them again after it closes, whatever the result.
        /// </summary>
        internal bool ShowDataEditor()
        {
            var editor = new ChartFieldDataEditor();
            var settings = _owner.HostServices.GetService(typeof(ISettingsPersisterService)) as ISettingsPersisterService;
            if (settings != null)
            {
                var state = new UiWindowState();
                settings.LoadObject("ChartFieldDataEditorState", state);
                // Bounds are applied before Init and ShowDialog so the form opens at the saved
                // place.
                SetWindowLocation(editor, state.Bounds);
            }
            editor.Init(Field, _owner.HostServices);
            var result = editor.ShowDialog();
            if (settings != null)
            {
                // Stores the final location and size, so moving or resizing the editor carries
                // over to the next time it opens.
                var state = new UiWindowState { Bounds = new Rectangle(editor.Location, editor.Size) };
                settings.SaveObject("ChartFieldDataEditorState", state);
            }
            return result == DialogResult.OK;
        }

        /// <summary>
        /// An empty rectangle, as on first use with nothing saved, keeps the form's own start
        /// position; otherwise StartPosition must be Manual, or WinForms would override the
        /// Location set next.
        /// </summary>
        private static void SetWindowLocation(Form form, Rectangle rect)
        {
            if (rect.IsEmpty)
            {
                return;
            }
            form.StartPosition = FormStartPosition.Manual;
            form.Location = rect.Location;
            form.Size = rect.Size;
        }

        /// <summary>
        /// Does nothing when the control, the host services or their theme service is missing;
        /// otherwise applies the cached theme to the control and all of its children.
        /// </summary>
        private static void ApplyTheme(Control control, FlexDesignerHostServices hostServices)
        {
            if (control == null || hostServices == null)
            {
                return;
            }
            var themeService = hostServices.GetThemeService();
            if (themeService == null)
            {
                return;
            }
            C1.Win.C1Themes.C1ThemeController.ApplyThemeToControlTree(control, themeService.CachedTheme, null, false);
        }

        #region 2DChart
        /// <summary>
        /// Converter between the Flex Report object model and the C1Chart/C1Chart3D object model.
        /// </summary>
        private class Chart2DConverter
        {
            /// <summary>
            /// Converts a ChartField to C1.Win.C1Chart.C1Chart.
            /// </summary>
            /// <param name="field">ChartField to be converted.</param>
            /// <returns>Converted C1Chart instance</returns>
            internal C1.Win.C1Chart.C1Chart ConvertToC1Chart(ChartField field)
            {
                // The as-cast yields null when the renderer returns no 2D chart, which callers
                // treat as nothing to edit.
                return ChartRenderer.BuildWinChart(field, ChartVisualizationType.ChartRenderer2D) as C1.Win.C1Chart.C1Chart;
            }

            /// <summary>
            /// Converts an C1.Win.C1Chart.C1Chart to ChartField.
            /// </summary>
            /// <param name="chart">C1Chart to be converted</param>
            /// <param name="field">ChartField that will contain the converted chart result</param>
            internal void ConvertFromC1Chart(C1.Win.C1Chart.C1Chart chart, ChartField field)
            {
                // Chart types and series first, then axes, then overall appearance; each step
                // writes only to its own part of the field.
                ApplyGallery(chart, field);
                ApplyAxes(chart, field);
                ApplyAppearance(chart, field);
            }

            /// <summary>
            /// Converts an C1.Win.C1Chart.C1Chart's visual effects only to ChartField.
            /// </summary>
            /// <param name="chart">C1Chart to be converted</param>
            /// <param name="field">ChartField that will contain the converted chart result</param>
            internal void ConvertVisualEffectsFromC1Chart(C1.Win.C1Chart.C1Chart chart, ChartField field)
            {
                // Resetting every style first makes styles absent from the serialized string
                // return to their defaults instead of keeping earlier values.
                foreach (var item in field.VisualEffects.Styles)
                {
                    // Set Reset to all styles first
                    item.Reset();
                }
                // The chart's effects are read back as one serialized string and parsed by
                // LoadEffects.
                string visualEffects = (chart.VisualEffects as SmartPainter).SaveToString();
                LoadEffects(field, visualEffects);
            }

            /// <summary>
            /// Adds a few sets level data to a C1Chart's ChartGroup.
            /// </summary>
            /// <param name="chart">C1Chart to be tweaked</param>
            /// <param name="props">Saved sample data paramters stored in Field</param>
            internal void AddSampleData(C1.Win.C1Chart.C1Chart chart, ChartWizardProps props)
            {
                // Fills group 0 of the dialog chart with fixed sample points; series created here
                // get their line, symbol, fit and slice settings from props through EnsureSeries.
                var group = chart.ChartGroups.Group0;
                // isAdd records whether the chart started with no series; it decides below whether
                // a second sample series is filled.
                var isAdd = group.ChartData.SeriesList.Count == 0;
                EnsureSeries(group, 1, props);
                var series = group.ChartData.SeriesList[0];
                // Gantt series take a start in Y and an end in Y1 for each X; X runs from 1 to 7,
                // pairing for example X=1 with Y=1 and Y1=23.
                if (group.ChartType == Chart2DTypeEnum.Gantt)
                {
                    var high = new float[] { 1, 3, 7, 9, 9, 13, 15 };
                    var low = new float[] { 23, 6, 11, 13, 19, 19, 21 };
                    for (var i = 0; i < high.Length; i++)
                    {
                        // Add X with start (Y) and end (Y1) values for Gantt
                        series.X.CopyDataIn(new float[] { i + 1 });
                        series.Y.CopyDataIn(new[] { high[i] });
                        series.Y1.CopyDataIn(new[] { low[i] });
                    }
                }
                else
                {
                    var x = new float[] { 1, 2, 3, 4, 5 };
                    var y = new float[] { 20, 22, 19, 24, 25 };
                    var z = new float[] { 8, 12, 10, 12, 15 };
                    var y2 = new float[] { 10, 16, 17, 15, 23 };
                    var z2 = new float[] { 16, 19, 15, 22, 18 };

                    series.X.CopyDataIn(x);
                    series.Y.CopyDataIn(y);
                    // Set Y1 for Bubble and HiLo
                    if (group.ChartType == Chart2DTypeEnum.Bubble || group.ChartType == Chart2DTypeEnum.HiLo)
                    {
                        // Bubble and HiLo read a second Y value per point, e.g. the first point
                        // becomes X=1, Y=20, Y1=8. With exactly one existing series isAdd is false
                        // and the count is 1, so only the first series is filled; an empty chart
                        // or one with two or more series also gets the second series.
                        series.Y1.CopyDataIn(z);
                        if(!isAdd && group.ChartData.SeriesList.Count <= 1)
                        {
                            return;
                        }
                        EnsureSeries(group, 2, props);
                        var series2 = group.ChartData.SeriesList[1];
                        series2.X.CopyDataIn(x);
                        series2.Y.CopyDataIn(y2);
                        series2.Y1.CopyDataIn(z2);
                    }
                    // Set Y1,Y2,Y3 for HiLoOpenClose and Candle
                    else if (group.ChartType == Chart2DTypeEnum.HiLoOpenClose || group.ChartType == Chart2DTypeEnum.Candle)
                    {
                        // These types use one series with four Y values per point, so no second
                        // series is added.
                        series.Y1.CopyDataIn(z);
                        series.Y2.CopyDataIn(y2);
                        series.Y3.CopyDataIn(z2);
                    }
                    else
                    {
                        // Same second-series rule as for Bubble and HiLo; here the second series
                        // uses the values of z as Y.
                        if(!isAdd && group.ChartData.SeriesList.Count <= 1)
                        {
                            return;
                        }
                        EnsureSeries(group, 2, props);
                        var series2 = group.ChartData.SeriesList[1];
                        series2.X.CopyDataIn(x);
                        series2.Y.CopyDataIn(z);
                    }
                }
            }

            /// <summary>
            /// Appends series until the list holds count entries, styling only the new ones;
            /// existing series are untouched, and a list already at or above count gets nothing.
            /// </summary>
            private void EnsureSeries(C1.Win.C1Chart.ChartGroup group, int count, ChartWizardProps props)
            {
                var data = group.ChartData;
                for (int i = data.SeriesList.Count; i < count; i++)
                {
                    var series = data.SeriesList.AddNewSeries();
                    ApplyPropsToSeries(props, series);
                }
            }

            /// <summary>
            /// Null props leave the chart's own series styling. Turning lines or symbols on keeps
            /// an existing pattern or shape and only replaces None with Solid or Box, while turning
            /// them off forces None.
            /// </summary>
            private void ApplyPropsToSeries(ChartWizardProps props, C1.Win.C1Chart.ChartDataSeries series)
            {
                if (props == null)
                {
                    return;
                }
                if (props.Lines)
                {
                    if (series.LineStyle.Pattern == LinePatternEnum.None)
                    {
                        series.LineStyle.Pattern = LinePatternEnum.Solid;
                    }
                }
                else
                {
                    series.LineStyle.Pattern = LinePatternEnum.None;
                }
                if (props.Symbols)
                {
                    if (series.SymbolStyle.Shape == SymbolShapeEnum.None)
                    {
                        series.SymbolStyle.Shape = SymbolShapeEnum.Box;
                    }
                }
                else
                {
                    series.SymbolStyle.Shape = SymbolShapeEnum.None;
                }
                // Fit type is taken from props only when lines are shown or the wizard type is
                // scatter.
                if (props.Lines || props.ChartType == Chart2DType.SCATTER)
                {
                    series.FitType = props.Fit;
                }
                // Sliced maps to a fixed offset of 20, which SaveWizardProps reads back as Sliced
                // because it is above zero.
                series.Offset = props.Sliced ? 20 : 0;
            }

            /// <summary>
            /// Inverse of ApplyPropsToSeries that reads only the first series of group 0; with no
            /// series, only the chart type is updated. It runs in the ChartChanged handler right
            /// after ConvertFromC1Chart.
            /// </summary>
            internal void SaveWizardProps(ChartWizardProps props, C1.Win.C1Chart.C1Chart chart)
            {
                props.ChartType = props.Parent.ChartType;
                var group = chart.ChartGroups.Group0;
                if(group.ChartData.SeriesList.Count == 0)
                {
                    return;
                }
                var series = group.ChartData.SeriesList[0];
                props.Lines = series.LineStyle.Pattern != LinePatternEnum.None;
                props.Symbols = series.SymbolStyle.Shape != SymbolShapeEnum.None;
                props.Fit = series.FitType;
                props.Sliced = series.Offset > 0;
            }


            /// <summary>
            /// Copies both 2D chart groups; the index tells ApplyGroup whether the group 1 fallback
            /// applies.
            /// </summary>
            private void ApplyGallery(C1.Win.C1Chart.C1Chart chart, ChartField field)
            {
                ApplyGroup(chart.ChartGroups.Group0, field.ChartGroups2D.Group0, 0);
                ApplyGroup(chart.ChartGroups.Group1, field.ChartGroups2D.Group1, 1);
            }

            private void ApplyGroup(C1.Win.C1Chart.ChartGroup src, Chart2DGroup des, int groupIndex)
            {
                des.Visible = src.Visible;
                des.ChartType = src.ChartType;
                des.Stacked = src.Stacked;
                des.Is100Percent = src.Is100Percent;
                des.Use3D = src.Use3D;
                des.Bar.Appearance = src.Bar.Appearance;
                des.Radar.Filled = src.Radar.Filled;
                des.Pie.InnerRadius = src.Pie.InnerRadius;
                // Data definitions that bind the group; they matter only for the group 1 fallback
                // below.
                var hasValueOrUnboundData = des.ChartData.CategoryGroups.Count > 0 ||
                    des.ChartData.SeriesGroups.Count > 0 || des.ChartData.SeriesValues.Count > 0;
                var isUnboundGroup = des.ChartData.UnboundSeriesList.Count > 0;
                if(groupIndex == 1)
                {
                    // Because for group1 if design does not have any data bound, we should fallback
                    // to apply unbound series to make sure settings are applied
                    isUnboundGroup |= !hasValueOrUnboundData;
                }

                if (isUnboundGroup)
                {
                    // Existing unbound series are updated in place by index, further chart series
                    // are appended, and surplus field series are removed.
                    var unboundSeriesCount = des.ChartData.UnboundSeriesList.Count;
                    var c = src.ChartData.SeriesList.Count;
                    // Copy series list into UnboundSeriesList
                    for (var i = 0; i < c; i++)
                    {
                        var des2 = i < unboundSeriesCount ? des.ChartData.UnboundSeriesList[i] : des.ChartData.UnboundSeriesList.AddNewSeries();
                        ApplyUnboundSeries(src.ChartData.SeriesList[i], des2);
                    }

                    // Removal runs from the end so earlier indices stay valid; with 3 field series
                    // and 1 chart series, index 2 is removed, then index 1.
                    for (var i = unboundSeriesCount - 1; i >= c; i--)
                    {
                        des.ChartData.UnboundSeriesList.RemoveAt(i);
                    }
                }
                else
                {
                    // Bound groups get only line, symbol, fit and offset styles, matched by index
                    // up to the shorter of the two lists; their data, including sample data, is
                    // never copied.
                    for (var i = 0; i < des.ChartData.SeriesValues.Count; i++)
                    {
                        if (i >= src.ChartData.SeriesList.Count)
                        {
                            break;
                        }
                        ApplySeries(src.ChartData.SeriesList[i], des.ChartData.SeriesValues[i]);
                    }
                }
            }

            private void ApplySeries(C1.Win.C1Chart.ChartDataSeries src, FlexReport.Chart.ChartDataSeries des)
            {
                des.LineStyle.Pattern = src.LineStyle.Pattern;
                des.SymbolStyle.Shape = src.SymbolStyle.Shape;
                des.FitType = src.FitType;
                des.Offset = src.Offset;
            }

            /// <summary>
            /// Chart sizes are in pixels and field sizes in twips; at 96 pixels and 1440 twips per
            /// inch one pixel is 15 twips, so a 2-pixel line becomes 30.
            /// </summary>
            private const int TwipsPerPixel = 15;

            private void ApplyUnboundSeries(C1.Win.C1Chart.ChartDataSeries src, ChartUnboundDataSeries des)
            {
                des.Label = src.Label;
                des.FitType = src.FitType;
                des.Offset = src.Offset;
                ApplyLineStyle(src.LineStyle, des.LineStyle);
                ApplySymbolStyle(src.SymbolStyle, des.SymbolStyle);
                ApplyFillStyle(src.FillStyle, des.FillStyle);
                // Values are read out of the chart series as double arrays; the as-cast gives null
                // for any other result.
                des.X = src.X.CopyDataOut(typeof(double[])) as double[];
                des.Y = src.Y.CopyDataOut(typeof(double[])) as double[];
                des.Y1 = src.Y1.CopyDataOut(typeof(double[])) as double[];
                des.Y2 = src.Y2.CopyDataOut(typeof(double[])) as double[];
                des.Y3 = src.Y3.CopyDataOut(typeof(double[])) as double[];
            }

            private void ApplyLineStyle(C1.Win.C1Chart.ChartLineStyle src, FlexReport.Chart.ChartLineStyle des)
            {
                des.Color = src.Color;
                des.Pattern = src.Pattern;
                des.Thickness = src.Thickness * TwipsPerPixel;
            }

            private void ApplySymbolStyle(C1.Win.C1Chart.ChartSymbolStyle src, FlexReport.Chart.ChartSymbolStyle des)
            {
                des.Color = src.Color;
                des.OutlineColor = src.OutlineColor;
                des.OutlineWidth = src.OutlineWidth * TwipsPerPixel;
                des.Shape = src.Shape;
                des.Size = src.Size * TwipsPerPixel;
            }

            private void ApplyFillStyle(C1.Win.C1Chart.FillStyle src, FlexReport.Chart.ChartFillStyle des)
            {
                des.FillType = src.FillType;
                des.Color1 = src.Color1;
                des.Color2 = src.Color2;
                des.Alpha = src.Alpha;
                des.GradientStyle = src.GradientStyle;
                des.HatchStyle = src.HatchStyle;
            }

            private void ApplyAxes(C1.Win.C1Chart.C1Chart chart, ChartField field)
            {
                ApplyAxis(chart.ChartArea.AxisX, field.ChartArea2D.AxisX);
                ApplyAxis(chart.ChartArea.AxisY, field.ChartArea2D.AxisY);
                ApplyAxis(chart.ChartArea.AxisY2, field.ChartArea2D.AxisY2);
            }

            private void ApplyAxis(C1.Win.C1Chart.Axis src, Chart2DAxis des)
            {
                ApplyAxisAppearance(src, des);
                ApplyAxisScale(src, des);
                ApplyAxisAnnotation(src, des);
                ApplyAxisGridlines(src, des);
            }

            private void ApplyAxisAppearance(C1.Win.C1Chart.Axis src, Chart2DAxis des)
            {
                des.Visible = src.Visible;
                des.Compass = src.Compass;
                des.Rotation = src.Rotation;
                des.OnTop = src.OnTop;
                des.Title = src.Text;
                // ShouldSerialize methods report a non-default value; only then is it copied, so
                // the field keeps its own value where the chart property was left at its default.
                if (src.ShouldSerializeFont())
                {
                    des.Font = src.Font;
                }
                if (src.ShouldSerializeForeColor())
                {
                    des.ForeColor = src.ForeColor;
                }
            }

            private void ApplyAxisScale(C1.Win.C1Chart.Axis src, Chart2DAxis des)
            {
                des.IsLogarithmic = src.IsLogarithmic;
                des.Reversed = src.Reversed;
                des.AutoMin = src.AutoMin;
                des.AutoMax = src.AutoMax;
                des.AutoMajor = src.AutoMajor;
                des.AutoMinor = src.AutoMinor;
                des.AutoOrigin = src.AutoOrigin;
                des.Min = src.Min;
                des.Max = src.Max;
                des.UnitMajor = src.UnitMajor;
                des.UnitMinor = src.UnitMinor;
                des.Origin = src.Origin;
            }

            private void ApplyAxisAnnotation(C1.Win.C1Chart.Axis src, Chart2DAxis des)
            {
                des.AnnoMethod = src.AnnoMethod;
                des.AnnoFormat = src.AnnoFormat;
                des.AnnoFormatString = src.AnnoFormatString;
                des.AnnoRotation = src.AnnotationRotation;
                // The field's labels are cleared and rebuilt from the chart, so labels deleted in
                // the dialog also vanish from the field.
                des.ValueLabels.Clear();
                foreach (C1.Win.C1Chart.ValueLabel item in src.ValueLabels)
                {
                    var label = des.ValueLabels.AddNewLabel();
                    ApplyValueLabel(item, label);
                }
            }

            private void ApplyValueLabel(C1.Win.C1Chart.ValueLabel src, Chart2DValueLabel des)
            {
                des.Appearance = src.Appearance;
                // Color.Empty means no colour was set on the chart label, so the field's colour is
                // left as it is.
                if (src.BackColor != Color.Empty)
                {
                    des.BackColor = src.BackColor;
                }
                if (src.Color != Color.Empty)
                {
                    des.Color = src.Color;
                }
                des.GridLine = src.GridLine;
                // Marker size is converted from pixels to twips like the other lengths.
                des.MarkerSize = src.MarkerSize * TwipsPerPixel;
                des.Text = src.Text;
                des.Value = src.Value;
            }

            private void ApplyAxisGridlines(C1.Win.C1Chart.Axis src, Chart2DAxis des)
            {
                ApplyAxisGridline(src.GridMajor, des.GridMajor);
                ApplyAxisGridline(src.GridMinor, des.GridMinor);
            }

            private void ApplyAxisGridline(C1.Win.C1Chart.ChartGridStyle src, Chart2DGridStyle des)
            {
                des.Visible = src.Visible;
                des.AutoSpacing = src.AutoSpace;
                des.Spacing = src.Spacing;
                des.Color = src.Color;
                des.Pattern = src.Pattern;
                des.Thickness = src.Thickness * TwipsPerPixel;
            }

            /// <summary>
            /// Copies the chart-wide settings: anti-aliasing flags, default style, header, footer,
            /// legend and chart area.
            /// </summary>
            private void ApplyAppearance(C1.Win.C1Chart.C1Chart chart, ChartField field)
            {
                field.UseAntiAliasedGraphics = chart.UseAntiAliasedGraphics;
                field.UseAntiAliasedText = chart.UseAntiAliasedText;
                ApplyStyle(chart.Style, field.DefaultStyle);
                ApplyTitle(chart.Header, field.Header);
                ApplyTitle(chart.Footer, field.Footer);
                ApplyLegend(chart.Legend, field.Legend);
                ApplyChartArea(chart.ChartArea, field.ChartArea2D);
            }

            private void ApplyTitle(C1.Win.C1Chart.Title src, ChartTitle des)
            {
                des.Visible = src.Visible;
                des.Compass = src.Compass;
                des.Text = src.Text;
                ApplyStyle(src.Style, des.Style);
            }

            private void ApplyLegend(C1.Win.C1Chart.Legend src, ChartLegend des)
            {
                des.Visible = src.Visible;
                des.Compass = src.Compass;
                des.Text = src.Text;
                des.Orientation = src.Orientation;
                ApplyStyle(src.Style, des.Style);
            }

            private void ApplyChartArea(C1.Win.C1Chart.Area src, Chart2DArea des)
            {
                des.Inverted = src.Inverted;
                ApplyStyle(src.Style, des.Style);
                ApplyPlotArea(src.PlotArea, des.PlotArea);
            }

            private void ApplyPlotArea(C1.Win.C1Chart.PlotArea src, Chart2DPlotArea des)
            {
                des.Boxed = src.Boxed;
                // Opaque and back colour follow the non-default rule, while the second colour,
                // gradient and hatch are copied every time.
                if(src.ShouldSerializeOpaque())
                {
                    des.Opaque = src.Opaque;
                }
                if (src.ShouldSerializeBackColor())
                {
                    des.BackColor = src.BackColor;
                }
                des.BackColor2 = src.BackColor2;
                des.GradientStyle = src.GradientStyle;
                des.HatchStyle = src.HatchStyle;
                ApplyView3D(src.View3D, des.View3D);
            }

            private void ApplyView3D(C1.Win.C1Chart.View3D src, Chart2DView3D des)
            {
                des.Depth = src.Depth;
                des.Elevation = src.Elevation;
                des.Rotation = src.Rotation;
            }

            /// <summary>
            /// Foreground, opacity, back colour, border and font are copied only when non-default
            /// in the chart; the second back colour, gradient style and hatch style are always
            /// copied.
            /// </summary>
            private void ApplyStyle(C1.Win.C1Chart.Style src, ChartStyle des)
            {
                if(src.ShouldSerializeForeColor())
                {
                    des.ForeColor = src.ForeColor;
                }
                if (src.ShouldSerializeOpaque())
                {
                    des.Opaque = src.Opaque;
                }
                if (src.ShouldSerializeBackColor())
                {
                    des.BackColor = src.BackColor;
                }
                des.BackColor2 = src.BackColor2;
                des.GradientStyle = src.GradientStyle;
                des.HatchStyle = src.HatchStyle;
                if(src.ShouldSerializeBorder())
                {
                    ApplyBorder(src.Border, des.Border);
                }
                if (src.ShouldSerializeFont())
                {
                    des.Font = src.Font;
                }
            }

            /// <summary>
            /// Border style follows the non-default rule; colour is always copied and thickness is
            /// converted from pixels to twips.
            /// </summary>
            private void ApplyBorder(C1.Win.C1Chart.Border src, ChartBorder des)
            {
                if (src.ShouldSerializeBorderStyle())
                {
                    des.BorderStyle = src.BorderStyle;
                }
                des.Color = src.Color;
                des.Thickness = src.Thickness * TwipsPerPixel;
                ApplyRounding(src.Rounding, des.Rounding);
            }

            /// <summary>
            /// Corner radii are converted from pixels to twips; All is copied as read.
            /// </summary>
            private void ApplyRounding(C1.Win.C1Chart.Rounding src, ChartRounding des)
            {
                des.All = src.All;
                des.LeftBottom = src.LeftBottom * TwipsPerPixel;
                des.LeftTop = src.LeftTop * TwipsPerPixel;
                des.RightBottom = src.RightBottom * TwipsPerPixel;
                des.RightTop = src.RightTop * TwipsPerPixel;
            }

            /// <summary>
            /// A serialized style holds at least 20 comma-separated numbers; the first 9 form the
            /// preset (angle, light settings, edge width) read by
            /// LoadChartVisualEffectsStylePreset.
            /// </summary>
            private const int VisualEffectsStyleParamsInPreset = 9;
            private const int VisualEffectsStyleParamsTotal = 20;
            /// <summary>
            /// The string is split on semicolons: the first entry holds the default style's
            /// numbers, and each later entry has the form name=numbers. Entries without exactly one
            /// '=' or naming no style in the field are skipped.
            /// </summary>
            private void LoadEffects(ChartField field, string s)
            {
                var styles = s.Split(';');
                if (styles.Length == 0)
                {
                    return;
                }
                LoadVisualEffectsStyle(field.VisualEffects["Default"], styles[0]);
                for (var i = 1; i < styles.Length; i++)
                {
                    var parts = styles[i].Split('=');
                    if (parts.Length != 2)
                    {
                        continue;
                    }
                    var style = field.VisualEffects[parts[0]];
                    if (style == null)
                    {
                        continue;
                    }
                    LoadVisualEffectsStyle(style, parts[1]);
                }
            }

            /// <summary>
            /// Fewer than 20 numbers, or none, only sets Enabled to true and leaves the reset
            /// values; nine numbers, for example, do not even load the preset. With 20 or more,
            /// indices 9 to 19 map to flags and values, a non-zero number meaning true and integer
            /// settings truncated by the casts.
            /// </summary>
            private void LoadVisualEffectsStyle(ChartVisualEffectsStyle style, string s)
            {
                var parameters = StringToArray(s);
                if (parameters == null || parameters.Length < VisualEffectsStyleParamsTotal)
                {
                    style.Enabled = true;
                    return;
                }
                LoadChartVisualEffectsStylePreset(style, parameters);
                style.Enabled = parameters[9] != 0;
                style.GroupElements = parameters[10] != 0;
                style.Scalable = parameters[11] != 0;
                style.ScaleEffect = parameters[12];
                style.Colors.Brightness = (int)parameters[13];
                style.Colors.Saturation = (int)parameters[14];
                style.Colors.HueShift = (int)parameters[15];
                style.Shadow.Soft = parameters[16] != 0;
                style.Shadow.Offset = parameters[17];
                style.Shadow.Transparency = (int)parameters[18];
                style.Edge.Rounding = parameters[19];
            }

            /// <summary>
            /// Reads indices 0 to 8; light shape and gradient are cast straight from their numbers
            /// to the enums.
            /// </summary>
            private void LoadChartVisualEffectsStylePreset(ChartVisualEffectsStyle style, float[] parameters)
            {
                if (parameters == null || parameters.Length < VisualEffectsStyleParamsInPreset)
                {
                    return;
                }
                style.Angle = parameters[0];
                style.Light.Scale = parameters[1];
                style.Light.Size = parameters[2];
                style.Light.Focus = parameters[3];
                style.Light.Shift = parameters[4];
                style.Light.Intensity = parameters[5];
                style.Light.Shape = (ChartLightShape)parameters[6];
                style.Light.Gradient = (ChartLightGradient)parameters[7];
                style.Edge.Width = parameters[8];
            }

            /// <summary>
            /// Splits on commas and parses each part with the invariant culture; a part that fails
            /// to parse becomes 0, so "1.5,x,2" gives 1.5, 0, 2. Null or empty input gives null.
            /// </summary>
            private float[] StringToArray(string s)
            {
                if (string.IsNullOrEmpty(s))
                {
                    return null;
                }
                var c = s.Split(',');
                var n = c.Length;

                var result = new float[n];
                for (var i = 0; i < n; i++)
                {
                    float.TryParse(c[i], NumberStyles.Any, CultureInfo.InvariantCulture, out float parsed);
                    result[i] = parsed;
                }

                return result;
            }

            /// <summary>
            /// Direct object-to-object copy of one effects style, handing colours, edge, light and
            /// shadow to the helpers below.
            /// </summary>
            private void ApplyVisualEffectsStyle(C1.Win.C1Chart.VisualEffectsStyle src, ChartVisualEffectsStyle des)
            {
                des.Angle = src.Angle;
                des.Enabled = src.Enabled;
                des.GroupElements = src.GroupElements;
                des.Scalable = src.Scalable;
                des.ScaleEffect = src.ScaleEffect;
                ApplyVisualEffectsStyleColors(src.Colors, des.Colors);
                ApplyVisualEffectsStyleEdge(src.Edge, des.Edge);
                ApplyVisualEffectsStyleLight(src.Light, des.Light);
                ApplyVisualEffectsStyleShadow(src.Shadow, des.Shadow);
            }

            private void ApplyVisualEffectsStyleColors(C1.Win.C1Chart.VisualEffectsStyle.ColorOptions src, ChartVisualEffectsStyle.ColorOptions des)
            {
                des.Brightness = src.Brightness;
                des.HueShift = src.HueShift;
                des.Saturation = src.Saturation;
            }

            private void ApplyVisualEffectsStyleEdge(C1.Win.C1Chart.VisualEffectsStyle.EdgeStyle src, ChartVisualEffectsStyle.EdgeStyle des)
            {
                des.Rounding = src.Rounding;
                des.Width = src.Width;
            }

            private void ApplyVisualEffectsStyleLight(C1.Win.C1Chart.VisualEffectsStyle.LightStyle src, ChartVisualEffectsStyle.LightStyle des)
            {
                des.Focus = src.Focus;
                des.Gradient = (ChartLightGradient)src.Focus;
                des.Intensity = src.Intensity;
                des.Scale = src.Scale;
                des.Shape = src.Shape;
                des.Shift = src.Shift;
                des.Size = src.Size;
            }

            private void ApplyVisualEffectsStyleShadow(C1.Win.C1Chart.VisualEffectsStyle.ShadowStyle src, ChartVisualEffectsStyle.ShadowStyle des)
            {
                des.Offset = src.Offset;
                des.Soft = src.Soft;
                des.Transparency = src.Transparency;
            }
        }
        #endregion

        #region 3DChart
        /// <summary>
        /// Converter between the Flex Report object model and the C1Chart/C1Chart3D object model.
        /// </summary>
        private class Chart3DConverter
        {
            /// <summary>
            /// Converts a ChartField to C1.Win.C1Chart3D.C1Chart3D.
            /// </summary>
            /// <param name="field">ChartField to be converted.</param>
            /// <returns>Converted C1Chart3D instance</returns>
            internal C1.Win.C1Chart3D.C1Chart3D ConvertToC1Chart3D(ChartField field)
            {
                // Same as the 2D conversion but for the 3D renderer; the as-cast yields null when
                // no C1Chart3D is produced.
                return ChartRenderer.BuildWinChart(field, ChartVisualizationType.ChartRenderer3D) as C1.Win.C1Chart3D.C1Chart3D;
            }

            /// <summary>
            /// Converts an C1.Win.C1Chart3D.C1Chart3D to ChartField.
            /// </summary>
            /// <param name="chart">C1Chart3D to be converted</param>
            /// <param name="field">ChartField that will contain the converted chart result</param>
            internal void ConvertFromC1Chart3D(C1.Win.C1Chart3D.C1Chart3D chart, ChartField field)
            {
                // Copies group 0's type and its elevation and contour flags, then the view,
                // contour colour set and level count.
                ApplyGallery(chart, field);
                Apply3DView(chart, field);
            }

            private void ApplyGallery(C1.Win.C1Chart3D.C1Chart3D chart, ChartField field)
            {
                // Only group 0 of the 3D chart is copied.
                ApplyGroup(chart.ChartGroups.Group0, field.ChartGroups3D.Group0);
            }

            private void ApplyGroup(C1.Win.C1Chart3D.Chart3DGroup src, FlexReport.Chart.Chart3DGroup des)
            {
                des.ChartType = src.ChartType;
                des.Elevation.IsMeshed = src.Elevation.IsMeshed;
                des.Elevation.IsShaded = src.Elevation.IsShaded;
                des.Elevation.DropLines = src.Elevation.DropLines;
                des.Contour.IsContoured = src.Contour.IsContoured;
                des.Contour.IsZoned = src.Contour.IsZoned;
            }

            /// <summary>
            /// Dispatches on the chart's data layout; any other layout returns without changing the
            /// field.
            /// </summary>
            private void ApplyData(C1.Win.C1Chart3D.C1Chart3D chart, ChartField field)
            {
                var src = chart.ChartGroups.Group0.ChartData;
                var des = field.ChartGroups3D.Group0.ChartData;
                switch (src.Layout)
                {
                    case DataLayoutEnum.Grid:
                        ApplyGridData(src, des);
                        break;
                    case DataLayoutEnum.IrregularGrid:
                        ApplyIrGridData(src, des);
                        break;
                    case DataLayoutEnum.Points:
                        ApplyPointData(src, des);
                        break;
                    default: return;
                }
            }

            private void ApplyGridData(C1.Win.C1Chart3D.Chart3DData src, FlexReport.Chart.Chart3DData des)
            {
                des.Layout = FlexReport.Chart.Chart3DDataLayout.Grid;
                // The layout is set before the check, so a chart without grid data still switches
                // the field's layout.
                if (src.Set == null || src.SetGrid == null)
                {
                    return;
                }
                des.Hole = src.SetGrid.Hole;
                des.GridData.ColumnOrigin = src.SetGrid.ColumnOrigin;
                des.GridData.ColumnDelta = src.SetGrid.ColumnDelta;
                des.GridData.RowOrigin = src.SetGrid.RowOrigin;
                des.GridData.RowDelta = src.SetGrid.RowDelta;
            }

            private void ApplyIrGridData(C1.Win.C1Chart3D.Chart3DData src, FlexReport.Chart.Chart3DData des)
            {
                des.Layout = FlexReport.Chart.Chart3DDataLayout.IrregularGrid;
                if (src.Set == null || src.SetIrGrid == null)
                {
                    return;
                }
                des.Hole = src.SetIrGrid.Hole;
                des.IrGridData.ColumnOrigin = src.SetIrGrid.ColumnOrigin;
                des.IrGridData.RowOrigin = src.SetIrGrid.RowOrigin;

                // Delta arrays are copied element by element into new arrays, so the field does
                // not share array instances with the temporary chart.
                var columnDeltaArray = new double[src.SetIrGrid.ColumnDeltaArray.Length];
                src.SetIrGrid.ColumnDeltaArray.CopyTo(columnDeltaArray, 0);
                des.IrGridData.ColumnDeltaArray = columnDeltaArray;

                var rowDeltaArray = new double[src.SetIrGrid.RowDeltaArray.Length];
                src.SetIrGrid.RowDeltaArray.CopyTo(rowDeltaArray, 0);
                des.IrGridData.RowDeltaArray = rowDeltaArray;
            }

            private void ApplyPointData(C1.Win.C1Chart3D.Chart3DData src, FlexReport.Chart.Chart3DData des)
            {
                des.Layout = FlexReport.Chart.Chart3DDataLayout.Points;
                if (src.Set == null || src.SetPoint == null)
                {
                    return;
                }
                des.Hole = src.SetPoint.Hole;
            }

            private void Apply3DView(C1.Win.C1Chart3D.C1Chart3D chart, ChartField field)
            {
                ApplyView(chart.ChartArea.View, field.ChartArea3D.View);
                // Contour colour set and level count sit outside the view but are copied here as
                // well.
                field.ChartGroups3D.ContourStyles.ColorSet = chart.ChartGroups.ContourStyles.ColorSet;
                field.ChartGroups3D.Group0.Contour.NumLevels = chart.ChartGroups.Group0.Contour.NumLevels;
            }

            private void ApplyView(C1.Win.C1Chart3D.Chart3DView src, FlexReport.Chart.Chart3DView des)
            {
                des.RotationX = src.RotationX;
                des.RotationY = src.RotationY;
                des.RotationZ = src.RotationZ;
                des.Perspective = src.Perspective;
                des.XScale = src.XScale;
                des.YScale = src.YScale;
                des.ViewportScale = src.ViewportScale;
                des.View3D = src.View3D;
            }
        }
        #endregion

        #region Common
        /// <summary>
        /// Runs an action once on the window that a blocking call opens for the owner form. The
        /// constructor posts FindDialog to the owner's message queue, which the modal dialog's loop
        /// processes once it starts; Dispose sets _tries to -1 so any queued call returns at once.
        /// </summary>
        internal class TweakDialog : IDisposable
        {
            public TweakDialog(Form owner, object actionArgs, Action<IntPtr, object> action)
            {
                _owner = owner;
                _action = action;
                _actionArgs = actionArgs;
                // Posting rather than calling lets the constructor return, so the modal dialog
                // exists by the time FindDialog runs.
                owner.BeginInvoke(new MethodInvoker(FindDialog));
            }

            /// <summary>
            /// Counts unsuccessful searches; -1 marks the instance as disposed.
            /// </summary>
            private int _tries;
            private readonly Form _owner;
            private readonly Action<IntPtr, object> _action;
            private readonly object _actionArgs;

            #region private
            private void FindDialog()
            {
                if (_tries < 0)
                {
                    return;
                }

                // A true result means CheckWindow passed over every thread window, so no owned
                // window exists yet and the search is posted again; _tries 1 to 9 repost, giving
                // at most 10 passes.
                if (EnumThreadWindows(GetCurrentThreadId(), CheckWindow, IntPtr.Zero))
                {
                    if (++_tries < 10)
                    {
                        _owner.BeginInvoke(new MethodInvoker(FindDialog));
                    }
                }
            }

            /// <summary>
            /// The first window whose owner is the designer form receives the action, and returning
            /// false ends the enumeration, so the action runs once per successful search.
            /// </summary>
            private bool CheckWindow(IntPtr hWnd, IntPtr lp)
            {
                if (GetWindow(hWnd, GW_OWNER) == _owner.Handle)
                {
                    _action(hWnd, _actionArgs);
                    return false;
                }

                return true;
            }
            #endregion

            #region IDisposable implementation
            /// <summary>
            /// Any FindDialog call still queued after the dialog has closed sees the negative count
            /// and does nothing.
            /// </summary>
            public void Dispose()
            {
                _tries = -1;
            }
            #endregion

            #region Interop
            [DllImport("user32.dll", SetLastError = true)]
            private static extern IntPtr GetWindow(IntPtr handle, uint cmd);
            delegate bool EnumThreadWndProc(IntPtr hWnd, IntPtr lp);
            [DllImport("user32.dll")]
            private static extern bool EnumThreadWindows(int tid, EnumThreadWndProc callback, IntPtr lp);
            [DllImport("kernel32.dll")]
            private static extern int GetCurrentThreadId();
            /// <summary>
            /// Command value that makes GetWindow return the owner of a window.
            /// </summary>
            private const uint GW_OWNER = 4;
            #endregion
        }

        /// <summary>
        /// Carries the host services to the tweak actions, which receive their argument as a plain
        /// object and cast it back.
        /// </summary>
        private class TweakDialogActionArgs
        {
            public FlexDesignerHostServices HostServices { get; set; }
        }
        #endregion
    }
}
