/*
 * Holds one band of a report section: its layout and page-flow settings, their serialization, and
 * the per-render layout of the fields placed in it. Fields are not stored here; a field belongs to
 * this sub-section when its Section equals the owning section's Type and its SubSectionIndex
 * equals this sub-section's Index, and each render step scans or filters fields by that rule. A
 * render pass must call BeforeRender first, because it builds _renderFields, which ResetState,
 * CalculateSize and BuildBrick all read. CalculateSize must run before BuildBrick, since
 * BuildBrick reads RenderHeight, which throws until CalculateSize has set _renderHeight.
 * RefreshBrick then applies styles to the built brick, and AfterRender drops the field list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Win.C1Document;
using C1.Win.Interop;
using C1.Win.FlexReport.Rendering;
using C1.Win.FlexReport.Design;
using C1.Win.C1Document.Serialization;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Represents a sub-section in the report section.
    /// </summary>
    public class SubSection : VisualReportObject
    {
        private const AutoSizeBehavior c_DefAutoHeight = AutoSizeBehavior.CanGrow;
        private const SplitBehavior c_DefSplitBehavior = SplitBehavior.KeepTogether;
        private const double c_DefHeight = 0;
        private const bool c_DefVisible = true;
        private const bool c_DefPrintAtPageBottom = false;
        /// <summary>
        /// A new object starts from these bits, while serialization passes c_DefVisible and
        /// c_DefPrintAtPageBottom as the defaults, so the two must agree.
        /// </summary>
        private const int c_DefFlags = 0x1; // visible = true, printAtPageBottom = false
        private const ForcePageBreakEnum c_DefForcePageBreak = ForcePageBreakEnum.None;
        /// <summary>
        /// Bit masks inside _flags; Visible and PrintAtPageBottom share that one int instead of
        /// having separate fields.
        /// </summary>
        private const int c_flgVisible = 0x1;
        private const int c_flgPrintAtPageBottom = 0x2;

        #region PropsTable

        /// <summary>
        /// One table is shared by every SubSection; GetPropsTable hands it out, so it must not hold
        /// per-instance state.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();

        private class PropsTable : VisualReportObject.PropsTable<SubSection>
        {
            private const string c_SplitBehavior = "SplitBehavior";
            private const string c_Visible = "Visible";
            private const string c_PrintAtPageBottom = "PrintAtPageBottom";
            private const string c_Height = "Height";
            private const string c_AutoHeight = "AutoHeight";
            private const string c_ForcePageBreak = "ForcePageBreak";

            public PropsTable()
            {
                // Each registration pairs a name with a writer, which is given the current value
                // and its default, and a reader, which sets the backing field directly, so reading
                // a report raises no OnPropertyChanged.
                RegisterProp(c_SplitBehavior,
                    (w,o) => { w.WriteEnum<SplitBehavior>(c_SplitBehavior, o.SplitBehavior, c_DefSplitBehavior); },
                    (r,o) => { o._splitBehavior = r.ReadEnum<SplitBehavior>(); });
                // Both booleans are read into their own bit of _flags through ReadFlag with the
                // matching mask.
                RegisterProp(c_Visible,
                    (w,o) => { w.WriteBool(c_Visible, o.Visible, c_DefVisible); },
                    (r,o) => { r.ReadFlag(ref o._flags, c_flgVisible); });
                RegisterProp(c_PrintAtPageBottom,
                    (w,o) => { w.WriteBool(c_PrintAtPageBottom, o.PrintAtPageBottom, c_DefPrintAtPageBottom); },
                    (r,o) => { r.ReadFlag(ref o._flags, c_flgPrintAtPageBottom); });
                RegisterProp(c_Height,
                    (w,o) => { w.WriteDouble(c_Height, o._height, c_DefHeight); },
                    (r,o) => { o._height = r.ReadDouble(); });
                RegisterProp(c_AutoHeight,
                    (w,o) => { w.WriteEnum<AutoSizeBehavior>(c_AutoHeight, o._autoHeight, c_DefAutoHeight); },
                    (r,o) => { o._autoHeight=r.ReadEnum<AutoSizeBehavior>(); });
                RegisterProp(c_ForcePageBreak,
                    (w,o) => { w.WriteEnum<ForcePageBreakEnum>(c_ForcePageBreak, o._forcePageBreak, c_DefForcePageBreak); },
                    (r,o) => { o._forcePageBreak=r.ReadEnum<ForcePageBreakEnum>(); });
            }
        }
        #endregion

        /// <summary>
        /// Assigned through ParentSection by SubSectionCollection and set back to null on removal;
        /// while null, Index is -1 and ParentReport is null.
        /// </summary>
        private Section _owner;         // section that owns this object 

        private int _flags = c_DefFlags;                
        private SubSectionFields _fields;

        #region material properties
        /// <summary>
        /// Design height in twips; CalculateSize measures every field offset against it and never
        /// changes it.
        /// </summary>
        internal double _height;        // the height of the sub-section
        internal AutoSizeBehavior _autoHeight = c_DefAutoHeight; //auto size behavior for Y position of controls in the subsection
        internal SplitBehavior _splitBehavior = c_DefSplitBehavior; // split behavior if subsection can't fit in the current page etc.
        private ForcePageBreakEnum _forcePageBreak = c_DefForcePageBreak; // keep the meaning from RDL
        #endregion

        #region Render data

        /// <summary>
        /// Built by BeforeRender and set to null by AfterRender; CalculateSize and BuildBrick sort
        /// it in place, so its order depends on the last pass that ran.
        /// </summary>
        private List<FieldBase> _renderFields;      // The fields that belongs to this subsection.
        /// <summary>
        /// Null until CalculateSize runs; Calculated tests it, RenderHeight throws while it is
        /// null, and AfterRender leaves it set.
        /// </summary>
        private double? _renderHeight;

        #endregion

        /// <summary>
        /// Render order: lower ZOrder first, then higher Top first, then m_RenderIndex. For
        /// example, a field with ZOrder 0 and Top 900 comes before one with ZOrder 1 and Top 100.
        /// </summary>
        private class FieldComparerRender : IComparer<FieldBase>
        {
            public static readonly FieldComparerRender Instance = new FieldComparerRender();
            int IComparer<FieldBase>.Compare(FieldBase x, FieldBase y)
            {
                int dz = x.ZOrder - y.ZOrder;
                if (dz != 0)
                {
                    return dz;
                }
                // When the tops compare equal, m_RenderIndex decides, so fields at the same
                // position keep a fixed relative order.
                if (FC.EQ(x.Top, y.Top))
                {
                    return x.m_RenderIndex - y.m_RenderIndex;
                }
                // Math.Sign turns the double difference into -1, 0 or 1; casting it to int would
                // turn a gap below one twip into 0 and call distinct fields equal.
                return Math.Sign(x.Top - y.Top);
            }
        }

        /// <summary>
        /// Top-to-bottom order for the vertical grow/shrink pass, so each field is placed after
        /// every field above it.
        /// </summary>
        private class FieldComparerY : IComparer<FieldBase>
        {
            public static readonly FieldComparerY Instance = new FieldComparerY();
            int IComparer<FieldBase>.Compare(FieldBase x, FieldBase y)
            {
                if (FC.EQ(x.Top, y.Top))
                {
                    return x.m_RenderIndex - y.m_RenderIndex;
                }
                return Math.Sign(x.Top - y.Top);
            }
        }

        /// <summary>
        /// Left-to-right order for the horizontal grow/shrink pass, with the same m_RenderIndex
        /// tie-break.
        /// </summary>
        private class FieldComparerX : IComparer<FieldBase>
        {
            public static readonly FieldComparerX Instance = new FieldComparerX();
            int IComparer<FieldBase>.Compare(FieldBase x, FieldBase y)
            {
                if (FC.EQ(x.Left, y.Left))
                {
                    return x.m_RenderIndex - y.m_RenderIndex;
                }
                return Math.Sign(x.Left - y.Left);
            }
        }
        

        internal SubSection()
        {
            // The field view is made up front; its AddInt reads ParentSection, so adding fields
            // needs the sub-section already in a section.
            _fields = new SubSectionFields(this);
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        private bool GetFlag(int mask)
        {
            return Utils.GetFlag(_flags, mask);
        }

        private void SetFlag(int mask, bool value)
        {
            Utils.SetFlag(ref _flags, mask, value);
        }

        /// <summary>
        /// Creates new instance of SubSection class with the same property 
        /// values as the current instance.
        /// </summary>
        /// <returns></returns>
        protected internal override ReportObject CreateSame()
        {
            return new SubSection();
        }

        internal override void BeforeRender()
        {
            base.BeforeRender();
            _renderFields = new List<FieldBase>();
            // Index runs an IndexOf search, so it is read once before the loop.
            int subSectionIndex = Index;
            // Scans every field in the report and keeps only those matching this sub-section's
            // section type and index.
            foreach (FieldBase f in ParentReport.FieldList)
            {
                if (f.Section == _owner.Type &&
                    f.SubSectionIndex == subSectionIndex)
                {
                    _renderFields.Add(f);
                    f.BeforeRender();
                }
            }
        }

        internal override void AfterRender()
        {
            base.AfterRender();
            // The list is dropped first, and the loop below filters FieldList again rather than
            // reusing it.
            _renderFields = null;
            int subSectionIndex = Index;
            foreach (FieldBase f in ParentReport.FieldList)
            {
                if (f.Section == _owner.Type &&
                    f.SubSectionIndex == subSectionIndex)
                {
                    f.AfterRender();
                }
            }
        }

        /// <summary>
        /// Needs _renderFields from BeforeRender; clears the outline label and bookmark values,
        /// then resets each collected field.
        /// </summary>
        internal void ResetState()
        {
            OutlineLabel.ResetValue();
            Bookmark.ResetValue();
            foreach (FieldBase f in _renderFields)
            {
                f.ResetState();
            }
        }

        /// <summary>
        /// Fills each field's m_RenderBounds and sets _renderHeight in passes: measure, shift
        /// right, shift down, choose the height, then apply anchors.
        /// </summary>
        internal void CalculateSize()
        {
            C1FlexReport report = ParentReport;
            bool needGrowShrink = false;
            bool needHorzGrowShrink = false;

            foreach (FieldBase f in _renderFields)
            {
                // With IgnoreInvisibleFieldsInGrowShrinkSections on, hidden fields are skipped
                // entirely; with it off they take part with a zero-size box at their design
                // position.
                if (!report.BehaviorOptions.IgnoreInvisibleFieldsInGrowShrinkSections ||
                    f.Visible)
                {
                    f.m_RenderBounds.X = f.Left;
                    f.m_RenderBounds.Y = f.Top;
                    if (f.Visible)
                    {
                        f.CalculateSize();
                    }
                    else
                    {
                        f.m_RenderBounds.Width = 0;
                        f.m_RenderBounds.Height = 0;
                    }
                    if ((f.AutoHeight & AutoSizeBehavior.GrowAndShrink) != AutoSizeBehavior.None)
                    {
                        needGrowShrink = true;
                    }
                    if ((f.AutoWidth & AutoSizeBehavior.GrowAndShrink) != AutoSizeBehavior.None)
                    {
                        needHorzGrowShrink = true;
                    }
                }
            }

            // For each field, fields to its left whose design Right does not pass its Left push it
            // right, keeping the design gap. Example: prev Left 0, Right 1000, rendered right
            // 1500; current Left 1200 gets X = 1500 + 200 = 1700.
            if (needHorzGrowShrink)
            {
                _renderFields.Sort(FieldComparerX.Instance);
                for (int i = 0; i < _renderFields.Count; i++)
                {
                    FieldBase current = _renderFields[i];
                    if (!report.BehaviorOptions.IgnoreInvisibleFieldsInGrowShrinkSections ||
                        current.Visible)
                    {
                        double newLeft = 0;
                        for (int j = 0; j < i; j++)
                        {
                            FieldBase prev = _renderFields[j];
                            if (!report.BehaviorOptions.IgnoreInvisibleFieldsInGrowShrinkSections ||
                                prev.Visible)
                            {
                                // In ProportionalEvenly mode a field on the left only pushes if it
                                // also overlaps vertically; requiring its rendered right to reach
                                // newLeft makes the rightmost qualifying field win.
                                if (!FC.G(prev.Right, current.Left) &&
                                    (ParentReport.GrowShrinkMode != GrowShrinkModeEnum.ProportionalEvenly ||
                                    !(FC.LEQ(prev.Bottom, current.Top) || FC.GEQ(prev.Top, current.Bottom))) &&
                                    FC.GEQ(prev.m_RenderBounds.Right, newLeft))
                                {
                                    current.m_RenderBounds.X = prev.m_RenderBounds.Right + current.Left - prev.Right;
                                    newLeft = prev.m_RenderBounds.Right;
                                }
                            }
                        }
                    }
                }
            }

            // Starts from the design height, which is kept when no field grows or shrinks and at
            // least one field exists.
            double height = _height;
            if (needGrowShrink)
            {
                // Vertical pass, mirroring the horizontal one: design gaps above each field are
                // kept. Example: prev Bottom 800, rendered bottom 1300; current Top 1000 gets Y =
                // 1300 + 200 = 1500.
                _renderFields.Sort(FieldComparerY.Instance);
                double newTop = 0;
                for (int i = 0; i < _renderFields.Count; i++)
                {
                    FieldBase current = _renderFields[i];
                    if (!report.BehaviorOptions.IgnoreInvisibleFieldsInGrowShrinkSections ||
                        current.Visible)
                    {
                        double newHeight = 0;

                        for (int j = 0; j < i; j++)
                        {
                            FieldBase prev = _renderFields[j];
                            if (!report.BehaviorOptions.IgnoreInvisibleFieldsInGrowShrinkSections ||
                                prev.Visible)
                            {
                                if (!FC.G(prev.Bottom, current.Top) && 
                                    (ParentReport.GrowShrinkMode != GrowShrinkModeEnum.ProportionalEvenly ||
                                    !(FC.LEQ(prev.Right, current.Left) || FC.GEQ(prev.Left, current.Right))) &&
                                    FC.GEQ(prev.m_RenderBounds.Bottom, newHeight))
                                {
                                    current.m_RenderBounds.Y = prev.m_RenderBounds.Bottom + current.Top - prev.Bottom;
                                    newHeight = prev.m_RenderBounds.Bottom;
                                }
                            }
                        }
                        // newTop holds the lowest rendered bottom so far; when a field reaches it,
                        // the content height keeps that field's design distance to the band
                        // bottom. Example: _height 2000, Bottom 1800, rendered bottom 2300 gives
                        // height = 2300 + 200 = 2500.
                        if (FC.GEQ(current.m_RenderBounds.Bottom, newTop))
                        {
                            // Keep distance between Top and _height the same. Old Bottom does not work when there are multiple
                            // controls on the same position
                            height = current.m_RenderBounds.Bottom + (_height - current.Bottom);
                            newTop = current.m_RenderBounds.Bottom;
                        }
                    }
                }
            }
            else if (_renderFields.Count <= 0)
            {
                // No fields and no grow/shrink: the content needs no height, before borders are
                // added.
                height = 0;
            }
            // Half of the top and bottom border widths is added to the content height.
            height += Border.Top.ActualWidth / 2 + Border.Bottom.ActualWidth / 2;

            // The sub-section and section AutoHeight values are combined with AND, so a direction
            // is allowed only if both allow it. Example: sub-section GrowAndShrink with section
            // CanGrow gives CanGrow, so a content height of 1500 against _height 2000 renders at
            // 2000.
            switch (_autoHeight & _owner.AutoHeight)
            {
                case AutoSizeBehavior.CanGrow:
                    _renderHeight = Math.Max(_height, height);
                    break;
                case AutoSizeBehavior.GrowAndShrink:
                    _renderHeight = height;
                    break;
                case AutoSizeBehavior.CanShrink:
                    _renderHeight = Math.Min(_height, height);
                    break;
                case AutoSizeBehavior.None:
                    _renderHeight = _height;
                    break;
            }

            // This option can push the height past the AutoHeight result, down to the lowest
            // rendered bottom of a visible field.
            if (report.BehaviorOptions.IncreaseSubSectionHeightToFitFields)
            {
                double maxBottom = 0;
                for (int i = 0; i < _renderFields.Count; i++)
                {
                    FieldBase current = _renderFields[i];
                    if (current.Visible)
                    {
                        maxBottom = Math.Max(maxBottom, current.m_RenderBounds.Bottom);
                    }
                }
                _renderHeight = Math.Max(_renderHeight.Value, maxBottom);
            }

            // Anchors apply after the height is final and overwrite the Y from the vertical pass.
            // Example: _height 2000, field Top 500, Bottom 1500, _renderHeight 3000: TopAndBottom
            // gives height 3000 - 500 - 500 = 2000; Bottom with rendered height 1000 gives Y =
            // 3000 - 1000 - 500 = 1500.
            foreach (FieldBase f in _renderFields)
            {
                switch (f.Anchor)
                {
                    case AnchorEnum.Bottom:
                        f.m_RenderBounds.Y = _renderHeight.Value - f.m_RenderBounds.Height - (_height - f.Bottom);
                        break;
                    case AnchorEnum.TopAndBottom:
                        f.m_RenderBounds.Y = f.Top;
                        f.m_RenderBounds.Height = _renderHeight.Value - f.Top - (_height - f.Bottom);
                        break;
                }
            }
        }

        /// <summary>
        /// Creates this sub-section's brick, links its render object and fragment under the section
        /// brick, copies split, page-bottom, border and page-break settings, then adds bricks for
        /// visible fields only.
        /// </summary>
        internal SubSectionBrick BuildBrick(SectionBrick sectionBrick)
        {
            SubSectionBrick brick = new SubSectionBrick(this);
            brick.GrowShrinkMode = ParentReport.GrowShrinkMode;
            brick.SplitBehavior = SplitBehavior;
            brick.PrintAtPageBottom = PrintAtPageBottom;
            brick.Parent = sectionBrick;
            brick.RenderObject = new C1.Win.C1Document.RenderArea();
            brick.RenderFragment = new C1.Win.C1Document.RenderAreaFragment(brick.RenderObject);
            sectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
            sectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);
            brick.RenderObject.BordersSplitVertMode = BordersSplitVertMode;
            brick.RenderObject.BordersSplitHorzMode = BordersSplitHorzMode;
            brick.SetBorder(Border);
            brick.ForcePageBreak = ForcePageBreak;

            // Child bricks are added in this order, so fields with a lower ZOrder come first.
            _renderFields.Sort(FieldComparerRender.Instance);

            double w = 0;
            foreach (FieldBase field in _renderFields)
            {
                if (field.Visible)
                {
                    FieldBrickBase fieldBrick = field.BuildBrick(brick);
                    fieldBrick.Parent = brick;
                    brick.Children.Add(fieldBrick);
                    w = Math.Max(w, fieldBrick.Right);
                }
            }

            // The width is the rightmost visible field brick edge, 0 when none is visible; the
            // height is RenderHeight, which throws if CalculateSize has not run.
            brick.Bounds = new Rect(0, 0, w, RenderHeight);
            brick.Outline = OutlineInfo.Build(OutlineLabel, Name, OutlineParent);
            brick.RenderObject.Bookmark = Bookmark.Value;
            return brick;
        }

        internal void RefreshBrick(SubSectionBrick brick)
        {
            // The style is built once from Border and Background and reused on later calls while
            // m_StyleCache holds it.
            if (m_StyleCache.Style == null)
            {
                StyleKey key = new StyleKey();
                key.Border = Border;
                key.Background = Background;
                m_StyleCache.BuildStyle(key);
            }
            brick.RenderObject.Style.Parents = m_StyleCache.Style;

            foreach(FieldBrickBase field in brick.Fields)
            {
                field.Field.RefreshBrick(field);
            }
            // Each field brick is refreshed before the brick's link back to this sub-section is
            // cleared.
            brick.SubSection = null; // no longer needed
        }

        /// <summary>
        /// Assigns property values from the specified <see cref="ReportObject"/> to this instance of SubSection.
        /// </summary>
        /// <param name="source">Source object.</param>
        /// <param name="assignName">Indicates whether name should be copied.</param>
        public override void AssignFrom(ReportObject source, bool assignName)
        {
            // _flags is copied whole, so Visible and PrintAtPageBottom move together; the owner
            // and render data are not copied, and a source that is not a SubSection contributes
            // only the base properties.
            base.AssignFrom(source, assignName);
            SubSection s = source as SubSection;
            if (s != null)
            {
                _flags = s._flags;
                _splitBehavior = s._splitBehavior;
                _height = s._height; 
                _autoHeight = s._autoHeight;
                _forcePageBreak = s._forcePageBreak;
            }
        }

        #region Public interface

        /// <summary>
        /// Determines how the sub-section behaves when it is too high to fit in the vertical space available on the current page.
        /// </summary>
        [DefaultValue(SplitBehavior.KeepTogether)]
        [C1Category("Behavior")]
        [C1Description("SubSection.SplitBehavior", "Determines how the sub-section behaves when it is too high to fit in the vertical space available on the current page.")]
        public SplitBehavior SplitBehavior
        {
            get { return _splitBehavior; }
            set
            {
                // Each setter raises OnPropertyChanged only when the value actually changes.
                if (_splitBehavior != value)
                {
                    _splitBehavior = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Determines whether page breaks should be inserted before and/or after the sub-section.
        /// </summary>
        [DefaultValue(ForcePageBreakEnum.None)]
        [C1Category("Behavior")]
        [C1Description("SubSection.ForcePageBreak", "Determines whether page breaks should be inserted before and/or after the sub-section.")]
        public ForcePageBreakEnum ForcePageBreak
        {
            get { return _forcePageBreak; }
            set
            {
                if (_forcePageBreak != value)
                {
                    _forcePageBreak = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Field collection that belongs to the current sub-section.
        /// </summary>
        [Browsable(false)]
        public FieldCollection Fields { get { return _fields; } }

        /// <summary>
        /// Gets the sub-section's index in the parent section's sub-section collection.
        /// </summary>
        [Browsable(false)]
        public int Index
        {
            // Searches the owner's collection on every read; fields are matched to sub-sections by
            // this number, so reordering relies on SubSectionCollection renumbering them.
            get { return _owner == null ? -1 : _owner.SubSections.IndexOf(this); }
        }

        /// <summary>
        /// Gets the section that contains the subsection.
        /// </summary>
        [Browsable(false)]
        public Section ParentSection
        {
            get { return _owner; }
            internal set { _owner = value; }
        }

        /// <summary>
        /// Gets the report that contains this sub-section.
        /// </summary>
        public override C1FlexReport ParentReport
        {
            get { return _owner == null ? null : _owner.ParentReport; }
            // The report always comes from the owning section; it cannot be set on the
            // sub-section.
            internal set { throw new InvalidOperationException(); }
        }

        /// <summary>
        /// Gets or sets the height of the sub-section in twips (unit = 1/1440 inch).
        /// </summary>
        [DefaultValue(c_DefHeight)]
        [C1Category("Layout")]
        [TypeConverter(typeof(PageUnitConverter))]
        public double Height
        {
            get { return _height; }
            set
            {
                if (_height != value)
                {
                    _height = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Determines whether the sub-section will be rendered in the report.
        /// </summary>
        [DefaultValue(c_DefVisible)]
        [C1Category("Behavior")]
        [C1Description("SubSection.Visible", "Specifies whether the sub-section will be rendered in the report.")]
        public bool Visible
        {
            get { return GetFlag(c_flgVisible); }
            set
            {
                // The check goes through the getter, so the bit is written and the event raised
                // only on a real change.
                if (Visible != value)
                {
                    SetFlag(c_flgVisible, value);
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Determines how the height of the sub-section changes depending on its content.
        /// </summary>
        [DefaultValue(c_DefAutoHeight)]
        [C1Category("Layout")]
        [C1Description("SubSection.AutoHeight", "Determines how the height of the sub-section changes depending on its content.")]
        public AutoSizeBehavior AutoHeight
        {
            get { return _autoHeight; }
            set
            {
                if (_autoHeight != value)
                {
                    _autoHeight = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Determines whether the sub-section prints at the bottom of each page immediately above the page footer (for master report only).
        /// </summary>
        [DefaultValue(c_DefPrintAtPageBottom)]
        [C1Category("Layout")]
        [C1Description("SubSection.PrintAtPageBottom", "Determines whether the sub-section prints at the bottom of each page immediately above the page footer (for master report only).")]
        public bool PrintAtPageBottom
        {
            get { return GetFlag(c_flgPrintAtPageBottom); }
            set
            {
                if (PrintAtPageBottom != value)
                {
                    SetFlag(c_flgPrintAtPageBottom, value);
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the sub-section was already calculated.
        /// </summary>
        [Browsable(false)]
        public bool Calculated
        {
            get { return _renderHeight != null; }
        }

        /// <summary>
        /// Gets the render height of the sub-section in twips (unit = 1/1440 inch).
        /// </summary>
        [Browsable(false)]
        public double RenderHeight
        {
            get 
            {
                if (_renderHeight == null)
                {
                    // Reading this before CalculateSize throws, naming the sub-section in the
                    // message.
                    throw new Exception(string.Format(Strings.SubSectionRenderHeightNotCalculated, Name));
                }
                return _renderHeight.Value;
            }
        }
        #endregion
    }
}
