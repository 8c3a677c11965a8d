/*
 * Provides a report design surface control that keeps a list of bands, each holding bricks for
 * report fields. It raises report, selection, zoom and editing events and places two scroll bars
 * next to itself, inside its own parent. It also turns mouse input into hover feedback, selection
 * changes and drag operations. The constructor gives every helper object a reference to this
 * control, and then computes the geometry and scroll ranges. On each mouse move, a hit test sets
 * the cursor and a pending action, and OnMouseDown turns that pending action into a mouse
 * operation. That operation runs until OnMouseUp ends it, and OnMouseClick acts only when the
 * press and the click hit the same target.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Web;
using System.Windows.Forms;
using C1.Util;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DW;
using C1.Util.DX;
using Brush = C1.Util.DX.Direct2D.Brush;
using C1.Util.Licensing;
using C1.Win.FlexReport.Design;
using C1.Win.FlexReport.FlexDesigner;
using DW = C1.Util.DX.DW;
using MouseButtons = System.Windows.Forms.MouseButtons;
using C1.Win.C1ScrollBar;
using System.Linq.Expressions;
using C1.Win.FlexReport.FlexDesigner.Json;
using C1.Util.Parsing.Compilation;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Implements a Report Designer control that allows to create complex business reports.
    /// </summary>
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(C1FlexReportDesigner), "C1FlexReportDesigner.png")]
    [Designer(typeof(C1FlexReportDesignerDesigner))]
    public partial class C1FlexReportDesigner : DxControlBase, IRenderResourcesProvider
    {
        /// <summary>
        /// Holds an empty placeholder until the constructor creates the real Geometry, after the
        /// three state objects exist.
        /// </summary>
        internal Geometry _geometry = Geometry.Empty;

        private UserPrefs _userPrefs;
        private UserState _userState;
        private TransientState _transState;
        private Dictionary<VisualReportObject, VisualObjectDesigner> _objectDesigners = new Dictionary<VisualReportObject, VisualObjectDesigner>();
        /// <summary>
        /// Band list indexed by HitTestInfo.BandIdx; the tooltip and mouse handlers index it
        /// directly with hit-test results, so it must match what HitTest reports.
        /// </summary>
        private List<Band> _bands = new List<Band>();
        /// <summary>
        /// Top-left scroll offset in pixels; the scroll bars show its negation, so an offset of
        /// -120 on Y gives a vertical scroll Value of 120.
        /// </summary>
        private Point2F _tlOffset = Point2F.Empty;
        private float _zoomFactor = 1f;
        private bool _metricRulers;
        private CaptionsVisibility _captionsVisibility = CaptionsVisibility.All;

        private ModelReport? _model;
        /// <summary>
        /// Nesting counter; OnValuesChanged raises ValuesChanged only while it is zero, although
        /// the surface is still repainted.
        /// </summary>
        private int _updatingModel;
        private const float c_maxZoomFactor = 10f;
        private const float c_minZoomFactor = 0.1f;
        private SolidColorBrush _solidBrush;
        private StrokeStyleProperties _strokeStyleProperties;
        private StrokeStyle _strokeStyle;
        private ImageStore _imageStore;
        private UndoStack _undo;
        private bool _locked;
        private SelectionHelper _selector;
        private FieldEditor _fieldEditor;
        private ParagraphFieldEditor _paragraphFieldEditor;
        /// <summary>
        /// The drag in progress between a press and EndMouseOperation; while it is set, moves are
        /// forwarded to it and ValuesChanged and SelectionChanged are not raised.
        /// </summary>
        private MouseOp? _currentMouseOp;
        /// <summary>
        /// What a left press would do at the current hover point; OnMouseMove computes it only
        /// while no operation is running, and OnMouseDown consumes it.
        /// </summary>
        private MouseMoveAction _pendingMouseAction;
        private object? _createFieldInfo;
        private ClipboardHandler _clipboardHandler;
        private Grid _grid;
        private FlexDesignerHostServices _hostServices;
        /// <summary>
        /// Optional service; tooltips are shown only when it is set.
        /// </summary>
        private ITooltipService? _tooltipService;
        private IDirtyStateService? _dirtyStateService;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1FlexReportDesigner"/> class.
        /// </summary>
        public C1FlexReportDesigner()
        {
            // Licensing is checked for this control type before any state is built.
            ProviderInfo.Validate(typeof(C1FlexReportDesigner), this);

            // The state objects are created before Geometry, and every helper below receives this
            // control so it can reach the designer's shared state.
            _userPrefs = new UserPrefs(this);
            _userState = new UserState(this);
            _transState = new TransientState(this);
            _geometry = new Geometry(this);

            _undo = new UndoStack(this);
            _selector = new SelectionHelper(this);
            _clipboardHandler = new ClipboardHandler(this);
            _grid = new Grid(this);
            _fieldEditor = new FieldEditor(this);
            _paragraphFieldEditor = new ParagraphFieldEditor(this);
            // Selection changes inside the paragraph editor are reported to listeners as this
            // control's SelectionChanged.
            _paragraphFieldEditor.SelectedObjectChanged += _paragraphFieldEditor_SelectedObjectChanged;
            _paragraphFieldEditor.SelectionChanged += _paragraphFieldEditor_SelectionChanged;

            // Geometry must be current before the scroll bars are created, because
            // CreateScrollbars ends by calling UpdateScrollRange, which reads the content
            // rectangle and the band sizes.
            _geometry.Update();
            CreateScrollbars();

            // Default hover behaviour: only sections are highlighted, and the rulers track the
            // mouse, which makes every mouse move repaint.
            HighlightBrickUnderMouse = false;
            HighlightBandUnderMouse = false;
            HightlightSectionUnderMouse = true;
            TrackMouseOnRulers = true;
            VerticalRulerResetMode = VerticalRulerResetMode.Section;
        }

        /// <summary>
        /// Releases the unmanaged resources used by the System.Windows.Forms.Control and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region Events

        /// <summary>
        /// Fired when a new report is assigned to the control.
        /// </summary>
        [Description("Fired when a new report is assigned to the control.")]
        public event EventHandler? ReportChanged;

        /// <summary>
        /// Raises the <see cref="ReportChanged" /> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected internal virtual void OnReportChanged(EventArgs e)
        {
            // The surface is repainted whether or not anyone subscribes.
            if (ReportChanged != null)
            {
                ReportChanged(this, e);
            }
            InvalidateRT(true);
        }

        /// <summary>
        /// Fired when the report definition changes (e.g. fields are added or removed, their properties changed and so on).
        /// </summary>
        [Description("Fired when the report definition changes (e.g. fields are added or removed, their properties changed and so on).")]
        public event ValuesChangedEventHandler? ValuesChanged;

        /// <summary>
        /// Raises the <see cref="ValuesChanged" /> event.
        /// </summary>
        /// <param name="e">A <see cref="ValuesChangedEventArgs " /> that contains the event data.</param>
        protected internal virtual void OnValuesChanged(ValuesChangedEventArgs e)
        {
            // Listeners are not told about changes made during a drag or inside a model update,
            // but a repaint still happens in every case.
            if (_currentMouseOp == null && _updatingModel == 0 && ValuesChanged != null)
            {
                ValuesChanged(this, e);
            }
            InvalidateRT(true);
        }

        /// <summary>
        /// Fired when the user fields are selected or de-selected.
        /// </summary>
        [Description("Fired when the user fields are selected or de-selected.")]
        public event EventHandler? SelectionChanged;

        /// <summary>
        /// Raises the <see cref="SelectionChanged" /> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected internal virtual void OnSelectionChanged(EventArgs e)
        {
            // Selection changes made while a mouse operation is running are not reported here.
            if (_currentMouseOp == null && SelectionChanged != null)
            {
                SelectionChanged(this, e);
            }
            InvalidateRT(true);
        }

        /// <summary>
        /// Unlike OnSelectionChanged, this forwarder ignores _currentMouseOp and does not repaint.
        /// </summary>
        private void _paragraphFieldEditor_SelectedObjectChanged(object? sender, EventArgs e)
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, e);
            }
        }

        private void _paragraphFieldEditor_SelectionChanged(object? sender, EventArgs e)
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, e);
            }
        }

        /// <summary>
        /// Fired when the designer's <see cref="ZoomFactor" /> property has changed.
        /// </summary>
        [Description("Fired when the designer's ZoomFactor property has changed.")]
        public event EventHandler? ZoomFactorChanged;

        /// <summary>
        /// Raises the <see cref="ZoomFactorChanged" /> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected internal virtual void OnZoomFactorChanged(EventArgs e)
        {
            // No repaint is triggered here; a zoom change is drawn by whatever changed the factor.
            if (ZoomFactorChanged != null)
            {
                ZoomFactorChanged(this, e);
            }
        }

        /// <summary>
        /// Fired when the user drops a new report field on the design surface.
        /// </summary>
        [Description("Fired when the user drops a new report field on the design surface.")]
        public event CreateFieldEventHandler? CreateField;

        /// <summary>
        /// Raises the <see cref="CreateField" /> event.
        /// </summary>
        /// <param name="e">A <see cref="CreateFieldEventArgs " /> that contains the event data.</param>
        protected internal virtual void OnCreateField(CreateFieldEventArgs e)
        {
            if (CreateField != null)
            {
                CreateField(this, e);
            }
            InvalidateRT(true);
        }

        /// <summary>
        /// Fired when paragraph editor loses focus.
        /// </summary>
        [Description("Fired when paragraph editor loses focus.")]
        public event CancelEventHandler? ParagraphEditorLostFocus;

        /// <summary>
        /// Raises the <see cref="ParagraphEditorLostFocus" /> event.
        /// </summary>
        /// <param name="e">A <see cref="CancelEventArgs"/> that contains the event data.</param>
        protected internal void OnParagraphEditorLostFocus(CancelEventArgs e)
        {
            // Handlers can set Cancel on the shared args object, and the caller reads it after
            // this returns.
            if (ParagraphEditorLostFocus != null)
            {
                ParagraphEditorLostFocus(this, e);
            }
        }

        /// <summary>
        /// Fired when inplace editing (either plain field or paragraph) starts or ends.
        /// </summary>
        [Description("Fired when inplace editing (either plain field or paragraph) starts or ends.")]
        public event EventHandler? InplaceEditingChanged;

        /// <summary>
        /// Raises the <see cref="InplaceEditingChanged" /> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected internal void OnInplaceEditingChanged(EventArgs e)
        {
            if (InplaceEditingChanged != null)
            {
                InplaceEditingChanged(this, e);
            }
        }

        #endregion

        #region Scroll Bars

        /// <summary>
        /// The scroll bars are separate controls that OnParentChanged places in this control's
        /// parent, so they sit beside the surface rather than inside it.
        /// </summary>
        private C1VScrollBar? _vScroll;
        private C1HScrollBar? _hScroll;

        /// <summary>
        /// Both bars move 4 pixels per small step and share one ValueChanged handler, which tells
        /// them apart by sender.
        /// </summary>
        private void CreateScrollbars()
        {
            _vScroll = new C1VScrollBar();
            _vScroll.Cursor = Cursors.Default;
            _vScroll.SmallChange = 4;
            _vScroll.ValueChanged += Scroll_ValueChanged;

            _hScroll = new C1HScrollBar();
            _hScroll.Cursor = Cursors.Default;
            _hScroll.SmallChange = 4;
            _hScroll.ValueChanged += Scroll_ValueChanged;

            UpdateScrollRange();
        }

        /// <summary>
        /// Recomputes both bars from content size and current offset; a bar is disabled only when
        /// the content fits in half the view and nothing is scrolled, otherwise its range extends
        /// half a view past the content.
        /// </summary>
        private void UpdateScrollRange()
        {
            if (_vScroll != null)
            {
                // GetBandsHeight(-1) is used as the total height of all bands.
                float rh = GetBandsHeight(-1);
                int tlo = (int)Math.Round(-_tlOffset.Y);
                // Example: with bands 250 high in a 600-high view and no scroll, 250 <= 300, so
                // the bar is disabled; with bands 1000 high it gets Maximum 1300 and LargeChange
                // 300.
                if (rh <= ContentRect.Height / 2 && tlo <= 0)
                {
                    _vScroll.Enabled = false;
                }
                else
                {
                    _vScroll.Maximum = (int)Math.Round(rh + ContentRect.Height / 2f);
                    _vScroll.LargeChange = Math.Min(ContentRect.Height / 2, _vScroll.Maximum);
                    _vScroll.Enabled = true;
                }
                // Value is set even when the bar is disabled, so it always mirrors the offset;
                // this can raise ValueChanged, which comes back through Scroll_ValueChanged with
                // the same offset.
                _vScroll.Value = tlo;
            }
            if (_hScroll != null)
            {
                float rw = GetMaxWidth();
                int tlo = (int)Math.Round(-_tlOffset.X);
                // Same rule as the vertical bar, applied to the widest band and the content width.
                if (rw <= ContentRect.Width / 2 && tlo <= 0)
                {
                    _hScroll.Enabled = false;
                }
                else
                {
                    _hScroll.Maximum = (int)Math.Round(rw + ContentRect.Width / 2f);
                    _hScroll.LargeChange = Math.Min(ContentRect.Width / 2, _hScroll.Maximum);
                    _hScroll.Enabled = true;
                }
                _hScroll.Value = tlo;
            }
        }

        /// <summary>
        /// Only the axis of the bar that moved takes its new value, negated into an offset; the
        /// other axis keeps the current offset.
        /// </summary>
        private void Scroll_ValueChanged(object? sender, EventArgs e)
        {
            float dx = sender == _hScroll ? -_hScroll!.Value : _tlOffset.X;
            float dy = sender == _vScroll ? -_vScroll!.Value : _tlOffset.Y;
            // A repaint happens only when UpdateTlOffset reports that the offset changed.
            if (UpdateTlOffset(dx, dy))
            {
                InvalidateRT(true);
            }
        }

        /// <summary>
        /// The bounds are in the parent's coordinates, so this control's Left and Top are added;
        /// each bar is 16 pixels thick and set 4 pixels beyond the content rectangle.
        /// </summary>
        private void UpdateScrollBarsBounds()
        {
            if (_vScroll != null)
            {
                // Example: with Left 10 and ContentRect.Right 500, the vertical bar starts at x
                // 514, to the right of the content.
                _vScroll.Bounds = new Rectangle(Left + ContentRect.Right + 4, Top + ContentRect.Top, 16, ContentRect.Height);
                // A zero or negative content height is raised to 1 so the bar keeps a positive
                // size.
                if (_vScroll.Height <= 0) _vScroll.Height = 1;
                _vScroll.BringToFront();
            }
            if (_hScroll != null)
            {
                _hScroll.Bounds = new Rectangle(Left + ContentRect.Left, Top + ContentRect.Bottom + 4, ContentRect.Width, 16);
                if (_hScroll.Width <= 0) _hScroll.Width = 1;
                _hScroll.BringToFront();
            }
        }

        #endregion

        #region Overrides


        /// <summary>
        /// Raises the <see cref="DxControlBase.Invalidated" /> listeners.
        /// </summary>
        /// <param name="e">A <see cref="InvalidateEventArgs" /> that contains the event data.</param>
        protected override void OnInvalidated(InvalidateEventArgs e)
        {
            // Any invalidation also forces a full redraw of the render target.
            InvalidateRT(true);
            base.OnInvalidated(e);
        }

        /// <summary>
        /// Raises the <see cref="Control.VisibleChanged" /> event.
        /// </summary>
        /// <param name="e"> An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // The bars are siblings rather than child controls, so their visibility has to follow
            // this control by hand.
            if (_vScroll != null)
            {
                _vScroll.Visible = Visible;
            }
            if (_hScroll != null)
            {
                _hScroll.Visible = Visible;
            }
        }

        /// <summary>
        /// Gets the back color of the control.
        /// </summary>
        protected override ColorF ControlBackColor => Theme.ControlBackColor;

        /// <summary>
        /// Raises the <c>ContentRectChanged</c> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnContentRectChanged(EventArgs e)
        {
            base.OnContentRectChanged(e);
            // In-place editing ends before the layout is recomputed; the bars are then moved to
            // the new rectangle before their ranges are recalculated.
            EndInplaceEditing(false);
            _geometry.Update();
            UpdateScrollBarsBounds();
            UpdateScrollRange();
        }

        /// <summary>
        /// Raises the <see cref="Control.ParentChanged" /> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // The bars always exist at this point because the constructor creates them; they move
            // to the new parent, which may be null.
            _vScroll!.Parent = Parent;
            _hScroll!.Parent = Parent;
            UpdateScrollBarsBounds();
        }

        /// <summary>
        /// Raises the <see cref="Control.SizeChanged" /> event.
        /// </summary>
        /// <param name="e"> An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Same layout refresh as OnContentRectChanged, except that in-place editing is left
            // running.
            _geometry.Update();
            UpdateScrollBarsBounds();
            UpdateScrollRange();
        }

        /// <summary>
        /// Raises the <see cref="Control.LostFocus"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnLostFocus(EventArgs e)
        {
            InvalidateRT(true);
            base.OnLostFocus(e);
        }

        /// <summary>
        /// Raises the <see cref="Control.GotFocus"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            InvalidateRT(true);
        }

        #endregion

        #region Mouse input

        /// <summary>
        /// Hover options; the constructor sets their defaults.
        /// </summary>
        internal bool HighlightBrickUnderMouse { get; set; }
        internal bool HighlightBandUnderMouse { get; set; }
        internal bool HightlightSectionUnderMouse { get; set; }
        internal bool TrackMouseOnRulers { get; set; }

        /// <summary>
        /// The band a press would resize; it is cleared on every move and set again only when a
        /// band size handle is under the mouse.
        /// </summary>
        private BBId _pendingBandToResize = BBId.Zero;
        internal VerticalRulerResetMode VerticalRulerResetMode { get; set; }

        private Point _tooltipLastPoint = Point.Empty;
        /// <summary>
        /// A tooltip stays while the mouse remains within the system hover rectangle of the last
        /// anchor point.
        /// </summary>
        private Size _tooltipTolerance = SystemInformation.MouseHoverSize;

        /// <summary>
        /// Builds hover text from the hit area; rulers, band bodies, empty space and dummy bricks
        /// get no tooltip.
        /// </summary>
        private string? GetTooltip(HitTestInfo hti)
        {
            switch (hti.Area)
            {
                case HitTestArea.ReportSelector:
                    return Strings.Tooltips.ReportSelector;
                case HitTestArea.RulerHorz:
                case HitTestArea.RulerVert:
                    return null;
                case HitTestArea.LeftIndicatorMargin:
                    return Strings.Tooltips.LeftIndicatorMargin;

                case HitTestArea.SectionCollapseButton:
                    return Strings.Tooltips.SectionCollapseButton;
                case HitTestArea.BandCollapseButton:
                    return Strings.Tooltips.BandCollapseButton;
                case HitTestArea.BandCaption:
                    {
                        Band band = _bands[hti.BandIdx];
                        ModelSubSection subSection = _bands[hti.BandIdx].SubSection;
                        Section secTypeOwner = subSection.Owner.Section;
                        SectionTypeEnum sectionType = secTypeOwner.Type;
                        // A section that belongs to a group gets a group format with a one-based
                        // group number (index 0 shows as 1), and the header flag picks the header
                        // or footer wording.
                        int groupIdx = GetGroupIdx(secTypeOwner);
                        Group? group = groupIdx == -1 ? null : Report.Groups[groupIdx];
                        if (group != null)
                        {
                            return string.Format((sectionType & SectionTypeEnum.Header) != 0 ? Strings.Tooltips.BandCaption_GroupHeaderFmt : Strings.Tooltips.BandCaption_GroupFooterFmt,
                                groupIdx + 1,
                                subSection.Owner.Section.Name,
                                subSection.SubSection.Index,
                                group.Name, group.GroupBy, group.KeepTogether, group.Sort);
                        }
                        // Bands without a group that start a section get fixed text by section
                        // type; any other band gets the subsection format with its subsection
                        // index.
                        if (band.IsSectionHeader)
                        {
                            switch (sectionType)
                            {
                                case SectionTypeEnum.Detail:
                                    return Strings.Tooltips.BandCaption_Detail;
                                case SectionTypeEnum.Header:
                                    return Strings.Tooltips.BandCaption_Header;
                                case SectionTypeEnum.Footer:
                                    return Strings.Tooltips.BandCaption_Footer;
                                case SectionTypeEnum.PageHeader:
                                    return Strings.Tooltips.BandCaption_PageHeader;
                                case SectionTypeEnum.PageFooter:
                                    return Strings.Tooltips.BandCaption_PageFooter;
                                default:
                                    return null;
                            }
                        }
                        return string.Format(Strings.Tooltips.BandCaption_SubSectionFmt, subSection.SubSection.Index, sectionType);
                    }
                case HitTestArea.BandBody:
                    return null;
                case HitTestArea.Brick:
                    {
                        Brick brick = _bands[hti.BandIdx].Bricks[hti.BrickIdx];
                        // Dummy bricks, such as copies made for a Ctrl-drag or a field being
                        // drawn, have no tooltip.
                        if (brick.Field.IsDummy)
                        {
                            return null;
                        }
                        FieldBase field = brick.Field.Field;
                        // Shows the field name, its runtime type name, and its left, top, width
                        // and height.
                        return string.Format(Strings.Tooltips.FieldInfoFmt, field.Name, field.GetType().Name, field.Left, field.Top, field.Width, field.Height);
                    }
                case HitTestArea.None:
                case HitTestArea.EmptyArea:
                    return null;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.MouseEnter" /> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.EventArgs" /> that contains the event data.</param>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.MouseLeave" /> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.EventArgs" /> that contains the event data.</param>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Forgets the hover and press hit tests so that a later click cannot match a press
            // made before the mouse left.
            _mouseHTI.Clear();
            _mouseDownHTI = null;
            InvalidateRT(true);
        }

        private HitTestInfo _mouseHTI = new HitTestInfo();

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.MouseMove" /> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs" /> that contains the event data.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // When the rulers track the mouse, the old id is not needed, because the surface
            // repaints on every move anyway.
            BBId oldId = TrackMouseOnRulers ? BBId.Zero : BBId.FromBandBrick(this, _mouseHTI.BandIdx, _mouseHTI.BrickIdx);

            _pendingBandToResize = BBId.Zero;
            // The current capture state is passed, so hit testing during a drag can differ from
            // hit testing while hovering.
            _mouseHTI = HitTest(e.X, e.Y, Capture, 4);
            BBId newId = BBId.FromBandBrick(this, _mouseHTI.BandIdx, _mouseHTI.BrickIdx);
            // A repaint is needed only if rulers track the mouse or the hovered band or brick
            // changed.
            bool invalidate = TrackMouseOnRulers || newId != oldId;

            // modify cursor shape:
            if (_currentMouseOp == null)
            {
                // mouse isn't down - update cursor,_pendingMouseAction
                if (!Locked)
                {
                    // While a field is waiting to be drawn, the cross cursor stays and no size
                    // handle is tested.
                    if (_pendingMouseAction == MouseMoveAction.CreateField)
                    {
                        Cursor = Cursors.Cross;
                    }
                    else if (!newId.IsZero && !_bands[_mouseHTI.BandIdx].Collapsed)
                    {
                        // The id of the hovered item's band; if the primary selection is the
                        // hovered item or that band, the selection's handles are tested.
                        BBId brickBandId = BBId.FromBandBrick(this, _mouseHTI.BandIdx, -1);
                        BBId primarySelection = _selector.PrimarySelection;
                        if (primarySelection == newId || primarySelection == brickBandId)
                        {
                            // The last argument is true only when the primary selection is a brick
                            // and is the sole selected item.
                            _pendingMouseAction = HitTestSizeHandle(e.X, e.Y, primarySelection, primarySelection.IsBrick && _selector.SelectedItemsCount == 1);
                            Cursor = DesignerUtil.CursorFromSizeHandle(_pendingMouseAction);
                        }
                        else if (brickBandId.IsBand)
                        {
                            // A band that is not selected can still be resized through its own
                            // handles, and it is remembered so OnMouseDown can select it first.
                            _pendingMouseAction = HitTestSizeHandle(e.X, e.Y, brickBandId, false);
                            _pendingBandToResize = brickBandId;
                            Cursor = DesignerUtil.CursorFromSizeHandle(_pendingMouseAction);
                        }
                        else
                        {
                            _pendingMouseAction = MouseMoveAction.None;
                            Cursor = Cursors.Default;
                        }
                    }
                    else
                    {
                        _pendingMouseAction = MouseMoveAction.None;
                        Cursor = Cursors.Default;
                    }
                }

                // Hovering with no action pending drives tooltips; with a 4 by 4 hover size and an
                // anchor at (100,100), a move to (102,101) shows a tooltip, while a move to
                // (106,100) clears it and re-anchors there.
                if (_pendingMouseAction == MouseMoveAction.None && _tooltipService != null)
                {
                    if (Math.Abs(_tooltipLastPoint.X - e.X) < _tooltipTolerance.Width && Math.Abs(_tooltipLastPoint.Y - e.Y) < _tooltipTolerance.Height)
                    {
                        string? newTooltip = GetTooltip(_mouseHTI);
                        _tooltipService.SetToolTip(this, newTooltip);
                    }
                    else
                    {
                        _tooltipLastPoint = new Point(e.X, e.Y);
                        _tooltipService.ClearToolTip(this);
                    }
                }
            }
            else
            {
                _pendingMouseAction = MouseMoveAction.None;
                // The move is forwarded to the running operation; the flag is false only when Alt
                // alone is held.
                invalidate = _currentMouseOp.OnMouseMove(e, _mouseHTI, ModifierKeys != Keys.Alt);
            }

            if (invalidate)
            {
                InvalidateRT(true);
            }
            base.OnMouseMove(e);
        }

        private HitTestInfo? _mouseDownHTI = null;

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.MouseDown" /> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs" /> that contains the event data.</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Any button focuses the control, but only the left button starts an operation.
            base.OnMouseDown(e);
            Focus();

            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            // Hit-tests again without capture so the operation starts from the same view the hover
            // used.
            _mouseHTI = HitTest(e.X, e.Y, false, 4);

            if (_currentMouseOp == null)
            {
                switch (_pendingMouseAction)
                {
                    case MouseMoveAction.None:
                        // A rubber-band selection starts only inside a band body; presses
                        // elsewhere start nothing.
                        if (_mouseHTI.PointInBody.HasValue)
                        {
                            _currentMouseOp = new MouseOpRubberBandSelect(this, _mouseHTI);
                            Cursor = Cursors.Cross;
                        }
                        break;
                    case MouseMoveAction.ResizeTopLeft:
                    case MouseMoveAction.ResizeTop:
                    case MouseMoveAction.ResizeTopRight:
                    case MouseMoveAction.ResizeRight:
                    case MouseMoveAction.ResizeBottomRight:
                    case MouseMoveAction.ResizeBottom:
                    case MouseMoveAction.ResizeBottomLeft:
                    case MouseMoveAction.ResizeLeft:
                        // Resizing and moving do nothing while the designer is locked.
                        if (!Locked)
                        {
                            // A pending band resize first selects that band, so the resize
                            // operation works on a selection that holds it.
                            if (_pendingBandToResize.IsBand)
                            {
                                _selector.SelectBb(_pendingBandToResize, true, true);
                                _pendingBandToResize = BBId.Zero;
                            }
                            _currentMouseOp = new MouseOpSelectionResize(this, _mouseHTI, _pendingMouseAction, false);
                        }
                        break;

                    case MouseMoveAction.Move:
                        if (!Locked)
                        {
                            bool invalidate = false;
                            // A drag with exactly Control held duplicates: each selected brick
                            // gets a dummy copy with the same bounds and field, the copies become
                            // the selection, and the move drags them.
                            if (ModifierKeys == Keys.Control)
                            {
                                // A snapshot is taken because _selector.Clear empties the live
                                // selection.
                                var selectedBricks = Selector.SelectedItems.Where(id_ => id_.IsBrick).ToList();
                                _selector.Clear();
                                foreach (BBId id in selectedBricks)
                                {
                                    int bandIdx, brickIdx;
                                    if (id.FindBandBrick(this, out bandIdx, out brickIdx))
                                    {
                                        Band band = _bands[bandIdx];
                                        Brick dummyBrick = NewDummyBrick(bandIdx, band.Bricks[brickIdx].Field.Bounds, (ModelField)band.Bricks[brickIdx].Field);
                                        _selector.SelectBb(dummyBrick.Id, false, false);
                                    }
                                }
                                int newBandIdx, newBrickIdx;
                                _selector.PrimarySelection.FindBandBrick(this, out newBandIdx, out newBrickIdx);
                                // The press hit test is retargeted to the new primary copy so the
                                // move starts from it.
                                _mouseHTI.SetBrick(newBrickIdx, _selector.PrimarySelection);
                                invalidate = true;
                            }

                            _currentMouseOp = new MouseOpSelectionMove(this, _mouseHTI, e, invalidate);
                        }
                        break;
                    case MouseMoveAction.CreateField:
                        if (_mouseHTI.PointInBody.HasValue)
                        {
                            Point2F cp = _mouseHTI.PointInBody.Value;
                            // Converts the press point to unzoomed units; at zoom 2 a press at
                            // (200,80) becomes (100,40), where a 1 by 1 dummy brick is created.
                            cp.Scale(1 / ZoomFactor);
                            Band band2 = _bands[_mouseHTI.BandIdx];
                            Brick brick = NewDummyBrick(_mouseHTI.BandIdx, new RectF(cp.X, cp.Y, 1f, 1f), null);
                            _selector.SelectBb(brick.Id, true, true);
                            int brickIdx;
                            int n2;
                            _selector.PrimarySelection.FindBandBrick(this, out n2, out brickIdx);
                            _mouseHTI.SetBrick(brickIdx, _selector.PrimarySelection);
                            // The new brick is then sized by dragging its bottom-right corner, and
                            // the true argument marks it as a new field.
                            _currentMouseOp = new MouseOpSelectionResize(this, _mouseHTI, MouseMoveAction.ResizeBottomRight, true);
                            Cursor = Cursors.Cross;
                        }
                        break;
                }
                if (_currentMouseOp != null)
                {
                    // An undo snapshot is taken before any editing operation changes the report; a
                    // rubber-band selection does not save one.
                    if (_currentMouseOp.IsEdit)
                    {
                        UndoSaveState();
                    }
                    if (_tooltipService != null)
                    {
                        _tooltipService.ClearToolTip(this);
                    }
                }
            }
            // A separate copy is kept so that OnMouseClick can compare it with a fresh hit test
            // after the button is released.
            _mouseDownHTI = _mouseHTI.Clone();
            InvalidateRT(true);
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.MouseClick" /> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs" /> that contains the event data.</param>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            _mouseHTI = HitTest(e.X, e.Y, false, 4);
            // The click acts only when the release hits the same target as the press, so a drag
            // across targets is not treated as a click.
            if (_mouseDownHTI == _mouseHTI)
            {
                switch (_mouseHTI.Area)
                {
                    case HitTestArea.RulerHorz:
                    case HitTestArea.RulerVert:
                    case HitTestArea.LeftIndicatorMargin:
                        // do nothing
                        break;
                    case HitTestArea.Brick:
                        // noMod is true when exactly Control or exactly Shift is held, and it
                        // selects the branch below.
                        bool noMod = ModifierKeys == Keys.Control || ModifierKeys == Keys.Shift;
                        bool startedEditing = false;
                        // Clicking the single selected brick again with neither of those keys
                        // starts in-place text editing, if the field's designer supports it.
                        if (!noMod && _selector.SelectedItemsCount == 1 && _selector.PrimarySelection == _mouseHTI.Id)
                        {
                            ModelFieldBase? bmf = _bands[_mouseHTI.BandIdx].Bricks[_mouseHTI.BrickIdx].Field;
                            if (bmf != null && bmf.Designer != null && bmf.Designer.SupportsInPlaceTextEditing)
                            {
                                startedEditing = true;
                                EndMouseOperation(false);
                                StartEditingField();
                            }
                        }
                        if (!startedEditing)
                        {
                            // The second argument is false when Control or Shift is held.
                            _selector.SelectBb(_mouseHTI.Id, !noMod, false);
                        }
                        break;
                    case HitTestArea.SectionCollapseButton:
                        // If every band in the section is expanded, all of them collapse;
                        // otherwise all of them expand, so a section with one collapsed band out
                        // of three opens fully.
                        bool collapseSection = _bands[_mouseHTI.BandIdx].GetBandsInSection(this).All(b_ => !b_.Collapsed);
                        _bands[_mouseHTI.BandIdx].GetBandsInSection(this).ToList().ForEach(b_ => b_.Collapsed = collapseSection);
                        // Collapsing changes the total height, so the scroll range is recomputed.
                        UpdateScrollRange();
                        break;
                    case HitTestArea.BandCollapseButton:
                        _bands[_mouseHTI.BandIdx].Collapsed = !_bands[_mouseHTI.BandIdx].Collapsed;
                        UpdateScrollRange();
                        break;
                    case HitTestArea.BandCaption:
                        // When all captions are shown, a click on the caption of an already
                        // selected section-start band widens the selection to the whole section;
                        // with fewer captions shown, a caption click always selects the section.
                        if (_captionsVisibility == CaptionsVisibility.All)
                        {
                            if (_selector.SelectedItems.Contains(_mouseHTI.Id) && _bands[_mouseHTI.BandIdx].IsSectionHeader)
                            {
                                _selector.SelectSection(_mouseHTI.Id, !(ModifierKeys == Keys.Control), false);
                            }
                            else
                            {
                                _selector.SelectBb(_mouseHTI.Id, !(ModifierKeys == Keys.Control), false);
                            }
                        }
                        else
                        {
                            _selector.SelectSection(_mouseHTI.Id, !(ModifierKeys == Keys.Control), false);
                        }
                        break;
                    case HitTestArea.BandBody:
                        _selector.SelectBb(_mouseHTI.Id, !(ModifierKeys == Keys.Control), false);
                        break;
                    case HitTestArea.EmptyArea:
                    case HitTestArea.ReportSelector:
                        // Clicking empty space or the report selector clears the selection.
                        _selector.Clear();
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.MouseUp" /> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs" /> that contains the event data.</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // The running operation is ended before the base MouseUp is raised.
            EndMouseOperation(false);
            base.OnMouseUp(e);
        }

        #endregion
    }
}
