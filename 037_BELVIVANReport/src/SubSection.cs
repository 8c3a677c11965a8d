/*
 * Models one horizontal band of a report section with its own height, visibility, split,
 * auto-height and page-break settings, stored and loaded through a single shared props table.
 * Fields are not held directly but matched by section type and subsection index from the report's
 * field list. Rendering runs in order: BeforeRender gathers the matching fields, CalculateSize
 * lays them out and fixes the render height, BuildBrick and RefreshBrick produce the render
 * objects, and AfterRender releases the gathered list. RenderHeight throws until CalculateSize has
 * stored a value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BELVIVAN.Document.Serialization;
using BELVIVAN.Report.Rendering;
using BELVIVAN.Document;
using System.Windows;
using BELVIVAN.Report.Serialization;

namespace BELVIVAN.Report
{
    /// <summary>
    /// Specifies the part of a section identified by the <see cref="Section.Height"/> property
    /// </summary>
    public class SubSection : VisualReportObject
    {
        #region props singleton

        /// <summary>
        /// One static table serves every instance; it pairs each property key with a writer lambda
        /// and a reader lambda.
        /// </summary>
        static readonly PropsTable s_PropsTable = new PropsTable();

        class PropsTable : PropsTable<SubSection>
        {
            #region keys

            const string c_SplitBehavior = "SplitBehavior";
            const string c_Visible = "Visible";
            const string c_PrintAtPageBottom = "PrintAtPageBottom";

            const string c_Height = "Height";
            const string c_AutoHeight = "AutoHeight";

            const string c_ForcePageBreak = "ForcePageBreak";

            #endregion

            public PropsTable()
            {
                // Each writer is given the property's default as its last argument. Each reader
                // assigns the backing field directly, so loading a report raises no
                // OnPropertyChanged notifications.
                RegisterProp(c_SplitBehavior,
                    (w, o) => w.WriteEnum(c_SplitBehavior, o.SplitBehavior, SplitBehavior.KeepTogether),
                    (r, o) => { o._splitBehavior = r.ReadEnum<SplitBehavior>(); }
                    );

                // Visible and PrintAtPageBottom are stored as bits of _flags, so their readers set
                // the bit rather than a separate field.
                RegisterProp(c_Visible,
                    (w, o) => w.WriteBool(c_Visible, o.Visible, true),
                    (r, o) => r.ReadFlag(ref o._flags, c_flgVisible)
                    );

                RegisterProp(c_PrintAtPageBottom,
                    (w, o) => w.WriteBool(c_PrintAtPageBottom, o.PrintAtPageBottom, false),
                    (r, o) => r.ReadFlag(ref o._flags, c_flgPrintAtPageBottom)
                    );

                RegisterProp(c_Height,
                    (w, o) => w.WriteDouble(c_Height, o._height, c_DefHeight),
                    (r, o) => { o._height = r.ReadDouble(); }
                    );

                RegisterProp(c_AutoHeight,
                    (w, o) => w.WriteEnum(c_AutoHeight, o._autoHeight, c_DefAutoHeight),
                    (r, o) => { o._autoHeight = r.ReadEnum<AutoSizeBehavior>(); }
                    );

                RegisterProp(c_ForcePageBreak,
                    (w, o) => w.WriteEnum(c_ForcePageBreak, o._forcePageBreak, c_DefForcePageBreak),
                    (r, o) => { o._forcePageBreak = r.ReadEnum<ForcePageBreakEnum>(); }
                    );
            }
        }


        #endregion

        #region constants


        private const AutoSizeBehavior c_DefAutoHeight = AutoSizeBehavior.CanGrow;
        private const SplitBehavior c_DefSplitBehavior = SplitBehavior.KeepTogether;
        private const double c_DefHeight = 0.0;
        private const bool c_DefVisible = true;
        private const bool c_DefPrintAtPageBottom = false;
        /// <summary>
        /// The default flag set has only the Visible bit on, matching c_DefVisible true and
        /// c_DefPrintAtPageBottom false.
        /// </summary>
        private const int c_DefFlags = c_flgVisible;
        private const ForcePageBreakEnum c_DefForcePageBreak = ForcePageBreakEnum.None;

        /// <summary>
        /// Bit masks into _flags; each boolean property owns one bit.
        /// </summary>
        private const int c_flgVisible = 0x01;
        private const int c_flgPrintAtPageBottom = 0x02;
        #endregion

        /// <summary>
        /// The owning section, set by SubSectionCollection when this subsection is added or
        /// removed; null while detached.
        /// </summary>
        Section _owner;
        SubSectionFields _fields;
        int _flags = c_DefFlags;
        internal double _height = c_DefHeight;
        internal AutoSizeBehavior _autoHeight = c_DefAutoHeight;
        internal SplitBehavior _splitBehavior = c_DefSplitBehavior;
        private ForcePageBreakEnum _forcePageBreak = c_DefForcePageBreak;

        internal SubSection()
        {
            _fields = new SubSectionFields(this);
        }
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        bool GetFlag(int mask)
        {
            return Utils.GetFlag(_flags, mask);
        }

        void SetFlag(int mask, bool value)
        {
            Utils.SetFlag(ref _flags, mask, value);
        }

        /// <summary>
        /// Returns a fresh default instance with no owner and an empty field view; AssignFrom
        /// copies the settings afterwards.
        /// </summary>
        protected internal override ReportObject CreateSame()
        {
            return new SubSection();
        }

        /// <summary>
        /// Fields of this subsection gathered by BeforeRender and set to null by AfterRender.
        /// ResetState, CalculateSize and BuildBrick dereference it, so they must run between those
        /// two calls.
        /// </summary>
        private List<FieldBase> _renderFields;
        /// <summary>
        /// Null until CalculateSize stores a height; Calculated and RenderHeight read this.
        /// </summary>
        private double? _renderHeight;

        internal override void BeforeRender()
        {
            base.BeforeRender();
            _renderFields = new List<FieldBase>();

            // Index searches the owner's subsection list, so it is computed once before the loop.
            var sectionIndex = Index;

            foreach (var field in ParentReport.FieldList)
            {
                // A field belongs here when both its section type and its subsection index match
                // this subsection's position.
                if (field.Section == _owner.Type
                    && field.SubSectionIndex == sectionIndex
                    )
                {
                    _renderFields.Add(field);
                    field.BeforeRender();
                }
            }
        }

        internal override void AfterRender()
        {
            base.AfterRender();
            // The gathered list is dropped first; the loop goes back to the report's field list to
            // call AfterRender on the same matching fields.
            _renderFields = null;

            var sectionIndex = Index;

            foreach (var field in ParentReport.FieldList)
            {
                if (field.Section == _owner.Type
                    && field.SubSectionIndex == sectionIndex
                    )
                {
                    field.AfterRender();
                }
            }
        }

        /// <summary>
        /// Resets the outline label, the bookmark and each gathered field's state; it needs
        /// BeforeRender to have run.
        /// </summary>
        internal void ResetState()
        {
            OutlineLabel.ResetValue();
            Bookmark.ResetValue();

            foreach (var field in _renderFields)
            {
                field.ResetState();
            }
        }
        /// <summary>
        /// Lays the gathered fields out and stores _renderHeight. Fields start at their design
        /// position, are pushed right and then down by the fields before them when any of them
        /// grows or shrinks, the content height is adjusted by the auto-height rule, and anchored
        /// fields are finally placed against the new bottom.
        /// </summary>
        internal void CalculateSize()
        {
            var report = ParentReport;

            var havingGrowAndShrink_FGrowDown = false;
            var havingGrowAndShrink_FGrowRight = false;

            foreach (var field in _renderFields)
            {
                // With IgnoreInvisibleFieldsInGrowShrinkSections on, invisible fields are skipped
                // entirely; otherwise they take part with zero width and height.
                if (!report.BehaviorOptions.IgnoreInvisibleFieldsInGrowShrinkSections || field.Visible)
                {
                    field.m_RenderBounds.X = field.Left;
                    field.m_RenderBounds.Y = field.Top;

                    if (field.Visible)
                        field.CalculateSize();
                    else
                        field.m_RenderBounds.Width = field.m_RenderBounds.Height = 0;

                    // Records whether any field grows or shrinks in each direction, since each
                    // push pass runs only if some field needs it.
                    if ((field.AutoHeight & AutoSizeBehavior.GrowAndShrink) != 0)
                        havingGrowAndShrink_FGrowDown = true;
                    if ((field.AutoWidth & AutoSizeBehavior.GrowAndShrink) != 0)
                        havingGrowAndShrink_FGrowRight = true;

                }
            }

            //calculate GrowAndShrink horizontal
            if (havingGrowAndShrink_FGrowRight)
            {
                // Sorting by Left, with ties broken by m_RenderIndex, puts every candidate pusher
                // before the field it can push, so the inner loop only looks at earlier fields.
                _renderFields.Sort(FieldComparerX.Instance);

                for (int i = 0; i < _renderFields.Count; i++)
                {
                    var field = _renderFields[i];
                    if (!report.BehaviorOptions.IgnoreInvisibleFieldsInGrowShrinkSections || field.Visible)
                    {
                        var maxRight = 0.0;
                        for (int j = 0; j < i; j++)
                        {
                            var field2 = _renderFields[j];
                            if (!report.BehaviorOptions.IgnoreInvisibleFieldsInGrowShrinkSections || field2.Visible)
                            {
                                if (!FC.G(field2.Right, field.Left))
                                {
                                    // In ThreePassAlgorithm mode any earlier field that passes the
                                    // horizontal check can push; in other modes the two FC checks
                                    // on the vertical extents must also pass.
                                    if (report.GrowShrinkMode == GrowShrinkMode.ThreePassAlgorithm
                                        || (!FC.LEQ(field2.Bottom, field.Top)
                                            && !FC.GEQ(field2.Top, field.Bottom)
                                            )
                                        )
                                    {
                                        // maxRight starts at 0 and rises with each pusher, so the
                                        // field's final X comes from the qualifying field with the
                                        // rightmost rendered edge.
                                        if (FC.GEQ(field2.m_RenderBounds.Right, maxRight))
                                        {
                                            // Keeps the design gap between the two fields. For
                                            // example, field2 designed with Right 100 and rendered
                                            // to Right 130, and this field at Left 110, give X =
                                            // 130 + 110 - 100 = 140.
                                            field.m_RenderBounds.X
                                                = field2.m_RenderBounds.Right
                                                  + field.Left
                                                  - field2.Right;

                                            maxRight = field2.m_RenderBounds.Right;
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
            }


            // The content height starts at the design height and changes only through the vertical
            // pass or the no-fields case below.
            var renderHeight = _height;

            //calculate GrowAndShrink vertical
            if (havingGrowAndShrink_FGrowDown)
            {
                // The vertical pass mirrors the horizontal one, using Top and Bottom with the
                // horizontal extents as the overlap test.
                _renderFields.Sort(FieldComparerY.Instance);

                var maxBottom = 0.0;

                for (int i = 0; i < _renderFields.Count; i++)
                {
                    var field = _renderFields[i];
                    if (!report.BehaviorOptions.IgnoreInvisibleFieldsInGrowShrinkSections || field.Visible)
                    {

                        var maxTop = 0.0;

                        for (int j = 0; j < i; j++)
                        {
                            var field2 = _renderFields[j];
                            if (!report.BehaviorOptions.IgnoreInvisibleFieldsInGrowShrinkSections || field2.Visible)
                            {
                                if (!FC.G(field2.Bottom, field.Top))
                                {
                                    if (report.GrowShrinkMode == GrowShrinkMode.ThreePassAlgorithm
                                        || (!FC.LEQ(field2.Right, field.Left)
                                            && !FC.GEQ(field2.Left, field.Right)
                                            )
                                        )
                                    {
                                        if (FC.GEQ(field2.m_RenderBounds.Bottom, maxTop))
                                        {
                                            field.m_RenderBounds.Y
                                                = field2.m_RenderBounds.Bottom
                                                  + field.Top
                                                  - field2.Bottom;

                                            maxTop = field2.m_RenderBounds.Bottom;
                                        }
                                    }
                                }
                            }
                        }

                        // The content height follows the field with the lowest rendered bottom,
                        // plus the design space left below that field. For example, _height 50 and
                        // a field with Bottom 40 rendered down to 70 give 70 + (50 - 40) = 80.
                        if (FC.GEQ(field.m_RenderBounds.Bottom, maxBottom))
                        {
                            renderHeight
                                = field.m_RenderBounds.Bottom
                                  + (_height - field.Bottom);

                            maxBottom = field.m_RenderBounds.Bottom;
                        }
                    }
                }
            }
            else if (_renderFields.Count == 0)
                renderHeight = 0;
            

            // Adds half of the top and bottom border widths to the content height.
            renderHeight += Border.Top.ActualWidth / 2 + Border.Bottom.ActualWidth / 2;


            // Combines the subsection's and the owning section's AutoHeight with a bitwise AND
            // before choosing a rule. For example, under CanGrow a design height of 50 gives 80
            // for content 80 and 50 for content 30, while CanShrink gives 50 and 30.
            switch (_autoHeight & _owner.AutoHeight)
            {
                case AutoSizeBehavior.CanGrow:
                    _renderHeight = Math.Max(_height, renderHeight);
                    break;
                case AutoSizeBehavior.GrowAndShrink:
                    _renderHeight = renderHeight;
                    break;
                case AutoSizeBehavior.CanShrink:
                    _renderHeight = Math.Min(_height, renderHeight);
                    break;
                case AutoSizeBehavior.None:
                    _renderHeight = _height;
                    break;
            }

            // This option raises the height to cover the lowest rendered bottom among visible
            // fields, whatever the auto-height rule chose.
            if (report.BehaviorOptions.IncreaseSubSectionHeightToFitFields)
            {
                var maxBottom = 0.0;

                for (int j = 0; j < _renderFields.Count; j++)
                {
                    var field = _renderFields[j];
                    if (field.Visible)
                        maxBottom = Math.Max(maxBottom, field.m_RenderBounds.Bottom);
                }
                _renderHeight = Math.Max(_renderHeight.Value, maxBottom);
            }

            //correct positions, due to vertical anchor
            foreach (var field in _renderFields)
            {
                switch (field.Anchor)
                {

                    case AnchorEnum.Bottom:
                        field.m_RenderBounds.Y = _renderHeight.Value - field.m_RenderBounds.Height - (_height - field.Bottom);
                        break;
                    case AnchorEnum.TopAndBottom:
                        field.m_RenderBounds.Y = field.Top;
                        field.m_RenderBounds.Height = _renderHeight.Value - field.Top - (_height - field.Bottom);
                        break;
                }
            }
        }

        /// <summary>
        /// Creates this subsection's brick inside the section brick. It links a new render area and
        /// fragment into the section's children, copies the split, page-break and border settings,
        /// and adds field bricks for visible fields only. CalculateSize must have run first,
        /// because the bounds read RenderHeight.
        /// </summary>
        internal SubSectionBrick BuildBrick(SectionBrick sectionBrick)
        {

            var brick = new SubSectionBrick(this);

            brick.GrowShrinkMode = ParentReport.GrowShrinkMode;

            brick.SplitBehavior = SplitBehavior;
            brick.PrintAtPageBottom = PrintAtPageBottom;
            brick.Parent = sectionBrick;

            brick.RenderObject = new RenderArea();
            brick.RenderFragment = new RenderAreaFragment(brick.RenderObject);
            sectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
            sectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);

            brick.RenderObject.BordersSplitVertMode = BordersSplitVertMode;
            brick.RenderObject.BordersSplitHorzMode = BordersSplitHorzMode;
            brick.SetBorder(Border);

            brick.ForcePageBreak = ForcePageBreak;

            // The sort fixes the order of the child field bricks: by ZOrder, then by Top, then by
            // m_RenderIndex.
            _renderFields.Sort(FieldComparerRender.Instance);

            var maxRight = 0.0;
            foreach (var field in _renderFields)
            {
                if (field.Visible)
                {
                    var fieldBrick = field.BuildBrick(brick);
                    fieldBrick.Parent = brick;
                    brick.Children.Add(fieldBrick);
                    maxRight = Math.Max(maxRight, fieldBrick.Right);
                }
            }
            // The brick is as wide as its rightmost field brick, or 0 when no field is visible,
            // and as tall as the calculated render height.
            brick.Bounds = new Rect(0, 0, maxRight, RenderHeight);

            brick.Outline = OutlineInfo.Build(OutlineLabel, Name, OutlineParent);
            brick.RenderObject.Bookmark = Bookmark.Value;
            return brick;
        }

        /// <summary>
        /// Builds the style from the border and background only when the cache is empty, so later
        /// calls reuse it. It then refreshes each field brick and finally clears the brick's
        /// SubSection link.
        /// </summary>
        internal void RefreshBrick(SubSectionBrick brick)
        {
            if (m_StyleCache.Style == null)
            {
                var key = new StyleKey();
                key.Border = Border;
                key.Background = Background;

                m_StyleCache.BuildStyle(key);
            }
            brick.RenderObject.Style.Parents = m_StyleCache.Style;

            //refresh fields
            foreach (var brickField in brick.Fields)
            {
                brickField.Field.RefreshBrick(brickField);
            }

            brick.SubSection = null;
        }

        /// <summary>
        /// Copies this subsection's own settings only when the source is a SubSection; fields and
        /// the owning section are not copied, and no change notification is raised.
        /// </summary>
        public override void AssignFrom(ReportObject source, bool assignName)
        {
            base.AssignFrom(source, assignName);
            var otherSubSection = source as SubSection;
            if (otherSubSection != null)
            {
                // Copying _flags carries Visible and PrintAtPageBottom together.
                _flags = otherSubSection._flags;
                _splitBehavior = otherSubSection._splitBehavior;
                _height = otherSubSection._height;
                _autoHeight = otherSubSection._autoHeight;
                _forcePageBreak = otherSubSection._forcePageBreak;
            }
        }

        #region Public

        /// <summary>
        /// Specifies how the section's subsection can be split among pages.
        /// </summary>
        [DefaultValue(SplitBehavior.KeepTogether)]
        public SplitBehavior SplitBehavior
        {
            get { return _splitBehavior; }
            set
            {
                // Each setter returns early on an equal value, so OnPropertyChanged fires only for
                // a real change.
                if (_splitBehavior == value)
                    return;

                _splitBehavior = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Specifies reasons of force page break
        /// </summary>
        [DefaultValue(ForcePageBreakEnum.None)]
        public ForcePageBreakEnum ForcePageBreak
        {
            get { return _forcePageBreak; }
            set
            {
                if (_forcePageBreak == value)
                    return;

                _forcePageBreak = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets the fields that are given on this subsection
        /// </summary>
        [Browsable(false)]
        public FieldCollection Fields
        {
            get { return _fields; }
        }

        /// <summary>
        /// Gets subsection index within <see cref="ParentSection"/>
        /// </summary>
        [Browsable(false)]
        public int Index
        {
            // Returns -1 while detached; otherwise this is a linear search of the owner's list,
            // and it changes when subsections are moved or removed.
            get { return _owner != null ? _owner.SubSections.IndexOf(this) : -1; }
        }

        /// <summary>
        /// Gets the parent section where this subsection is located
        /// </summary>
        [Browsable(false)]
        public Section ParentSection
        {
            get { return _owner; }
            internal set { _owner = value; }
        }

        ///<summary>
        /// <see cref="FlexReport"/> object that corresponds to the ReportObject.
        ///</summary>
        public override FlexReport ParentReport
        {
            get { return _owner != null ? _owner.ParentReport : null; }
            // The report always comes from the owning section; setting it directly throws.
            internal set { throw new InvalidOperationException(); }
        }

   

        /// <summary>
        /// Height of the subsection in unit of dips
        /// </summary>
        [DefaultValue(c_DefHeight)]
        public double Height
        {
            get { return _height; }
            set
            {
                // Uses exact double equality, so any different value counts as a change.
                if (_height == value)
                    return;

                _height = value;
                OnPropertyChanged();
            }
        }



        /// <summary>
        /// Specifies whether to display the subsection at runtime
        /// </summary>
        [DefaultValue(c_DefVisible)]
        public bool Visible
        {
            // Visibility is read from the Visible bit of _flags.
            get { return GetFlag(c_flgVisible); }
            set
            {
                if (Visible == value)
                    return;

                SetFlag(c_flgVisible, value);
                OnPropertyChanged();
            }

        }

        /// <summary>
        /// Specifies whether the subsection can automatically grow or shrink to accommodate its contents 
        /// or grow to fill available space available from the <see cref="Height"/> property
        /// </summary>
        [DefaultValue(c_DefAutoHeight)]
        public AutoSizeBehavior AutoHeight
        {
            get { return _autoHeight; }
            set
            {
                if (_autoHeight == value)
                    return;

                _autoHeight = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Specifies whether to print the subsection at the bottom of a page.
        /// </summary>
        [DefaultValue(c_DefPrintAtPageBottom)]
        public bool PrintAtPageBottom
        {
            get { return GetFlag(c_flgPrintAtPageBottom); }
            set
            {
                if (PrintAtPageBottom == value)
                    return;

                SetFlag(c_flgPrintAtPageBottom, value);
                OnPropertyChanged();
            }
        }
        #endregion

        #region internal
        /// <summary>
        /// Gets whether the render height of the subsection has been calculated
        /// </summary>
        [Browsable(false)]
        public bool Calculated
        {
            get
            {
                return _renderHeight.HasValue;
            }
        }

        /// <summary>
        /// Gets the calculated render height of the subsection
        /// </summary>
        [Browsable(false)]
        public double RenderHeight
        {
            get
            {
                // Throws until CalculateSize has stored a height for this render pass.
                if (!_renderHeight.HasValue)
                    throw new Exception(string.Format(Strings.SubSectionRenderHeightNotCalculated, Name));

                return _renderHeight.Value;
            }
        }
        #endregion

        #region FieldComparer

        /// <summary>
        /// Orders fields for brick building: a lower ZOrder first, then a smaller Top, with equal
        /// Tops under FC.EQ ordered by m_RenderIndex.
        /// </summary>
        private class FieldComparerRender : IComparer<FieldBase>
        {
            int IComparer<FieldBase>.Compare(FieldBase x, FieldBase y)
            {
                //3rd
                var compare = x.ZOrder - y.ZOrder;
                if (compare != 0)
                    return compare; //through FieldBase.ZOrder

                //2nd
                if (FC.EQ(x.Top, y.Top))
                    return x.m_RenderIndex - y.m_RenderIndex;


                //0th
                return Math.Sign(x.Top - y.Top);
            }
            public static readonly FieldComparerRender Instance = new FieldComparerRender();
        }

        /// <summary>
        /// Orders fields by Top for the vertical pass, breaking FC.EQ ties by m_RenderIndex so the
        /// order is stable from run to run.
        /// </summary>
        private class FieldComparerY : IComparer<FieldBase>
        {
            int IComparer<FieldBase>.Compare(FieldBase x, FieldBase y)
            {
                //2nd
                if (FC.EQ(x.Top, y.Top))
                    return x.m_RenderIndex - y.m_RenderIndex;


                //0th
                return Math.Sign(x.Top - y.Top);
            }
            public static readonly FieldComparerY Instance = new FieldComparerY();
        }

        /// <summary>
        /// Orders fields by Left for the horizontal pass, with the same m_RenderIndex tie-break.
        /// </summary>
        private class FieldComparerX : IComparer<FieldBase>
        {
            int IComparer<FieldBase>.Compare(FieldBase x, FieldBase y)
            {
                //2nd
                if (FC.EQ(x.Left, y.Left))
                    return x.m_RenderIndex - y.m_RenderIndex;

                //0th
                return Math.Sign(x.Left - y.Left);
            }
            public static readonly FieldComparerX Instance = new FieldComparerX();
        }

        #endregion
    }   
}
