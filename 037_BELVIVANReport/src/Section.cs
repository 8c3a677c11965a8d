/*
 * Defines a report section that owns an ordered list of subsections and a set of fields, and turns
 * them into a measured, renderable brick. Settings are read from a legacy XML node by Import or
 * from the report format through the static property table, and AssignFrom copies them. During
 * rendering, InternalCalculateSize raises the format event, computes the fields bound to this
 * section's type and sums the heights of the visible subsections. BuildBrick then stacks the
 * subsection bricks vertically, and RefreshBrick attaches a cached style. The boolean settings
 * share one bit field, so the flag constants, GetFlag/SetFlag and the persistence readers must
 * agree on the masks.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;

using BELVIVAN.Core;
using BELVIVAN.Document;
using BELVIVAN.Document.Serialization;
using BELVIVAN.Report.Legacy;
using BELVIVAN.Report.Normalization;
using BELVIVAN.Report.Rendering;

namespace BELVIVAN.Report
{
    public class Section : VisualReportObject
    {
        #region Object Model

        /// <summary>
        /// Default values used for the fields below, for the persistence writers and for legacy
        /// import, so the three stay consistent.
        /// </summary>
        const SectionTypeEnum c_DefType             = SectionTypeEnum.Undefined;
        const ForcePageBreakEnum c_DefForcePageBreak = ForcePageBreakEnum.None;
        const SplitBehavior c_DefSplitBehavior   = SplitBehavior.KeepTogether;
        const bool c_DefVisible                     = true;
        const bool c_DefRepeat                      = false;
        const bool c_DefPrintAtPageBottom           = false;
        const bool c_DefUseColumnLayout             = true;
        /// <summary>
        /// Default bit field with Visible (1) and UseColumnLayout (8) set, giving 9; Repeat and
        /// PrintAtPageBottom start cleared.
        /// </summary>
        const int c_DefFlags                        = c_flgVisible | c_flgUseColumnLayout;
        const AutoSizeBehavior c_DefAutoHeight = AutoSizeBehavior.CanGrow;

        /// <summary>
        /// Bit masks into _flags, each a distinct power of two so the four booleans can be set and
        /// tested independently.
        /// </summary>
        const int c_flgVisible                      = 1;
        const int c_flgRepeat                       = 2;
        const int c_flgPrintAtPageBottom            = 4;
        internal const int c_flgUseColumnLayout     = 8;

        /// <summary>
        /// Creates the subsection and field collections with this section as their owner; every
        /// constructor path runs this, so both collections are never null.
        /// </summary>
        private void InitFields()
        {
            _subSections = new SubSectionCollection(this);
            _fields = new SectionFields(this);
        }

        private FlexReport _owner;
        private SectionTypeEnum _type           = c_DefType;
        private SubSectionCollection _subSections;
        private SectionFields _fields;
        /// <summary>
        /// Holds the Visible, Repeat, PrintAtPageBottom and UseColumnLayout booleans as bits; read
        /// and written only through the c_flg masks.
        /// </summary>
        private int _flags = c_DefFlags;

        private ForcePageBreakEnum _forcePageBreak      = c_DefForcePageBreak;
        private SplitBehavior _splitBehavior          = c_DefSplitBehavior;
        private string _onFormat                        = null;
        private string _onPrint                         = null;
        
        private AutoSizeBehavior _autoHeight = AutoSizeBehavior.CanGrow;

        /// <summary>
        /// Null until InternalCalculateSize runs; Calculated reports whether it has a value and
        /// RenderHeight exposes it.
        /// </summary>
        private double? _renderHeight = null;

        #endregion

        #region Legacy Import

        /// <summary>
        /// Reads a section from the legacy format, where the section has a single height and split
        /// flag; both are pushed down to the first subsection, so at least one subsection must
        /// already exist.
        /// </summary>
        internal override void Import(BELVIVAN.Document.Serialization.XmlNodeWrapperBase node)
        {
            // BASE PROPERTIES
            this._name = Legacy.Utils.ReadString(node, "Name", null);
            this._type = Legacy.Utils.ReadEnum<SectionTypeEnum>(node, "Type", this._type);

            // The legacy height belongs to the section as a whole and is stored on the first
            // subsection, so the Height getter returns it when that is the only subsection.
            this.SubSections[0]._height = Legacy.Utils.ReadDouble(node, "Height", 0);

            // unique name
            this.SubSections[0].Name = SubSections.GetUniqueName();


            // The legacy boolean maps onto the two-valued split behavior: true or missing gives
            // KeepTogether, false gives SplitIfNeeded, and the first subsection receives the same
            // value.
            bool keepTogether = Legacy.Utils.ReadBool(node, "KeepTogether", true);
            this._splitBehavior = keepTogether ? SplitBehavior.KeepTogether : SplitBehavior.SplitIfNeeded;
            this.SubSections[0]._splitBehavior = this._splitBehavior;

            // Each ReadFlag sets or clears one bit of _flags from the node, falling back to the
            // given default when the attribute is absent.
            Legacy.Utils.ReadFlag(ref this._flags, c_flgPrintAtPageBottom, node, "PrintAtPageBottom", c_DefPrintAtPageBottom);
            Legacy.Utils.ReadFlag(ref this._flags, c_flgVisible, node, "Visible", c_DefVisible);
            this._forcePageBreak = Legacy.Utils.ReadEnum<ForcePageBreakEnum>(node, "ForcePageBreak", c_DefForcePageBreak);
            // Auto-height is read once and copied to the first subsection so section and
            // subsection agree.
            _autoHeight = Legacy.Utils.ReadAutoHeight(node, AutoSizeBehavior.CanGrow);
            SubSections[0]._autoHeight = _autoHeight;
            ((C1SolidBrush)base.Background).SetColor(Legacy.Utils.ReadColor(node, "BackColor", ColorEx.Transparent));
            Legacy.Utils.ReadFlag(ref this._flags, c_flgRepeat, node, "Repeat", c_DefRepeat);
            this._tag = Legacy.Utils.ReadTag(node, "Tag", null);

            this._onFormat = Legacy.Utils.ReadString(node, "OnFormat", null);
            this._onPrint = Legacy.Utils.ReadString(node, "OnPrint", null);
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Creates a section with empty subsection and field collections, no owner and default
        /// type; it is used by CreateSame, so callers that need a subsection must fill the
        /// collection themselves.
        /// </summary>
        private Section()
        {
            this.InitFields();
        }
        /// <summary>
        /// Builds a section for a report with one initial subsection, so the collection is
        /// non-empty and SubSections[0] in Height and Import can be used.
        /// </summary>
        internal Section(FlexReport owner, SectionTypeEnum type, string name, bool visible):this()
        {
            this._owner = owner;
            this._type = type;
            this._name = name;
            // Only the Visible bit is changed; the other bits keep their defaults from c_DefFlags.
            this.SetFlag(c_flgVisible, visible);

            SubSection subSection = new SubSection() { ParentSection = this };
            _subSections.Items.Add(subSection);
        }
        #endregion

        #region Persistence
        /// <summary>
        /// One shared property table for all sections, returned by GetPropsTable; it maps each
        /// persisted name to a writer and a reader.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();

        /// <summary>
        /// Registers a writer and a reader delegate per property name for the report serializer.
        /// </summary>
        private class PropsTable : VisualReportObject.PropsTable<Section>
        {
            const string c_SubSections          = "SubSections";
            const string c_Type                 = "Type";
            const string c_ForcePageBreak       = "ForcePageBreak";
            const string c_KeepTogether         = "gKeepTogether";
            const string c_Visible              = "Visible";
            const string c_Repeat               = "Repeat";
            const string c_PrintAtPageBottom    = "PrintAtPageBottom";
            const string c_AutoHeight = "AutoHeight";
            const string c_OnFormat             = "OnFormat";
            const string c_OnPrint              = "OnPrint";
            const string c_SplitBehavior = "SplitBehavior";
            const string c_UseColumnLayout = "UseColumnLayout";

            public PropsTable()
            {
            

                // Subsections are persisted as a nested collection; the reader fills the existing
                // collection of the section being read.
                RegisterProp(c_SubSections,
                (C1WriterBase w, Section o) => { w.WriteCollection(c_SubSections, o._subSections); },
                (C1ReaderBase r, Section o) => { r.ReadCollection(o._subSections); }
                );


                RegisterProp(c_Type,
                (C1WriterBase w, Section o) => { w.WriteEnum(c_Type, o._type, c_DefType); },
                (C1ReaderBase r, Section o) => { o._type = r.ReadEnum<SectionTypeEnum>(); }
                );

                RegisterProp(c_ForcePageBreak,
                (C1WriterBase w, Section o) => { w.WriteEnum(c_ForcePageBreak, o._forcePageBreak, c_DefForcePageBreak); },
                (C1ReaderBase r, Section o) => { o._forcePageBreak = r.ReadEnum<ForcePageBreakEnum>(); }
                );

                RegisterProp(c_SplitBehavior,
                (C1WriterBase w, Section o) => { w.WriteEnum(c_SplitBehavior, o._splitBehavior, c_DefSplitBehavior); },
                (C1ReaderBase r, Section o) => { o._splitBehavior = r.ReadEnum<SplitBehavior>(); }
                );


                // Visible, Repeat, PrintAtPageBottom and UseColumnLayout are written as booleans
                // with their defaults, but read back straight into the matching bit of _flags.
                RegisterProp(c_Visible,
                (C1WriterBase w, Section o) => { w.WriteBool(c_Visible, o.Visible, c_DefVisible); },
                (C1ReaderBase r, Section o) => { r.ReadFlag(ref o._flags, c_flgVisible); }
                );

                RegisterProp(c_Repeat,
                (C1WriterBase w, Section o) => { w.WriteBool(c_Repeat, o.Repeat, c_DefRepeat); },
                (C1ReaderBase r, Section o) => { r.ReadFlag(ref o._flags, c_flgRepeat); }
                );

                RegisterProp(c_PrintAtPageBottom,
                (C1WriterBase w, Section o) => { w.WriteBool(c_PrintAtPageBottom, o.PrintAtPageBottom, c_DefPrintAtPageBottom); },
                (C1ReaderBase r, Section o) => { r.ReadFlag(ref o._flags, c_flgPrintAtPageBottom); }
                );

                RegisterProp(c_UseColumnLayout,
                (C1WriterBase w, Section o) => { w.WriteBool(c_UseColumnLayout, o.UseColumnLayout, c_DefUseColumnLayout); },
                (C1ReaderBase r, Section o) => { r.ReadFlag(ref o._flags, c_flgUseColumnLayout); }
                );


             

                // Each enum writer gets the property's default value along with the current value.
                RegisterProp(c_AutoHeight,
                (C1WriterBase w, Section o) => { w.WriteEnum<AutoSizeBehavior>(c_AutoHeight, o._autoHeight, c_DefAutoHeight); },
                (C1ReaderBase r, Section o) => { o._autoHeight = r.ReadEnum<AutoSizeBehavior>(); }
                );

                // The script texts are written only when they are not null or empty, so a section
                // without scripts leaves no entry for them.
                RegisterProp(c_OnFormat,
                (C1WriterBase w, Section o) => { w.WriteIfNotNullOrEmpty(c_OnFormat, o._onFormat); },
                (C1ReaderBase r, Section o) => { o._onFormat = r.ReadString(); }
                );

                RegisterProp(c_OnPrint,
                (C1WriterBase w, Section o) => { w.WriteIfNotNullOrEmpty(c_OnPrint, o._onPrint); },
                (C1ReaderBase r, Section o) => { o._onPrint = r.ReadString(); }
                );
            }
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        #endregion

        #region Helpers
        /// <summary>
        /// Tests whether any bit of mask is set in _flags, through the shared document helper.
        /// </summary>
        private bool GetFlag(int mask)
        {
            return BELVIVAN.Document.Utils.GetFlag(this._flags, mask);
        }

        /// <summary>
        /// Sets or clears the masked bits in _flags; the property setters call it and then raise
        /// change notification themselves.
        /// </summary>
        internal void SetFlag(int mask, bool value)
        {
            Document.Utils.SetFlag(ref this._flags, mask, value);
        }
        #endregion

        #region ReportObject overrides
        /// <summary>
        /// Returns a fresh instance through the private constructor, so it has no owner, default
        /// type and empty subsections until something like AssignFrom fills it.
        /// </summary>
        protected internal override ReportObject CreateSame()
        {
            return new Section();
        }
        #endregion

        #region Rendering
        /// <summary>
        /// Runs the base preparation first, then each subsection's, in collection order.
        /// </summary>
        internal override void BeforeRender()
        {
            base.BeforeRender();
            foreach (SubSection ss in _subSections)
            {
                ss.BeforeRender();
            }
        }

        internal override void AfterRender()
        {
            base.AfterRender();
            foreach (SubSection ss in _subSections)
            {
                ss.AfterRender();
            }
        }

        /// <summary>
        /// Fields are matched to sections by section type, not by instance, so every report field
        /// whose Section equals this Type is precalculated.
        /// </summary>
        internal void PrecalculateFields()
        {
            foreach (FieldBase field in this.ParentReport.FieldList)
            {
                if (field.Section == this.Type)
                    field.PrecalculateValues();
            }
        }

        /// <summary>
        /// Clears the evaluated outline label and bookmark of the section and of each subsection
        /// before a new measuring pass; _renderHeight is left as it is.
        /// </summary>
        internal void ResetState()
        {
            this.OutlineLabel.ResetValue();
            this.Bookmark.ResetValue();

            foreach (SubSection ss in _subSections)
            {
                ss.ResetState();
            }
        }

        /// <summary>
        /// Measures the section for one rendering pass; the order matters: state is reset, the
        /// format event fires, fields are computed, then subsections are sized, so the size
        /// reflects any changes the event handler made.
        /// </summary>
        internal void InternalCalculateSize(bool updateRunningValue, bool fireEvents = true)
        {
            this.ResetState();

            // raise format event
            if (fireEvents)
                _owner.DoOnFormatSection(this);

            // calculate fields
            foreach (FieldBase field in this.ParentReport.FieldList)
            {
                // Only fields bound to this section type that are Field instances are evaluated;
                // other FieldBase kinds are skipped here.
                if (field.Section == this.Type)
                {
                    Field f = field as Field;
                    if (f != null)
                        f.CalculateValue(updateRunningValue);
                }
            }

            // calculate sub sections
            this._renderHeight = 0;

            // Hidden subsections add nothing. For example, visible subsections of height 10 and 5
            // give 15, and a hidden one of height 8 is ignored.
            foreach (SubSection ss in _subSections)
            {
                if (ss.Visible)
                {
                    ss.CalculateSize();
                    this._renderHeight += ss.RenderHeight;
                }
            }

            // calculate own border
            this._renderHeight += (this.Border.Top.ActualWidth * 0.5f) + (this.Border.Bottom.ActualWidth * 0.5f);
        }

        /// <summary>
        /// Creates the render brick for the section: copies the layout settings, picks the column
        /// layout, then builds and stacks one brick per visible subsection.
        /// </summary>
        internal SectionBrick BuildBrick()
        {
            SectionBrick brick = new SectionBrick(this);
            brick.SectionType = this.Type;
            brick.SplitVertBehavior = this.SplitBehavior;
            brick.Repeat = this.Repeat;
            brick.PrintAtPageBottom = this.PrintAtPageBottom;

            // Report and page headers and footers never take part in column layout, whatever
            // UseColumnLayout says.
            if (this._type == SectionTypeEnum.Footer || this._type == SectionTypeEnum.Header 
                || this._type == SectionTypeEnum.PageFooter || this._type == SectionTypeEnum.PageHeader)
            {
                brick.ColumnLayout = BELVIVAN.Report.Rendering.ColumnLayout.None;
            }
            else if (UseColumnLayout)
            {
                // When the report itself has no column layout, a section that uses column layout
                // gets HeaderAndFooterOnly; otherwise it gets AllSections.
                brick.ColumnLayout = ParentReport.Layout.ColumnLayout == ColumnLayoutEnum.None ? BELVIVAN.Report.Rendering.ColumnLayout.HeaderAndFooterOnly : BELVIVAN.Report.Rendering.ColumnLayout.AllSections;   
            }
            else
            {
                brick.ColumnLayout = BELVIVAN.Report.Rendering.ColumnLayout.None;
            }

            brick.RenderObject = new RenderArea();
            // The section type is stored as an integer tag on the render object so the rendered
            // area can be traced back to its section type.
            brick.RenderObject.Tag = (int)this.Type;
            brick.RenderFragment = new RenderAreaFragment(brick.RenderObject);
            brick.RenderObject.BordersSplitVertMode = this.BordersSplitVertMode;
            brick.RenderObject.BordersSplitHorzMode = this.BordersSplitHorzMode;

            brick.SetBorder(this.Border);
            brick.ForcePageBreak = this.ForcePageBreak;

            // create subsection bricks
            double totalHeight = 0;
            double maxWidth = 0;

            // Visible subsection bricks are placed one below another starting at y = 0. With
            // heights 10 and 5 and widths 80 and 100, the first sits at y = 0 and the second at y
            // = 10, totalHeight becomes 15 and maxWidth becomes 100.
            foreach (SubSection ss in _subSections)
            {
                if (ss.Visible)
                {
                    SubSectionBrick ssb = ss.BuildBrick(brick);
                    brick.SubSections.Add(ssb);

                    Rect r = ssb.Bounds;
                    
                    ssb.Bounds = new Rect(0, totalHeight, r.Width, r.Height);
                    totalHeight += r.Height;
                    maxWidth = Math.Max(maxWidth, r.Width);
                }
            }

            // A second pass is needed because the widest subsection is known only after the first
            // loop; in the example both bricks end up 100 wide.
            foreach (SubSectionBrick ssb in brick.SubSections)
            {
                ssb.Width = maxWidth;
            }

            // The section brick spans the stacked subsections plus the brick's top and bottom
            // offsets, so in the example its height is 15 + TopOffset + BottomOffset.
            brick.Bounds = new Rect(0, 0, maxWidth, totalHeight + brick.TopOffset + brick.BottomOffset);
            brick.Outline = OutlineInfo.Build(this.OutlineLabel, this.Name, this.OutlineParent);
            brick.RenderObject.Bookmark = this.Bookmark.Value;

            return brick;
        }
        /// <summary>
        /// Attaches the section style to the brick, refreshes each subsection brick, and finally
        /// detaches the section from the brick.
        /// </summary>
        internal void RefreshBrick(SectionBrick brick)
        {
            // style
            if (m_StyleCache.Style == null)
            {
                StyleKey key = new StyleKey();
                key.Border = this.Border;
                key.Background = this.Background;

                m_StyleCache.BuildStyle(key);
            }
            brick.RenderObject.Style.Parents = m_StyleCache.Style;

            foreach (SubSectionBrick ssb in brick.SubSections)
            {
                ssb.SubSection.RefreshBrick(ssb);
            }

            // Cleared last, after the subsection bricks have been refreshed.
            brick.Section = null;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Calculates the section size.
        /// </summary>
        public void CalculateSize()
        {
            // Measures without updating running values and without raising the format event,
            // unlike the rendering path.
            this.InternalCalculateSize(false, false);
        }
        #endregion


        #region ReportObject implementation
        /// <summary>
        /// Copies the section settings on top of the base properties when the source is also a
        /// Section; type, owner and the calculated height are not copied.
        /// </summary>
        public override void AssignFrom(ReportObject source, bool assignName)
        {
            base.AssignFrom(source, assignName);

            Section s = source as Section;

            if(s != null)
            {
                this._forcePageBreak = s._forcePageBreak;
                // The whole bit field is copied, so Visible, Repeat, PrintAtPageBottom and
                // UseColumnLayout all come from the source together and no change notification is
                // raised.
                this._flags          = s._flags;
                this._onFormat       = s._onFormat;
                this._onPrint        = s._onPrint;
                this._splitBehavior = s._splitBehavior;
                this._autoHeight = s._autoHeight;

                // Subsections are copied through the collection's own AssignFrom, not by
                // reference.
                this._subSections.AssignFrom(s._subSections);
            }
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets an owner report.
        /// </summary>
        public override FlexReport ParentReport
        {
            get { return _owner; }
            internal set { _owner = value; }
        }
        /// <summary>
        /// Gets or sets a unique name of a report section.
        /// </summary>
        public override string Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }
        /// <summary>
        /// Gets or sets a type of a report section.
        /// </summary>
        public SectionTypeEnum Type
        {
            get { return this._type; }
            internal set { this._type = value; }
        }
        /// <summary>
        /// Gets a section's fields collection.
        /// </summary>
        public FieldCollection Fields
        {
            get { return this._fields; }
        }

        public SubSectionCollection SubSections
        {
            get { return this._subSections; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether a section is visible.
        /// </summary>
        [DefaultValue(true)]
        public bool Visible
        {
            get { return this.GetFlag(c_flgVisible); }
            set
            {
                // Returns early when the value is unchanged, so PropertyChanged fires only on a
                // real change; the other setters below follow the same pattern.
                if (this.Visible == value) return;

                this.SetFlag(c_flgVisible, value);
                this.OnPropertyChanged();
            }
        }
        /// <summary>
        /// Gets or sets a section height [ mm ].
        /// </summary>
        [Browsable(false)]
        public double Height
        {
            // Sums the heights of all subsections, so SubSections[0] must exist; for subsections
            // of 10 and 5 it returns 15, whether or not they are visible.
            get
            {
                double h = this.SubSections[0].Height;
                for (int i = 1; i < this._subSections.Count; i++)
                    h += this.SubSections[i].Height;
                return h;
            }
            set
            {
                // With more than one subsection there is no single height to set, so the setter
                // throws; with one subsection the value goes straight to it.
                if (this.SubSections.Count > 1)
                    throw new Exception(Strings.SectionHeightCanNotBeSet);
                this.SubSections[0].Height = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a section can grow on demand.
        /// </summary>
        [DefaultValue(AutoSizeBehavior.CanGrow)]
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
        /// Gets or sets a canGrow.
        /// </summary>
        [Obsolete("Use AutoHeight instead.")]
        [Browsable(false)]
        public bool CanGrow
        {
            // Tests the CanGrow bit of AutoHeight, and the setter sets or clears only that bit,
            // going through AutoHeight so a change is still notified.
            get { return (this.AutoHeight & AutoSizeBehavior.CanGrow) != 0; }
            set
            {
                if (value)
                    this.AutoHeight |= AutoSizeBehavior.CanGrow;
                else
                    this.AutoHeight &= ~AutoSizeBehavior.CanGrow;
            }
        }
        /// <summary>
        /// Gets or sets a canShrink.
        /// </summary>
        [Obsolete("Use AutoHeight instead.")]
        [Browsable(false)]
        public bool CanShrink
        {
            // Same bit logic as CanGrow, applied to the CanShrink bit; both bits can be set at the
            // same time.
            get { return (this.AutoHeight & AutoSizeBehavior.CanShrink) != 0; }
            set
            {
                if (value)
                    this.AutoHeight |= AutoSizeBehavior.CanShrink;
                else
                    this.AutoHeight &= ~AutoSizeBehavior.CanShrink;
            }
        }
        /// <summary>
        /// Gets or sets a keepTogether.
        /// </summary>
        [Browsable(false)]
        [Obsolete("Use SplitBehavior instead.")]
        public bool KeepTogether
        {
            // True only for KeepTogether; setting false stores SplitIfNeeded through the
            // SplitBehavior property.
            get { return this._splitBehavior == SplitBehavior.KeepTogether; }
            set { this.SplitBehavior = value ? SplitBehavior.KeepTogether : SplitBehavior.SplitIfNeeded; }
        }

        /// <summary>
        /// Gets or sets a SplitBehavior.
        /// </summary>
        [DefaultValue(SplitBehavior.KeepTogether)]
        public SplitBehavior SplitBehavior
        {
            get { return this._splitBehavior; }
            set
            {
                if (this._splitBehavior == value)
                    return;

                this._splitBehavior = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a forcePageBreak.
        /// </summary>
        [DefaultValue(ForcePageBreakEnum.None)]
        public ForcePageBreakEnum ForcePageBreak
        {
            get { return this._forcePageBreak; }
            set
            {
                if (this._forcePageBreak == value)
                    return;
                this._forcePageBreak = value;
                this.OnPropertyChanged();
            }
        }
        /// <summary>
        /// Gets or sets a repeatOnNewPage.
        /// </summary>
        [DefaultValue(false)]
        public bool Repeat
        {
            get { return this.GetFlag(c_flgRepeat); }
            set
            {
                if (this.Repeat == value)
                    return;
                this.SetFlag(c_flgRepeat, value);
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a printAtBottom.
        /// </summary>
        [DefaultValue(false)]
        public bool PrintAtPageBottom
        {
            get { return this.GetFlag(c_flgPrintAtPageBottom); }
            set
            {
                if (this.PrintAtPageBottom == value)
                    return;
                this.SetFlag(c_flgPrintAtPageBottom, value);
                this.OnPropertyChanged();
            }
        }

        [DefaultValue(true)]
        public bool UseColumnLayout
        {
            get { return this.GetFlag(c_flgUseColumnLayout); }
            set
            {
                if (this.UseColumnLayout == value)
                    return;
                this.SetFlag(c_flgUseColumnLayout, value);
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a Report's script OnFormat.
        /// </summary>
        [DefaultValue(null)]
        public string OnFormat
        {
            get { return this._onFormat; }
            set
            {
                if (this._onFormat == value)
                    return;

                this._onFormat = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a Report's script OnPrint.
        /// </summary>
        [DefaultValue(null)]
        public string OnPrint
        {
            get { return this._onPrint; }
            set
            {
                if (this._onPrint == value)
                    return;

                this._onPrint = value;
                this.OnPropertyChanged();
            }
        }
        /// <summary>
        /// Gets a value indicating whether a section has been calculated.
        /// </summary>
        public bool Calculated
        {
            // Becomes true once InternalCalculateSize has run and stays true afterwards.
            get { return this._renderHeight.HasValue; }
        }
        /// <summary>
        /// Gets a section's calculated height.
        /// </summary>
        public double RenderHeight
        {
            get
            {
                // Returns -1 when the section has no report, the master report is missing, the
                // master report is neither initializing nor calculating, or the section has not
                // been measured yet; otherwise it returns the measured height.
                var r = ParentReport?.MasterReport;
                if(r == null || (r.BusyState == C1DocumentSourceBusyState.Initializing || r.BusyState == C1DocumentSourceBusyState.Calculating)==false)
                    return -1;

                if (this._renderHeight.HasValue == false)
                    return -1;
                
                return this._renderHeight.Value;
            }
        }
        #endregion
    }
}
