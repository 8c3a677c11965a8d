using System;
using System.CodeDom;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Text;
using System.Xml;
using C1.Win.Document;
using C1.Win.Document.Serialization;
using C1.Win.FlexReport;
using C1.Win.FlexReport.Paging;
using C1.Win.FlexReport.Serialization;
using C1.Win.FlexReport.FlexDesigner;
using C1.Util.DX.Direct2D;
using Ctp = C1.Util.DX;
using Wpf = System.Windows.Input;
using D2D = System.Drawing.Drawing2D;
using Win = System.Windows.Forms;
using C1.Util.DX;
using static C1.Win.Command.Base.CommandBase;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Represents a FlexReportDesigner control that can be used at runtime to create and edit reports.
    /// </summary>
    public partial class C1FlexReportDesigner : DxControlBase, IRenderResourcesProvider
    {
        #region Options: borders, etc.

        /// <summary>
        /// Gets the border style of the first visual object that has such information and that is selected.
        /// If more than one object is selected, the property returns null.
        /// </summary>
        public DashStyle? GetBorderStyle()
        {
            // All selected designers that report a style must agree. The first conflicting value
            // returns null, and designers that report no style are ignored. With nothing selected,
            // or no style reported, the result is also null.
            DashStyle? val = null;
            foreach (VisualObjectDesigner des in GetSelectedVisualDesigners())
            {
                DashStyle? oVal = des.GetBorderStyle();
                if (oVal.HasValue)
                {
                    if (val.HasValue)
                    {
                        // Both values are non-null here, so this reduces to a plain equality
                        // check.
                        if (val.GetValueOrDefault() == oVal.GetValueOrDefault() && val.HasValue == oVal.HasValue)
                            continue;
                        return null;
                    }
                    val = oVal;
                }
            }
            return val;
        }

        /// <summary>
        /// Gets the border width of the first visual object that has such information and that is selected.
        /// If more than one object is selected, the property returns null.
        /// </summary>
        public double? GetBorderWidth()
        {
            // Same agreement rule as GetBorderStyle: null on conflict or when no width is
            // reported.
            double? val = null;
            foreach (VisualObjectDesigner des in GetSelectedVisualDesigners())
            {
                double? oVal = des.GetBorderWidth();
                if (oVal.HasValue)
                {
                    if (val.HasValue)
                    {
                        if (val.GetValueOrDefault() == oVal.GetValueOrDefault() && val.HasValue == oVal.HasValue)
                            continue;
                        return null;
                    }
                    val = oVal;
                }
            }
            return val;
        }

        /// <summary>
        /// Gets the border color of the first visual object that has such information and that is selected.
        /// If more than one object is selected, the property returns null.
        /// </summary>
        public Color? GetBorderColor()
        {
            // Same agreement rule as GetBorderStyle: null on conflict or when no color is
            // reported.
            Color? val = null;

            foreach (VisualObjectDesigner des in GetSelectedVisualDesigners())
            {
                Color? oVal = des.GetBorderColor();
                if (oVal.HasValue)
                {
                    if (val.HasValue)
                    {
                        if (val.GetValueOrDefault() == oVal.GetValueOrDefault() && val.HasValue == oVal.HasValue)
                            continue;
                        return null;
                    }
                    val = oVal;
                }
            }

            return val;
        }

        /// <summary>
        /// Gets the <see cref="C1FlexReport"/> preset on this <see cref="FieldBase"/>.
        /// </summary>
        /// <param name="field">The <see cref="FieldBase"/> to get the <see cref="C1FlexReport"/> for.</param>
        /// <returns>The <see cref="C1FlexReport"/> preset on the <see cref="FieldBase"/>.</returns>
        public C1FlexReport GetSubreport(FieldBase field)
        {
            // Returns null when the field has no brick in this designer or the brick has no
            // designer.
            Brick brick = this.FindBrick(field);
            return brick != null && brick.Field.Designer != null ? brick.Field.Designer.GetSubreport() : null;
        }

        /// <summary>
        /// Gets the <see cref="C1FlexReport"/> preset on this <see cref="FieldBase"/>.
        /// </summary>
        /// <param name="field">The field <see cref="FieldBase"/> to get the report for.</param>
        /// <returns>The <see cref="C1FlexReport"/> preset on the given <paramref name="field"/>.</returns>
        public static C1FlexReport MetaGetSubreport(FieldBase field)
        {
            // A designer is made for the field alone, with no owning control, so this works on
            // fields that are not shown in any designer.
            FieldBaseDesigner designer = FieldBaseDesigner.MakeFieldDesigner(null, field);
            return designer != null ? designer.GetSubreport() : null;
        }

        /// <summary>
        /// Sets the <see cref="C1FlexReport"/> preset on this <see cref="FieldBase"/>.
        /// </summary>
        /// <param name="field">The <see cref="FieldBase"/> to set the <see cref="C1FlexReport"/> to.</param>
        /// <param name="subreport">The field <see cref="C1FlexReport"/> to set on the <paramref name="field"/>.</param>
        public static void MetaSetSubreport(FieldBase field, C1FlexReport subreport)
        {
            FieldBaseDesigner designer = FieldBaseDesigner.MakeFieldDesigner(null, field);
            if (designer != null)
            {
                designer.SetSubreport(subreport);
            }
        }
        #endregion

        #region About Box
        /// <summary>
        /// Gets information about this component (such as assembly name and version, trialware status, etc).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ShowAboutBox()
        {
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
        }
        #endregion

        /// <summary>
        /// Gets the modifiable user/application preferences that can be stored persistently.
        /// </summary>
        [Browsable(false)]
        public C1.Win.FlexReport.FlexDesigner.UserPrefs Preferences
        {
            get { return _userPrefs; }
        }

        /// <summary>
        /// Gets the modifiable additional state of the report (like ruler visibility, or other data
        /// not specific to the report, but desirable to save).
        /// </summary>
        [Browsable(false)]
        public C1.Win.FlexReport.FlexDesigner.UserState State
        {
            get { return _userState; }
        }

        /// <summary>
        /// Gets the modifiable at run-time transient state data which doesn't need or shouldn't be persisted.
        /// </summary>
        [Browsable(false)]
        public C1.Win.FlexReport.FlexDesigner.TransientState TransientState
        {
            get { return _transState; }
        }

        /// <summary>
        /// Gets or sets the host services through which the <see cref="C1FlexReportDesigner"/> is able
        /// to interact with the host environment e.g. edit resources or set dirty state etc.
        /// </summary>
        /// <remarks>
        /// If the services are e.g. <see cref="IDisposable"/>, the Designer will dispose the host services when it itself
        /// is being disposed.</remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public C1.Win.FlexReport.FlexDesigner.FlexDesignerHostServices HostServices
        {
            set
            {
                // The tooltip and dirty-state services are taken once, when host services are
                // assigned. Assigning null keeps the previously obtained services.
                _hostServices = value;
                if (_hostServices != null)
                {
                    _tooltipService = _hostServices.GetTooltipService();
                    _dirtyStateService = _hostServices.GetDirtyStateService();
                }
            }
            get { return _hostServices; }
        }

        [Browsable(false)]
        public C1.Win.FlexReport.FlexDesigner.IDirtyStateService DirtyStateService { get { return _dirtyStateService; } }

        /// <summary>
        /// Gets the minimal valid zoom factor for this control.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float MinZoomFactor
        {
            get { return c_minZoomFactor; }
        }

        /// <summary>
        /// Gets the maximal valid zoom factor for this control.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float MaxZoomFactor
        {
            get { return c_maxZoomFactor; }
        }

        ///<summary>
        /// Gets or sets the zoom factor (1 is actual size).
        ///</summary>
        [DefaultValue(1f), C1Description("C1FlexReportDesigner.ZoomFactor", "Gets or sets the zoom factor (1 is actual size).")]
        public float ZoomFactor
        {
            get { return _zoomFactor; }
            set
            {
                // ZoomFactor still returns the old zoom until _zoomFactor is assigned below. The
                // ratio value / ZoomFactor therefore scales old offsets to the new zoom, so the
                // assignment must stay after these calculations.
                if (value != _zoomFactor)
                {
                    // Clamping happens after the equality test, so an out-of-range value equal to
                    // neither bound still triggers a full recompute even if it clamps to the
                    // current zoom.
                    value = Math.Max(c_minZoomFactor, Math.Min(c_maxZoomFactor, value));

                    // The goal is to keep the content under the top-left corner of the view in
                    // place. The default is the plain vertical offset, used when no band is hit
                    // there.
                    float oldy = -_tlOffset.Y;
                    if (BandHitTest(ContentRect.Left, ContentRect.Top, false, out int bandIdx, out Ctp.Point2F? hp, out Ctp.Point2F? cp))
                    {
                        // Heights of all bands above the hit band are summed at the new zoom. The
                        // offset inside the hit band is then added on top.
                        oldy = _bands.Take(bandIdx).
                            Aggregate(0f, (s, b) => s + b.GetTotalHeight(value));
                        if (hp != null)
                            oldy += hp.Value.Y;
                        else
                        {
                            // The hit point lies in the band content below its caption. The
                            // caption height is added unscaled, and only the content offset is
                            // rescaled. For example, cp.Y = 50 going from zoom 1 to zoom 2 adds
                            // 100.
                            oldy += _bands[bandIdx].CaptionHeight;
                            oldy += (int)Math.Round((double)(cp.Value.Y * (value / ZoomFactor)));
                        }
                    }
                    // Horizontal position is simply rescaled. For example, an offset X of -100 at
                    // zoom 1 becomes oldx = 200 at zoom 2.
                    var oldx = (int)(Math.Round((double)(-_tlOffset.X * (value / ZoomFactor))));

                    _zoomFactor = value;

                    UpdateTlOffset(-oldx, -oldy);

                    UpdateScrollRange();
                    InvalidateRT(true);
                    OnZoomFactorChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the report associated with the designer.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(null), C1Description("C1FlexReportDesigner.Report", "Gets or sets the report associated with the designer."), C1Category("Data")]
        public C1FlexReport Report
        {
            get
            {
                return _model != null ? _model.Report : null;
            }
            set
            {
                // The handler is detached from the old report and attached to the new one, so only
                // one report raises ReportDefinitionChanged into this designer.
                if (Report != null)
                    Report.ReportDefinitionChanged -= ReportDefinitionChanged;

                // Undo history, selection and band collapse state all refer to the previous
                // report's model. They are reset before RebuildModel builds the new one.
                _undo.Clear();
                _selector.Clear();
                _bands.ForEach((b_) => b_.Collapsed = false);
                UpdateTlOffset(0, 0);
                RebuildModel(value);

                if (Report != null)
                    Report.ReportDefinitionChanged += ReportDefinitionChanged;

                OnReportChanged(EventArgs.Empty);
                // A selection-changed notification is raised even if the selection was already
                // empty, because the selection has been cleared for the new report.
                OnSelectionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets a read-only view of the currently selected <see cref="C1.Win.FlexReport.VisualReportObject"/>s.
        /// </summary>
        [Browsable(false)]
        public ReadOnlyCollection<VisualReportObject> SelectedVisualObjects
        {
            get
            {
                List<VisualReportObject> sel = new List<VisualReportObject>();
                sel.AddRange(SelectedFields);
                sel.AddRange(SelectedSubSections);
                sel.AddRange(SelectedSections);
                return sel.AsReadOnly();
            }
        }

        /// <summary>
        /// Gets a value indicating whether any sections or visual report objects are selected.
        /// </summary>
        [Browsable(false)]
        public bool HasSelectedVisualObjects { get { return _selector.SelectedItemsCount > 0 || _selector.SelectedSectionsCount > 0; } }

        /// <summary>
        /// Gets a read-only view of the currently selected objects.
        /// </summary>
        [Browsable(false)]
        public ReadOnlyCollection<object> SelectedObjects
        {
            get
            {
                List<object> sel = new List<object>();
                sel.AddRange(SelectedFields);
                sel.AddRange(SelectedSubSections);
                sel.AddRange(SelectedSections);
                // With nothing selected, the report itself stands in as the selection, for example
                // for a property grid. SelectedVisualObjects never includes the report.
                if (sel.Count == 0 && Report != null)
                    sel.Add(Report);
                return sel.AsReadOnly();
            }
        }

        /// <summary>
        /// Gets a read-only view of the currently selected <see cref="T:C1.Win.FlexReport.FieldBase"/>s.
        /// </summary>
        [Browsable(false)]
        public ReadOnlyCollection<FieldBase> SelectedFields
        {
            get
            {
                List<FieldBase> sel = new List<FieldBase>();

                // Dummy bricks are skipped, so only real fields are listed.
                foreach (var x in GetSelectedNonDummyBricks())
                    sel.Add(_bands[x.Item1].Bricks[x.Item2].Field.Field);
                return sel.AsReadOnly();
            }
        }

        /// <summary>
        /// Gets a read-only view of the currently selected <see cref="T:C1.Win.FlexReport.SubSection"/>s.
        /// </summary>
        [Browsable(false)]
        public ReadOnlyCollection<SubSection> SelectedSubSections
        {
            get
            {
                List<SubSection> sel = new List<SubSection>();
                // Only band ids that still resolve to a band in this designer are included. Stale
                // ids are silently dropped.
                foreach (var x in _selector.SelectedItems.Where((id_) => id_.IsBand))
                    if (x.FindBandBrick(this, out int bi, out int _))
                        sel.Add(_bands[bi].SubSection.SubSection);
                return sel.AsReadOnly();
            }
        }

        /// <summary>
        /// Gets a read-only view of the currently selected <see cref="T:C1.Win.FlexReport.Section"/>s.
        /// </summary>
        [Browsable(false)]
        public ReadOnlyCollection<Section> SelectedSections
        {
            get
            {
                List<Section> sel = new List<Section>();
                foreach (var x in _selector.SelectedSections)
                    if (x.FindBandBrick(this, out int bi, out int _))
                        sel.Add(_bands[bi].SubSection.Owner.Section);
                return sel.AsReadOnly();
            }
        }

        /// <summary>
        /// Gets the paragraph <see cref="FieldBase"/> in the editing mode or null if no paragraph editing is in the progress.
        /// </summary>
        [Browsable(false)]
        public object SelectedInplaceObject
        {
            get { return _paragraphFieldEditor.IsEditing ? _paragraphFieldEditor.SelectedObject : null; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether user interactions with the designer are locked (read-only mode).
        /// </summary>
        [DefaultValue(false)]
        public bool Locked
        {
            get { return _locked; }
            set
            {
                if (value != _locked)
                {
                    _locked = value;
                    // A drag or resize in progress is cancelled when the lock state changes, so no
                    // half-finished mouse action survives it.
                    _pendingMouseAction = C1.Win.FlexReport.FlexDesigner.MouseMoveAction.None;
                    Cursor = Cursors.Default;
                    InvalidateRT(false);
                }
            }
        }

        /// <summary>
        /// Gets or sets how sections/sub-sections' captions are shown in the designer.
        /// </summary>
        /// <remarks>The default shows sections' captions, and hairlines for sub-sections.</remarks>
        [DefaultValue(CaptionsVisibility.All),
         C1Description("C1FlexReportDesigner.CaptionsVisibility", "Gets or sets how sections/sub-sections' captions are shown in the designer. The default shows sections' captions, and hairlines for sub-sections.")]
        public CaptionsVisibility CaptionsVisibility
        {
            get { return _captionsVisibility; }
            set
            {
                if (value != _captionsVisibility)
                {
                    _captionsVisibility = value;
                    // Caption visibility changes band layout, so the model is rebuilt from the
                    // report and the geometry recomputed.
                    RebuildModel(Report);
                    _geometry.Update();
                }
            }
        }

        /// <summary>
        /// Gets or sets the temporary custom information on the field that is being created through the drag-n-drop action.
        /// </summary>
        [Browsable(false)]
        public object CreateFieldInfo
        {
            get { return _createFieldInfo; }
            set { _createFieldInfo = value; }
        }

        /// <summary>
        /// Gets or sets whether the FlexReportDesigner ruler will shown in metric units or in inches.
        /// </summary>
        [DefaultValue(false)]
        [C1Description("C1FlexReportDesigner.MetricRulers", "Gets or sets whether the FlexReportDesigner ruler will shown in metric units or in inches.")]
        public bool MetricRulers
        {
            get { return _metricRulers; }
            set
            {
                if (_metricRulers != value)
                {
                    _metricRulers = value;
                    base.Invalidate();
                }
            }
        }

        // index of the notch at the given mark height and title Y offset
        static readonly Tuple<int, float>[] s_rulerMarksImperial = new[] {
            Tuple.Create((int)16, 0f),
            Tuple.Create((int)8, 8f),
            Tuple.Create((int)4, 6f),
            Tuple.Create((int)2, 4f),
            Tuple.Create((int)1, 2f) };
        static readonly Tuple<int, float>[] s_rulerMarksMetric = new[] {
            Tuple.Create((int)10, 0f),
            Tuple.Create((int)5, 8f),
            Tuple.Create((int)1, 4f) };
    }

    class ClipboardHandler
    {
        private C1FlexReportDesigner _owner;

        /// <summary>
        /// This private clipboard format name is the key shared by Copy, CanPaste and Paste.
        /// </summary>
        private const string _clipFormat = "cfC1FlexFields";

        internal ClipboardHandler(C1FlexReportDesigner owner)
        {
            _owner = owner;
        }

        private SubSection PasteTarget
        {
            get
            {
                var id_ = _owner.Selector.PrimarySelection;
                return id_.FindBandBrick(_owner, out int bi, out int _) ? _owner.Bands[bi].SubSection.SubSection : null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the selected report items can be cut.
        /// </summary>
        public bool CanCut
        {
            get
            {
                if (_owner.Selector.SelectedItemsCount == 0)
                    return false;
                // Only the first selected item is checked. The selection counts as cuttable when
                // that item is a brick.
                return _owner.Selector.SelectedItems.First().IsBrick;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the selected report items can be deleted.
        /// </summary>
        public bool CanDelete
        {
            get
            {
                if (_owner.Selector.SelectedItemsCount == 0)
                    return false;
                // A selection that covers every sub-section of a section blocks deletion, because a
                // section must keep at least one sub-section.
                var selected = _owner.SelectedSubSections.Distinct().ToList();
                foreach (SubSection item in selected)
                    if (selected.Count(x => x.ParentSection == item.ParentSection) >= item.ParentSection.SubSections.Count)
                        return false;
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether there is anything available in the Clipboard for pasting.
        /// </summary>
        public bool CanPaste
        {
            get
            {
                if (PasteTarget == null)
                    return false;
                try
                {
                    IDataObject dataObj = Clipboard.GetDataObject();
                    return dataObj.GetDataPresent(_clipFormat);
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the selected report items can be copied.
        /// </summary>
        public bool CanCopy
        {
            get { return _owner.SelectedFields.Count > 0; }
        }

        /// <summary>
        /// Removes the selection and adds it to the Clipboard.
        /// </summary>
        public bool Cut()
        {
            if (!CanCut)
                return false;
            // The copy is placed before the delete, so the clipboard holds the fields before they
            // are removed from the report.
            Copy();
            Delete();
            return true;
        }

        /// <summary>
        /// Adds the selection to the Clipboard.
        /// </summary>
        public bool Copy()
        {
            if (!CanCut)
                return false;

            var data = new FieldsHolder();
            data.Fields = new List<FieldBase>();
            data.Fields.AddRange(_owner.SelectedFields);

            byte[] result = null;
            using (MemoryStream stream = new MemoryStream())
            {
                data.Serialize(stream);
                result = stream.ToArray();
            }

            Clipboard.SetDataObject(
                new DataObject(DataFormats.GetFormat(_clipFormat).Name, result), true);
            return true;
        }

        /// <summary>
        /// Deletes the selected item(s) in the document.
        /// </summary>
        public bool Delete()
        {
            if (!CanCut)
                return false;

            _owner.DeleteSelection();
            return true;
        }

        /// <summary>
        /// Replaces the current selection (if any) in the document with the contents of the Clipboard.
        /// </summary>
        public bool Paste()
        {
            // Nothing is pasted unless a primary selection resolves to a sub-section and the
            // clipboard reports the private field format. Any clipboard access failure in CanPaste
            // counts as "cannot paste".
            if (!CanPaste)
                return false;

            // Nudges a pasted field while its bounds exactly match an existing field in the target
            // sub-section, so a copy never lands invisibly on top of its source. Each shift is 0.1
            // * 1440 = 144 units on both axes. Later fields in the loop are compared against the
            // shifted rectangle, but fields already passed are not checked again.
            Action<FieldBase, SubSection> verifyLocation = (f_, s_) =>
            {
                var newRect = f_.Bounds.ToRectangle();
                foreach (var item in s_.Fields)
                {
                    var rect = item.Bounds.ToRectangle();
                    if (newRect == rect)
                    {
                        f_.Left += 0.1 * 1440;
                        f_.Top += 0.1 * 1440;

                        newRect = f_.Bounds.ToRectangle();
                    }
                }
            };

            IDataObject dataObj = Clipboard.GetDataObject();
            // The data may come from another process or be missing. Anything other than a byte
            // array ends the paste with false.
            byte[] data = dataObj.GetData(_clipFormat) as byte[];
            if (data == null)
                return false;

            FieldsHolder cb = new FieldsHolder();
            using (MemoryStream stream = new MemoryStream(data))
            {
                cb.Deserialize(stream);
            }

            var ss = PasteTarget;
            // A target sub-section that is not attached to a report cannot produce unique names,
            // so the paste stops before any field is added.
            var rpt = ss.ParentReport;
            if (rpt == null)
                return false;
            var copies = new List<FieldBase>();
            foreach (var f in cb.Fields)
            {
                verifyLocation(f, ss);
                // Names are made unique against the whole report before adding, so pasting the
                // same clipboard contents twice yields distinct names.
                f.Name = DesignerUtil.MakeUniqueFieldName(rpt, f.Name, true);
                copies.Add(ss.Fields.Add(f));
            }
            // Geometry must be validated and the designer model refreshed from the report before
            // selecting. Otherwise the new fields have no bricks yet for SelectField to find.
            _owner.ValidateReportGeometry();
            _owner.UpdateFromReport();

            // Only the first pasted field becomes the primary selection and replaces the old
            // selection. The rest are added to it.
            var isPrimary = true;
            foreach(var copy in copies)
            {
                _owner.SelectField(copy, isPrimary, isPrimary, true);
                isPrimary = false;
            }
            return true;
        }
    }

    public class FieldsHolder : IC1Serializable
    {
        public List<FieldBase> Fields { get; set; }

        public void Serialize(Stream stream)
        {
            var writer = new XmlTextWriter(stream, Encoding.UTF8);
            new C1ReportSerializer()
            { EmbedSubReports = false, EmbedImages = false }.Serialize(writer, this, "Root");
            writer.Close();
        }

        public void Deserialize(Stream stream)
        {
            // The list is created before reading, because ReadCollection fills the existing Fields
            // collection.
            Fields = new List<FieldBase>();
            XDocumentWrapper wrapper = XDocumentWrapper.FromStream(stream);

            new C1ReportSerializer().Deserialize(wrapper.Root.GetFirstChild(), this);
        }

        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            writer.WriteCollection("Fields", Fields, false, false, false, true);
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            // If the reader has no property to read, Fields stays empty and nothing is pasted.
            if (!reader.ReadProp())
                return;

            reader.ReadCollection(Fields, (Type)null);
        }

        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
        }
    }
}
