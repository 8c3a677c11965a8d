/*
 * Hosts a WinForms design surface that draws a C1Report's sections and fields to scale. Users can
 * select, move, resize, align, lock and create fields with the mouse and keyboard. Report geometry
 * is kept in twips (1440 per inch) and reaches the screen through the static screen DPI and the
 * current ZoomFactor, using the ToPixels/ToTwips and Zoom/UnZoom helpers. Mouse, keyboard,
 * clipboard, undo, grid, ruler and in-place editing are handled by helper objects built in the
 * constructor, and they share this control's report, ordered selection list and section cache.
 * Edits pass through the field geometry helpers; ValidateReportDimensions and UpdateDimensions
 * then grow the report and rebuild the scroll size. DrawDesigner paints the surface and lets
 * RenderSectionHeader and RenderField handlers replace the default drawing.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using C1.Util.Licensing;
using C1.FenleVel;
using C1.Win.C1ReportDesigner.Design;
using C1.Win.C1ReportDesigner.Util;
using C1.Win.Localization;
using C1.C1Report;
using C1.Win.C1Themes.Shared;

namespace C1.Win.C1ReportDesigner
{
    /// <summary>
    /// UI-only control containing designer surface for a C1Report.
    /// </summary>
    /// <remarks>
    /// <para>The underlying report is represented by a <see cref="C1.C1Report.C1Report"/>
    /// object. The same object can be used as the data source for a <see cref="C1Report"/>
    /// control.</para>
    /// </remarks>
    [Designer(typeof(ReportDesignerDesigner))]
    [LicenseProvider(typeof(LicenseProvider))]
    [ToolboxBitmap(typeof(C1ReportDesigner), "C1ReportDesigner.png")]
    public class C1ReportDesigner : C1.Win.C1ReportDesigner.Util.ScrollableControl, C1.Win.C1Themes.Shared.IC1ThemeControl
    {
        /// <summary>
        /// Default for UseCreationGraphicsToRenderFields, used both by the backing field
        /// initializer and by the DefaultValue attribute so the serializer and the runtime agree on
        /// the starting value.
        /// </summary>
        private const bool c_DefUseCreationGraphicsToRenderFields = true;

        #region Static fields and constructor
        /// <summary>
        /// Report geometry is stored in twips, and every pixel conversion below divides by this
        /// constant of 1440 twips per inch.
        /// </summary>
        internal const int ONE_INCH = 1440;
        internal const int ONE_CM = 567; // 0.394*1440
        /// <summary>
        /// Ruler thickness in twips. UpdateRulerPositions turns it into pixels at screen DPI with
        /// no zoom, so at 96 DPI a ruler is 19 pixels wide (280 * 96 / 1440 = 18.67, plus 0.5,
        /// truncated).
        /// </summary>
        internal const int CY_RULER = 280;
        internal const int CX_RULER = 280;
        internal const int CY_SECTIONSEP = 280;
        #endregion

        /// <summary>
        /// Fired when the user fields are selected or de-selected.
        /// </summary>
        [C1Description(typeof(Strings), "C1ReportDesigner.SelectionChanged", "Fired when the user fields are selected or de-selected.")]
        public event EventHandler SelectionChanged;
        /// <summary>
        /// Fired when a new report is assigned to the control.
        /// </summary>
        [C1Description(typeof(Strings), "C1ReportDesigner.ReportChanged", "Fired when a new report is assigned to the control.")]
        public event EventHandler ReportChanged;
        /// <summary>
        /// Fired when the designer's ZoomFactor property has changed.
        /// </summary>
        [C1Description(typeof(Strings), "C1ReportDesigner.ZoomFactorChanged", "Fired when the designer's ZoomFactor property has changed.")]
        public event EventHandler ZoomFactorChanged;
        /// <summary>
        /// Fired when the report changes (e.g. fields are moved/resized or copied with the mouse).
        /// </summary>
        [C1Description(typeof(Strings), "C1ReportDesigner.ValuesChanged", "Fired when the report changes (e.g. fields are moved/resized or copied with the mouse).")]
        public event EventHandler ValuesChanged;
        /// <summary>
        /// Fired when the user drops a new report field on the design surface.
        /// </summary>
        [C1Description(typeof(Strings), "C1ReportDesigner.CreateField", "Fired when the user drops a new report field on the design surface.")]
        public event CreateFieldEventHandler CreateField;
        /// <summary>
        /// Fired before the user moves or copies fields with the mouse.
        /// </summary>
        [C1Description(typeof(Strings), "C1ReportDesigner.MoveCopyFields", "Fired before the user moves or copies fields with the mouse.")]
        public event MoveCopyFieldsEventHandler MoveCopyFields;
        /// <summary>
        /// Fired before the user resizes fields, sections, or the report with the mouse.
        /// </summary>
        [C1Description(typeof(Strings), "C1ReportDesigner.ResizeFieldSection", "Fired before the user resizes fields, sections, or the report with the mouse.")]
        public event ResizeFieldSectionEventHandler ResizeFieldSection;
        /// <summary>
        /// Fired before the user deletes the selected fields.
        /// </summary>
        [C1Description(typeof(Strings), "C1ReportDesigner.DeleteField", "Fired before the user deletes the selected fields.")]
        public event DeleteFieldEventHandler DeleteField;
        /// <summary>
        /// Fired before a field is rendered by the designer.
        /// </summary>
        [C1Description(typeof(Strings), "C1ReportDesigner.RenderField", "Fired before a field is rendered by the designer.")]
        public event RenderFieldEventHandler RenderField;
        /// <summary>
        /// Fired before a section header is rendered by the designer.
        /// </summary>
        [C1Description(typeof(Strings), "C1ReportDesigner.RenderSectionHeader", "Fired before a section header is rendered by the designer.")]
        public event RenderSectionHeaderEventHandler RenderSectionHeader;

        /// <summary>
        /// Creates a new <see cref="C1ReportDesigner"/> object.
        /// </summary>
        public C1ReportDesigner()
        {
            // validate license in constructor:
            ProviderInfo.Validate(typeof(C1ReportDesigner), this);

            // _defaultFont already exists here because field initializers run before the
            // constructor body. The group-name font starts as that same instance, which
            // ResetGroupNameFont restores later.
            _fontGroup = _defaultFont;
            _borderStyleSection = Border3DStyle.RaisedOuter;
            // The three header states (default, hot and selected) start with identical colors. A
            // theme can later give each state its own values through GetSectionHeaderAttrs.
            _sectionHeaderDefault.SectionForeColor = _sectionHeaderHot.SectionForeColor = _sectionHeaderSelected.SectionForeColor = SystemColors.ControlText;
            _sectionHeaderDefault.GroupForeColor = _sectionHeaderHot.GroupForeColor = _sectionHeaderSelected.GroupForeColor = SystemColors.ControlText;
            _sectionHeaderDefault.BorderColor = _sectionHeaderHot.BorderColor = _sectionHeaderSelected.BorderColor = Color.Empty;
            ThemeBrushBase themeBGSection;
            // One brush instance is shared by all three header states, so headers look the same
            // whether idle, hovered or selected until a theme or BackColorSection assigns new
            // brushes.
            _sectionHeaderSelected.Background = _sectionHeaderHot.Background = _sectionHeaderDefault.Background = themeBGSection = new ThemeSolidBrush { Color = SystemColors.Control};
            // _emptyBackground comes from its field initializer, so only its brush is replaced
            // here. DrawDesigner uses it to fill everything outside the report.
            _emptyBackground.ThemeBrush = new ThemeSolidBrush { Color = SystemColors.AppWorkspace};       
            _colorReportEdge = SystemColors.ControlDarkDark;
            _penFieldEdge = SystemPens.Control;
            _invisibleObjectsShadingColor = SystemColors.Control;
            BackColor = SystemColors.Window;
            // Each helper receives this control and works on its shared state (report, selection,
            // section cache), so all of them are created before any painting or input can reach
            // them.
            _grid = new Grid(this);
            _ruler = new Ruler(this);
            _undo = new UndoStack(this);
            _mouseHandler = new MouseHandler(this);
            _keyHandler = new KeyboardHandler(this);
            _clipHandler = new ClipboardHandler(this);
            _sectionCache = new SectionInfoCollection(this);
            _fieldEditor = new FieldEditor(this);
            // Both width and height auto-adjust by default, so moving or sizing a field past an
            // edge grows the report width or the section height.
            _autoAdjust = AutoAdjustEnum.Both;
            _userCursor = Cursors.Default;
            _report = null;
            _cols = 0;
            // -1 means no section is selected. Any non-negative value is an index into the
            // report's Sections collection, which SelectedSection and ValidateSelection rely on.
            _pasteSection = -1;
            _inPlaceEditing = true;
            _locked = false;
            // The selection is ordered. Its last element is the reference field used by alignment,
            // in-place editing and the alternate selection-handle image.
            _selection = new ArrayListChecked();
            _hiddenSections = new ArrayList();
        }

        #region IC1ThemeControl implementation

        /// <summary>
        /// Support of Theming controls.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object theme)
        {
            // reset to default
            if (theme == null)
            {
                // A null theme restores only the three fonts a theme assigned and clears the
                // themed flag. Colors, brushes and images set by an earlier theme keep their
                // values.
                ResetThemedFont();
                ResetThemedGroupNameFont();
                ResetThemedRulerFont();
                _themed = false;
                Invalidate();
                return;
            }

            // get a C1ThemeProxy wrapper instance:
            C1ThemeProxy tp = new C1ThemeProxy(theme);

            // From here on every lookup passes the current value as its fallback, so keys missing
            // from the theme leave that setting as it was instead of resetting it.
            _themed = true;

            // update BackColorEmpty (only backgrounds that are not transparent/empty are allowed)
            _emptyBackground.ThemeBrush = ThemeBrushHelper.CreateThemeBrushNoTransparentOrEmpty(tp, "C1ReportDesigner\\Background", _emptyBackground.ThemeBrush);
            // update ColorFieldEdge using setter
            ColorFieldEdge = tp.GetColor("C1ReportDesigner\\ColorFieldEdge", ColorFieldEdge);
            // update ColorReportEdge using setter
            ColorReportEdge = tp.GetColor("C1ReportDesigner\\ColorReportEdge", ColorReportEdge);
            _invisibleObjectsShadingColor =tp.GetColor("C1ReportDesigner\\InvisibleObjectsShadingColor", _invisibleObjectsShadingColor);

            // sections
            BackColor = tp.GetColor("C1ReportDesigner\\Section\\BodyBackColor", BackColor);

            // A theme font is applied only when the key exists. Otherwise ResetThemedFont reverts
            // the font only if it is still the one a previous theme set, so a font the user chose
            // by hand survives a theme switch.
            if (tp.HasValue("C1ReportDesigner\\Section\\Header\\SectionCaptionFont"))
                Font = _themedFont = tp.GetFont("C1ReportDesigner\\Section\\Header\\SectionCaptionFont");
            else
                ResetThemedFont();

            // Same rule as the caption font. The group-name font is remembered in
            // _themedGroupNameFont so a later theme without this key can tell whether to revert
            // it.
            if (tp.HasValue("C1ReportDesigner\\Section\\Header\\GroupNameFont"))
                GroupNameFont = _themedGroupNameFont = tp.GetFont("C1ReportDesigner\\Section\\Header\\GroupNameFont");
            else
                ResetThemedGroupNameFont();

            // Each header state reads its own key subtree. The trailing backslash lets
            // GetSectionHeaderAttrs append the individual value names directly.
            GetSectionHeaderAttrs(tp, _sectionHeaderDefault, "C1ReportDesigner\\Section\\Header\\Default\\");
            GetSectionHeaderAttrs(tp, _sectionHeaderHot, "C1ReportDesigner\\Section\\Header\\Hot\\");
            GetSectionHeaderAttrs(tp, _sectionHeaderSelected, "C1ReportDesigner\\Section\\Header\\Selected\\");

            // ruler topLeft
            Ruler.TopLeftBackground = ThemeBrushHelper.CreateThemeBrushNoTransparentOrEmpty(tp, "C1ReportDesigner\\TopLeft\\Background", Ruler.TopLeftBackground);
            // The border color falls back to the current value, like the other top-left settings.
            Ruler.TopLeftBorderColor = tp.GetColor("C1ReportDesigner\\TopLeft\\BorderColor", Ruler.TopLeftBorderColor);
            // Use background image, because it is part of background (must be preprocess for "CurrentSkin" feature).
            if (tp.FormatVersion < ThemeVersions.NewBackgroundsFormatVersion)
            {
                // Older theme formats keep the top-left image settings under the Background key.
                // The version check above selects this older path.
                Ruler.TopLeftImage = tp.GetImage("C1ReportDesigner\\TopLeft\\Background\\BackImage", null);
                Ruler.TopLeftImageAlignment = tp.GetEnum<ImageAlignment>("C1ReportDesigner\\TopLeft\\Background\\BackImageAlignment", Ruler.TopLeftImageAlignment);
                Ruler.TopLeftImageScaling = tp.GetEnum<ImageScaling>("C1ReportDesigner\\TopLeft\\Background\\BackImageScaling", Ruler.TopLeftImageScaling);
            }
            else
            {
                // Newer formats store the image, alignment and scaling directly under TopLeft. A
                // missing image yields null rather than the previous image.
                Ruler.TopLeftImage = tp.GetImage("C1ReportDesigner\\TopLeft\\BackImage", null);
                Ruler.TopLeftImageAlignment = tp.GetEnum<ImageAlignment>("C1ReportDesigner\\TopLeft\\BackImageAlignment", Ruler.TopLeftImageAlignment);
                Ruler.TopLeftImageScaling = tp.GetEnum<ImageScaling>("C1ReportDesigner\\TopLeft\\BackImageScaling", Ruler.TopLeftImageScaling);
            }

            // Ruler 
            if (tp.HasValue("C1ReportDesigner\\Ruler\\Font"))
                Ruler.Font = _themedRulerFont = tp.GetFont("C1ReportDesigner\\Ruler\\Font");
            else
                ResetThemedRulerFont();

            // Ruler colors also keep their current values when the theme does not define them.
            Ruler.ForeColor = tp.GetColor("C1ReportDesigner\\Ruler\\ForeColor", Ruler.ForeColor);
            Ruler.BorderColor = tp.GetColor("C1ReportDesigner\\Ruler\\BorderColor", Ruler.BorderColor);
            Ruler.HAreaBackground = ThemeBrushHelper.CreateThemeBrushNoTransparentOrEmpty(tp, "C1ReportDesigner\\Ruler\\Background", Ruler.HAreaBackground);
            Ruler.HBackground = ThemeBrushHelper.CreateThemeBrushNoTransparentOrEmpty(tp, "C1ReportDesigner\\Ruler\\WorkAreaBackground", Ruler.HBackground);
            Ruler.HBackgroundEmpty = ThemeBrushHelper.CreateThemeBrushNoTransparentOrEmpty(tp, "C1ReportDesigner\\Ruler\\EmptyBackground", Ruler.HBackgroundEmpty);
            Ruler.HHighlightBackground = ThemeBrushHelper.CreateThemeBrushNoTransparentOrEmpty(tp, "C1ReportDesigner\\Ruler\\HighlightBackground", Ruler.HHighlightBackground);

            // rotate theme brushes for vertical ruler 
            Ruler.VAreaBackground = RotateThemeBrush(Ruler.HAreaBackground);
            // Each vertical brush is a separate clone, so later changes to a horizontal brush do
            // not alter the vertical ruler.
            Ruler.VBackground = RotateThemeBrush(Ruler.HBackground);
            Ruler.VHighlightBackground = RotateThemeBrush(Ruler.HHighlightBackground);

            // Grid
            Grid.ColorMajor = tp.GetColor("C1ReportDesigner\\Grid\\ColorMajor", Grid.ColorMajor);
            // The grid colors come from the theme's Grid subtree, and the values already on the
            // grid serve as fallbacks.
            Grid.ColorMinor = tp.GetColor("C1ReportDesigner\\Grid\\ColorMinor", Grid.ColorMinor);

            // A null image means the theme has none. SelHandleImage and the related properties
            // then fall back to the static bitmaps loaded in the static constructor.
            _selHandleImage = tp.GetImage("C1ReportDesigner\\Images\\SelHandleImage", null);
            _selHandleRefImage = tp.GetImage("C1ReportDesigner\\Images\\SelHandleRefImage", null);
            _lockedFieldImage = tp.GetImage("C1ReportDesigner\\Images\\LockedFieldImage", null);
            _lockedFieldRefImage = tp.GetImage("C1ReportDesigner\\Images\\LockedFieldRefImage", null);
            // Without a theme value, the locked-field frame is black and dotted, the same as the
            // static defaults.
            _lockedFieldBorderColor = tp.GetColorNoTransparentOrEmpty("C1ReportDesigner\\LockedFieldBorder\\Color", c_DefLockedFieldBorderColor);
            _lockedFieldBorderStyle = tp.GetEnum<DashStyle>("C1ReportDesigner\\LockedFieldBorder\\Style", DashStyle.Dot);
        }

        /// <summary>
        /// Returns a copy of the brush. A linear gradient copy gets Angle 90; any other brush kind
        /// is cloned unchanged, so the caller never shares the source instance.
        /// </summary>
        private ThemeBrushBase RotateThemeBrush(ThemeBrushBase tb)
        {
            ThemeLinearBrush tlb = tb as ThemeLinearBrush;
            if (tlb == null)
                return tb.Clone();

            ThemeLinearBrush newTLB = (ThemeLinearBrush)tlb.Clone();
            newTLB.Angle = 90;
            return newTLB;
        }

        /// <summary>
        /// Holds the look of a section header in one state. The control keeps three instances, for
        /// the default, hot and selected header.
        /// </summary>
        internal class SectionHeaderAttrs
        {
            public ThemeBrushBase Background;
            public Color BorderColor;
            public Color SectionForeColor;
            public Color GroupForeColor;
        }

        /// <summary>
        /// Reads four values under the given path, each falling back to what attrs already holds.
        /// The background uses the general brush factory, which, unlike the ruler lookups, is not
        /// the no-transparent variant.
        /// </summary>
        private void GetSectionHeaderAttrs(C1ThemeProxy tp, SectionHeaderAttrs attrs, string path)
        {
            attrs.Background = ThemeBrushHelper.CreateThemeBrush(tp, path + "Background", attrs.Background);
            attrs.BorderColor = tp.GetColor(path + "BorderColor", attrs.BorderColor);
            attrs.GroupForeColor = tp.GetColor(path + "GroupForeColor", attrs.GroupForeColor);
            attrs.SectionForeColor = tp.GetColor(path + "SectionForeColor", attrs.SectionForeColor);
        }

        /// <summary>
        /// Reverts Font only while it equals the font the last theme set. When _themedFont is null,
        /// Font.Equals returns false and nothing changes.
        /// </summary>
        private void ResetThemedFont()
        {
            if (Font.Equals(_themedFont))
            {
                ResetFont();
                _themedFont = null;
            }
        }

        /// <summary>
        /// Same check for the group-name font. ResetGroupNameFont restores the shared default
        /// instance without repainting.
        /// </summary>
        private void ResetThemedGroupNameFont()
        {
            if (GroupNameFont.Equals(_themedGroupNameFont))
            {
                ResetGroupNameFont();
                _themedGroupNameFont = null;
            }
        }

        /// <summary>
        /// Same check for the ruler font, reverted through the ruler's own ResetFont.
        /// </summary>
        private void ResetThemedRulerFont()
        {
            if (Ruler.Font.Equals(_themedRulerFont))
            {
                Ruler.ResetFont();
                _themedRulerFont = null;
            }
        }

        /// <summary>
        /// True while a theme is applied; read back through the Themed property.
        /// </summary>
        internal bool _themed;
        internal Color _colorReportEdge;
        internal Border3DStyle _borderStyleSection;
        internal Pen _penFieldEdge;
        internal Font _fontGroup;
        internal Color _invisibleObjectsShadingColor;
        /// <summary>
        /// Theme-supplied images. Null means the matching property returns the static default image
        /// instead.
        /// </summary>
        internal Image _lockedFieldImage;
        internal Image _lockedFieldRefImage;
        internal Image _selHandleImage;
        internal Image _selHandleRefImage;


        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether designer should use C1.C1Report.CreationGraphics as reference graphics to render fields.
        /// </summary>
        [C1Description(typeof(Strings), "C1ReportDesigner.UseCreationGraphicsToRenderFields", "Gets or sets a value indicating whether designer should use C1Report.CreationGraphics as reference graphics to render fields.")]
        [DefaultValue(c_DefUseCreationGraphicsToRenderFields)]
        public bool UseCreationGraphicsToRenderFields
        {
            get { return _useCreationGraphicsToRenderFields; }
            set
            {
                // Unchanged values return early, so no repaint is requested.
                if (_useCreationGraphicsToRenderFields == value)
                    return;
                _useCreationGraphicsToRenderFields = value;
                Invalidate();
            }
        }
        private bool _useCreationGraphicsToRenderFields = c_DefUseCreationGraphicsToRenderFields;

        //------------------------------------------------------------------------
        #region ** properties

        /// <summary>
        /// Gets or sets the C1Report control that contains the report being edited.
        /// </summary>
        [C1Description(typeof(Strings), "C1ReportDesigner.Report", "Gets or sets the C1Report control that contains the report being edited.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public C1.C1Report.C1Report Report
        {
            get { return _report; }
            set
            {
				// Only a different report triggers Reset, which drops the selection, undo history
				// and pending field info. ReportChanged, and through OnReportChanged also
				// SelectionChanged, are raised before the repaint.
				if (_report != value)
				{
					_report = value;
					Reset();
					OnReportChanged(EventArgs.Empty);
					Invalidate();
				}
            }
        }
        /// <summary>
        /// The current zoom factor (1 is actual size).
        /// </summary>
        [C1Description(typeof(Strings), "C1ReportDesigner.ZoomFactor", "The current zoom factor (1 is actual size).")]
        [DefaultValue(1.0f)]
        public float ZoomFactor
        {
            get { return _zoomFactor; }
            set
            {
                // The accepted range is 0.1 to 10 inclusive. Out-of-range values throw and leave
                // the zoom unchanged.
                if (value < MinZoomFactor || value > MaxZoomFactor)
                    throw new ArgumentOutOfRangeException("Value", value, String.Format(Strings.Errors.ZoomIntervalErrorFmt, MinZoomFactor, MaxZoomFactor));

                // There is no equality check, so assigning the current zoom still recomputes
                // dimensions and raises ZoomFactorChanged. UpdateDimensions runs first, so
                // handlers already see the new scroll size.
                _zoomFactor = value;
                UpdateDimensions();
                OnZoomFactorChanged(EventArgs.Empty);
                Invalidate();
            }
        }
        private  float _zoomFactor = 1;
        private const float c_maxZoomFactor = 10.0f;
        private const float c_minZoomFactor = 0.1f;

        /// <summary>
        /// Gets minimum allowed value for ZoomFactor Property.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float MinZoomFactor
        {
            get
            {
                return c_minZoomFactor;
            }
        }

        /// <summary>
        /// Gets maximum allowed value for ZoomFactor Property.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float MaxZoomFactor
        {
            get
            {
                return c_maxZoomFactor;
            }
        }

        /// <summary>
        /// Gets or sets the currently selected fields.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description(typeof(Strings), "C1ReportDesigner.SelectedFields", "Gets or sets the currently selected fields.")]
        public Field[] SelectedFields
        {
            // Returns a copy, so changing the returned array does not change the selection.
            get { return (Field[])_selection.ToArray(typeof(Field)); }
            set
            {
                // Fields are appended in array order, so the array's last element becomes the
                // reference field. Duplicates are ignored because SelectField refuses a field
                // already selected, and SelectionChanged fires once even for null or empty input.
                ClearSelection();
                if (value != null)
                    foreach (Field f in value)
                        SelectField(f, SelectCmd.Select);
                OnSelectionChanged(EventArgs.Empty);
            }
        }
        /// <summary>
        /// Gets the number of selected fields.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectedFieldCount
        {
            get
            {
                return _selection != null ? _selection.Count : 0;
            }
        }
        /// <summary>
        /// Gets or sets the currently selected section.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description(typeof(Strings), "C1ReportDesigner.SelectedSection", "Gets or sets the currently selected section.")]
        public Section SelectedSection
        {
            // The stored index refers to the report's Sections collection, not to the
            // visible-section cache.
            get { return _pasteSection >= 0 ? _report.Sections[_pasteSection] : null; }
            set
            {
                if (value == null)
                {
                    _pasteSection = -1;
                    OnSelectionChanged(EventArgs.Empty);
                    return;
                }
                // Sections are matched with ==. Selecting the already selected section returns
                // without an event; a section not in the report throws and keeps the old
                // selection.
                for (int i = 0; i < _report.Sections.Count; i++)
                    if (_report.Sections[i] == value)
                    {
                        if (_pasteSection == i) 
                            return;
                        _pasteSection = i;
                        OnSelectionChanged(EventArgs.Empty);
                        Invalidate();
                        return;
                    }
                throw new Exception("Invalid section, can't select it.");
            }
        }
        /// <summary>
        /// Gets the Grid object that controls the grid appearance and behavior.
        /// </summary>
		[C1Description(typeof(Strings), "C1ReportDesigner.Grid", "Gets the Grid object that controls the grid appearance and behavior.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Grid Grid
        {
            get { return _grid; }
        }
        /// <summary>
        /// Gets the Ruler object that controls the ruler appearance and behavior.
        /// </summary>
		[C1Description(typeof(Strings), "C1ReportDesigner.Ruler", "Gets the Ruler object that controls the ruler appearance and behavior.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Ruler Ruler
        {
            get { return _ruler; }
        }
        /// <summary>
        /// Gets or sets the cursor that appears when the mouse passes over the control.
        /// </summary>
        [C1Description(typeof(Strings), "C1ReportDesigner.Cursor", "Gets or sets the cursor that appears when the mouse passes over the control.")]
        public new Cursor Cursor
        {
            // Returns the cursor chosen by the user, not a temporary one shown through
            // SetTempCursor.
            get { return _userCursor; }
            set
            {
                // Keeping the value in _userCursor lets SetTempCursor(null) restore it after a
                // temporary cursor.
                if (value != _userCursor)
                    _userCursor = base.Cursor = value;
            }
        }
		/// <summary>
		/// Gets the undo stack object used for undo/redo operations.
		/// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description(typeof(Strings), "C1ReportDesigner.UndoStack", "Gets the undo stack object used for undo/redo operations.")]
        public UndoStack UndoStack
        {
            get { return _undo; }
        }
        /// <summary>
        /// Gets the clipboard handler object used for clipboard operations.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description(typeof(Strings), "C1ReportDesigner.ClipboardHandler", "Gets the clipboard handler object used for clipboard operations.")]
        public ClipboardHandler ClipboardHandler
        {
            get { return _clipHandler; }
        }
        /// <summary>
        /// Gets or sets an object that contains information about a field to be created by the designer.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description(typeof(Strings), "C1ReportDesigner.CreateFieldInfo", "Gets or sets an object that contains information about a field to be created by the designer.")]
        public object CreateFieldInfo
        {
            get { return _createFieldInfo; }
            set
            {
                // FireCreateField hands the stored object to CreateField handlers and then clears
                // it, so each value is used for at most one drop.
                if (_createFieldInfo == value)
                    return;
                _createFieldInfo = value;
            }
        }
        /// <summary>
        /// Gets or sets the border style for the Section headers.
        /// </summary>
        [C1Description(typeof(Strings), "C1ReportDesigner.BorderStyleSection", "Gets or sets the border style for the Section headers.")]
        [DefaultValue(Border3DStyle.RaisedOuter)]
        public Border3DStyle BorderStyleSection
        {
            get { return _borderStyleSection; }
            set
            {
                _borderStyleSection = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the color used to draw the Section names.
        /// </summary>
        /// <remarks>
        /// <para>The foreground color is also used to draw group caption,
        /// and grid output for empty sections.</para>
        /// </remarks>
        [C1Description(typeof(Strings), "C1ReportDesigner.ForeColorSection", "Gets or sets the color used to draw the Section names.")]
        [DefaultValue(typeof(Color), "ControlText")]
        public Color ForeColorSection
        {
            get { return _sectionHeaderDefault.SectionForeColor; }
            set
            {
                // The same color goes to all three header states, while the getter reads only the
                // default state, so per-state colors from a theme are overwritten.
                _sectionHeaderDefault.SectionForeColor = _sectionHeaderHot.SectionForeColor = _sectionHeaderSelected.SectionForeColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the background color of the Section headers.
        /// </summary>
        [C1Description(typeof(Strings), "C1ReportDesigner.BackColorSection", "Gets or sets the background color of the Section headers.")]
        [DefaultValue(typeof(Color), "Control")]
        public Color BackColorSection
        {
            get
            {
                // Only a solid brush has a single color. For a gradient or any other brush, the
                // getter reports SystemColors.Control.
                ThemeSolidBrush tsb = _sectionHeaderDefault.Background as ThemeSolidBrush;
                return tsb != null ? tsb.Color : SystemColors.Control;
            }
            set
            {
                // update ruler areas too
                _ruler.TopLeftImage = null;
                // Setting a plain color also clears the ruler corner image and border and replaces
                // the ruler area brushes, so the ruler corner and strips match the headers. The
                // single new brush instance is shared by all of them.
                _ruler.TopLeftBorderColor = Color.Transparent;
                ThemeBrushBase themeBG;
                _ruler.TopLeftBackground = _ruler.VAreaBackground = _ruler.HAreaBackground = themeBG = new ThemeSolidBrush { Color = value};
                _sectionHeaderSelected.Background = _sectionHeaderHot.Background = _sectionHeaderDefault.Background = themeBG;
                // The hatch drawn over invisible sections also takes this color.
                _invisibleObjectsShadingColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the color used to draw the Group information.
        /// </summary>
        /// <remarks>
        /// <para>The foreground color is also used to draw group caption,
        /// and grid output for empty sections.</para>
        /// </remarks>
        [C1Description(typeof(Strings), "C1ReportDesigner.ForeColorGroup", "Gets or sets the color used to draw the Group information.")]
        [DefaultValue(typeof(Color), "ControlText")]
        public Color ForeColorGroup
        {
            get { return _sectionHeaderDefault.GroupForeColor; }
            set
            {
                _sectionHeaderDefault.GroupForeColor = _sectionHeaderHot.GroupForeColor = _sectionHeaderSelected.GroupForeColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the background color for the empty area.
        /// </summary>
        [C1Description(typeof(Strings), "C1ReportDesigner.BackColorEmpty", "Gets or sets the background color for the empty area.")]
        [DefaultValue(typeof(Color), "AppWorkspace")]
        public Color BackColorEmpty
        {
            // A non-solid or missing background also reports AppWorkspace, which is the declared
            // default.
            get { return _emptyBackground != null && _emptyBackground.ThemeBrush is ThemeSolidBrush ? ((ThemeSolidBrush)_emptyBackground.ThemeBrush).Color : SystemColors.AppWorkspace; }
            set
            {
                // Replaces any theme brush, gradient included, with a solid brush.
                _emptyBackground.ThemeBrush = new ThemeSolidBrush { Color = value };
                Invalidate();
            }
        }
        /// <summary>
        /// Gets or sets the color of the edge drawn around the work area.
        /// </summary>
        [C1Description(typeof(Strings), "C1ReportDesigner.ColorReportEdge", "Gets or sets the color of the edge drawn around the work area.")]
        [DefaultValue(typeof(Color), "ControlDarkDark")]
        public Color ColorReportEdge
        {
            get { return _colorReportEdge; }
            set
            {
                _colorReportEdge = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Gets or sets the color of the edge drawn around the report fields.
        /// </summary>
        [C1Description(typeof(Strings), "C1ReportDesigner.ColorFieldEdge", "Gets or sets the color of the edge drawn around the report fields.")]
        [DefaultValue(typeof(Color), "Control")]
        public Color ColorFieldEdge
        {
            get { return _penFieldEdge.Color; }
            set
            {
                // Each assignment creates a new Pen for the color. ThemeChanged also goes through
                // this setter.
                _penFieldEdge = new Pen(value);
                Invalidate();
            }
        }
        /// <summary>
        /// Gets or sets the font used to display group names.
        /// </summary>
        [C1Description(typeof(Strings), "C1ReportDesigner.GroupNameFont", "Gets or sets the font used to display group names.")]
        [DefaultValue(typeof(Font), "Tahoma, 7pt")]
        public Font GroupNameFont
        {
            get { return _fontGroup; }
            set
            {
                _fontGroup = value;
                Invalidate();
            }
        }

        private void ResetGroupNameFont()
        {
            // Restores the shared Tahoma 7pt instance. No invalidation happens here, so callers
            // repaint.
            _fontGroup = _defaultFont;
        }

        /// <summary>
        /// Gets or sets whether the control should automatically adjust the report dimensions after fields are moved.
        /// </summary>
        [C1Description(typeof(Strings), "C1ReportDesigner.AutoAdjust", "Gets or sets whether the control should automatically adjust the report dimensions after fields are moved.")]
        [DefaultValue(AutoAdjustEnum.Both)]
        public AutoAdjustEnum AutoAdjustReportDimensions
        {
            get { return _autoAdjust; }
            set
            {
                // ValidateReportWidth and ValidateSectionHeight read this as flags. Clearing a
                // flag stops that kind of automatic growth.
                _autoAdjust = value;
            }
        }
        /// <summary>
        /// Gets or sets whether the fields are locked in the designer.
        /// </summary>
        [C1Description(typeof(Strings), "C1ReportDesigner.Locked", "Gets or sets whether the fields are locked in the designer.")]
        [DefaultValue(false)]
        public bool Locked
        {
            get { return _locked; }
            set
            {
                // A locked designer makes FireMoveCopyFields and FireResizeFieldSection refuse,
                // and DrawFieldHandles draws every selected field with the locked frame.
                _locked = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets whether the designer should scroll automatically when the user drags
        /// the mouse close to the edges of the control.
        /// </summary>
        [C1Description(typeof(Strings), "C1ReportDesigner.AutoScroll", "Gets or sets whether the designer should scroll automatically when the user drags the mouse close to the edges of the control.")]
        [DefaultValue(true)]
        public bool AutoScroll
        {
            get { return _autoScroll; }
            set
            {
                _autoScroll = value;
            }
        }
        internal bool _autoScroll = true;

        /// <summary>
        /// Gets or sets the background color of the paper.
        /// </summary>
        [DefaultValue(typeof(Color), "Window")]
        public new Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        /// <summary>
        /// Raises an event to indicate that the background color of the paper has changed.
        /// </summary>
        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
        }

        /// <summary>
        /// Gets or sets whether the user should be able to edit field text in place.
        /// </summary>
        [C1Description(typeof(Strings), "C1ReportDesigner.AllowInPlaceEditing", "Gets or sets whether the user should be able to edit field text in place.")]
        [DefaultValue(true)]
        public bool AllowInPlaceEditing
        {
            get { return _inPlaceEditing; }
            set
            {
                // StartEditingField checks this and returns false without opening the editor when
                // it is off.
                _inPlaceEditing = value;
            }
        }
        /// <summary>
        /// Gets a reference to the in-place field editor.
        /// </summary>
        [C1Description(typeof(Strings), "C1ReportDesigner.FieldEditor", "Gets a reference to the in-place field editor.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Control FieldEditor
        {
            get { return _fieldEditor; }
        }
		/// <summary>
		/// Gets or sets a list of report sections to be hidden in the designer.
		/// </summary>
		[Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]		
        [C1Description(typeof(Strings), "C1ReportDesigner.HiddenSections", "Gets or sets a list of report sections to be hidden in the designer.")]
        public C1.C1Report.SectionTypeEnum[] HiddenSections
        {
            // Returns a copy, in the order in which the types were added.
            get { return (C1.C1Report.SectionTypeEnum[])_hiddenSections.ToArray(typeof(C1.C1Report.SectionTypeEnum)); }
            set
            {
                // Duplicates are dropped because GetSectionCount subtracts this list's count from
                // the section count. Refresh then rebuilds the section cache and dimensions at
                // once.
                _hiddenSections.Clear();
                if (value != null)
                    foreach (C1.C1Report.SectionTypeEnum type in value)
                        if (!_hiddenSections.Contains(type))
                            _hiddenSections.Add(type);
                Refresh();
            }
        }
        internal ArrayList _hiddenSections;
        /// <summary>
        /// Gets or sets whether the designer should display subreport content.
        /// </summary>
		[C1Description(typeof(Strings), "C1ReportDesigner.ShowSubreportContent", "Gets or sets whether the designer should display subreport content.")]
        [DefaultValue(false)]			
        public bool ShowSubreportContent
        {
            get { return _showSubreportContent; }
            set
            {
                // Changing this can switch DrawField between the report's CreationGraphics and a
                // screen DC when CreationGraphics is not at screen resolution.
                if (_showSubreportContent != value)
                {
                    _showSubreportContent = value;
                    Invalidate();
                }
            }
        }
        private bool _showSubreportContent = false;
		/// <summary>
		/// Gets or sets the foreground color of the control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new Color ForeColor 
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				base.ForeColor = value;
			}
		}

        /// <summary>
        /// A header moves only with the vertical scroll and is repainted across the whole control
        /// width from x = 0, so the band is refreshed even when the view is scrolled sideways.
        /// </summary>
        internal void InvalidateSectionHeader(int sectionIndex)
        {
            Rectangle rc = SI(sectionIndex).RcHeader;
            rc.Offset(0, ScrollPosition.Y);
            rc.X = 0;
            rc.Width = ClientRectangle.Width - rc.X;
            Invalidate(rc);
        }

        /// <summary>
        /// Rounds to the nearest pixel by adding 0.5 before truncating, without zoom: 100 twips at
        /// 96 DPI give 6.67 + 0.5 = 7.17, which becomes 7.
        /// </summary>
        internal int ToPixels(double twip, float dpi)
        {
            return (int)(twip * dpi / ONE_INCH + 0.5);
        }

        #endregion

        #endregion

        #region IDisposable
        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the control is reclaimed by garbage collection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
          // When disposing, the ruler, the empty-area brush helper and the default font are
          // released and their fields set to null before the base cleanup runs.
          if (disposing)
          {
            if (_ruler != null)
            {
              _ruler.Dispose();
              _ruler = null;
            }
            if (_emptyBackground != null) 
            {
              _emptyBackground.Dispose();
              _emptyBackground = null;
            }
            if (_defaultFont != null) 
            {
              _defaultFont.Dispose();
              _defaultFont = null;
            }
          }
          base.Dispose(disposing);
        }
        #endregion

        #region ** public methods

        /// <summary>
        /// Determines whether the specified field is locked.
        /// </summary>
        /// <param name="field">The report field.</param>
        /// <returns>True if the specified field is locked; otherwise, false.</returns>
        public bool IsFieldLocked(Field field)
        {
            return field.Locked;
        }

        /// <summary>
        /// Determines whether the selected fields are locked.
        /// </summary>
        /// <returns>True if all selected fields are locked; null if locked and unlocked fields are mixed; otherwise, false.</returns>
        public bool? IsSelectedFieldsLocked()
        {
            // Returns true only when every selected field is locked, and null as soon as both
            // kinds have been seen. An all-unlocked or empty selection returns false.
            var anyIsLocked = false;
            var anyIsUnlocked = false;

            foreach (var item in _selection)
            {
                if (IsFieldLocked((Field)item))
                    anyIsLocked = true;
                else
                    anyIsUnlocked = true;

                if (anyIsLocked && anyIsUnlocked)
                    return null;
            }
            return anyIsLocked;
        }

        /// <summary>
        /// Changes locked state for the selected fields.
        /// </summary>
        public void ToggleLockOfSelectedFields()
        {
            // A fully locked selection is unlocked; a mixed, unlocked or empty selection is
            // locked.
            var isLocked = IsSelectedFieldsLocked();

            if (isLocked != null && (bool) isLocked)
                UnlockSelectedFields();
            else
                LockSelectedFields();
        }

        /// <summary>
        /// Locks the selected fields.
        /// </summary>
        public void LockSelectedFields()
        {
            // Fields are locked one at a time, so ValuesChanged fires once for each field whose
            // state actually changes.
            foreach (var item in _selection)
                LockField((Field) item);
        }

        /// <summary>
        /// Unlocks the selected fields.
        /// </summary>
        public void UnlockSelectedFields()
        {
            foreach (var item in _selection)
                UnlockField((Field) item);
        }

        /// <summary>
        /// Locks a specified field.
        /// </summary>
        /// <param name="field">The report field.</param>
        public void LockField(Field field)
        {
            // An already locked field returns early, with no repaint and no ValuesChanged.
            if (field.Locked) return;

            field.Locked = true;
            InvalidateField(field);

            FireValuesChanged();
        }

        /// <summary>
        /// Unlocks the specified field.
        /// </summary>
        /// <param name="field">The report field.</param>
        public void UnlockField(Field field)
        {
            // An already unlocked field returns early in the same way.
            if (!field.Locked) return;

            field.Locked = false;
            InvalidateField(field);

            FireValuesChanged();
        }

        /// <summary>
        /// Sets the locked state of the specified field.
        /// </summary>
        /// <param name="field">The report field.</param>
        /// <param name="locked">If set to <c>true</c> field is locked.</param>
        public void SetFieldLocked(Field field, bool locked)
        {
            if (locked)
                LockField(field);
            else
                UnlockField(field);
        }

        /// <summary>
        /// Converts the specified horizontal twip value to horizontal pixels.
        /// </summary>
        /// <param name="twip">A horizontal twip value.</param>
        /// <returns>The converted horizontal pixel value.</returns>
        public int ToPixelsX(double twip)
        {
            // Unzoomed conversion using the screen DPI captured once in the static constructor.
            return ToPixels(twip, _dpi.X);
        }

        /// <summary>
        /// Converts the specified vertical twip value to vertical pixels.
        /// </summary>
        /// <param name="twip">A vertical twip value.</param>
        /// <returns>The converted vertical pixel value.</returns>
        public int ToPixelsY(double twip)
        {
            return ToPixels(twip, _dpi.Y);
        }

        /// <summary>
        /// Converts the specified horizontal pixel value to horizontal twips.
        /// </summary>
        /// <param name="pixels">A horizontal pixel value.</param>
        /// <returns>The converted horizontal twip value.</returns>
        public double ToTwipsX(int pixels)
        {
            // Exact inverse of ToPixelsX with no rounding: 96 pixels at 96 DPI give 1440 twips.
            return pixels * (double)ONE_INCH / _dpi.X;
        }

        /// <summary>
        /// Converts the specified vertical pixel value to vertical twips.
        /// </summary>
        /// <param name="pixels">A vertical pixel value.</param>
        /// <returns>The converted vertical twip value.</returns>
        public double ToTwipsY(int pixels)
        {
            return pixels * (double)ONE_INCH / _dpi.Y;
        }

        /// <summary>
        /// Converts the specified horizontal twip value to horizontal pixels using the current zoom factor.
        /// </summary>
        /// <param name="twip">A twip value.</param>
        /// <returns>The converted horizontal pixel value based on the current zoom factor.</returns>
        public int ToZoomedPixelsX(double twip)
        {
            // Zoom is applied after the DPI conversion: 1440 twips at 96 DPI and zoom 1.5 give 96
            // * 1.5 = 144 pixels. Math.Round sends exact halves to the even neighbor.
            return (int)Math.Round(ZoomValue(twip * _dpi.X / ONE_INCH));
        }

        /// <summary>
        /// Converts the specified vertical twip value to vertical pixels using the current zoom factor.
        /// </summary>
        /// <param name="twip">A twip value.</param>
        /// <returns>The converted vertical pixel value based on the current zoom factor.</returns>
        public int ToZoomedPixelsY(double twip)
        {
            return (int)Math.Round(ZoomValue(twip * _dpi.Y / ONE_INCH));
        }

        /// <summary>
        /// Converts the specified horizontal pixel value to horizontal twips using the current zoom factor.
        /// </summary>
        /// <param name="pixels">A horizontal pixel value.</param>
        /// <returns>The converted horizontal twip value based on the current zoom factor.</returns>
        public double ToUnZoomedTwipsX(int pixels)
        {
            // Although it returns double, the result is rounded to whole twips: 144 pixels at 96
            // DPI are 2160 twips, and dividing by zoom 1.5 gives 1440.
            return (int)Math.Round(UnZoomValue(ToTwipsX(pixels)));
        }

        /// <summary>
        /// Converts the specified vertical pixel value to vertical twips using the current zoom factor.
        /// </summary>
        /// <param name="pixels">A vertical pixel value.</param>
        /// <returns>The converted vertical twip value based on the current zoom factor.</returns>
        public double ToUnZoomedTwipsY(int pixels)
        {
            return (int)Math.Round(UnZoomValue(ToTwipsY(pixels)));
        }

        /// <summary>
        /// Gets a <see cref="HitTestInfo"/> object that describes
        /// the piece of the control that is at the specified screen coordinates.
        /// </summary>
        /// <param name="x">The horizontal coordinate to test.</param>
        /// <param name="y">The vertical coordinate to test.</param>
        public HitTestInfo HitTest(int x, int y)
        {
            // x and y are client pixels. HitTestInfo works out what lies there from this
            // designer's current state.
            return new HitTestInfo(this, x, y);
        }

        #endregion

        #region ** internal properties

        internal int SZ_SELHANDLE
        {
            // Half the handle image width. Drawing and invalidation shift by this amount so
            // handles sit centered on field corners and edges.
            get { return SelHandleImage.Width/2; }
        }

        internal Image LockedFieldImage
        {
            // Returns the theme image when one is set, and the static default otherwise.
            get { return _lockedFieldImage != null ? _lockedFieldImage : s_LockedFieldImage; }
        }

        internal Image LockedFieldRefImage
        {
            get { return _lockedFieldRefImage != null ? _lockedFieldRefImage : s_LockedFieldRefImage; }
        }

        internal Image SelHandleImage
        {
            get { return _selHandleImage != null ? _selHandleImage : s_SelHandleImage; }
        }

        internal Image SelHandleRefImage
        {
            get { return _selHandleRefImage != null ? _selHandleRefImage : s_SelHandleRefImage; }
        }

        internal bool Themed
        {
            get { return _themed; }
        }

        internal int HotSectionIndex
        {
            get { return _hotSectionIndex; }
            set
            {
                // Setting the same index again does nothing, so no repaint is caused.
                if (_hotSectionIndex == value)
                    return;
                // Both the old and the new hot header are repainted so the highlight moves.
                // Indexes outside the section cache, such as -1, are skipped.
                if (_hotSectionIndex >= 0 && _hotSectionIndex < _sectionCache.Count)
                    InvalidateSectionHeader(_hotSectionIndex);
                _hotSectionIndex = value;
                if (_hotSectionIndex >= 0 && _hotSectionIndex < _sectionCache.Count)
                    InvalidateSectionHeader(_hotSectionIndex);
            }
        }
        private int _hotSectionIndex = -1;

        internal C1ReportDesigner SubreportDesigner
        {
            get { return _subreportDesigner; }
            set {_subreportDesigner = value;}
        }
        private C1ReportDesigner _subreportDesigner = null;
 
        #endregion

        #region ** internal read-only properties
        internal int CxRuler
        {
            get { return _cxRuler; }
        }
        internal int CyRuler
        {
            get { return _cyRuler; }
        }

        internal void UpdateRulerPositions()
        {
            ShowRulerFlags show = this.Ruler.Visible;
            // A hidden ruler takes no space. ScrollableRectangle uses these pixel values as the
            // offset of the work area, and they ignore zoom.
            _cyRuler = (show & ShowRulerFlags.Horizontal) != 0 ? ToPixelsY(CY_RULER) : 0;
            _cxRuler = (show & ShowRulerFlags.Vertical) != 0 ? ToPixelsX(CX_RULER) : 0;
        }

        internal int ZoomValue(int value)
        {
            // The int overloads round to the nearest integer, with halves going to even:
            // ZoomValue(7) at 1.5 gives 10.5, which becomes 10. The float and double overloads
            // keep the fraction.
            return (int)Math.Round(value * ZoomFactor);
        }
        internal float ZoomValue(float value)
        {
            return value * ZoomFactor; 
        }

        internal double ZoomValue(double value)
        {
            return value * ZoomFactor;
        }

        internal int UnZoomValue(int value)
        {
            // Divides by the zoom factor, which the ZoomFactor setter keeps at 0.1 or more, so the
            // divisor is never zero.
            return (int)Math.Round(value / ZoomFactor);
        }

        internal float UnZoomValue(float value)
        {
            return value / ZoomFactor;
        }

        internal double UnZoomValue(double value)
        {
            return value / ZoomFactor;
        }

        internal void SetTempCursor(Cursor tempCursor)
        {
            // A null cursor restores the user's cursor.
            if (tempCursor != base.Cursor)
                base.Cursor = tempCursor != null ? tempCursor : _userCursor;
        }

        internal bool StartEditingField()
        {
            // '\0' opens the editor with no initial keystroke.
            return StartEditingField('\0');
        }

        internal bool StartEditingField(char key)
        {
            // Returns false, leaving the editor closed, in any of these cases: editing is off,
            // nothing is selected, the reference field is under 50 twips tall, it is a subreport
            // or shape field, or it shows a non-empty picture.
            if (!_inPlaceEditing)
                return false;
            if (_selection.Count == 0)
                return false;
            Field f = (Field)_selection[_selection.Count - 1];
            if (f.Height < 50)
                return false;
            if (f.Subreport != null || f.Shape != null)
                return false;
            if ((f.Picture as C1.C1Report.Util.PictureHolder) != null && !((C1.C1Report.Util.PictureHolder)f.Picture).IsEmpty)
                return false;

            _fieldEditor.StartEditing(f, key);

            return true;
        }

        private bool IsAllSelectedFieldsLocked()
        {
            // Unlike IsSelectedFieldsLocked, an empty selection yields false here, so an empty
            // selection never blocks a move or resize on its own.
            if (_selection == null || _selection.Count <= 0)
                return false;
            foreach (Field f in _selection)
            {
                if (!IsFieldLocked(f))
                    return false;
            }
            return true;
        }

        internal bool FireMoveCopyFields(out bool allowMove, out bool allowCopy)
        {
            // A locked designer refuses both move and copy without asking any handler.
            if (_locked)
            {
                allowMove = allowCopy = false;
                return false;
            }
            // A selection made only of locked fields is refused the same way; a mixed selection
            // continues, and later per-field checks skip the locked ones.
            if (IsAllSelectedFieldsLocked())
            {
                allowMove = allowCopy = false;
                return false;
            }

            // Both are allowed by default, so with no MoveCopyFields handler the operation
            // proceeds. A handler can clear either flag, and the result is true while at least one
            // remains allowed.
            allowMove = allowCopy = true;
            if (MoveCopyFields == null)
                return true;
            var e = new MoveCopyFieldsEventArgs();
            MoveCopyFields(this, e);
            allowMove = e.AllowMove;
            allowCopy = e.AllowCopy;
            return allowMove | allowCopy;
        }

        internal bool FireResizeFieldSection(HitTestInfo ht)
        {
            if (_locked)
                return false;
            if (IsAllSelectedFieldsLocked())
                return false;
            // In label mode, dragging the bottom or right edge is refused before any handler runs.
            // Other hit codes still reach ResizeFieldSection, where Cancel decides.
            if (IsLabelMode)
            {
                if (ht.Code == HitCodeEnum.EdgeBottom || ht.Code == HitCodeEnum.EdgeRight)
                    return false;
            }
            if (ResizeFieldSection == null)
                return true;
            var e = new ResizeFieldSectionEventArgs(ht);
            ResizeFieldSection(this, e);
            return !e.Cancel;
        }

        #endregion

        #region ** events
        /// <summary>
        /// Raises the <see cref="SelectionChanged"/> event.
        /// </summary>
        protected virtual void OnSelectionChanged(EventArgs e)
        {
            if (SelectionChanged != null)
                SelectionChanged(this, e);
            // IsDirty is cleared only after the handlers have run, so they can still read whether
            // the selection list changed since the last notification.
            _selection.IsDirty = false;
        }
        /// <summary>
        /// Raises the <see cref="ValuesChanged"/> event.
        /// </summary>
        protected virtual void OnValuesChanged(EventArgs e)
        {
            if (ValuesChanged != null)
                ValuesChanged(this, e);
        }
        /// <summary>
        /// Raises the <see cref="ReportChanged"/> event.
        /// </summary>
        protected virtual void OnReportChanged(EventArgs e)
        {
            if (ReportChanged != null)
                ReportChanged(this, e);
            // A new report also counts as a selection change, because Reset has emptied the
            // selection.
            OnSelectionChanged(e);
        }
        /// <summary>
        /// Raises the <see cref="ZoomFactorChanged"/> event.
        /// </summary>
        protected virtual void OnZoomFactorChanged(EventArgs e)
        {
            if (ZoomFactorChanged != null)
                ZoomFactorChanged(this, e);
        }
        /// <summary>
        /// Raises the <see cref="RenderField"/> event.
        /// </summary>
        protected virtual void OnRenderField(RenderFieldEventArgs e)
        {
            if (RenderField != null)
                RenderField(this, e);
        }
        /// <summary>
        /// Raises the <see cref="RenderSectionHeader"/> event.
        /// </summary>
        protected virtual void OnRenderSectionHeader(RenderSectionHeaderEventArgs e)
        {
            if (RenderSectionHeader != null)
                RenderSectionHeader(this, e);
        }
        /// <summary>
        /// Raises the <see cref="CreateField"/> event.
        /// </summary>
        protected virtual void OnCreateField(CreateFieldEventArgs e)
        {
            if (CreateField != null)
                CreateField(this, e);
        }

        internal void FireSelectionChanged()
        {
            OnSelectionChanged(EventArgs.Empty);
        }

        internal void FireValuesChanged()
        {
            OnValuesChanged(EventArgs.Empty);
        }

        internal void FireCreateField(Rectangle rc)
        {
            // Only the top-left corner of the dropped rectangle is hit-tested. Handlers get the
            // rectangle both in client pixels and converted to section twips, clamped so it never
            // starts left of or above the section.
            var htip = HitTest(rc.X, rc.Y);
            if (htip.Section != null)
            {
                Rectangle rcs = ClientToSection(htip.Section, rc);
                if (rcs.X < 0) rcs.X = 0;
                if (rcs.Y < 0) rcs.Y = 0;
                var e = new CreateFieldEventArgs(htip.Section, rc, rcs, _createFieldInfo);
                OnCreateField(e);
            }
            // The refresh and the clearing of _createFieldInfo happen even when the drop missed
            // every section.
            Refresh();
            _createFieldInfo = null;
        }
        
        #endregion
        //------------------------------------------------------------------------
        #region ** public methods

        private int AlignCoord(int coord, int ticks)
        {
            // Integer arithmetic runs left to right as ((2 * coord) / ticks) * ticks / 2, rounding
            // down to a multiple of half a grid tick. With ticks 10, coord 13 gives 26 / 10 = 2,
            // then 20, then 10, while coord 15 stays 15.
            return (2 * coord/ticks * ticks/2);
        }

        private Point AlignPoint(Point pt)
        {
            Point ptAligned = pt;
            // A coordinate is snapped only when AlignCoord(x + 1) differs from x, that is, when x
            // is not already on a half-tick mark. With ticks 10, x = 15 is kept and x = 19 becomes
            // 15.
            if (pt.X != AlignCoord(pt.X+1, this.Grid._pixPerTick.X))
                ptAligned.X = AlignCoord(pt.X, this.Grid._pixPerTick.X);
            if (pt.Y != AlignCoord(pt.Y+1, this.Grid._pixPerTick.Y))
                ptAligned.Y = AlignCoord(pt.Y, this.Grid._pixPerTick.Y);
            return ptAligned;
        }

        /// <summary>
        /// Aligns the selected fields according to the AlignOperationEnum.
        /// </summary>
        /// <remarks>
        /// NOTE: The editor must have at least two fields selected for this 
        /// operation to succeed (it needs a reference field).
        /// </remarks>
        public void AlignSelectedFields(AlignOperationEnum ao)
        {
            // SelectedFields returns a copy, so the sorts below reorder only this array, and fRef
            // is taken before any sort.
            Field[]  selection = this.SelectedFields;
            if (selection == null || selection.Length == 0)
                return;
            // Z-order and grid operations work on a single field. The others need the reference
            // field plus another field, and the spacing cases also divide by Length - 1.
            if (selection.Length < 2 && ao != AlignOperationEnum.SendToBack && ao != AlignOperationEnum.BringToFront 
                && ao != AlignOperationEnum.AlignToGrid && ao != AlignOperationEnum.SizeToGrid)
                return;

            // reference field is the last selected one
            Field fRef = selection[selection.Length - 1];
            
            // do it
            SaveUndoState();
            // The undo state was saved just above, before any field changes.
            switch (ao)
            {
                case AlignOperationEnum.FormatAsTableRow:
                    {
                        // Fields in the reference field's section are laid out side by side from x
                        // = 0, left to right, each keeping its own width: widths 1000 and 1500
                        // give lefts 0 and 1000. Each also takes the reference top and height,
                        // fixed margins, a solid border and a white background. Fields in other
                        // sections are left untouched.
                        Array.Sort(selection, new AlignFieldComparer(true));
                        double position = 0;
                        foreach (Field f in selection)
                        {
                            if (f.Section == fRef.Section)
                            {
                                f.Left = position;
                                position += f.Width;
                                f.Top = fRef.Top;
                                f.Height = fRef.Height;
                                f.Anchor = AnchorEnum.Right;
                                f.MarginLeft = 60;
                                f.MarginRight = 60;
                                f.BorderStyle = C1.C1Report.BorderStyleEnum.Solid;
                                f.BackColor = Color.White;
                            }
                        }
                    }
                    break;

                    // change zOrder
                case AlignOperationEnum.SendToBack:
                    // SetZOrder is applied in selection order, so with several fields the last one
                    // processed ends up outermost.
                    foreach (Field f in selection)
                        f.SetZOrder(false);
                    break;
                case AlignOperationEnum.BringToFront:
                    foreach (Field f in selection)
                        f.SetZOrder(true);
                    break;

                    // all the rest...
                case AlignOperationEnum.AlignToGrid:
                    foreach (Field f in selection)
                    {
                        // Snapping happens in unzoomed pixels. Twips are converted at screen DPI,
                        // aligned to the grid tick size, and converted back.
                        Point ptSnap = new Point(ToPixelsX(f.Left), ToPixelsY(f.Top));
                        ptSnap = AlignPoint(ptSnap);
                        f.Left = ToTwipsX(ptSnap.X);
                        f.Top = ToTwipsY(ptSnap.Y);
                    }
                    break;
                case AlignOperationEnum.AlignCenter:
                    {
                        // Centers line up: a reference at left 1000 with width 2000 gives x =
                        // 2000, so a field 500 wide gets left 1750.
                        double x = fRef.Left + fRef.Width/2;
                        foreach (Field f in selection)
                              f.Left = x - f.Width/2;
                    }
                    break;
                case AlignOperationEnum.AlignMiddle:
                    {
                        // The same calculation applies vertically, using the middle of the
                        // reference field.
                        double y = fRef.Top + fRef.Height/2;
                        foreach (Field f in selection)
                            f.Top = y - f.Height/2;
                    }
                    break;
                case AlignOperationEnum.AlignLeft:
                    foreach (Field f in selection)
                          f.Left = fRef.Left;
                    break;
                case AlignOperationEnum.AlignRight:
                    {
                        // Right edges line up with the reference's right edge, and each field
                        // keeps its width.
                        double x = fRef.Left + fRef.Width;
                        foreach (Field f in selection)
                            f.Left = x - f.Width;
                    }
                    break;
                case AlignOperationEnum.AlignTop:
                    foreach (Field f in selection)
                        f.Top = fRef.Top;
                    break;
                case AlignOperationEnum.AlignBottom:
                    {
                        double y = fRef.Top + fRef.Height;
                        foreach (Field f in selection)
                            f.Top = y - f.Height;
                    }
                    break;
                case AlignOperationEnum.SizeToGrid:
                    foreach (Field f in selection)
                    {
                        // Both corners snap independently. Width or height is replaced only when
                        // the snapped extent stays positive, so a field smaller than half a tick
                        // keeps its size instead of collapsing to zero.
                        Point ptTopLeft = new Point(ToPixelsX(f.Left), ToPixelsY(f.Top));
                        Point ptBottomRight = new Point(ToPixelsX(f.Left + f.Width), ToPixelsY(f.Top + f.Height));
                        ptTopLeft = AlignPoint(ptTopLeft);
                        ptBottomRight = AlignPoint(ptBottomRight);
                        f.Left = ToTwipsX(ptTopLeft.X);
                        f.Top = ToTwipsY(ptTopLeft.Y);
                        if (ptBottomRight.X > ptTopLeft.X)
                            f.Width = ToTwipsX(ptBottomRight.X - ptTopLeft.X);
                        if (ptBottomRight.Y > ptTopLeft.Y)
                            f.Height = ToTwipsY(ptBottomRight.Y - ptTopLeft.Y);
                    }
                    break;
                case AlignOperationEnum.HeightToTallest:
                    {
                        // The reference field takes part like any other, so it can change size
                        // too.
                        double maxHeight = selection[0].Height;
                        for (int i = 1; i < selection.Length; i++)
                            maxHeight = Math.Max(maxHeight, selection[i].Height);
                        foreach (Field f in selection)
                              f.Height = maxHeight;
                    }
                    break;
                case AlignOperationEnum.HeightToShortest:
                    {
                        double minHeight = selection[0].Height;
                        for (int i = 1; i < selection.Length; i++)
                            minHeight = Math.Min(minHeight, selection[i].Height);
                        foreach (Field f in selection)
                            f.Height = minHeight;
                    }
                    break;
                case AlignOperationEnum.WidthToWidest:
                    {
                        double maxWidth = selection[0].Width;
                        for (int i = 1; i < selection.Length; i++)
                            maxWidth = Math.Max(maxWidth, selection[i].Width);
                        foreach (Field f in selection)
                            f.Width = maxWidth;
                    }
                    break;
                case AlignOperationEnum.WidthToNarrowest:
                    {
                        double minWidth = selection[0].Width;
                        for (int i = 1; i < selection.Length; i++)
                            minWidth = Math.Min(minWidth, selection[i].Width);
                        foreach (Field f in selection)
                            f.Width = minWidth;
                    }
                    break;
                case AlignOperationEnum.EqualHorizontalSpacing:
                case AlignOperationEnum.IncreaseHorizontalSpacing:
                case AlignOperationEnum.DecreaseHorizontalSpacing:
                    {
                        // Fields are ordered by left edge and the first one stays in place; each
                        // later field starts after the updated right edge of the one before it.
                        // With lefts 0, 2000 and 5000 and widths of 1000, the span is 0 to 6000,
                        // each gap is (6000 - 3000) / 2 = 1500, and the new lefts are 0, 2500 and
                        // 5000.
                        Array.Sort(selection, new SpacingFieldComparer(true));
                        double totalWidth = 0;
                        double minLeft = (double)fRef.Left;
                        double maxRight = (double)fRef.Left + fRef.Width;
                        foreach (Field f in selection)
                        {
                            totalWidth += (double)f.Width;
                            minLeft = Math.Min(minLeft, f.Left);
                            maxRight = Math.Max(maxRight, f.Bounds.Right);
                        }
                        double offset = (maxRight - minLeft - totalWidth)/(selection.Length - 1);
                        // Increase and Decrease change each gap by 3 screen pixels converted to
                        // twips (45 twips at 96 DPI). A negative gap is raised to 0, so fields
                        // touch rather than overlap.
                        if (ao == AlignOperationEnum.IncreaseHorizontalSpacing)
                            offset += ToTwipsX(3);
                        else if (ao == AlignOperationEnum.DecreaseHorizontalSpacing)
                            offset -= ToTwipsX(3);
                        if (offset < 0)
                            offset = 0;
                        for (int i = 1; i < selection.Length; i++)
                            selection[i].Left = (double)(selection[i - 1].Bounds.Right) + offset;
                    }
                    break;
                case AlignOperationEnum.EqualVerticalSpacing:
                case AlignOperationEnum.IncreaseVerticalSpacing:
                case AlignOperationEnum.DecreaseVerticalSpacing:
                    {
                        // The same procedure runs vertically, ordered by top edge and using
                        // bottoms and heights.
                        Array.Sort(selection, new SpacingFieldComparer(false));
                        double totalHeight = 0;
                        double minTop = (double)fRef.Top;
                        double maxBottom = (double)fRef.Top + fRef.Height;
                        foreach (Field f in selection)
                        {
                            totalHeight += (double)f.Height;
                            minTop = Math.Min(minTop, f.Top);
                            maxBottom = Math.Max(maxBottom, (double)f.Bounds.Bottom);
                        }
                        double offset = (maxBottom - minTop - totalHeight)/(selection.Length - 1);
                        if (ao == AlignOperationEnum.IncreaseVerticalSpacing)
                            offset += ToTwipsY(3);
                        if (ao == AlignOperationEnum.DecreaseVerticalSpacing)
                            offset -= ToTwipsY(3);
                        if (offset < 0)
                            offset = 0;
                        for (int i = 1; i < selection.Length; i++)
                            selection[i].Top = (double)(selection[i - 1].Bounds.Bottom) + offset;
                    }
                    break;
            }
            // Refresh revalidates dimensions and selection before repainting, and ValuesChanged
            // then tells listeners the report changed.
            Refresh();
            FireValuesChanged();
        }

        /// <summary>
        /// Orders fields by Left or Top. The difference is scaled by 100 before the cast to int, so
        /// positions closer than 0.01 twip compare as equal.
        /// </summary>
        internal class SpacingFieldComparer : System.Collections.IComparer
        {
          private bool _horz;
          internal SpacingFieldComparer(bool horz)
            {
              _horz = horz;
            }

            public int Compare(Object f1, Object f2)
            {
              return _horz ? (int)(100 * (((Field)f1).Left - ((Field)f2).Left)) : (int)(100 * (((Field)f1).Top - ((Field)f2).Top));
            }
        }

        /// <summary>
        /// Uses the same ordering as SpacingFieldComparer; FormatAsTableRow uses it with horz set
        /// to true.
        /// </summary>
        internal class AlignFieldComparer : System.Collections.IComparer
        {
          private bool _horz;
          internal AlignFieldComparer(bool horz)
          {
            _horz = horz;
          }

          public int Compare(Object f1, Object f2)
          {
            return _horz ? (int)(100 * (((Field)f1).Left - ((Field)f2).Left)) : (int)(100 * (((Field)f1).Top - ((Field)f2).Top));
          }
        }

        #endregion

        #region ** private/internal methods
        //------------------------------------------------------------------------
        // resources
        private Stream GetResourceStream(string name)
        {
            // Returns the first manifest resource whose name ends with the given name, or null if
            // none does. Suffix matching works because manifest names carry a namespace prefix.
            Assembly assembly = Assembly.GetExecutingAssembly();
            foreach (string resourceName in assembly.GetManifestResourceNames())
            {
                if (resourceName.EndsWith(name))
                    return assembly.GetManifestResourceStream(resourceName);
            }
            return null;
        }
        //------------------------------------------------------------------------
        // communication with UndoStack
        internal void SaveUndoState()
        {
              // Delegates to the undo stack. Callers invoke it before making the changes that an
              // undo should revert.
              _undo.SaveState();
        }
        //------------------------------------------------------------------------
        // scrolling support

        /// <summary>
		/// Gets the rectangle that represents the scrollable region of the
		/// <see cref="C1ReportDesigner"/>.
		/// </summary>
        [Browsable(false)]
        public override Rectangle ScrollableRectangle
        {
            get
            {
              // The ruler strips at the top and left are excluded. With hidden rulers, CxRuler and
              // CyRuler are 0 and the whole client area scrolls.
              Rectangle rc = ClientRectangle;
                rc.Y = CyRuler;
                rc.Height -= CyRuler;
                rc.X = CxRuler;
                rc.Width -= CxRuler;
                return rc;
            }
        }
        //------------------------------------------------------------------------
        // misc private/internal methods
        /// <summary>
        /// Forces the control to invalidate its client area and immediately redraw itself and any child controls.
        /// </summary>
        public override void Refresh()
        {
            // Order matters: dimensions are recomputed from the report, the report width and
            // section heights grow to fit the fields, stale selections are dropped, and only then
            // does the base repaint run.
            UpdateDimensions();
            ValidateReportDimensions();
            ValidateSelection();
            base.Refresh ();
        }
        /// <summary>
        /// Invokes the OnParentChanged method when the Parent property changes notifying the control of the event.
        /// If the designer created the instance and DesignMode is true, adds a new report and initialize its section. 
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            // This runs only in design mode when no report is assigned. A new report is created
            // with every section made visible, the Detail section one inch tall and the others 700
            // twips.
            if (DesignMode && Report == null)
            {
                Report = new C1.C1Report.C1Report();

                foreach (C1.C1Report.Section section in Report.Sections)
                {
                    section.Visible = true;
                    section.Height = (section.Type == SectionTypeEnum.Detail) ? ONE_INCH : 700;
                }
                Refresh();
            }
            base.OnParentChanged(e);
        }
        //------------------------------------------------------------------------
        // painting, mouse and keyboard
        /// <summary>
        /// Paints the designer surface.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The designer draws first, and base.OnPaint then raises Paint, so user handlers draw
            // on top.
            DrawDesigner(e);
            base.OnPaint(e);
        }
        /// <summary>
        /// Does nothing; the background is painted in <see cref="OnPaint"/>.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
        /// <summary>
        /// Raises the MouseDown event.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Each mouse override passes the input to MouseHandler before the base raises the
            // public event, so listeners run after the designer has processed it.
            _mouseHandler.HandleDown(e);
            base.OnMouseDown(e);
        }
        /// <summary>
        /// Raises the MouseMove event.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            _mouseHandler.HandleMove(e);
            base.OnMouseMove(e);
        }
        /// <summary>
        /// Raises the MouseEnter event.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            _mouseHandler.HandleEnter(e);
            base.OnMouseEnter(e);
        }
        /// <summary>
        /// Raises the MouseLeave event.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            _mouseHandler.HandleLeave();
            base.OnMouseLeave(e);
        }
        /// <summary>
        /// Raises the MouseUp event.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            _mouseHandler.HandleUp(e);
            base.OnMouseUp(e);
        }
        /// <summary>
        /// Raises the DoubleClick event.
        /// </summary>
        protected override void OnDoubleClick(EventArgs e)
        {
            _mouseHandler.HandleDoubleClick();
            base.OnDoubleClick(e);
        }
        /// <summary>
        /// Determines whether the specified key is a regular input key or a special key that requires preprocessing.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            // Keys claimed by the keyboard handler count as input keys, so they reach OnKeyDown
            // instead of being consumed by dialog navigation.
            if (_keyHandler.IsInputKey(keyData))
                return true;
            return base.IsInputKey(keyData);
        }
        /// <summary>
        /// Raises the KeyDown event.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // The base raises KeyDown first, so a user handler that sets Handled keeps the
            // designer from acting on the key.
            base.OnKeyDown(e);
            if (!e.Handled)
                _keyHandler.HandleKeyDown(e);
        }
        /// <summary>
        /// Raises the KeyUp event.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (!e.Handled)
                _keyHandler.HandleKeyUp(e);
        }
        /// <summary>
        /// Raises the KeyPress event.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.Handled)
                return;
            if (_fieldEditor != null && _fieldEditor.Visible)
            {
                // While the in-place editor is visible, characters typed into the designer are
                // appended to its text with the caret moved to the end. Enter instead returns
                // focus to the designer.
                if (e.KeyChar == '\r')
                {
                    Focus();
                    return;
                }
                _fieldEditor.Text += e.KeyChar.ToString();
                _fieldEditor.SelectionStart = _fieldEditor.Text.Length;
                return;
            }
            _keyHandler.HandleKeyPress(e);
        }
        //------------------------------------------------------------------------
        // section and field geometry
        internal SectionInfo SI(SectionTypeEnum sectionType)
        {
            // Searches only the cached visible sections, so a hidden section type returns null.
            foreach (SectionInfo si in _sectionCache)
            {
                if (si.Section.Type == sectionType)
                    return si;
            }
            return null;
        }

        internal SectionInfo SI(int index)
        {
            // The index is a position in the section cache. It differs from the report's Sections
            // index when sections are hidden.
            return _sectionCache[index];
        }

        internal void EnsureUniquePosition(Field field)
        {
            // Loops until no other field in the same section has exactly the same client
            // rectangle; each collision moves the field down and right by twice SZ_SELHANDLE
            // pixels. The scan restarts after each move because the new spot may collide with
            // another field. SetFieldRect is told not to set width or height, so the size is kept.
            Rectangle rc = GetFieldRect(field, true);
            bool unique = false;
            while (!unique)
            {
                unique = true;
                foreach (Field f in _report.Fields)
                {
                    if (f != field && f.Section == field.Section && GetFieldRect(f, true) == rc)
                    {
                        unique = false;
                        rc.Offset(SZ_SELHANDLE * 2, SZ_SELHANDLE * 2);
                        SetFieldRect(field, rc, (SectionTypeEnum)(-1), false, false);
                        break;
                    }
                }
            }
        }

        internal void EnsureUniqueName(Field field)
        {
            // Trailing digits are stripped, keeping at least one character, and numbers from 1
            // upward are appended until NameIsUnique succeeds. "Field12" becomes "Field1" if that
            // is free, otherwise "Field2", and a null name yields "1".
            string name = field.Name == null ? string.Empty : field.Name;
            while (name.Length > 1 && char.IsDigit(name[name.Length - 1]))
                name = name.Substring(0, name.Length - 1);
            string baseName = name;
            int index = 1;
            while (true)
            {
                name = baseName + index.ToString();
                if (NameIsUnique(field, name))
                    break;
                index++;
            }
            field.Name = name;
        }

        internal bool NameIsUnique(Field field, string name)
        {
            foreach (Field f in _report.Fields)
            {
                // The comparison ignores case using the invariant culture and skips the field
                // itself, so a field's current name counts as unique for that field.
                if (f != field && string.Compare(f.Name, name, true, CultureInfo.InvariantCulture) == 0)
                    return false;
            }
            return true;
        }

        internal Rectangle GetFieldRect(Field f, bool client)
        {
            // Gives position and size in zoomed pixels relative to the section. With client true,
            // the scroll position and the section body origin are added, and Rectangle.Empty is
            // returned when the field's section is not in the cache.
            Rectangle rc = new Rectangle(ToZoomedPixelsX(f.Left), ToZoomedPixelsY(f.Top), ToZoomedPixelsX(f.Width), ToZoomedPixelsY(f.Height));
            if (!client)
                return rc;
            Point scroll = ScrollPosition;
            rc.Offset(scroll.X, scroll.Y);
            foreach (SectionInfo si in _sectionCache)
            {
                if (si.Section.Type == f.Section)
                {
                    rc.Offset(si.RcBody.Left, si.RcBody.Top);
                    return rc;
                }
            }
            return Rectangle.Empty;
        }

        internal Rectangle ClientToSection(Section s, Rectangle rc)
        {
            // Reverses GetFieldRect's client offsets by subtracting the scroll position and the
            // section body origin, then converts each member to unzoomed whole twips.
            Point scroll = ScrollPosition;
            rc.Offset(-scroll.X, -scroll.Y);
            foreach (SectionInfo si in _sectionCache)
            {
                if (si.Section.Type == s.Type)
                {
                    rc.Offset(-si.RcBody.Left, -si.RcBody.Top);
                    break;
                }
            }
            rc.X = (int)ToUnZoomedTwipsX(rc.X);
            rc.Y = (int)ToUnZoomedTwipsY(rc.Y);
            rc.Width = (int)ToUnZoomedTwipsX(rc.Width);
            rc.Height = (int)ToUnZoomedTwipsY(rc.Height);
            return rc;
        }

        internal void SetFieldRect(Field f, Rectangle rc)
        {
            // (SectionTypeEnum)(-1) marks that the field keeps its current section.
            SetFieldRect(f, rc, (SectionTypeEnum)(-1), true, true);
        }

        internal void SetFieldRect(Field f, Rectangle rc, SectionTypeEnum secType, bool setWidth, bool setHeight)
        {
            if (secType == (SectionTypeEnum)(-1))
                secType = f.Section;
            // The old area is invalidated before the change and the new area after it, so both
            // positions repaint.
            InvalidateField(f);
            Point scroll = ScrollPosition;
            rc.Offset(-scroll.X, -scroll.Y);
            foreach (SectionInfo si in _sectionCache)
            {
                if (si.Section.Type == secType)
                {
                    rc.Offset(-si.RcBody.Left, -si.RcBody.Top);
                    break;
                }
            }
            // Negative positions are shifted back to 0 without shrinking the rectangle, and
            // negative sizes become 0.
            if (rc.X < 0) rc.Offset(-rc.X, 0);
            if (rc.Y < 0) rc.Offset(0, -rc.Y);
            if (rc.Height < 0) rc.Height = 0;
            if (rc.Width < 0) rc.Width = 0;
            f.Section = secType;
            f.Left = ToUnZoomedTwipsX(rc.X);
            f.Top = ToUnZoomedTwipsY(rc.Y);
            if (setWidth)
                f.Width = ToUnZoomedTwipsX(rc.Width);
            if (setHeight)
                f.Height = ToUnZoomedTwipsY(rc.Height);
            InvalidateField(f);
            // After the dimensions are updated, ValidateReportDimensions may grow the report width
            // or section height to fit the moved field.
            UpdateDimensions();
            ValidateReportDimensions();
        }

        internal void InvalidateField(Field f)
        {
            Rectangle rc = GetFieldRect(f, true);
            // The repaint margin covers the larger of the selection handles (half their width plus
            // one pixel) and the locked frame drawn 3 pixels outside the field.
            int inflate = Math.Max(SZ_SELHANDLE + 1, c_LockedFieldBorderOffset);
            Invalidate(Rectangle.Inflate(rc, inflate, inflate));
            // The lock image is drawn above and to the left of the field, outside the inflated
            // rectangle, so that box is invalidated separately.
            int imageWidth = Math.Max(LockedFieldImage.Width, LockedFieldRefImage.Width);
            int imageHeight = Math.Max(LockedFieldImage.Height, LockedFieldRefImage.Height);
            Invalidate(new Rectangle(rc.Left - imageWidth, rc.Top - imageHeight, imageWidth, imageHeight));
        }
        /// <summary>
        /// Reset all selected fields, undo and clipboard buffers and dimentions. 
        /// </summary>
        internal void Reset()
        {
            // The undo history is dropped because it belongs to the previous report. The scroll
            // position and dimensions are reset only while the control is visible.
            this._selection.Clear();
            this._undo.Clear();
            this._createFieldInfo = null;
            this._pasteSection = -1;

            if (Visible == true)
            {
                this.ScrollPosition = new Point(0, 0);
                UpdateDimensions();
                ValidateReportDimensions();
            }
        }

        /// <summary>
        /// Moves the selected fields by the specified amount.
        /// </summary>
        internal void OffsetSelection(int pixelX, int pixelY) 
        {
            OffsetSelection(pixelX, pixelY, -1);
        }

        /// <summary>
        /// Moves the selected fields to the specified section.
        /// </summary>
		 internal void OffsetSelection(int pixelX, int pixelY, int newSection) 
        {
            // The pixel delta is converted once to unzoomed twips and applied to each unlocked
            // field, with positions clamped at 0. A non-negative newSection is a cache index,
            // turned into a section type through SI.
            double x = ToUnZoomedTwipsX(pixelX);
            double y = ToUnZoomedTwipsY(pixelY);
            foreach (Field f in _selection)
            {
                if (IsFieldLocked(f)) continue;

                double nx = f.Left + x;
                double ny = f.Top + y;
                if (nx < 0) nx = 0;
                if (ny < 0) ny = 0;
                InvalidateField(f);
                f.Left = nx;
                f.Top = ny;
                if (newSection > -1)
                    f.Section = SI(newSection).Section.Type;
                InvalidateField(f);
            }
            ValidateReportDimensions();
        }

        /// <summary>
        /// Resizes the selected fields by the specified amount.
        /// </summary>
        internal void ResizeSelection(int pixelX, int pixelY)
        {
            // Sizes change by the same twip delta and never go below zero. Locked fields keep
            // their size.
            double x = ToUnZoomedTwipsX(pixelX);
            double y = ToUnZoomedTwipsY(pixelY);
            foreach (Field f in _selection)
            {
                if (IsFieldLocked(f)) continue;

                double nw = f.Width + x;
                double nh = f.Height + y;
                if (nw < 0) nw = 0;
                if (nh < 0) nh = 0;
                InvalidateField(f);
                f.Width = nw;
                f.Height = nh;
                InvalidateField(f);
            }
            ValidateReportDimensions();
        }
        /// <summary>
        /// Clears field selection.
        /// </summary>
        internal void ClearSelection()
        {
            // Fields are invalidated before the list is cleared so their handles get erased. No
            // SelectionChanged is raised here, so callers raise it.
            if (_selection.Count > 0)
            {
                InvalidateSelection();
                _selection.Clear();
            }
        }
        /// <summary>
        /// Delete selected fields.
        /// </summary>
        internal void DeleteSelection()
        {
            // A DeleteField handler can cancel the whole deletion. Otherwise each selected field
            // is removed from the report's Fields before the selection is cleared.
            if (DeleteField != null)
            {
                var e = new DeleteFieldEventArgs();
                DeleteField(this, e);
                if (e.Cancel)
                    return;
            }
			foreach (Field f in _selection)
                _report.Fields.Remove(f);
            ClearSelection();
        }
        /// <summary>
        /// Invalidates selected fields 
        /// </summary>
        internal void InvalidateSelection()
        {
            foreach (Field f in _selection)
                InvalidateField(f);
        }
        /// <summary>
        /// Determines whether the Field instance is selected.
        /// </summary>
        internal bool IsFieldSelected(Field f)
        {
            return _selection.IndexOf(f) > -1;
        }
        /// <summary>
        /// Select, deselect or toggle Field.
        /// </summary>
        internal bool SelectField(Field f, SelectCmd select)
        {
            // Toggle becomes Select or Deselect depending on current membership. The result is
            // true only when the selection changed, and no event is raised here.
            int index = _selection.IndexOf(f);
            if (select == SelectCmd.Toggle)
                select = index < 0 ? SelectCmd.Select : SelectCmd.Deselect;
            int cnt = _selection.Count;
            switch (select)
            {
                case SelectCmd.Select:
                    if (index >= 0)
                        return false;
                    // The added field becomes the new reference field, so the previous last field
                    // is repainted with normal handles.
                    if (cnt > 0)
                        InvalidateField((Field)_selection[cnt - 1]);
                    _selection.Add(f);
                    InvalidateField(f);
                    return true;
                case SelectCmd.Deselect:
                    if (index < 0)
                        return false;
                    // Removing the last field makes the one before it the reference field, so that
                    // field is repainted too.
                    if (cnt > 1 && index == cnt - 1)
                        InvalidateField((Field)_selection[cnt - 2]);
                    _selection.RemoveAt(index);
                    InvalidateField(f);
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Selects a new selected field based on the current one and based on the position.
        /// Returns false if no changes were done.
        /// </summary>
        internal bool ShiftSelection(bool back)
        {
            // Fields are ordered by client rectangle, top to bottom and then left to right. The
            // selection collapses to the next or previous field, wrapping at either end; when the
            // report has a single field, the index comes back to itself and false is returned.
            int index = _selection.Count - 1;
            if (index < 0)
                return false;
            Field fLast = (Field)_selection[index];
            ArrayList fields = new ArrayList();
            foreach (Field f in _report.Fields)
                fields.Add(f);
            fields.Sort(new FieldComparer(this));
            index = fields.IndexOf  (fLast);
            int count = fields.Count;
            int last = index;
            index += back ? -1 : 1;
            if (index > count - 1) 
                index = 0;
            if (index < 0)        
                index = count - 1;
            if (index == last)    
                return false;
            fLast = (Field)fields[index];
            foreach (Field f in _selection)
                InvalidateField(f);
            _selection.Clear();
            return SelectField(fLast, SelectCmd.Select);
        }
        /// <summary>
        /// Validates selected fields position and selected section.
        /// </summary>
        internal void ValidateSelection()
        {
	        if (_report == null)
		        return;

	        // Here invalid stays true while the state is consistent. An empty selection starts
	        // true, and a non-empty one stays true only if every selected field is still in the
	        // report's Fields; a selected-section index past the last section sets it to false.
	        bool invalid = _selection.Count == 0;
	        foreach (Field fSel in _selection) //selected fields
	        {
		        invalid = false;

		        foreach (Field f in _report.Fields)
		        {
			        //selected field == field
			        if (fSel.Equals(f))
			        {
				        invalid = true;
				        break;
			        }
		        }

		        //not found in fields
		        if (!invalid)
			        break;
	        }

	        if (_pasteSection >= _report.Sections.Count)
		        invalid = false;

	        //something wrong
	        if (!invalid) 
	        {
		        // An inconsistent state clears both the field and the section selection, repaints,
		        // and raises SelectionChanged.
		        _pasteSection = -1;
		        _selection.Clear();
		        Invalidate();
		        OnSelectionChanged(EventArgs.Empty);
	        }
        }

        /// <summary>
        /// Validates report width and section heights; updates dimensions if anything was adjusted.
        /// </summary>
        internal bool ValidateReportDimensions()
        {
            if (_report == null)
                return false;
            // The |= keeps every section checked instead of stopping at the first adjustment.
            // Dimensions are recomputed only if something changed.
            bool adjust = ValidateReportWidth();
            foreach (Section s in _report.Sections)
                adjust |= ValidateSectionHeight(s);
            if (adjust) 
                UpdateDimensions();
            return adjust;
        }

        internal bool ValidateReportWidth()
        {
            if (_report == null)
                return false;
            if ((AutoAdjustReportDimensions & AutoAdjustEnum.ReportWidth) == 0)
                return false;
            double width = _report.Layout.Width;
            // In label mode the width stays fixed, and fields overhanging the right edge move left
            // by the overhang but not past 0. With width 3000, a field at 2500 and 1000 wide moves
            // to 2000; one at 200 and 4000 wide moves to 0 and still overhangs.
            if (IsLabelMode)
            {
                bool adjust = false;
                foreach (Field f in _report.Fields)
                {
                    double delta = f.Left + f.Width - width;
                    if (delta > 0)
                    {
                        f.Left -= Math.Min(delta, f.Left);
                        adjust = true;
                    }
                }
                return adjust;
            }
            double maxX = 0;
            foreach (Field f in _report.Fields)
            {
                double x = f.Left + f.Width;
                // A field in a wide section spans every column, so its right edge is divided by
                // the column count: with 2 columns, a header field ending at 8000 twips needs only
                // 4000 of report width. The width only grows, never shrinks.
                if (IsWideSection(f.Section))
                    x /= _cols;
                if (x > maxX)
                    maxX = x;
            }
            if (width < maxX)
            {
                _report.Layout.Width = maxX;
                return true;
            }
            return false;
        }


        internal bool ValidateSectionHeight(Section s)
        {
            if (_report == null)
                return false;
            if ((AutoAdjustReportDimensions & AutoAdjustEnum.SectionHeight) == 0)
                return false;
            double height = s.Height;
            // Label mode mirrors the width rule: fields overhanging the section bottom move up,
            // but not above 0, and the section height stays unchanged.
            if (IsLabelMode)
            {
                bool adjust = false;
                foreach (Field f in s.Fields)
                {
                    double delta = f.Top + f.Height - height;
                    if (delta > 0)
                    {
                        f.Top -= Math.Min(delta, f.Top);
                        adjust = true;
                    }
                }
                return adjust;
            }
            // Otherwise the section grows to the lowest field bottom and never shrinks.
            double maxY = 0;
            foreach (Field f in s.Fields)
            {
                double y = f.Top + f.Height;
                if (y > maxY)
                    maxY = y;
            }
            if (height < maxY)
            {
                s.Height = maxY;
                return true;
            }
            return false;
        }

        internal bool UpdateDimensions()
        {
            // Without a report there is one column and an empty scroll area at the origin.
            if (_report == null)
            {
                _cols = 1;
                ScrollSize = _pageSize = new Size(0, 0);
                ScrollPosition = new Point(0, 0);
                return false;
            }
            // The section cache is rebuilt first because the page height comes from the bottom of
            // the last visible section body. The hot header is cleared because cached indexes may
            // have changed.
            _sectionCache.Update();
            HotSectionIndex = -1;
            _cols = _report.Layout.Columns;
            if (_cols < 1)
                _cols = 1;
            _pageSize.Height = 0;
            int visible = _sectionCache.Count;
            _pageSize.Height += SI(visible - 1).RcBody.Bottom;
            // The width covers all columns and widens for any field reaching further, then 2
            // inches of margin are added on each axis. An 8-inch, one-column report at 96 DPI and
            // zoom 1 gives 768 + 192 = 960 pixels.
            _pageSize.Width = ToZoomedPixelsX(_report.Layout.Width * _cols);
            foreach (Field f in Report.Fields)
            {
                Rectangle rc = GetFieldRect(f, false);
                if (rc.Right > _pageSize.Width)
                    _pageSize.Width = rc.Right;
                if (rc.Bottom > _pageSize.Height)
                    _pageSize.Height = rc.Bottom;
            }
            _pageSize.Width += ToZoomedPixelsX(ONE_INCH * 2);
            _pageSize.Height += ToZoomedPixelsY(ONE_INCH * 2);
            ScrollSize =_pageSize;
            Invalidate();
            return true;
        }

        internal bool IsLabelMode
        {
            get { return _report != null && _report.Layout.ColumnLayout == ColumnLayoutEnum.Labels; }
        }
        //------------------------------------------------------------------------
        internal int GetSectionCount()
        {
            // This is the count the section cache is expected to hold. DrawDesigner compares the
            // two to detect a stale cache.
            if (IsLabelMode)
                return 1; // supposed that only srDetail visible
            return _report.Sections.Count - _hiddenSections.Count;
        }

        /// <summary>
        /// Sets IsDirty in the overridden mutating members, and Clear sets it only when something
        /// was removed. OnSelectionChanged resets the flag after notifying listeners.
        /// </summary>
        internal class ArrayListChecked: ArrayList
        {
            public bool IsDirty
            {
                get { return _isDirty; }
                set { _isDirty = value; }
            }
            public override void Clear()
            {
                if (Count > 0)
                    _isDirty = true;
                base.Clear();
            }
            public override int Add(object value)
            {
                _isDirty = true;
                return base.Add(value);
            }
            public override void Remove(object value)
            {
                _isDirty = true;
                base.Remove(value);
            }
            public override void RemoveAt(int index)
            {
                _isDirty = true;
                base.RemoveAt(index);
            }
            public override object this[int index]
            {
                get { return base[index]; }
                set
                {
                    _isDirty = true;
                    base[index] = value;
                }
            }
            private bool _isDirty;
        }
        #endregion
        //------------------------------------------------------------------------
        #region ** rendering support

        internal class FieldComparer : IComparer
        {
          private C1ReportDesigner _owner;
            internal FieldComparer(C1ReportDesigner owner)
            {
              _owner = owner;
            }

            public int Compare(Object f1, Object f2)
            {
                // Compares the tops of the client rectangles, then the lefts, so the order follows
                // the on-screen layout including section offsets.
                int cmp = _owner.GetFieldRect((Field)f1, true).Top - _owner.GetFieldRect((Field)f2, true).Top;
                if (cmp != 0)
                    return cmp;
                return _owner.GetFieldRect((Field)f1, true).Left - _owner.GetFieldRect((Field)f2, true).Left;
            }
        }

        internal void DrawDesigner(PaintEventArgs e)
        {
         try
          {
              // Exceptions thrown anywhere in this painting code are caught and ignored at the
              // end, so a failed draw leaves the frame partly painted without raising an error.
              Graphics g = e.Graphics;
              Point scrollPos = ScrollPosition;

              Rectangle workArea = new Rectangle(0, 0, ClientRectangle.Width, ClientRectangle.Height);
              // The brush is requested for the work area shifted by the scroll position. When the
              // helper returns no brush, a solid BackColorEmpty brush fills the area instead.
              System.Drawing.Brush backBrush =  _emptyBackground.GetBrush(
                                                           (float)(workArea.X + scrollPos.X),
                                                           (float)(workArea.Y + scrollPos.Y),
                                                           (float)(workArea.Width - scrollPos.X),
                                                           (float)(workArea.Height - scrollPos.Y)
                                                           );

              if (backBrush != null)
                  e.Graphics.FillRectangle(backBrush, workArea);
              else
              {
                  Brush brush = new SolidBrush(BackColorEmpty);
                  e.Graphics.FillRectangle(brush, workArea);
                  brush.Dispose();
              }

              if (_report == null)
              {
               return;
              }

              // A count mismatch means the cache is stale, for example after hidden sections
              // changed, so Refresh rebuilds it before drawing.
              if (_sectionCache.Count != GetSectionCount())
                  Refresh();

              // The ruler corner and horizontal ruler come first, then each section's header, body
              // and fields. The reference field's handles follow, drawn above every section, and
              // the vertical ruler is drawn last.
              _ruler.DrawRulerTopLeft(g);
              _ruler.DrawRulerHorz(g);

              // The loop bound never exceeds either the cache or the report's Sections collection.
              int valid = Math.Min(_sectionCache.Count, _report.Sections.Count);
              for (int i = 0; i < valid; i++)
              {
                    Section s = SI(i).Section;
                    DrawSectionHeader(e, i, s);
                    DrawSectionBody(e, i, s);
                    DrawSectionFields(e, i, s);
              }

              // draw selection handles for last selected field
              int nSel = _selection.Count;
              if (nSel > 0)
              {
                  // The reference field's handles are positioned from its section body, offset by
                  // the scroll position.
                  Field f = (Field)_selection[nSel - 1];
                  Rectangle rcInner = SI(f.Section).RcBody;
                  rcInner.Offset(scrollPos);
                  DrawFieldHandles(e, f, true, rcInner);
              }

              _ruler.DrawRulerVert(g);
          }
          catch{}
        }

        private bool DrawSectionHeader(PaintEventArgs e, int index, Section s)
        {
            // check that there is anything to draw
            Rectangle rc = SI(index).RcHeader;
            // Zero-height headers and headers entirely outside the client area are skipped. A
            // RenderSectionHeader handler that sets Handled replaces the default rendering.
            if (rc.Height == 0) return false;

            rc.Offset(0, ScrollPosition.Y);
            if (rc.Y > ClientRectangle.Bottom || rc.Bottom < 0) 
                return false;

            string name = s.Name;
            String caption = SI(index).GroupCaption;

            var eRender = new RenderSectionHeaderEventArgs(this, e.Graphics, rc, s, name, caption);
            OnRenderSectionHeader(eRender);
            if (!eRender.Handled)
                eRender.Render();
            return true;
        }

        private void DrawSectionBody(PaintEventArgs e, int index, Section s)
        {
            // check that there is anything to draw
            Rectangle rc = SI(index).RcBody;
            rc.Offset(ScrollPosition);

            // In multi-column layouts, wide sections are drawn across all columns.
            if (IsWideSection(s.Type))
                rc.Width = _cols * rc.Width; // don't offset wide sections!
            // draw it
            Graphics g = e.Graphics;
            if (rc.Y > ClientRectangle.Bottom || rc.Bottom < 0)
                return;

            // White or transparent section colors paint with the control's BackColor, the paper
            // color. Other colors are converted from the report's color type with FromWpfColor.
            if (C1.FenleVel.Utils.IsColorWhite(s.BackColor) || C1.FenleVel.Utils.IsColorTransparent(s.BackColor)) // "Transparent" Color must be transparent!!!
            {
                Brush backBrush = new SolidBrush(BackColor);
                g.FillRectangle(backBrush, rc);
                backBrush.Dispose();
            }
            else
            {
                Brush backBrush = new SolidBrush(C1.FenleVel.Utils.FromWpfColor(s.BackColor));
                g.FillRectangle(backBrush, rc);
                backBrush.Dispose();
            }
            if (!s.Visible)
            {
                // Sections with Visible false are hatched in the shading color, so they are still
                // drawn with their fields and stand out from visible ones.
                Brush shadingBrush = new HatchBrush(HatchStyle.BackwardDiagonal, _invisibleObjectsShadingColor, Color.Transparent);
                g.FillRectangle(shadingBrush, rc);
                shadingBrush.Dispose();
            }
            _grid.DrawGrid(e.Graphics, rc);

            // draw a separating edge
            using (SolidBrush br = new SolidBrush(_colorReportEdge))
            {
                // A one-pixel edge in ColorReportEdge runs down the right side and along the
                // bottom of each section body.
                g.FillRectangle(br, rc.Right, rc.Y, 1, rc.Height + 1);
                g.FillRectangle(br, 0, rc.Bottom, rc.Right + 1, 1);
            }
        }

        /// <summary>
        /// With one column nothing is wide. With column layout Down, only report and page headers
        /// and footers are wide; in any other layout, every section except Detail is wide.
        /// </summary>
        internal bool IsWideSection(SectionTypeEnum type)
        {
            if (_cols < 2)
                return false; // single column
            if (_report.Layout.ColumnLayout != ColumnLayoutEnum.Down)
                return type != SectionTypeEnum.Detail; // all sections but detail are wide
            if (type == SectionTypeEnum.Header      || 
                type == SectionTypeEnum.Footer      || 
                type == SectionTypeEnum.PageHeader  ||
                type == SectionTypeEnum.PageFooter)
                return true; // wide report/page header and footer sections
            return false;
        }
    
        private bool DrawSectionFields(PaintEventArgs e, int index, Section s)
        {
            Rectangle rcSection = SI(index).RcBody;
            rcSection.Offset(ScrollPosition);

            // Handles are drawn right after each selected field, except the reference field, whose
            // handles DrawDesigner draws after all sections.
            foreach (Field f in s.Fields)
            {
                DrawField(e, f, s, rcSection);
                if (_selection.Contains(f) && f != (Field)_selection[_selection.Count - 1])
                    DrawFieldHandles(e, f, false, rcSection);
            }
            return true;
        }

        private Rectangle GetFieldDrawRect(Field field, RectangleD rcTwips, double zoomFactor, PointF dpi)
        {
            // The rectangle is enlarged, half on each side, by one screen pixel in twips or the
            // line width if that is larger, so borders on the field edge are not clipped. At 96
            // DPI a pixel is 15 twips, so a 1440 x 720 field with no line becomes 1455 x 735
            // twips, about 97 x 49 pixels at zoom 1.
            double width_Reserv = Math.Max(ONE_INCH/(double)_dpi.X, field.LineWidth);
            double height_Reserv = Math.Max(ONE_INCH/(double)_dpi.Y, field.LineWidth);
            rcTwips.Inflate(width_Reserv/2, height_Reserv/2);

            // ZOOM doesn't allow Width and Height to be initialized by zero
            if (rcTwips.Width < width_Reserv)
                rcTwips.Width = width_Reserv;
            if (rcTwips.Height < height_Reserv)
                rcTwips.Height = height_Reserv;

            return new Rectangle(
                Utils.Round(zoomFactor * rcTwips.X * dpi.X / ONE_INCH),
                Utils.Round(zoomFactor * rcTwips.Y * dpi.Y / ONE_INCH),
                Utils.Round(zoomFactor * rcTwips.Width * dpi.X / ONE_INCH),
                Utils.Round(zoomFactor * rcTwips.Height * dpi.Y / ONE_INCH));
        }

        private Rectangle GetFieldDrawRect(Field field, RectangleD rcTwips, double zoomFactor)
        {
            return GetFieldDrawRect(field, rcTwips, zoomFactor, _dpi);
        }

        // draw single field in proper position
        private void DrawField(PaintEventArgs e, Field f, Section s, Rectangle rcSection)
        {
            // The field is first rendered into an EMF+ metafile at a reference device's DPI, then
            // the metafile is drawn scaled into the zoomed rectangle on screen. Fields outside the
            // clip region are skipped.
            Rectangle rcField = GetFieldDrawRect(f, new RectangleD(f.Left, f.Top, f.Width, f.Height), ZoomFactor);
            rcField.Offset(rcSection.Left, rcSection.Top);
            if (!e.Graphics.IsVisible(rcField)) return;
            Graphics referenceGraphics;
            bool isScreenResolution;
            // The reference device is the report's CreationGraphics when it is at screen
            // resolution. Otherwise it is CreationGraphics if UseCreationGraphicsToRenderFields is
            // on and subreport content is hidden, with the target widened to at least the field's
            // zoomed size. In all other cases a new screen DC is used and disposed in the finally
            // block.
            if (GraphicsUtils.IsScreenResolution(Report.CreationGraphics.DpiX, Report.CreationGraphics.DpiY))
            {
                referenceGraphics = Report.CreationGraphics;
                isScreenResolution = true;
            }
            else if (UseCreationGraphicsToRenderFields && !ShowSubreportContent)
            {
                referenceGraphics = Report.CreationGraphics;
                isScreenResolution = false;
                double width_Reserv = Math.Max(ONE_INCH/(double)_dpi.X/2, f.Width);
                double height_Reserv = Math.Max(ONE_INCH/(double)_dpi.Y/2, f.Height);
                Rectangle rcFieldMaxSize = GetFieldDrawRect(f, new RectangleD(f.Left, f.Top, width_Reserv, height_Reserv), ZoomFactor);
                rcField.Width = Math.Max(rcField.Width, rcFieldMaxSize.Width);
                rcField.Height = Math.Max(rcField.Height, rcFieldMaxSize.Height);
            }
            else
            {
                referenceGraphics = Graphics.FromHwnd(IntPtr.Zero);
                isScreenResolution = true;
            }

            PointF referenceGraphicsDpi = new PointF(referenceGraphics.DpiX, referenceGraphics.DpiY);

            // The metafile is created against the reference device handle, which is released right
            // away because GDI+ calls on a Graphics fail while its HDC is held.
            IntPtr ht = referenceGraphics.GetHdc();
            try
            {
                // rcFieldRef is the field's own size at reference DPI. rcFieldZoomed adds the
                // line-width margin, and the field rectangle is centered inside it so the content
                // lines up with the on-screen rectangle.
                Rectangle rcFieldRef = new Rectangle(0, 0, ToPixels(f.Width, referenceGraphicsDpi.X), ToPixels(f.Height, referenceGraphicsDpi.Y));
                Rectangle rcFieldZoomed = GetFieldDrawRect(f, new RectangleD(0, 0, f.Width, f.Height), 1.0F, referenceGraphicsDpi);
                rcFieldZoomed.Offset(-rcFieldZoomed.X, -rcFieldZoomed.Y);
                Rectangle rcFieldZoomedCentered = new Rectangle((rcFieldZoomed.Width - rcFieldRef.Width) / 2, (rcFieldZoomed.Height - rcFieldRef.Height) / 2,rcFieldRef.Width, rcFieldRef.Height);

                using (Metafile mfField = new Metafile(ht, rcFieldZoomed, MetafileFrameUnit.Pixel, EmfType.EmfPlusOnly))
                {
                    referenceGraphics.ReleaseHdc(ht);
                    using (Graphics gmf = Graphics.FromImage(mfField))
                    {
                        gmf.PageUnit = GraphicsUnit.Pixel;
                        string text = f.Text;

                        // A RenderField handler that sets Handled replaces the default rendering
                        // into the metafile.
                        RenderFieldEventArgs eRender = new RenderFieldEventArgs(this, gmf, rcFieldZoomedCentered, f, s, text);
                        OnRenderField(eRender);
                        if (!eRender.Handled)
                            eRender.Render();
                    }

                    // At screen resolution the metafile is written to a stream and reloaded. If
                    // the reloaded size differs, the destination is scaled by the resolution ratio
                    // so the image keeps its intended size.
                    if (isScreenResolution)
                    {
                        using (MemoryStream ms = new MemoryStream())
                        {
                            GraphicsUtils.WriteMetafileToStream(mfField, ms);
                            ms.Seek(0, SeekOrigin.Begin);
                            using (Metafile mfNew = (Metafile)Image.FromStream(ms))
                            {
                                e.Graphics.PageUnit = GraphicsUnit.Pixel; // to avoid "empty image" bug
                                if (mfField.Width != mfNew.Width || mfField.Height != mfNew.Height)
                                {
                                    var rcScaled = new Rectangle
                                        {
                                            X = rcField.X,
                                            Y = rcField.Y,
                                            Width = Utils.Round((double) rcField.Width*mfNew.HorizontalResolution/mfField.HorizontalResolution),
                                            Height = Utils.Round((double) rcField.Height*mfNew.VerticalResolution/mfField.VerticalResolution)
                                        };
                                    e.Graphics.DrawImage(mfNew, rcScaled);
                                }
                                else
                                    e.Graphics.DrawImage(mfField, rcField);
                            }
                        }
                    }
                    else
                        e.Graphics.DrawImage(mfField, rcField);
                }
            }
            finally
            {
                // CreationGraphics belongs to the report and is not disposed; only the screen DC
                // created here is.
                if (referenceGraphics != Report.CreationGraphics)
                    referenceGraphics.Dispose();
            }
        }
        // draw handles around field
        private void DrawNormalFieldHandles(Graphics g, Field f, bool last, Rectangle innerRect)
        { // outer rect
            Rectangle rcOuter = innerRect;
            // ControlPaint draws the frame between the field rectangle and a copy 4 pixels inside
            // it, and last draws it as the active frame.
            rcOuter.Inflate(-4, -4);

            ControlPaint.DrawSelectionFrame(g, last, innerRect, rcOuter, Color.Transparent);

            // Shifting by half the handle width centers each handle image on a corner or edge
            // midpoint. The reference field uses the alternate image.
            innerRect.Offset(-SZ_SELHANDLE, -SZ_SELHANDLE);
            int midx = (innerRect.Left + innerRect.Right)/2;
            int midy = (innerRect.Top + innerRect.Bottom)/2;

            Image image = last ? SelHandleRefImage : SelHandleImage;
            g.DrawImage(image, innerRect.Left, innerRect.Top);
            g.DrawImage(image, innerRect.Left, innerRect.Bottom);
            g.DrawImage(image, innerRect.Right, innerRect.Top);
            g.DrawImage(image, innerRect.Right, innerRect.Bottom);
            g.DrawImage(image, midx, innerRect.Top);
            g.DrawImage(image, midx, innerRect.Bottom);
            g.DrawImage(image, innerRect.Left, midy);
            g.DrawImage(image, innerRect.Right, midy);
        }

        // draw handles around field
        private void DrawLockedFieldHandles(Graphics g, Field f, bool last, Rectangle innerRect)
        {
            // Locked fields get a rectangle 3 pixels outside the field, the same distance
            // InvalidateField covers with c_LockedFieldBorderOffset.
            var outerRect = Rectangle.Inflate(innerRect, 3, 3);

            using (var borderPen = new Pen(_lockedFieldBorderColor))
            {
                // Custom is replaced with Dot, since a custom dash style would need a dash pattern
                // that is not set here.
                borderPen.DashStyle = _lockedFieldBorderStyle == DashStyle.Custom ? DashStyle.Dot : _lockedFieldBorderStyle;

                g.DrawRectangle(borderPen, outerRect.Left, outerRect.Top, outerRect.Width - 1, outerRect.Height - 1);
            }

            var img = last ? LockedFieldRefImage : LockedFieldImage;
            // The lock image is drawn unscaled, just above and left of the field's top-left
            // corner, inside the extra box InvalidateField repaints.
            g.DrawImageUnscaled(img, innerRect.Left - img.Width, innerRect.Top - img.Height);
        }

        private void DrawFieldHandles(PaintEventArgs e, Field f, bool last, Rectangle rcSection)
        { // inner rect
            Graphics g = e.Graphics;

            Rectangle innerRect = GetFieldRect(f, true);

             // When the whole designer is locked, every selected field shows the locked frame
             // regardless of its own Locked value.
             if (_locked || IsFieldLocked(f))
                 DrawLockedFieldHandles(g, f, last, innerRect);
             else
                 DrawNormalFieldHandles(g, f, last, innerRect);
        }
        #endregion
       
        #region ** data members

        internal Grid _grid;
        internal Ruler _ruler;
        /// <summary>
        /// Ruler thicknesses in pixels, computed by UpdateRulerPositions and zero for hidden
        /// rulers.
        /// </summary>
        private int _cxRuler;
        private int _cyRuler;
        internal ArrayListChecked _selection;
        /// <summary>
        /// Cached layout of the visible sections, with header and body rectangles in pixels. Its
        /// indexes differ from report section indexes when sections are hidden.
        /// </summary>
        internal SectionInfoCollection _sectionCache;
		internal MouseHandler _mouseHandler;
        internal KeyboardHandler _keyHandler;
        internal ClipboardHandler _clipHandler;
        internal UndoStack _undo;
        /// <summary>
        /// Size of the scrollable page in zoomed pixels, margins included, computed by
        /// UpdateDimensions.
        /// </summary>
        internal Size _pageSize;
        internal SectionHeaderAttrs _sectionHeaderDefault = new SectionHeaderAttrs();
        internal SectionHeaderAttrs _sectionHeaderHot = new SectionHeaderAttrs();
        internal SectionHeaderAttrs _sectionHeaderSelected = new SectionHeaderAttrs();
        internal ThemeBrushHelper _emptyBackground = new ThemeBrushHelper();

        internal Cursor _userCursor;
        internal int _pasteSection;
        /// <summary>
        /// Column count from the report layout, at least 1 after UpdateDimensions. Wide-section
        /// drawing and the width check rely on it.
        /// </summary>
        internal int _cols;
        internal object _createFieldInfo;
        internal AutoAdjustEnum _autoAdjust;
        internal FieldEditor _fieldEditor;
        internal bool _inPlaceEditing;
        internal bool _locked;
        
        /// <summary>
        /// Matches the Tahoma 7pt DefaultValue declared on GroupNameFont.
        /// </summary>
        internal Font _defaultFont = new Font("Tahoma", 7f);

        private Font _themedFont;
        private Font _themedGroupNameFont;
        private Font _themedRulerFont;

        // static fonts, brushes and pens
        internal static PointF _dpi;
        /// <summary>
        /// The static readonly default is set in the static constructor, which runs before any
        /// instance field initializer.
        /// </summary>
        internal Color _lockedFieldBorderColor = c_DefLockedFieldBorderColor;
        private static readonly Color c_DefLockedFieldBorderColor;
        private const DashStyle c_DefLockedFieldBorderStyle = DashStyle.Dot;
        internal DashStyle _lockedFieldBorderStyle = c_DefLockedFieldBorderStyle;
        /// <summary>
        /// Distance in pixels of the locked frame outside the field, also used by InvalidateField
        /// to size the repaint area.
        /// </summary>
        private const int c_LockedFieldBorderOffset = 3;
        internal C1.C1Report.C1Report _report;

        private static Image s_LockedFieldImage, s_LockedFieldRefImage, s_SelHandleImage, s_SelHandleRefImage;
        /// <summary>
        /// A single-line, left-aligned, vertically centered format with ellipsis trimming and no
        /// hotkey prefix, shared by all instances and built in the static constructor.
        /// </summary>
        internal static StringFormat _sfDefault;
        
    static C1ReportDesigner()
    {
            c_DefLockedFieldBorderColor = Color.Black;


        _dpi = PointF.Empty;

            // The screen DPI is read once from a screen DC and shared by every designer, and all
            // twip-to-pixel conversions use it.
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                _dpi.X = g.DpiX;
                _dpi.Y = g.DpiY;
            }
        _sfDefault = new StringFormat(StringFormatFlags.NoWrap);
        _sfDefault.Alignment = StringAlignment.Near;
        _sfDefault.LineAlignment = StringAlignment.Center;
        _sfDefault.Trimming = StringTrimming.EllipsisCharacter;
        _sfDefault.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;

        // The default handle and lock images are loaded by DesignerUtils.GetImage with the system
        // highlight colors. Theme images override them through the instance properties.
        s_SelHandleImage = DesignerUtils.GetImage("SelHandle.bmp", SystemColors.Highlight, SystemColors.HighlightText);
        s_SelHandleRefImage = DesignerUtils.GetImage("SelHandleRef.bmp", SystemColors.Highlight, SystemColors.HighlightText);
        s_LockedFieldImage = DesignerUtils.GetImage("Locked.bmp", SystemColors.Highlight, SystemColors.HighlightText);
        s_LockedFieldRefImage = DesignerUtils.GetImage("LockedRef.bmp", SystemColors.Highlight, SystemColors.HighlightText);
        
    }
 
        #endregion
    }
}
