/*
 * Holds the state shared by every report field: section and subsection placement, design bounds,
 * margins, auto-size and split rules, anchoring, z-order, a visibility flag, text direction and a
 * hyperlink. A static property table pairs each setting with a named writer and reader,
 * ShouldSerialize/Reset pairs report and restore defaults for property tooling, and Import fills
 * the same fields from a node read through Legacy.Utils. At render time CalculateSize combines the
 * design size, margins and half border widths with content sizes measured by derived classes
 * through the abstract hooks, and stores the result in m_RenderBounds. BuildBrick lets the derived
 * class create its brick, then copies the common layout onto it, and RefreshBrick updates it.
 * Setters skip unchanged values and raise change notification, which BeginUpdate/EndUpdate hold
 * back until the outermost EndUpdate.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BELVIVAN.Core;
using BELVIVAN.Document;
using BELVIVAN.Document.Serialization;
using BELVIVAN.Document.Util;
using BELVIVAN.Report.Rendering;
using Color = System.Windows.Media.Color;

namespace BELVIVAN.Report
{
    /// <summary>
    /// Base class for report fields (Label, Field, etc.).
    /// </summary>
    public abstract partial class FieldBase : VisualReportObject, ICloneable
    {
        /// <summary>
        /// Owning report, stored only through the internal ParentReport setter and null until then;
        /// ActualRightToLeft, SubSection, SetZOrder and the Render* getters test it before use.
        /// </summary>
        private FlexReport _report;
        /// <summary>
        /// Starts as Undefined; SubSection uses it as the key into ParentReport.Sections.
        /// </summary>
        internal SectionTypeEnum _section = SectionTypeEnum.Undefined;
        /// <summary>
        /// Index into the chosen section's SubSections list; SubSection yields null when it falls
        /// outside 0..Count-1.
        /// </summary>
        internal int _subSectionIndex = c_DefSubSectionIndex;
        /// <summary>
        /// Bit set of boolean options addressed by the c_flg masks; the constructor sets the
        /// visible bit and Visible reads and writes it.
        /// </summary>
        internal int _flags;
        internal int _zOrder = c_DefZOrder;
        /// <summary>
        /// Design-time bounds. The Width and Height setters clamp to zero or more, while the Bounds
        /// setter, AssignFrom, Import and the property table readers store values as given.
        /// </summary>
        internal double _left = 0, _top = 0, _width = 0, _height = 0;
        /// <summary>
        /// Margins; the public setters reject negative values, and GetOffsets, GetClientWidth and
        /// GetClientHeight subtract them from the design size.
        /// </summary>
        internal double _marginLeft = c_DefMargin, _marginTop = c_DefMargin, _marginRight = c_DefMargin, _marginBottom = c_DefMargin;
        internal ForcePageBreakEnum _forcePageBreak = c_DefForcePageBreak;
        internal AutoSizeBehavior _autoHeight = c_DefAutoHeight;
        /// <summary>
        /// Initial value comes from the virtual GetDefAutoWidth in the constructor, so a derived
        /// class can choose its own default.
        /// </summary>
        internal AutoSizeBehavior _autoWidth;
        internal AnchorEnum _anchor = c_DefAnchor;
        /// <summary>
        /// Set in the constructor from GetDefSplitVertBehavior and GetDefSplitHorzBehavior, for the
        /// same reason as _autoWidth.
        /// </summary>
        internal SplitBehavior _splitVertBehavior;
        internal SplitBehavior _splitHorzBehavior;
        /// <summary>
        /// Created once in the constructor and kept for the field's lifetime: the Hyperlink setter
        /// ignores assignments and AssignFrom copies into this object rather than replacing it.
        /// </summary>
        ReportHyperlink _hyperlink;
        /// <summary>
        /// Null means the direction is inherited (resolved by ActualRightToLeft); only a non-null
        /// value is written by the property table.
        /// </summary>
        bool? _rightToLeft = null;

        /// <summary>
        /// Bit masks for _flags, each a distinct power of two so they can be tested and set
        /// independently.
        /// </summary>
        const int
            c_flgVisible = 1 << 0,
            c_flgMax = 1 << 1;

        /// <summary>
        /// Defaults used in the constructor, the serialization calls and the DefaultValue
        /// attributes; the split defaults are returned by the base Get... methods, which derived
        /// classes may override.
        /// </summary>
        const int c_DefSubSectionIndex = 0;
        internal const bool c_DefVisible = true;
        internal const int c_DefZOrder = 1;
        internal const double c_DefMargin = 0;
        internal const ForcePageBreakEnum c_DefForcePageBreak = ForcePageBreakEnum.None;
        internal const AutoSizeBehavior c_DefAutoHeight = AutoSizeBehavior.None;
        const AutoSizeBehavior c_DefAutoWidth = AutoSizeBehavior.None;
        internal const AnchorEnum c_DefAnchor = AnchorEnum.Top;
        const SplitBehavior c_DefSplitVertBehavior = SplitBehavior.SplitIfNeeded;
        const SplitBehavior c_DefSplitHorzBehavior = SplitBehavior.Never;

        /// <summary>
        /// Hooks supplied by each derived field: InternalBuildBrick creates the concrete brick that
        /// BuildBrick then fills, InternalRefreshBrick updates it, and the GetContentAuto methods
        /// measure content alone, without margins or borders, because CalcDimension adds those
        /// offsets itself.
        /// </summary>
        internal abstract FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick);
        internal abstract void InternalRefreshBrick(FieldBrickBase brick);
        internal abstract double GetContentAutoHeight(double width);
        internal abstract double GetContentAutoWidth(double height);
        internal abstract void GetContentAutoSize(out double width, out double height);

        /// <summary>
        /// Render-time results: CalculateSize writes the width and height and the two flags, and
        /// RenderLeft/Top/Width/Height expose the rectangle during rendering.
        /// </summary>
        internal Rect m_RenderBounds;
        /// <summary>
        /// True when the active auto-size rule, rather than the design size, decided the dimension;
        /// see CalcDimension for each case.
        /// </summary>
        internal bool m_WidthAutoCalculated;
        internal bool m_HeightAutoCalculated;
        internal int m_RenderIndex;
        /// <summary>
        /// Nesting depth of BeginUpdate calls; while it is nonzero OnPropertyChanged returns at
        /// once without notifying.
        /// </summary>
        private int _updateCounter = 0;

        /// <summary>
        /// Raised by OnPropertyChanged after the base handling, always with EventArgs.Empty, and
        /// only when no update batch is open.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler PropertyChanged;

        /// <summary>
        /// Defaults are read through virtual methods, so derived overrides take effect here; those
        /// overrides run before the derived constructor body, so they see only field initializers.
        /// </summary>
        public FieldBase()
        {
            SetFlag(c_flgVisible, c_DefVisible);
            _splitVertBehavior = GetDefSplitVertBehavior();
            _splitHorzBehavior = GetDefSplitHorzBehavior();
            _autoWidth = GetDefAutoWidth();
            _autoHeight = GetDefAutoHeight();
            // The hyperlink is given this field as its owner before any other code can reach it.
            _hyperlink = new ReportHyperlink() { Owner = this };
        }

        /// <summary>
        /// Property tooling finds ShouldSerialize&lt;Name&gt; and Reset&lt;Name&gt; methods by
        /// name, so these names must match the property names. RightToLeft counts as set only when
        /// it holds an explicit value, and resetting returns it to inherit.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeRightToLeft()
        {
            return _rightToLeft.HasValue;
        }
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected void ResetRightToLeft()
        {
            _rightToLeft = null;
        }

        /// <summary>
        /// Compared against the virtual default rather than the constant, so a derived type with
        /// another default reports a change only when the value differs from its own default.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeSplitVertBehavior()
        {
            return _splitVertBehavior != GetDefSplitVertBehavior();
        }
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetSplitVertBehavior()
        {
            _splitVertBehavior = GetDefSplitVertBehavior();
        }
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeSplitHorzBehavior()
        {
            return _splitHorzBehavior != GetDefSplitHorzBehavior();
        }
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetSplitHorzBehavior()
        {
            _splitHorzBehavior = GetDefSplitHorzBehavior();
        }
        /// <summary>
        /// The auto-size pairs follow the same rule, using GetDefAutoWidth and GetDefAutoHeight as
        /// the baseline.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeAutoWidth()
        {
            return _autoWidth != GetDefAutoWidth();
        }
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetAutoWidth()
        {
            _autoWidth = GetDefAutoWidth();
        }
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeAutoHeight()
        {
            return _autoHeight != GetDefAutoHeight();
        }
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetAutoHeight()
        {
            _autoHeight = GetDefAutoHeight();
        }
        /// <summary>
        /// Both decisions are delegated to the hyperlink object, which owns its own defaults.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeHyperlink()
        {
            return _hyperlink.ShouldSerialize();
        }
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetHyperlink()
        {
            _hyperlink.Reset();
        }

        #region Serialization

        /// <summary>
        /// One static table shared by every FieldBase instance; GetPropsTable hands it to the
        /// serialization code.
        /// </summary>
        static readonly PropsTable<FieldBase> s_PropsTable = new PropsTable<FieldBase>();

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }
        /// <summary>
        /// Generic over T so a table derived from it can register its own entries while these
        /// lambdas still receive a FieldBase-typed instance.
        /// </summary>
        internal class PropsTable<T> : VisualReportObject.PropsTable<T>
            where T : FieldBase
        {
            /// <summary>
            /// Entry names written with each value and used to match values when reading; renaming
            /// one changes the stored form of that property.
            /// </summary>
            const string
                c_Section = "Section",
                c_SubSectionIndex = "SubSectionIndex",
                c_Visible = "Visible",
                c_SplitVertBehavior = "SplitVertBehavior",
                c_SplitHorzBehavior = "SplitHorzBehavior",
                c_Left = "Left",
                c_Top = "Top",
                c_Width = "Width",
                c_Height = "Height",
                c_ZOrder = "ZOrder",
                c_MarginLeft = "MarginLeft",
                c_MarginTop = "MarginTop",
                c_MarginRight = "MarginRight",
                c_MarginBottom = "MarginBottom",
                c_ForcePageBreak = "ForcePageBreak",
                c_AutoHeight = "AutoHeight",
                c_AutoWidth = "AutoWidth",
                c_Anchor = "Anchor",
                c_Hyperlink = "Hyperlink",
                c_RightToLeft = "RightToLeft";

            public PropsTable()
            {
                // Each registration pairs a writer (w, o) with a reader (r, o). Readers assign
                // straight to fields, so loading bypasses clamping, margin validation and change
                // notification. Section has no default argument, unlike SubSectionIndex.
                RegisterProp(c_Section,
                    (w, o) => { w.WriteEnum<SectionTypeEnum>(c_Section, o._section); },
                    (r, o) => { o._section = r.ReadEnum<SectionTypeEnum>(); });
                RegisterProp(c_SubSectionIndex,
                    (w, o) => { w.WriteInt(c_SubSectionIndex, o._subSectionIndex, c_DefSubSectionIndex); },
                    (r, o) => { o._subSectionIndex = r.ReadInt(); });
                // Written from the Visible property, but read with ReadFlag straight into the
                // visible bit of _flags.
                RegisterProp(c_Visible,
                    (w, o) => { w.WriteBool(c_Visible, o.Visible, c_DefVisible); },
                    (r, o) => { r.ReadFlag(ref o._flags, c_flgVisible); });
                // The default passed to the writer comes from the instance's virtual method,
                // matching ShouldSerializeSplitVertBehavior.
                RegisterProp(c_SplitVertBehavior,
                    (w, o) => { w.WriteEnum<SplitBehavior>(c_SplitVertBehavior, o._splitVertBehavior, o.GetDefSplitVertBehavior()); },
                    (r, o) => { o._splitVertBehavior = r.ReadEnum<SplitBehavior>(); });
                RegisterProp(c_SplitHorzBehavior,
                    (w, o) => { w.WriteEnum<SplitBehavior>(c_SplitHorzBehavior, o._splitHorzBehavior, o.GetDefSplitHorzBehavior()); },
                    (r, o) => { o._splitHorzBehavior = r.ReadEnum<SplitBehavior>(); });
                // Position and size pass no default argument, unlike the margins and ZOrder.
                RegisterProp(c_Left,
                    (w, o) => { w.WriteDouble(c_Left, o._left); },
                    (r, o) => { o._left = r.ReadDouble(); });
                RegisterProp(c_Top,
                    (w, o) => { w.WriteDouble(c_Top, o._top); },
                    (r, o) => { o._top = r.ReadDouble(); });
                RegisterProp(c_Width,
                    (w, o) => { w.WriteDouble(c_Width, o._width); },
                    (r, o) => { o._width = r.ReadDouble(); });
                RegisterProp(c_Height,
                    (w, o) => { w.WriteDouble(c_Height, o._height); },
                    (r, o) => { o._height = r.ReadDouble(); });
                RegisterProp(c_ZOrder,
                    (w, o) => { w.WriteInt(c_ZOrder, o._zOrder, c_DefZOrder); },
                    (r, o) => { o._zOrder = r.ReadInt(); });
                RegisterProp(c_MarginLeft,
                    (w, o) => { w.WriteDouble(c_MarginLeft, o._marginLeft, c_DefMargin); },
                    (r, o) => { o._marginLeft = r.ReadDouble(); });
                RegisterProp(c_MarginTop,
                    (w, o) => { w.WriteDouble(c_MarginTop, o._marginTop, c_DefMargin); },
                    (r, o) => { o._marginTop = r.ReadDouble(); });
                RegisterProp(c_MarginRight,
                    (w, o) => { w.WriteDouble(c_MarginRight, o._marginRight, c_DefMargin); },
                    (r, o) => { o._marginRight = r.ReadDouble(); });
                RegisterProp(c_MarginBottom,
                    (w, o) => { w.WriteDouble(c_MarginBottom, o._marginBottom, c_DefMargin); },
                    (r, o) => { o._marginBottom = r.ReadDouble(); });
                RegisterProp(c_ForcePageBreak,
                    (w, o) => { w.WriteEnum<ForcePageBreakEnum>(c_ForcePageBreak, o._forcePageBreak, c_DefForcePageBreak); },
                    (r, o) => { o._forcePageBreak = r.ReadEnum<ForcePageBreakEnum>(); });
                // As with the split behaviours, the auto-size defaults come from the instance so
                // derived defaults apply.
                RegisterProp(c_AutoHeight,
                    (w, o) => { w.WriteEnum<AutoSizeBehavior>(c_AutoHeight, o._autoHeight, o.GetDefAutoHeight()); },
                    (r, o) => { o._autoHeight = r.ReadEnum<AutoSizeBehavior>(); });
                RegisterProp(c_AutoWidth,
                    (w, o) => { w.WriteEnum<AutoSizeBehavior>(c_AutoWidth, o._autoWidth, o.GetDefAutoWidth()); },
                    (r, o) => { o._autoWidth = r.ReadEnum<AutoSizeBehavior>(); });
                RegisterProp(c_Anchor,
                    (w, o) => { w.WriteEnum<AnchorEnum>(c_Anchor, o._anchor, c_DefAnchor); },
                    (r, o) => { o._anchor = r.ReadEnum<AnchorEnum>(); });
                // Written only when the hyperlink reports something to store; reading fills the
                // existing _hyperlink object instead of creating a new one.
                RegisterProp(c_Hyperlink,
        (w, o) => { if (o.ShouldSerializeHyperlink()) w.WriteObject(c_Hyperlink, o._hyperlink, false, false); },
        (r, o) => { r.ReadObject(o._hyperlink, null); });
                // Only an explicit direction is written; reading can restore a null value.
                RegisterProp(c_RightToLeft,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeRightToLeft())
                            w.WriteNullableBool(c_RightToLeft, o._rightToLeft);
                    },
                    (r, o) => { o._rightToLeft = r.ReadNullableBool(); });
            }
        }

        #endregion

        /// <summary>
        /// The base class keeps no per-render state: GetState returns null and SetState ignores its
        /// argument.
        /// </summary>
        internal virtual object GetState()
        {
            return null;
        }
        internal virtual void SetState(object state)
        {
        }
        /// <summary>
        /// Baseline defaults that derived fields can override; the constructor, the
        /// ShouldSerialize/Reset methods and the property table all consult them.
        /// </summary>
        internal virtual AutoSizeBehavior GetDefAutoWidth()
        {
            return AutoSizeBehavior.None;
        }
        internal virtual AutoSizeBehavior GetDefAutoHeight()
        {
            return AutoSizeBehavior.None;
        }
        internal virtual SplitBehavior GetDefSplitVertBehavior()
        {
            return c_DefSplitVertBehavior;
        }
        internal virtual SplitBehavior GetDefSplitHorzBehavior()
        {
            return c_DefSplitHorzBehavior;
        }

        /// <summary>
        /// Thin wrappers over Utils that test or set the bits selected by mask in _flags.
        /// </summary>
        internal bool GetFlag(int mask)
        {
            return Utils.GetFlag(_flags, mask);
        }
        internal void SetFlag(int mask, bool value)
        {
            Utils.SetFlag(ref _flags, mask, value);
        }

        /// <summary>
        /// Space between the outer bounds and the content on each side: margin plus half the border
        /// width. Example: margin 10 and a left border 4 wide give a left offset of 12.
        /// </summary>
        internal Thickness GetOffsets()
        {
            Thickness m = new Thickness(_marginLeft, _marginTop, _marginRight, _marginBottom);
            m.Left += Border.Left.ActualWidth / 2;
            m.Top += Border.Top.ActualWidth / 2;
            m.Right += Border.Right.ActualWidth / 2;
            m.Bottom += Border.Bottom.ActualWidth / 2;
            return m;
        }
        /// <summary>
        /// Same arithmetic as GetOffsets applied to the design width. Example: width 100, margins 5
        /// and 5, borders 2 and 2 give 100 - 5 - 5 - 1 - 1 = 88.
        /// </summary>
        internal double GetClientWidth()
        {
            return _width - _marginLeft - _marginRight - Border.Left.ActualWidth / 2 - Border.Right.ActualWidth / 2;
        }
        internal double GetClientHeight()
        {
            return _height - _marginTop - _marginBottom - Border.Top.ActualWidth / 2 - Border.Bottom.ActualWidth / 2;
        }

        /// <summary>
        /// Turns a content size into an outer size: autoDim is content plus both offsets, and the
        /// auto-size rule picks between it and the design size dim. The out flag tells callers
        /// whether the rule, not dim, decided the result.
        /// </summary>
        private double CalcDimension(double dim, double autoContentDim, double offsetMin, double offsetMax, AutoSizeBehavior autoSize, out bool sizeAutoCalculated)
        {
            double autoDim = autoContentDim + offsetMin + offsetMax;
            switch (autoSize)
            {
                // Grows but never shrinks. Example: dim 100, content 120, offsets 5 and 5 give
                // autoDim 130, so 130 is returned and the flag is set because FC.GEQ(130, 100)
                // holds.
                case AutoSizeBehavior.CanGrow:
                    sizeAutoCalculated = FC.GEQ(autoDim, dim);
                    return Math.Max(dim, autoDim);
                case AutoSizeBehavior.CanShrink:
                    // Empty content returns 0 instead of just the margins when the report's
                    // IgnoreMarginsForEmptyFields option is on; with the option off, the offsets
                    // alone form autoDim.
                    if (FC.LEQ(autoContentDim, 0) && _report.BehaviorOptions.IgnoreMarginsForEmptyFields)
                    {
                        sizeAutoCalculated = true;
                        return 0;
                    }
                    // Shrinks but never grows. Example: dim 100, content 50, offsets 5 and 5 give
                    // autoDim 60, so 60 is returned.
                    sizeAutoCalculated = FC.LEQ(autoDim, dim);
                    return Math.Min(dim, autoDim);
                case AutoSizeBehavior.GrowAndShrink:
                    if (FC.LEQ(autoContentDim, 0) && _report.BehaviorOptions.IgnoreMarginsForEmptyFields)
                    {
                        sizeAutoCalculated = true;
                        return 0;
                    }
                    // Follows the content both ways regardless of the design size.
                    sizeAutoCalculated = true;
                    return autoDim;
                default:
                    // With no auto-size rule the design size stands and the flag is cleared.
                    sizeAutoCalculated = false;
                    return dim;
            }
        }
        /// <summary>
        /// Decides which content dimension is fixed before measuring, because each content size can
        /// depend on the other. Both dimensions then pass through CalcDimension into
        /// m_RenderBounds; only Width and Height are written here.
        /// </summary>
        internal void CalculateSize()
        {
            double wc, hc;
            Thickness m = GetOffsets();
            if (_autoHeight == AutoSizeBehavior.None)
            {
                // Height is fixed, so the content height comes from the design height minus
                // offsets, and a measured width is computed for that height.
                hc = _height - m.Top - m.Bottom;
                if (_autoWidth == AutoSizeBehavior.None)
                    wc = _width - m.Left - m.Right;
                else
                    wc = GetContentAutoWidth(hc);
            }
            else if (_autoWidth == AutoSizeBehavior.None)
            {
                // Width is fixed and the content height is measured for it, e.g. wrapped text
                // whose height depends on the available width.
                wc = _width - m.Left - m.Right;
                hc = GetContentAutoHeight(wc);
            }
            else
                GetContentAutoSize(out wc, out hc);

            m_RenderBounds.Width = CalcDimension(_width, wc, m.Left, m.Right, _autoWidth, out m_WidthAutoCalculated);
            m_RenderBounds.Height = CalcDimension(_height, hc, m.Top, m.Bottom, _autoHeight, out m_HeightAutoCalculated);
        }

        /// <summary>
        /// No-op hooks in the base class for derived fields that prepare or reset aggregate values.
        /// </summary>
        internal virtual void PrecalculateValues()
        {
        }

        internal virtual void ResetSumOverGroupFields()
        {
        }

        internal override void AfterRender()
        {
            // Base cleanup runs first, then the hyperlink's own after-render step.
            base.AfterRender();
            _hyperlink.AfterRender();
        }
        /// <summary>
        /// Clears the values computed for the outline label, hyperlink and bookmark so the next
        /// evaluation starts fresh.
        /// </summary>
        internal virtual void ResetState()
        {
            OutlineLabel.ResetValue();
            _hyperlink.ResetValue();
            Bookmark.ResetValue();
        }

        /// <summary>
        /// Measures a barcode through BarcodeExRenderer. Explicit width or height values win over
        /// the measurement. The measured size is treated as points, padded by one point and
        /// converted to document units; for example, with width given as 500 the result width is
        /// 500 whatever the barcode measures.
        /// </summary>
        internal void GetBarcodeAutoSize(string text, BarCodeEnum barCode, C1TextFormat tf, BarcodeOptions options, double? width, double? height, out double autoWidth, out double autoHeight)
        {
            // Construction of the renderer happens outside the try, so only failures in measuring
            // and converting fall back to the client size.
            BarcodeExRenderer renderer = new BarcodeExRenderer((IC1TextMeasurementContext)ParentReport.MeasureContext, options, tf, UnitTypeEnum.Document, false, ActualRightToLeft);
            try
            {
                renderer.GetSize(text, Utils.BarCodeEnumToCodeType(barCode), out autoWidth, out autoHeight);
                autoWidth = width.HasValue ? width.Value : Unit.Convert(autoWidth + 1, UnitTypeEnum.Point, UnitTypeEnum.Document);
                autoHeight = height.HasValue ? height.Value : Unit.Convert(autoHeight + 1, UnitTypeEnum.Point, UnitTypeEnum.Document);
            }
            catch
            {
                // On any exception from measuring, each dimension without an explicit value falls
                // back to the field's client width or height.
                autoWidth = width.HasValue ? width.Value : GetClientWidth();
                autoHeight = height.HasValue ? height.Value : GetClientHeight();
            }
        }

        /// <summary>
        /// Builds a text format from the font: name and size as they are, Bold and Italic mapped to
        /// weight and style, stretch always Normal, culture from the report, direction passed
        /// through. No other font attributes are copied.
        /// </summary>
        internal static C1TextFormat GetMeasurementTextFormat(FlexReport parentReport, FontHolder fontHolder, bool? rightToLeft)
        {
            C1TextFormat tf = default(C1TextFormat);
            var font = fontHolder.Font;
            tf.FontName = font.Name;
            tf.FontSize = font.Size;
            tf.FontWeight = font.Bold ? C1FontWeight.Bold : C1FontWeight.Normal;
            tf.FontStyle = font.Italic ? C1FontStyle.Italic : C1FontStyle.Normal;
            tf.FontStretch = C1FontStretch.Normal;
            tf.Culture = parentReport.ActualCulture;
            tf.RightToLeft = rightToLeft;
            return tf;
        }
        /// <summary>
        /// Instance form that uses the owning report and the resolved direction of this field.
        /// </summary>
        internal C1TextFormat GetMeasurementTextFormat(FontHolder fontHolder)
        {
            return GetMeasurementTextFormat(ParentReport, fontHolder, ActualRightToLeft);
        }

        /// <summary>
        /// Fills the field from a node read through Legacy.Utils, assigning fields directly with no
        /// notification. Absent attributes take the shown defaults. AutoWidth, SplitHorzBehavior
        /// and SubSectionIndex are not read and keep their current values.
        /// </summary>
        internal override void Import(XmlNodeWrapperBase node)
        {
            _name = Legacy.Utils.ReadString(node, "Name", null);
            _section = Legacy.Utils.ReadEnum<SectionTypeEnum>(node, "Section", SectionTypeEnum.Undefined);
            _left = Legacy.Utils.ReadDouble(node, "Left", 0);
            _top = Legacy.Utils.ReadDouble(node, "Top", 0);
            _width = Legacy.Utils.ReadDouble(node, "Width", 0);
            _height = Legacy.Utils.ReadDouble(node, "Height", 0);
            _zOrder = Legacy.Utils.ReadInt(node, "ZOrder", c_DefZOrder);
            _anchor = Legacy.Utils.ReadEnum<AnchorEnum>(node, "Anchor", AnchorEnum.Top);
            _forcePageBreak = Legacy.Utils.ReadEnum<ForcePageBreakEnum>(node, "ForcePageBreak", ForcePageBreakEnum.None);
            ((C1SolidBrush)Background).SetColor(Legacy.Utils.ReadColor(node, "BackColor", c_DefBackColor));
            // One border style, colour and width are read and applied to all four sides.
            BorderStyleEnum bs = Legacy.Utils.ReadEnum<BorderStyleEnum>(node, "BorderStyle", BorderStyleEnum.None);
            Color bc = Legacy.Utils.ReadColor(node, "BorderColor", ColorEx.Black);
            double lw = Legacy.Utils.ReadDouble(node, "LineWidth", 0);
            // A visible bordered field gets a line at least one point wide in document units; for
            // example, LineWidth 0 with a non-None style and a visible colour becomes 1 point.
            if (bs != BorderStyleEnum.None && ColorEx.IsVisible(bc))
            {
                double m = Unit.Convert(1, UnitTypeEnum.Point, UnitTypeEnum.Document);
                if (lw < m) lw = m;
            }

            Border.Left.SetProperties(bs, lw, bc);
            Border.Top.SetProperties(bs, lw, bc);
            Border.Right.SetProperties(bs, lw, bc);
            Border.Bottom.SetProperties(bs, lw, bc);

            _marginLeft = Legacy.Utils.ReadDouble(node, "MarginLeft", 0);
            _marginTop = Legacy.Utils.ReadDouble(node, "MarginTop", 0);
            _marginRight = Legacy.Utils.ReadDouble(node, "MarginRight", 0);
            _marginBottom = Legacy.Utils.ReadDouble(node, "MarginBottom", 0);
            Legacy.Utils.ReadFlag(ref _flags, c_flgVisible, node, "Visible", true);
            _autoHeight = Legacy.Utils.ReadAutoHeight(node, AutoSizeBehavior.None);
            _tag = Legacy.Utils.ReadTag(node, "Tag", null);
            // The boolean KeepTogether maps onto the split behaviour: true gives KeepTogether,
            // false or absent gives SplitIfNeeded.
            _splitVertBehavior = Legacy.Utils.ReadBool(node, "KeepTogether", false) ? SplitBehavior.KeepTogether : SplitBehavior.SplitIfNeeded;
            string linkTarget = Legacy.Utils.ReadString(node, "LinkTarget", null);
            if (!string.IsNullOrEmpty(linkTarget))
            {
                if (linkTarget.IndexOf("www.", StringComparison.OrdinalIgnoreCase) >= 0)
                    ((ReportLinkTargetUrl)_hyperlink.LinkTarget).Url.Value = linkTarget;
                else
                    ((ReportLinkTargetUrl)_hyperlink.LinkTarget).Url.Expression = linkTarget;
            }
            _rightToLeft = Legacy.Utils.ReadNullableBool(node, "RightToLeft", null);
        }

        /// <summary>
        /// Virtual no-op for derived classes; OnInternalSerialeAdded is the internal entry point
        /// that forwards to it.
        /// </summary>
        protected virtual void OnSerializeAdded()
        {
        }
        internal void OnInternalSerialeAdded()
        {
            OnSerializeAdded();
        }

        /// <summary>
        /// While an update batch is open the change is dropped, not queued; EndUpdate(true) raises
        /// a single notification for the whole batch.
        /// </summary>
        public override void OnPropertyChanged()
        {
            if (_updateCounter != 0) return;
            base.OnPropertyChanged();
            if (PropertyChanged != null)
                PropertyChanged(this, EventArgs.Empty);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void BeginUpdate()
        {
            // Calls must pair with EndUpdate; nesting is allowed and only the outermost EndUpdate
            // can notify.
            _updateCounter++;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void EndUpdate(bool changed)
        {
            // Notification happens only when the counter returns to zero and the caller reports a
            // change. Example: BeginUpdate, set Left, set Top, EndUpdate(true) raises one event
            // instead of two.
            _updateCounter--;
            if (_updateCounter != 0) return;
            if (changed)
                OnPropertyChanged();
        }

        /// <summary>
        /// Copies settings from another field but keeps this field's own name.
        /// </summary>
        public void AssignFrom(FieldBase source)
        {
            AssignFrom(source, false);
        }
        /// <summary>
        /// The base part is copied first. When the source is a FieldBase, the layout fields are
        /// copied directly, with no clamping or notification. _flags is copied whole, and the
        /// hyperlink's content is copied into this field's own object. The owning report, update
        /// counter and render results are not copied.
        /// </summary>
        public override void AssignFrom(ReportObject source, bool assignName)
        {
            base.AssignFrom(source, assignName);
            FieldBase src = source as FieldBase;
            if (src != null)
            {
                _section = src._section;
                _subSectionIndex = src._subSectionIndex;
                _flags = src._flags;
                _left = src._left;
                _top = src._top;
                _width = src._width;
                _height = src._height;
                _splitVertBehavior = src._splitVertBehavior;
                _splitHorzBehavior = src._splitHorzBehavior;
                _zOrder = src._zOrder;
                _marginLeft = src._marginLeft;
                _marginTop = src._marginTop;
                _marginRight = src._marginRight;
                _marginBottom = src._marginBottom;
                _forcePageBreak = src._forcePageBreak;
                _autoHeight = src._autoHeight;
                _autoWidth = src._autoWidth;
                _anchor = src._anchor;
                _rightToLeft = (src._rightToLeft);
                _hyperlink.AssignFrom(src._hyperlink);
            }
        }
        /// <summary>
        /// Creates a new instance through CreateSame and copies everything into it, name included,
        /// using AssignFrom(this, true).
        /// </summary>
        public FieldBase Clone()
        {
            FieldBase field = (FieldBase)CreateSame();
            field.AssignFrom(this, true);
            return field;
        }

        /// <summary>
        /// Moves this field in front of or behind every other field of the report. Example: other
        /// z-orders 1 and 5 with this at 3 give 6 for front and 0 for back. The value is stored
        /// without change notification, then the report re-sorts its field list.
        /// </summary>
        public void SetZOrder(bool front)
        {
            FlexReport r = ParentReport;
            if (r == null) return;
            int minZ, maxZ;
            minZ = maxZ = _zOrder;
            // The field's own value seeds min and max, so a field already at an extreme still
            // moves one step past it.
            foreach (FieldBase f in r.FieldList)
            {
                if (f == this)
                    continue;
                minZ = Math.Min(f._zOrder, minZ);
                maxZ = Math.Max(f._zOrder, maxZ);
            }
            _zOrder = front ? maxZ + 1 : minZ - 1;
            r.SortFields();
        }

        /// <summary>
        /// Design bounds as one rectangle. The setter compares all four values with FC.EQ and, if
        /// any differs, assigns all four as given and raises one notification instead of four.
        /// </summary>
        [Browsable(false)]
        public Rect Bounds
        {
            get { return new Rect(_left, _top, _width, _height); }
            set
            {
                if (FC.EQ(_left, value.X) && FC.EQ(_top, value.Y) && FC.EQ(_width, value.Width) && FC.EQ(_height, value.Height))
                    return;
                _left = value.Left;
                _top = value.Top;
                _width = value.Width;
                _height = value.Height;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Explicit ICloneable implementation returning the typed clone.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// The setter only stores the reference; it raises no notification.
        /// </summary>
        public override FlexReport ParentReport
        {
            get
            {
                return _report;
            }
            internal set
            {
                _report = value;
            }
        }

        /// <summary>The unique name of the object of the report. Use this name if you need to get the object by the 
        /// property <see cref="FlexReport.GetField"/> or <c>FlexReport.GetDataField</c>.</summary>
        public override string Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        /// <summary>Gets or sets value that indicate the section where <see cref="FieldBase"/> will be shown.</summary>
        /// <remarks>By default, a field is initially put into the Detail section.</remarks>
        [Browsable(false)]
        public SectionTypeEnum Section
        {
            get { return _section; }
            set
            {
                // This and the setters that follow return early on an equal value, so
                // notifications follow only real changes.
                if (_section == value) return;
                _section = value;
                OnPropertyChanged();
            }
        }

        /// <summary>Gets or sets value that indicate the <see cref="SubSection"/> where <see cref="FieldBase"/> will be shown. Ranges from 0 to (int)FlexReport.Sections[] - 1 inclusively.</summary>
        /// <remarks>By default, a field is initially put on the <see cref="SubSection"/> 0, whether associated with the header or footer section,
        /// of <see cref="FlexReport"/> to which this field belongs.</remarks>
        [Browsable(false)]
        public int SubSectionIndex
        {
            get { return _subSectionIndex; }
            set
            {
                if (_subSectionIndex == value) return;
                _subSectionIndex = value;
                OnPropertyChanged();
            }
        }

        /// <summary>Gets section of the <see cref="FlexReport"/> on which the field is placed and access to all subsections of the specified section.</summary>
        [Browsable(false)]
        public SubSection SubSection
        {
            // Null when the field has no report or its index is out of range for the section's
            // subsection list.
            get
            {
                if (ParentReport == null) return null;
                Section section = ParentReport.Sections[Section];
                if (_subSectionIndex < 0 || _subSectionIndex >= section.SubSections.Count) return null;
                return section.SubSections[_subSectionIndex];
            }
        }

        /// <summary>Gets or sets whether <see cref="FieldBase"/> is visible on the <see cref="FlexReport"/>.</summary>
        /// <remarks>Set this property to false, when you should hide the field.</remarks>
        [DefaultValue(c_DefVisible)]
        public bool Visible
        {
            // Reads and writes the visible bit of _flags.
            get { return GetFlag(c_flgVisible); }
            set
            {
                if (Visible == value) return;
                SetFlag(c_flgVisible, value);
                OnPropertyChanged();
            }
        }

        /// <summary>Gets or sets hyperlink of <see cref="FieldBase"/>.</summary>
        public ReportHyperlink Hyperlink
        {
            // Assignments are ignored; change the returned object to alter the hyperlink.
            get { return _hyperlink; }
            set { }
        }

        /// <summary>Gets or sets the coordinate point in twips.</summary>
        [DefaultValue(0d)]
        public double Left
        {
            get { return _left; }
            set
            {
                if (Left == value) return;
                _left = value;
                OnPropertyChanged();
            }
        }
        /// <summary>Gets or sets the coordinate point in twips.</summary>
        [DefaultValue(0d)]
        public double Top
        {
            get { return _top; }
            set
            {
                if (_top == value) return;
                _top = value;
                OnPropertyChanged();
            }
        }
        /// <summary>Gets or sets the width in twips.</summary>
        [DefaultValue(0d)]
        public double Width
        {
            // Negative widths are stored as 0; for example, setting -5 gives 0. Height below
            // behaves the same way.
            get { return _width; }
            set
            {
                if (_width == value) return;
                _width = Math.Max(0, value);
                OnPropertyChanged();
            }
        }
        /// <summary>Gets or sets the height in twips.</summary>
        [DefaultValue(0d)]
        public double Height
        {
            get { return _height; }
            set
            {
                if (_height == value) return;
                _height = Math.Max(0, value);
                OnPropertyChanged();
            }
        }
        /// <summary>Gets a value indicate the x-coordinate of the right edge of field's bounds rectangle in twips.</summary>
        [Browsable(false)]
        public double Right { get { return _left + _width; } }
        /// <summary>Gets a value indicate the y-coordinate of the bottom edge of field's bounds rectangle in twips.</summary>
        [Browsable(false)]
        public double Bottom { get { return _top + _height; } }

        [DefaultValue(0d)]
        public double MarginLeft
        {
            get { return _marginLeft; }
            set
            {
                // The negative check runs before the equality test, so a negative value throws
                // even if nothing would change. ResetStyle follows each margin change because
                // margins are part of StyleKey.
                if (value < 0)
                    throw new ArgumentException(Strings.MarginsCannotBeNegative);
                if (_marginLeft == value) return;
                _marginLeft = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }
        [DefaultValue(0d)]
        public double MarginTop
        {
            get { return _marginTop; }
            set
            {
                if (value < 0)
                    throw new ArgumentException(Strings.MarginsCannotBeNegative);
                if (_marginTop == value) return;
                _marginTop = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }
        [DefaultValue(0d)]
        public double MarginRight
        {
            get { return _marginRight; }
            set
            {
                if (value < 0)
                    throw new ArgumentException(Strings.MarginsCannotBeNegative);
                if (_marginRight == value) return;
                _marginRight = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }
        [DefaultValue(0d)]
        public double MarginBottom
        {
            get { return _marginBottom; }
            set
            {
                if (value < 0)
                    throw new ArgumentException(Strings.MarginsCannotBeNegative);
                if (_marginBottom == value) return;
                _marginBottom = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>Gets or sets a value that indicates if a page break should occur before or after a report field.</summary>
        [DefaultValue(ForcePageBreakEnum.None)]
        public ForcePageBreakEnum ForcePageBreak
        {
            get { return _forcePageBreak; }
            set
            {
                if (_forcePageBreak == value) return;
                _forcePageBreak = value;
                OnPropertyChanged();
            }
        }

        /// <summary>Gets or sets a value indicating if a report field expands or shrinks vertically, or does both to fit it's contents.</summary>
        public AutoSizeBehavior AutoHeight
        {
            get { return _autoHeight; }
            set
            {
                if (_autoHeight == value) return;
                _autoHeight = value;
                OnPropertyChanged();
            }
        }
        /// <summary>Gets or sets a value indicating if a report field expands or shrinks horizontally, or does both to fit it's contents.</summary>
        public AutoSizeBehavior AutoWidth
        {
            get { return _autoWidth; }
            set
            {
                if (_autoWidth == value) return;
                _autoWidth = value;
                OnPropertyChanged();
            }
        }
        /// <summary>Gets or sets a value indicating the vertical splitting behavior for a report field.</summary>
        public SplitBehavior SplitVertBehavior
        {
            get { return _splitVertBehavior; }
            set
            {
                if (_splitVertBehavior == value) return;
                _splitVertBehavior = value;
                OnPropertyChanged();
            }
        }
        /// <summary>Gets or sets a value indicating the horizontal splitting behavior for a report field.</summary>
        public SplitBehavior SplitHorzBehavior
        {
            get { return _splitHorzBehavior; }
            set
            {
                if (_splitHorzBehavior == value) return;
                _splitHorzBehavior = value;
                OnPropertyChanged();
            }
        }
        /// <summary>Gets or sets wheter the field page-breaks between pages.</summary>
        /// <remarks>This property is deprecated. Use <see cref="SplitVertBehavior"/> instead.</remarks>
        [Obsolete("Use SplitVertBehavior instead.")]
        [Browsable(false)]
        public bool KeepTogether
        {
            // True only for KeepTogether, so SplitBehavior.Never reads as false. The setter goes
            // through SplitVertBehavior, so it notifies.
            get { return _splitVertBehavior == SplitBehavior.KeepTogether; }
            set { SplitVertBehavior = value ? SplitBehavior.KeepTogether : SplitBehavior.SplitIfNeeded; }
        }

        /// <summary>Gets or sets a value that specify where the field will be anchored on the page at rendering.</summary>
        [DefaultValue(c_DefAnchor)]
        public AnchorEnum Anchor
        {
            get { return _anchor; }
            set
            {
                if (_anchor == value) return;
                _anchor = value;
                OnPropertyChanged();
            }
        }

        /// <summary>Gets or sets a value that specify position of field relative to others.</summary>
        [DefaultValue(c_DefZOrder)]
        public int ZOrder
        {
            // Unlike SetZOrder, this setter does not re-sort the report's field list.
            get { return _zOrder; }
            set
            {
                if (_zOrder == value) return;
                _zOrder = value;
                OnPropertyChanged();
            }
        }

        /// <summary>Gets or sets the text-flow direction.</summary>
        public bool? RightToLeft
        {
            get { return _rightToLeft; }
            set
            {
                // Nullable comparison, so assigning null when the value is already null does
                // nothing.
                if (_rightToLeft == value) return;
                _rightToLeft = value;
                OnPropertyChanged();
            }
        }

        /// <summary>Gets the actual text-flow direction.</summary>
        [Browsable(false)]
        public bool ActualRightToLeft
        {
            get
            {
                // Resolution order: the field's explicit value, then the owning report's actual
                // direction, then FlexReport.DefaultRightToLeft.
                if (_rightToLeft.HasValue)
                    return _rightToLeft.Value;
                else if (_report != null)
                    return _report.ActualRightToLeft;
                else
                    return FlexReport.DefaultRightToLeft;
            }
        }

        /// <summary>
        /// Gets the actual left position of the field in the document.
        /// </summary>
        /// <remarks>
        /// The property returns actual field position only after the data or compound report document is rendering. 
        /// Returns a negative value otherwise.
        /// </remarks>
        [Browsable(false)]
        public double RenderLeft
        {
            get
            {
                // Returns -1 unless a master report exists and is rendering or building its
                // document, because m_RenderBounds is filled only during that work; the other
                // Render* getters use the same test.
                var owner = ParentReport?.MasterReport;
                if (owner == null || (owner.BusyState != C1DocumentSourceBusyState.RenderingDocument && owner.BusyState != C1DocumentSourceBusyState.BuildingDocument))
                    return -1;
                return m_RenderBounds.Left;
            }
        }

        /// <summary>
        /// Gets the actual top position of the field in the document.
        /// </summary>
        /// <remarks>
        /// The property returns actual field position only after the data or compound report document is rendering. 
        /// Returns a negative value otherwise.
        /// </remarks>
        [Browsable(false)]
        public double RenderTop
        {
            get
            {
                var owner = ParentReport?.MasterReport;
                if (owner == null || (owner.BusyState != C1DocumentSourceBusyState.RenderingDocument && owner.BusyState != C1DocumentSourceBusyState.BuildingDocument))
                    return -1;
                return m_RenderBounds.Top;
            }
        }

        /// <summary>
        /// Gets the actual field width in the document.
        /// </summary>
        /// <remarks>
        /// The property returns actual field width only after the data or compound report document is rendering. 
        /// Returns a negative value otherwise.
        /// </remarks>
        [Browsable(false)]
        public double RenderWidth
        {
            get
            {
                var owner = ParentReport?.MasterReport;
                if (owner == null || (owner.BusyState != C1DocumentSourceBusyState.RenderingDocument && owner.BusyState != C1DocumentSourceBusyState.BuildingDocument))
                    return -1;
                return m_RenderBounds.Width;
            }
        }

        /// <summary>
        /// Gets the actual field height in the document.
        /// </summary>
        /// <remarks>
        /// The property returns actual field height only after the data or compound report document is rendering. 
        /// Returns a negative value otherwise.
        /// </remarks>
        [Browsable(false)]
        public double RenderHeight
        {
            get
            {
                var owner = ParentReport?.MasterReport;
                if (owner == null || (owner.BusyState != C1DocumentSourceBusyState.RenderingDocument && owner.BusyState != C1DocumentSourceBusyState.BuildingDocument))
                    return -1;
                return m_RenderBounds.Height;
            }
        }

        /// <summary>
        /// Extends the rendering style key with margins and the resolved direction, so fields with
        /// equal values can share one built style.
        /// </summary>
        internal class StyleKey : Rendering.StyleKey
        {
            public double MarginLeft, MarginTop, MarginRight, MarginBottom;
            public bool RightToLeft;

            public override bool Equals(object obj)
            {
                // Equal only to another StyleKey whose base part, four margins (compared with
                // FC.EQ) and direction all match.
                StyleKey sk = obj as StyleKey;
                if (sk == null)
                    return false;
                return base.Equals(obj) && FC.EQ(MarginLeft, sk.MarginLeft) && FC.EQ(MarginTop, sk.MarginTop) && FC.EQ(MarginRight, sk.MarginRight) && FC.EQ(MarginBottom, sk.MarginBottom) && RightToLeft == sk.RightToLeft;
            }
            public override int GetHashCode()
            {
                // Margins are truncated to int before XOR; for example, 10.4 and 10.0 both
                // contribute 10, and equal values on two sides cancel (5 ^ 5 = 0).
                return base.GetHashCode() ^ (int)MarginLeft ^ (int)MarginTop ^ (int)MarginRight ^ (int)MarginBottom ^ RightToLeft.GetHashCode();
            }
            public override void BuildStyle(BELVIVAN.Document.Style style)
            {
                base.BuildStyle(style);
                // Padding is set only when at least one margin is nonzero; the direction is always
                // set.
                if (!FC.EQ(MarginLeft, 0) || !FC.EQ(MarginTop, 0) || !FC.EQ(MarginRight, 0) || !FC.EQ(MarginBottom, 0))
                    style.Padding = new Thickness(MarginLeft, MarginTop, MarginRight, MarginBottom);
                style.RightToLeft = RightToLeft;
            }
        }

        /// <summary>
        /// Fills the key from the public properties; the direction uses ActualRightToLeft, so
        /// fields inheriting different directions get different keys.
        /// </summary>
        internal virtual void BuildStyleKey(StyleKey sk)
        {
            sk.Background = Background;
            sk.Border = Border;
            sk.MarginLeft = MarginLeft;
            sk.MarginTop = MarginTop;
            sk.MarginRight = MarginRight;
            sk.MarginBottom = MarginBottom;
            sk.RightToLeft = ActualRightToLeft;
        }
        internal FieldBrickBase BuildBrick(SubSectionBrick subSectionBrick)
        {
            // The derived class creates the concrete brick first; the steps below apply settings
            // shared by every field type.
            FieldBrickBase b = InternalBuildBrick(subSectionBrick);
            b.SetBorder(Border);
            b.Padding = new Thickness(MarginLeft, MarginTop, MarginRight, MarginBottom);
            b.ForcePageBreak = ForcePageBreak;
            b.RenderObject.BordersSplitVertMode = BordersSplitVertMode;
            b.RenderObject.BordersSplitHorzMode = BordersSplitHorzMode;
            // The outline entry is built from the outline label, the field name and OutlineParent.
            b.Outline = Rendering.OutlineInfo.Build(OutlineLabel, Name, OutlineParent);
            b.Anchor = Anchor;
            // Anchor offsets: the top offset is the design Top, the bottom offset is the space
            // left below the field inside the subsection.
            b.TopAnchorOffset = Top;
            // Subsection height minus half its top and bottom borders, minus the field's Bottom.
            // Example: height 1000 with borders 20 and 20 gives 980; a field with Top 100 and
            // Height 300 ends at 400, leaving 580.
            b.BottomAnchorOffset = SubSection.Height - SubSection.Border.Top.ActualWidth / 2 - SubSection.Border.Bottom.ActualWidth / 2 - Bottom;
            b.RenderObject.Bookmark = Bookmark.Value;
            b.RenderObject.Hyperlink = _hyperlink.Build();
            return b;
        }

        internal void RefreshBrick(FieldBrickBase brick)
        {
            // Z-order is applied before the derived refresh, and the brick's field reference is
            // cleared only after it, so InternalRefreshBrick can still use brick.Field.
            brick.RenderObject.ZOrder = ZOrder;
            InternalRefreshBrick(brick);
            brick.Field = null; // release field
        }
    }
}
