/*
 * Models one report section: an ordered list of subsections plus section-wide settings such as
 * visibility, repeat, page-bottom printing and column use (packed as bits in one int), split and
 * auto-height behavior, forced page breaks and script text. Settings arrive either from a legacy
 * XML node through Import or through a static property table of writer and reader lambdas. The
 * rendering path runs through InternalCalculateSize, which resets evaluation state, optionally
 * fires the format event, evaluates this section's fields and sums visible subsection heights;
 * BuildBrick then stacks subsection bricks vertically, and RefreshBrick applies a cached style.
 * RenderHeight exposes the computed height only while the master report is formatting or
 * rendering.
 */
using C1.Win.Document.Serialization;
using System;
using System.ComponentModel;
using C1.Win.FlexReport.Rendering;
using C1.Win.Document;
using C1.Win.Interop;
using C1.Win.FlexReport.Properties;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// The section to add to a report.
    /// </summary>
	public class Section : VisualReportObject
	{
		#region Legacy import
		/// <summary>
		/// Fills the section from a legacy XML node; the legacy format has one height,
		/// keep-together and auto-height per section, so those values are written onto subsection
		/// 0, which must already exist in the collection.
		/// </summary>
		internal override void Import(XmlNodeWrapperBase node)
		{
			this._name = Legacy.Utils.ReadString(node, "Name", null);
			this._type = Legacy.Utils.ReadEnum<SectionTypeEnum>(node, "Type", this._type);
			// A missing Height attribute gives a zero-height first subsection.
			this._subSections[0]._height = Legacy.Utils.ReadDouble(node, "Height", 0d);
			// The first subsection gets a name generated by its collection rather than one read
			// from the node.
			this._subSections[0].Name = this._subSections.GetUniqueName();
			// The legacy boolean defaults to true and maps onto the enum: true gives KeepTogether,
			// false gives SplitIfNeeded.
			if (Legacy.Utils.ReadBool(node, "KeepTogether", true))
				this._splitBehavior = SplitBehavior.KeepTogether;
			else
				this._splitBehavior = SplitBehavior.SplitIfNeeded;
			// The same split behavior is copied to subsection 0 so the section and its only
			// subsection agree after import.
			this._subSections[0]._splitBehavior = this._splitBehavior;
			// ReadFlag sets or clears a single bit of _flags from the node; each flag read here
			// passes its own default.
			Legacy.Utils.ReadFlag(ref _flags, c_flgPrintAtPageBottom, node, "PrintAtPageBottom", false);
			Legacy.Utils.ReadFlag(ref _flags, c_flgVisible, node, "Visible", true);
			this._forcePageBreak = Legacy.Utils.ReadEnum<ForcePageBreakEnum>(node, "ForcePageBreak", ForcePageBreakEnum.None);
			// A node without auto-height information yields CanGrow, matching c_DefAutoHeight.
			this._autoHeight = Legacy.Utils.ReadAutoHeight(node, AutoSizeBehavior.CanGrow);
			this._subSections[0]._autoHeight = this._autoHeight;
			((C1SolidBrush)Background).SetColor(Legacy.Utils.ReadColor(node, "BackColor", C1Colors.Transparent));
			Legacy.Utils.ReadFlag(ref this._flags, c_flgRepeat, node, "Repeat", false);
			this._tag = Legacy.Utils.ReadTag(node, "Tag", null);
			// Script text for the format and print events is stored as plain strings; nothing here
			// parses it.
			this._onFormat = Legacy.Utils.ReadString(node, "OnFormat", null);
			this._onPrint = Legacy.Utils.ReadString(node, "OnPrint", null);
		}
		#endregion

		/// <summary>
		/// These defaults are handed to the property-table writers and used in the DefaultValue
		/// attributes of the matching properties.
		/// </summary>
		const SectionTypeEnum c_DefType = SectionTypeEnum.Undefined;
		const ForcePageBreakEnum c_DefForcePageBreak = ForcePageBreakEnum.None;
		const SplitBehavior c_DefSplitBehavior = SplitBehavior.KeepTogether;
		const bool c_DefVisible = true;
		const bool c_DefRepeat = false;
		const bool c_DefPrintAtPageBottom = false;
		const bool c_DefUseColumnLayout = true;
		/// <summary>
		/// Equals 1 | 8 = 9: Visible and UseColumnLayout start on, Repeat and PrintAtPageBottom
		/// start off, matching the boolean defaults above.
		/// </summary>
		const int c_DefFlags = c_flgVisible | c_flgUseColumnLayout;
		const AutoSizeBehavior c_DefAutoHeight = AutoSizeBehavior.CanGrow;

		/// <summary>
		/// Each boolean setting owns one bit of _flags; GetFlag and SetFlag take these masks.
		/// </summary>
		const int c_flgVisible = 1 << 0;
        const int c_flgRepeat = 1 << 1;
        const int c_flgPrintAtPageBottom = 1 << 2;
        /// <summary>
        /// Internal, unlike the other masks, so code outside this class can pass it to SetFlag.
        /// </summary>
        internal const int c_flgUseColumnLayout = 1 << 3;

        /// <summary>
        /// The owning report; set by the internal constructor or the ParentReport setter, and
        /// needed by InternalCalculateSize when events are fired.
        /// </summary>
        C1FlexReport _owner;
        SubSectionCollection _subSections;
        SectionFields _fields;
		SectionTypeEnum _type = c_DefType;
		ForcePageBreakEnum _forcePageBreak;
		string _onFormat;
		string _onPrint;
		int _flags = c_DefFlags;

		/// <summary>
		/// Null until InternalCalculateSize assigns it; Calculated and RenderHeight test HasValue.
		/// </summary>
		double? _renderHeight;
		AutoSizeBehavior _autoHeight = c_DefAutoHeight;
		SplitBehavior _splitBehavior = c_DefSplitBehavior;

        /// <summary>
        /// Creates the two collections but no subsection; CreateSame uses this form.
        /// </summary>
        Section()
        {
            this._subSections = new SubSectionCollection(this);
            this._fields = new SectionFields(this);
        }

        /// <summary>
        /// Unlike the private constructor, this one adds exactly one subsection linked back to this
        /// section, which Height and Import rely on when they index subsection 0.
        /// </summary>
        internal Section(C1FlexReport owner, SectionTypeEnum type, string name, bool visible) : this()
        {
            this._owner = owner;
            this._type = type;
            this._name = name;
            SetFlag(c_flgVisible, visible);
            SubSection ss = new SubSection() {ParentSection = this};
            this._subSections.Items.Add(ss);
        }
        #region IC1ObjectState
        /// <summary>
        /// Every Section shares one static table, so registration runs once.
        /// </summary>
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        static readonly PropsTable s_PropsTable = new PropsTable();
        /// <summary>
        /// Each RegisterProp call pairs a property name with a writer lambda and a reader lambda
        /// that act on a Section instance.
        /// </summary>
        class PropsTable : VisualReportObject.PropsTable<Section>
        {
            const string c_SubSections = "SubSections";
            const string c_Type = "Type";
            const string c_ForcePageBreak = "ForcePageBreak";
            const string c_KeepTogether = "gKeepTogether";
            const string c_Visible = "Visible";
            const string c_Repeat = "Repeat";
            const string c_PrintAtPageBottom = "PrintAtPageBottom";
            const string c_AutoHeight = "AutoHeight";
            const string c_OnFormat = "OnFormat";
            const string c_OnPrint = "OnPrint";
            const string c_SplitBehavior = "SplitBehavior";
            const string c_UseColumnLayout = "UseColumnLayout";

            public PropsTable()
            {
                // The reader loads entries into the section's existing collection rather than
                // replacing it.
                RegisterProp(c_SubSections,
                    (w, o) => w.WriteCollection(c_SubSections, o._subSections, false, false, false, true),
                    (r, o) => r.ReadCollection(o._subSections, null));
                RegisterProp(c_Type,
                    (w, o) => w.WriteEnum<SectionTypeEnum>(c_Type, o._type, c_DefType),
                    (r, o) => o._type = r.ReadEnum<SectionTypeEnum>());
                RegisterProp(c_ForcePageBreak,
                    (w, o) => w.WriteEnum<ForcePageBreakEnum>(c_ForcePageBreak, o._forcePageBreak, c_DefForcePageBreak),
                    (r, o) => o._forcePageBreak = r.ReadEnum<ForcePageBreakEnum>());
                RegisterProp(c_SplitBehavior,
                    (w, o) => w.WriteEnum<SplitBehavior>(c_SplitBehavior, o._splitBehavior, c_DefSplitBehavior),
                    (r, o) => o._splitBehavior = r.ReadEnum<SplitBehavior>());

                // Writers go through the public getters, while readers change the bit in _flags
                // directly, bypassing the setters so no OnPropertyChanged fires during loading.
                RegisterProp(c_Visible,
                    (w, o) => w.WriteBool(c_Visible, o.Visible, c_DefVisible),
                    (r, o) => r.ReadFlag(ref o._flags, c_flgVisible));
                RegisterProp(c_Repeat,
                    (w, o) => w.WriteBool(c_Repeat, o.Repeat, c_DefRepeat),
                    (r, o) => r.ReadFlag(ref o._flags, c_flgRepeat));
                RegisterProp(c_PrintAtPageBottom,
                    (w, o) => w.WriteBool(c_PrintAtPageBottom, o.PrintAtPageBottom, c_DefPrintAtPageBottom),
                    (r, o) => r.ReadFlag(ref o._flags, c_flgPrintAtPageBottom));
                RegisterProp(c_UseColumnLayout,
                    (w, o) => w.WriteBool(c_UseColumnLayout, o.UseColumnLayout, c_DefUseColumnLayout),
                    (r, o) => r.ReadFlag(ref o._flags, c_flgUseColumnLayout));

                RegisterProp(c_AutoHeight,
                    (w, o) => w.WriteEnum<AutoSizeBehavior>(c_AutoHeight, o._autoHeight, c_DefAutoHeight),
                    (r, o) => o._autoHeight = r.ReadEnum<AutoSizeBehavior>());
                // Script strings are written only when they are non-empty, so absent text reads
                // back as null.
                RegisterProp(c_OnFormat,
                    (w, o) => w.WriteIfNotNullOrEmpty(c_OnFormat, o._onFormat),
                    (r, o) => o._onFormat = r.ReadString());
                RegisterProp(c_OnPrint,
                    (w, o) => w.WriteIfNotNullOrEmpty(c_OnPrint, o._onPrint),
                    (r, o) => o._onPrint = r.ReadString());
            }
        }
        #endregion
        /// <summary>
        /// Tests one bit of _flags; mask is one of the c_flg constants.
        /// </summary>
        bool GetFlag(int mask)
        {
            return Utils.GetFlag(_flags, mask);
        }

        /// <summary>
        /// Sets or clears the masked bit without raising a change notification; the public setters
        /// add that themselves.
        /// </summary>
        internal void SetFlag(int mask, bool value)
        {
            Utils.SetFlag(ref _flags, mask, value);
        }
        #region ReportObject overrides
        /// <summary>
        /// Creates the same type of report object as this one.
        /// </summary>
        protected internal override ReportObject CreateSame()
        {
            // The copy has no owner and no subsections; callers must supply both, for example
            // through AssignFrom.
            return new Section();
        }
        /// <summary>
        /// The base object is prepared first, then each subsection in collection order; AfterRender
        /// mirrors this.
        /// </summary>
        internal override void BeforeRender()
        {
            base.BeforeRender();
            foreach (SubSection ss in _subSections)
                ss.BeforeRender();
        }
        internal override void AfterRender()
        {
            base.AfterRender();
            foreach (SubSection ss in _subSections)
                ss.AfterRender();
        }
        #endregion
        #region internal rendering
        /// <summary>
        /// Fields are matched by comparing their Section value with this section's Type across the
        /// whole report's FieldList, not by membership in _fields.
        /// </summary>
        internal void PrecalculateFields()
        {
            foreach (FieldBase f in ParentReport.FieldList)
            {
                if (f.Section == Type)
                    f.PrecalculateValues();
            }
        }
        /// <summary>
        /// Clears the evaluated outline label and bookmark, then each subsection's state, so values
        /// from a previous pass do not leak into the next.
        /// </summary>
        internal void ResetState() // reset evaluation context
        {
            OutlineLabel.ResetValue();
            Bookmark.ResetValue();
            foreach (SubSection ss in _subSections)
                ss.ResetState();
        }
        /// <summary>
        /// Recomputes _renderHeight: reset state, optionally fire the format event, evaluate this
        /// section's fields, then sum heights; updateRunningValue is passed on to each field's
        /// calculation.
        /// </summary>
        internal void InternalCalculateSize(bool updateRunningValue, bool fireEvents = true)
        {
            ResetState();
            // CalculateSize passes false here, so a public size request does not trigger the
            // format event.
            if (fireEvents) _owner.DoOnFormatSection(this);
            // Only entries that are Field instances are evaluated; other FieldBase kinds for this
            // section type are skipped.
            foreach (FieldBase f in ParentReport.FieldList)
            {
                if (f.Section == Type)
                {
                    Field f2 = f as Field;
                    if (f2 != null)
                        f2.CalculateValue(updateRunningValue);
                }
            }
            // Starting at zero marks the section as calculated even when no subsection is visible.
            _renderHeight = 0;
            foreach (SubSection ss in _subSections)
            {
                if (ss.Visible)
                {
                    // Each visible subsection measures itself first; hidden ones contribute
                    // nothing.
                    ss.CalculateSize();
                    _renderHeight += ss.RenderHeight;
                }
            }
            // Adds half of the combined top and bottom border widths; for example visible
            // subsections of 100 and 50 with borders of 2 and 4 give 150 + 3 = 153.
            _renderHeight += (Border.Top.ActualWidth + Border.Bottom.ActualWidth) / 2d;
        }
        /// <summary>
        /// Produces the render brick: copies layout flags, chooses a column layout, creates the
        /// render area, then stacks the bricks of visible subsections.
        /// </summary>
        internal SectionBrick BuildBrick()
        {
            SectionBrick brick = new SectionBrick(this);
            
            #region properties
            brick.SectionType = Type;
            brick.SplitVertBehavior = SplitBehavior;
            
            brick.Repeat = Repeat;
            brick.PrintAtPageBottom = PrintAtPageBottom;

            // Report and page headers and footers never use columns, whatever UseColumnLayout
            // says.
            if (_type == SectionTypeEnum.Footer || _type == SectionTypeEnum.Header
                                                || _type == SectionTypeEnum.PageFooter || _type == SectionTypeEnum.PageHeader)
            {
                brick.ColumnLayout = ColumnLayout.None;
            }
            else if (UseColumnLayout)
            {
                // Only a horizontal report layout gives Horizontal; any other value of the report
                // setting maps to Vertical.
                brick.ColumnLayout = ParentReport.Layout.ColumnLayout == ColumnLayoutEnum.Horizontal
                    ? ColumnLayout.Horizontal
                    : ColumnLayout.Vertical;
            }
            else
            {
                brick.ColumnLayout = ColumnLayout.None;
            }
            #endregion
            #region render object
            brick.RenderObject = new RenderArea();
            brick.RenderObject.Tag = (int)Type; // to find it when column header is repeated
            brick.RenderFragment = new RenderAreaFragment(brick.RenderObject);
            brick.RenderObject.BordersSplitVertMode = this.BordersSplitVertMode;
            brick.RenderObject.BordersSplitHorzMode = this.BordersSplitHorzMode;
            #endregion
            #region style
            brick.SetBorder(Border);
            #endregion
            #region page break
            brick.ForcePageBreak = this.ForcePageBreak;
            #endregion
            #region subsections
            // t is the running top offset of the next subsection brick and maxw the widest brick
            // seen so far.
            double t = 0, maxw = 0;
            foreach (SubSection ss in this._subSections)
            {
                if (!ss.Visible)
                    continue;
                SubSectionBrick ssBrick = ss.BuildBrick(brick);
                brick.SubSections.Add(ssBrick);
                Rect rect = ssBrick.Bounds;
                // Each brick is moved to the left edge at the current offset; heights 20 and 30
                // give tops 0 and 20 and leave t at 50.
                ssBrick.Bounds = new Rect(0.0, t, rect.Width, rect.Height);
                t += rect.Height;
                maxw = Math.Max(maxw, rect.Width);
            }
            // A second pass widens every subsection brick to the widest one so the stack has a
            // uniform width.
            foreach (SubSectionBrick ss in brick.SubSections)
            {
                ss.Width = maxw;
            }
            // The section height is the stacked height plus the brick's top and bottom offsets;
            // with t = 50 and offsets 1 and 2 the bounds are 53 high.
            brick.Bounds = new Rect(0.0, 0.0, maxw, t + brick.TopOffset + brick.BottomOffset);
            // The outline entry is built from the evaluated outline label, the section name and
            // the outline parent.
            brick.Outline = OutlineInfo.Build(OutlineLabel, this.Name, OutlineParent);
            brick.RenderObject.Bookmark = Bookmark.Value;
            #endregion
            return brick;
        }

        /// <summary>
        /// Attaches the style to an already built brick and its subsection bricks, then sets the
        /// brick's Section reference to null.
        /// </summary>
        internal void RefreshBrick(SectionBrick brick)
        {
            // The style is built only when the cache is empty, from the current border and
            // background; later calls reuse it.
            if (m_StyleCache.Style == null)
            {
                StyleKey key = new StyleKey()
                {
                    Border = Border,
                    Background = Background
                };
                m_StyleCache.BuildStyle(key);
            }
            brick.RenderObject.Style.Parents = m_StyleCache.Style;
            foreach (SubSectionBrick ssb in brick.SubSections)
            {
                // Each subsection brick is refreshed by the subsection it came from.
                ssb.SubSection.RefreshBrick(ssb);
            }
            brick.Section = null;
        }
        #endregion
        #region public methods
        /// <summary>
        /// Calculates section's size by totaling size of each subsection.
        /// </summary>
        public void CalculateSize()
        {
            // Measures without updating running values and without firing the format event.
            InternalCalculateSize(false, false);
        }

        /// <summary>
        /// Copies properties from another object.
        /// If assignName set to false then the Name property will not be changed.
        /// </summary>
        /// <param name="source">Report object to copy the properties from.</param>
        /// <param name="assignName">Whether to set the Name property (false by default).</param>
        public override void AssignFrom(ReportObject source, bool assignName)
        {
            // After the base copy, the section-specific settings are copied; Type and the owner
            // are not copied here.
            base.AssignFrom(source, assignName);
            Section s = source as Section;
            // ReportObject.AssignFrom already checks for null, but apparently Code Analysis doesn"t know about that.
            if (s != null)
            {
                this._forcePageBreak = s._forcePageBreak;
                // Copying the whole int transfers all four boolean settings at once, Visible
                // included.
                this._flags = s._flags;
                this._onFormat = s._onFormat;
                this._onPrint = s._onPrint;
                this._splitBehavior = s._splitBehavior;
                this._autoHeight = s._autoHeight;
                // Subsections are copied through the collection's own AssignFrom rather than by
                // sharing the source's list.
                this._subSections.AssignFrom(s._subSections);
            }
        }
		#endregion
        #region public properties
        /// <summary>
        /// The report the section belongs to.
        /// </summary>
        public override C1FlexReport ParentReport
        {
            get
            {
                // Returns the owner set at construction or through the internal setter; null for a
                // section made by CreateSame until one is set.
                return this._owner;
            }
            internal set
            {
                this._owner = value;
            }
        }

        /// <summary>
        /// The name of the section.
        /// </summary>
        public override string Name
        {
            get
            {
                // Name only forwards to the base implementation in both directions.
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }

        /// <summary>
        /// The type of the section.
        /// </summary>
        [Browsable(false)]
        public SectionTypeEnum Type
        {
            get
            {
                return _type;
            }
            internal set
            {
                _type = value;
            }
        }

        /// <summary>
        /// A collection of <see cref="Field"/> objects belonging to this section.
        /// </summary>
        [Browsable(false)]
        public FieldCollection Fields
        {
            get { return _fields; }
        }

        /// <summary>
        /// A collection of <see cref="SubSection"/> objects belonging to the section.
        /// </summary>
        [Browsable(false)]
        public SubSectionCollection SubSections
        {
            get { return _subSections; }
        }

        /// <summary>
        /// Whether the section is visible in rendered document.
        /// </summary>
        [DefaultValue(c_DefVisible), C1Category("Behavior")]
        [C1Description("Section.Visible", "Specifies whether the section will be rendered in the report.")]
        public bool Visible
        {
            get { return GetFlag(c_flgVisible); }
            set
            {
                // Assigning the current value returns early, so OnPropertyChanged fires only on a
                // real change; the other setters follow the same rule.
                if (Visible == value)
                    return;
                SetFlag(c_flgVisible, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Height of the section.
        /// </summary>
        [Browsable(false)]
        public double Height
        {
            get
            {
                // Sums the design heights of all subsections, including hidden ones; for example
                // 1.5 and 2 give 3.5. An empty collection makes the indexer throw.
                double h = SubSections[0].Height;
                for (int i = 1; i < this._subSections.Count; i++)
                    h += SubSections[i].Height;
                return h;
            }
            set
            {
                // With more than one subsection the setter throws instead of distributing the
                // value; with one, the value goes straight to it.
                if (SubSections.Count > 1)
                    throw new Exception(Strings.SectionHeightCanNotBeSet);
                SubSections[0].Height = value;
            }
        }

		/// <summary>
		/// Determines how the height of the section changes depending on its content.
		/// </summary>
		[DefaultValue(c_DefAutoHeight), C1Category("Layout")]
        [C1Description("Section.AutoHeight", "Determines how the height of the section changes depending on its content.")]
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
        /// Determines whether the section can stretch.
        /// </summary>
        [Obsolete("Use AutoHeight instead.")]
        [Browsable(false)]
        public bool CanGrow
        {
            get
            {
                // True when the CanGrow bit is present in AutoHeight, whatever other bits are set.
                return (AutoHeight & AutoSizeBehavior.CanGrow) != 0;
            }
            set
            {
                // Goes through the AutoHeight setter so the change notification fires; the
                // CanShrink bit is left untouched.
                if (value)
                    AutoHeight |= AutoSizeBehavior.CanGrow;
                else
                    AutoHeight &= ~AutoSizeBehavior.CanGrow;
            }
        }

        /// <summary>
        /// Determines whether the section can shrink.
        /// </summary>
        [Obsolete("Use AutoHeight instead.")]
        [Browsable(false)]
        public bool CanShrink
        {
            get
            {
                // True when the CanShrink bit is present, independent of CanGrow.
                return (AutoHeight & AutoSizeBehavior.CanShrink) != 0;
            }
            set
            {
                if (value)
                    AutoHeight |= AutoSizeBehavior.CanShrink;
                else
                    AutoHeight &= ~AutoSizeBehavior.CanShrink;
            }
        }

        /// <summary>
        /// Determines whether the section can be broken in 2 parts by a page break.
        /// </summary>
        [Browsable(false)]
        [Obsolete("Use SplitBehavior instead.")]
        public bool KeepTogether
        {
            get
            {
                // Reads true only for KeepTogether; any other split behavior reads false.
                return _splitBehavior == SplitBehavior.KeepTogether;
            }
            set
            {
                // False maps to SplitIfNeeded, and the assignment goes through the SplitBehavior
                // setter so notification still fires.
                SplitBehavior = value ? SplitBehavior.KeepTogether : SplitBehavior.SplitIfNeeded;
            }
        }
        /// <summary>
        /// Determines how the section behaves when it is too high to fit in the vertical space available on the current page.
        /// </summary>
        [DefaultValue(c_DefSplitBehavior), C1Category("Behavior")]
        [C1Description("Section.SplitBehavior", "Determines how the section behaves when it is too high to fit in the vertical space available on the current page.")]
        public SplitBehavior SplitBehavior
        {
            get { return _splitBehavior; }
            set
            {
                if (_splitBehavior == value)
                    return;
                _splitBehavior = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Determines whether page breaks should be inserted before and/or after the section.
        /// </summary>
        [DefaultValue(c_DefForcePageBreak), C1Category("Behavior")]
        [C1Description("Section.ForcePageBreak", "Determines whether page breaks should be inserted before and/or after the section.")]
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
        /// Determines whether the section is repeated at the top or bottom of each page (for GroupHeader, GroupFooter and ReportFooter sections only).
        /// </summary>
        [DefaultValue(c_DefRepeat), C1Category("Layout")]
        [C1Description("Section.Repeat", "Determines whether the section is repeated at the top or bottom of each page (for GroupHeader, GroupFooter and ReportFooter sections only).")]
        public bool Repeat
        {
            get { return GetFlag(c_flgRepeat); }
            set
            {
                if (Repeat == value)
                    return;
                SetFlag(c_flgRepeat, value);
                OnPropertyChanged();
            }
        }

		/// <summary>
		/// Determines whether the section prints at the bottom of each page immediately above the page footer (for master report only).
		/// </summary>
		[DefaultValue(c_DefPrintAtPageBottom), C1Category("Layout")]
        [C1Description("Section.PrintAtPageBottom", "Determines whether the section prints at the bottom of each page immediately above the page footer (for master report only).")]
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

        /// <summary>
        /// Determines whether the section uses column layout defined by <c>Layout.Columns</c> and <c>Layout.ColumnLayout</c> properties (for group and detail sections of master report only).
        /// </summary>
        [DefaultValue(c_DefUseColumnLayout), C1Category("Layout")]
        [C1Description("Section.UseColumnLayout", "Determines whether the section uses column layout defined by Layout.Columns and Layout.ColumnLayout properties (for group and detail sections of master report only).")]
        public bool UseColumnLayout
        {
            get { return GetFlag(c_flgUseColumnLayout); }
            set
            {
                if (UseColumnLayout == value)
                    return;
                SetFlag(c_flgUseColumnLayout, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The VBScript code executed before the section is formatted.
        /// </summary>
        [DefaultValue(null), C1Category("Script")]
        [C1Description("Section.OnFormat", "The VBScript code executed before the section is formatted.")]
        public string OnFormat
        {
            get { return _onFormat; }
            set
            {
                if (_onFormat == value)
                    return;
                _onFormat = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The VBScript code executed before the section is printed (after it is formatted).
        /// </summary>
        [DefaultValue(null), C1Category("Script")]
        [C1Description("Section.OnPrint", "The VBScript code executed before the section is printed (after it is formatted).")]
        public string OnPrint
        {
            get { return _onPrint; }
            set
            {
                if (_onPrint == value)
                    return;
                _onPrint = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Determines whether the section height has been calculated.
        /// </summary>
        [Browsable(false)]
        public bool Calculated
        {
            // True once InternalCalculateSize has assigned _renderHeight; nothing in this class
            // sets it back to null.
            get { return _renderHeight.HasValue; }
        }

        /// <summary>
        /// The height calculated for the current viewing area (used for printing report in Preview).
        /// </summary>
        [Browsable(false)]
        public double RenderHeight
        {
            get
            {
                // Uses the master report's busy state, so a section of a nested report is also
                // gated by its master.
                C1FlexReport rep = ParentReport?.MasterReport;
                // Outside formatting or rendering, or with no owner or master, the property
                // returns -1 instead of a possibly stale height.
                if (rep == null || (rep.BusyState != C1DocumentSourceBusyState.BusyFormatting
                                    && rep.BusyState != C1DocumentSourceBusyState.BusyRendering))
                {
                    return -1;
                }

                // During formatting or rendering calculate report size must be set.
                if (!_renderHeight.HasValue)
                    return -1;
                
                // The value InternalCalculateSize last computed, including the border allowance.
                return _renderHeight.Value;
            }
        }
        #endregion
    }
}
