using System;
using C1.Win.C1Document;
using C1.Win.Localization;
using C1.Win.C1Document.Serialization;
using C1.Win.Interop;
using System.ComponentModel;
using C1.Win.FlexReport.Rendering;
using C1.Win.FlexReport.Legacy;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Represents a section of the FlexReport.
	/// </summary>
	/// <remarks>
	/// Normally, a report does not need more than a few sections. In most cases, a report contains only a few sections: 
	/// header (which signals the beginning of the report), footer (which indicates the end of the report), 
	/// page headers and page footers (optional, typically display page numbers and current date), and 
	/// data section (the meat of the report).
	/// <para>There are several other optional sections: group, master header, etc.</para>
	/// </remarks>
	public class Section : VisualReportObject
	{
		/// <summary>
		/// The defaults below are the values the serializer omits on write, so changing one changes
		/// how saved reports that relied on the old default load.
		/// </summary>
		private const SectionTypeEnum c_DefType = SectionTypeEnum.Undefined;
		private const ForcePageBreakEnum c_DefForcePageBreak = ForcePageBreakEnum.None;
		private const SplitBehavior c_DefSplitBehavior = SplitBehavior.KeepTogether;
		private const bool c_DefVisible = true;
		private const bool c_DefRepeat = false;
		private const bool c_DefPrintAtPageBottom = false;
		private const bool c_DefUseColumnLayout = true;
		/// <summary>
		/// This mask must agree with the boolean defaults: Visible and UseColumnLayout are true, so
		/// their bits are set, and Repeat and PrintAtPageBottom are false, so theirs are clear.
		/// Here it evaluates to 0x09.
		/// </summary>
		private const int c_DefFlags = c_flgVisible | c_flgUseColumnLayout;
		private const AutoSizeBehavior c_DefAutoHeight = AutoSizeBehavior.CanGrow;

		/// <summary>
		/// These are single-bit masks within _flags. A new flag needs an unused power of two.
		/// </summary>
		private const int c_flgVisible = 0x01;
		private const int c_flgRepeat = 0x02;
		private const int c_flgPrintAtPageBottom = 0x04;
		internal const int c_flgUseColumnLayout = 0x08;

		// fields
		private C1FlexReport _owner;

		/// <summary>
		/// The public constructor leaves at least one subsection here, and Height and Import index
		/// element 0 without checking.
		/// </summary>
		private SubSectionCollection _subSections;

		private SectionTypeEnum _type = c_DefType;
		private SectionFields _fields;
		private ForcePageBreakEnum _forcePageBreak;
		private int _flags = c_DefFlags;
		private string _onFormat;
		private string _onPrint;
		private AutoSizeBehavior _autoHeight = c_DefAutoHeight;
		private SplitBehavior _splitBehavior = c_DefSplitBehavior;
		/// <summary>
		/// This is null until InternalCalculateSize runs, and Calculated reports exactly that
		/// state.
		/// </summary>
		private double? _renderHeight = null;

		#region ** ctor

		/// <summary>
		/// Constructor. Creates new instance of Section which contains subsections collection.
		/// </summary>
		/// <param name="owner">Section owner.</param>
		/// <param name="type">Type of the section.</param>
		/// <param name="name">Name of the section.</param>
		/// <param name="visible">Determines whether the section is visible.</param>
		internal Section(C1FlexReport owner, SectionTypeEnum type, string name, bool visible)
			: this()
		{
			_owner = owner;
			_type = type;
			_name = name;
			SetFlag(c_flgVisible, visible);

			// Every section built through this constructor starts with one subsection, which gives
			// Height and the legacy import a first element to work with.
			SubSection defaultSubSection = new SubSection();
			defaultSubSection.ParentSection = this;
			_subSections.Items.Add(defaultSubSection);
		}

		private Section()
		{
			// The collections are created here rather than in the public constructor, so
			// CreateSame copies also have them before AssignFrom or reading fills them.
			_subSections = new SubSectionCollection(this);
			this._fields = new SectionFields(this);
		}

		#endregion

		#region ** overrides
		internal override C1.Win.C1Document.Serialization.IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}
		private static readonly PropsTable s_PropsTable = new PropsTable();
		private class PropsTable : VisualReportObject.PropsTable<Section>
		{
			private const string c_SubSections = "SubSections";
			private const string c_Type = "Type";
			private const string c_ForcePageBreak = "ForcePageBreak";
			private const string c_KeepTogether = "gKeepTogether";
			private const string c_Visible = "Visible";
			private const string c_Repeat = "Repeat";
			private const string c_PrintAtPageBottom = "PrintAtPageBottom";
			private const string c_AutoHeight = "AutoHeight";
			private const string c_OnFormat = "OnFormat";
			private const string c_OnPrint = "OnPrint";
			private const string c_SplitBehavior = "SplitBehavior";
			private const string c_UseColumnLayout = "UseColumnLayout";

			public PropsTable()
			{
				// Writers pass the default so a value equal to it is left out. Readers write
				// fields and flags directly, so loading raises no property-change notifications.
				RegisterProp(c_SubSections,
					(w, o) => { w.WriteCollection(c_SubSections, o._subSections); },
					(r, o) => { r.ReadCollection(o._subSections, null); });
				RegisterProp(c_Type,
					(w, o) => { w.WriteEnum(c_Type, o._type, c_DefType); },
					(r, o) => { o._type = r.ReadEnum<SectionTypeEnum>(); });
				RegisterProp(c_ForcePageBreak,
					(w, o) => { w.WriteEnum(c_ForcePageBreak, o._forcePageBreak, c_DefForcePageBreak); },
					(r, o) => { o._forcePageBreak = r.ReadEnum<ForcePageBreakEnum>(); });
				RegisterProp(c_SplitBehavior,
					(w, o) => { w.WriteEnum(c_SplitBehavior, o._splitBehavior, c_DefSplitBehavior); },
					(r, o) => { o._splitBehavior = r.ReadEnum<SplitBehavior>(); });
				RegisterProp(c_Visible,
					(w, o) => { w.WriteBool(c_Visible, o.Visible, c_DefVisible); },
					(r, o) => { r.ReadFlag(ref o._flags, c_flgVisible); });
				RegisterProp(c_Repeat,
					(w, o) => { w.WriteBool(c_Repeat, o.Repeat, c_DefRepeat); },
					(r, o) => { r.ReadFlag(ref o._flags, c_flgRepeat); });
				RegisterProp(c_PrintAtPageBottom,
					(w, o) => { w.WriteBool(c_PrintAtPageBottom, o.PrintAtPageBottom, c_DefPrintAtPageBottom); },
					(r, o) => { r.ReadFlag(ref o._flags, c_flgPrintAtPageBottom); });
				RegisterProp(c_UseColumnLayout,
					(w, o) => { w.WriteBool(c_UseColumnLayout, o.UseColumnLayout, c_DefUseColumnLayout); },
					(r, o) => { r.ReadFlag(ref o._flags, c_flgUseColumnLayout); });
				RegisterProp(c_AutoHeight,
					(w, o) => { w.WriteEnum(c_AutoHeight, o._autoHeight, c_DefAutoHeight); },
					(r, o) => { o._autoHeight = r.ReadEnum<AutoSizeBehavior>(); });
				RegisterProp(c_OnFormat,
					(w, o) => { w.WriteIfNotNullOrEmpty(c_OnFormat, o._onFormat); },
					(r, o) => { o._onFormat = r.ReadString(); });
				RegisterProp(c_OnPrint,
					(w, o) => { w.WriteIfNotNullOrEmpty(c_OnPrint, o._onPrint); },
					(r, o) => { o._onPrint = r.ReadString(); });
			}
		}

		/// <summary>
		/// Legacy layouts describe a single band. Its height, split and auto-height settings
		/// therefore go to subsection 0, and the section-level split and auto-height values are
		/// kept in step with it.
		/// </summary>
		internal override void Import(XmlNodeWrapperBase node)
		{
			_name = C1.Win.FlexReport.Legacy.Utils.ReadString(node, "Name", null);
			_type = C1.Win.FlexReport.Legacy.Utils.ReadEnum<SectionTypeEnum>(node, "Type", _type);
			_subSections[0]._height = C1.Win.FlexReport.Legacy.Utils.ReadDouble(node, "Height", 0.0);
			_subSections[0].Name = _subSections.GetUniqueName();

			// The legacy boolean maps onto the enum: true, or a missing attribute, becomes
			// KeepTogether and false becomes SplitIfNeeded.
			var splitBehavior = C1.Win.FlexReport.Legacy.Utils.ReadBool(node, "KeepTogether", true) ? SplitBehavior.KeepTogether : SplitBehavior.SplitIfNeeded;
			_splitBehavior = splitBehavior;
			_subSections[0]._splitBehavior = splitBehavior;
			C1.Win.FlexReport.Legacy.Utils.ReadFlag(ref _flags, c_flgPrintAtPageBottom, node, "PrintAtPageBottom", c_DefPrintAtPageBottom);
			C1.Win.FlexReport.Legacy.Utils.ReadFlag(ref _flags, c_flgVisible, node, "Visible", c_DefVisible);
			_forcePageBreak = C1.Win.FlexReport.Legacy.Utils.ReadEnum<ForcePageBreakEnum>(node, "ForcePageBreak", ForcePageBreakEnum.None);
			_autoHeight = C1.Win.FlexReport.Legacy.Utils.ReadAutoHeight(node, AutoSizeBehavior.CanGrow);
			_subSections[0]._autoHeight = _autoHeight;

			((C1SolidBrush)Background).SetColor(C1.Win.FlexReport.Legacy.Utils.ReadColor(node, "BackColor", C1Colors.Transparent));
			C1.Win.FlexReport.Legacy.Utils.ReadFlag(ref _flags, c_flgRepeat, node, "Repeat", c_DefRepeat);
			_tag = C1.Win.FlexReport.Legacy.Utils.ReadTag(node, "Tag", null);
			_onFormat = C1.Win.FlexReport.Legacy.Utils.ReadString(node, "OnFormat", null);
			_onPrint = C1.Win.FlexReport.Legacy.Utils.ReadString(node, "OnPrint", null);
		}
		#endregion

		#region ** internal
		// flag routines
		private bool GetFlag(int mask)
		{
			return C1.Win.C1Document.Utils.GetFlag(_flags, mask);
		}

		internal void SetFlag(int mask, bool value)
		{
			C1.Win.C1Document.Utils.SetFlag(ref _flags, mask, value);
		}

		/// <summary>
		/// Creates a new instance of Section.
		/// </summary>
		/// <returns>New instance of Section.</returns>
		protected internal override ReportObject CreateSame()
		{
			return new Section();
		}

		/// <summary>
		/// The base object is prepared before its subsections, and AfterRender follows the same
		/// order.
		/// </summary>
		internal override void BeforeRender()
		{
			base.BeforeRender();
			foreach (SubSection subSection in _subSections)
				subSection.BeforeRender();
		}

		internal override void AfterRender()
		{
			base.AfterRender();
			foreach (SubSection subSection in _subSections)
				subSection.AfterRender();
		}

		/// <summary>
		/// Fields are matched to this section by section type, not by instance, so every section
		/// with the same Type precalculates the same fields.
		/// </summary>
		internal void PrecalculateFields()
		{
			foreach (var f in ParentReport.FieldList)
			{
				if (f.Section == this.Type)
					f.PrecalculateValues();
			}
		}

		internal void ResetState()
		{
			OutlineLabel.ResetValue();
			Bookmark.ResetValue();

			foreach (var sub in SubSections)
				sub.ResetState();
		}

		/// <summary>
		/// This resets outline and bookmark state before raising the format event, so handlers see
		/// fresh values. Fields are then evaluated after the handler, which means changes it makes
		/// are reflected.
		/// </summary>
		internal void InternalCalculateSize(bool updateRunningValue, bool fireEvents = true)
		{
			ResetState();
			if (fireEvents)
				_owner.DoOnFormatSection(this);

			// we set _runningvalue to the fields without recalculating their
			// expressions
			foreach (var f in ParentReport.FieldList)
			{
				if (f.Section == this.Type)
				{
					var fld = f as Field;
					if (fld != null)
						fld.CalculateValue(updateRunningValue);
				}
			}
			// The height restarts from zero and counts only visible subsections. Half of the top
			// and bottom border widths are then added. For example, subsections of 1.0 and 0.5
			// with 0.02-wide borders give 1.5 + 0.01 + 0.01 = 1.52.
			_renderHeight = 0;
			foreach (var subSection in SubSections)
			{
				if (subSection.Visible)
				{
					subSection.CalculateSize();
					_renderHeight += subSection.RenderHeight;
				}
			}

			_renderHeight += Border.Top.ActualWidth / 2 + Border.Bottom.ActualWidth / 2;
		}

		/// <summary>
		/// This builds the render brick. Visible subsections are stacked top to bottom and all are
		/// widened to the widest one.
		/// </summary>
		internal SectionBrick BuildBrick()
		{
			var sb = new SectionBrick(this);
			sb.SectionType = Type;
			sb.SplitVertBehavior = SplitBehavior;
			sb.Repeat = Repeat;
			sb.PrintAtPageBottom = PrintAtPageBottom;
			// Report and page headers and footers never take part in column layout, whatever
			// UseColumnLayout says.
			if (_type == SectionTypeEnum.Footer ||
				_type == SectionTypeEnum.Header ||
				_type == SectionTypeEnum.PageFooter ||
				_type == SectionTypeEnum.PageHeader
				)
				sb.ColumnLayout = C1.Win.FlexReport.Rendering.ColumnLayout.None;
			else if ( UseColumnLayout )
				sb.ColumnLayout = ((ParentReport.Layout.ColumnLayout == Layout.ColumnLayoutEnum.Across) ? ColumnLayout.Across : ColumnLayout.Down);
			else
				sb.ColumnLayout = ColumnLayout.None;

			sb.RenderObject = new RenderArea();
			// The section type is stored as an int tag on the render object.
			sb.RenderObject.Tag = (int)Type;
			sb.RenderFragment = new RenderAreaFragment(sb.RenderObject);
			sb.RenderObject.BordersSplitVertMode = BordersSplitVertMode;
			sb.RenderObject.BordersSplitHorzMode = BordersSplitHorzMode;
			sb.SetBorder(Border);
			sb.ForcePageBreak = ForcePageBreak;

			double height = 0;
			double width = 0;

			foreach (SubSection ss in _subSections)
			{
				if (ss.Visible)
				{
					var sb1 = ss.BuildBrick(sb);
					sb.SubSections.Add(sb1);
					var rcb = sb1.Bounds;
					// Each subsection is repositioned at the running height. Heights of 0.5 and
					// 0.3 place the second at y = 0.5, for a total of 0.8.
					sb1.Bounds = new Rect(0, height, rcb.Width, rcb.Height);
					height += rcb.Height;
					width = Math.Max(width, rcb.Width);
				}
			}

			// This second pass runs after the widest width is known, so narrower subsections match
			// it.
			foreach (var b1 in sb.SubSections)
				b1.Width = width;

			// The section bounds add the brick's top and bottom offsets to the stacked subsection
			// height.
			sb.Bounds = new Rect(0, 0, width, height + sb.TopOffset + sb.BottomOffset);

			sb.Outline = OutlineInfo.Build(OutlineLabel, Name, OutlineParent);
			sb.RenderObject.Bookmark = Bookmark.Value;
			return sb;
		}

		/// <summary>
		/// The style is built once from Border and Background and then reused from the cache by
		/// later bricks.
		/// </summary>
		internal void RefreshBrick(SectionBrick brick)
		{
			var cache = m_StyleCache;
			if (cache.Style == null)
			{
				var key = new StyleKey();
				key.Border = Border;
				key.Background = Background;
				cache.BuildStyle(key);
			}
			brick.RenderObject.Style.Parents = cache.Style;
			foreach (var subBrick in brick.SubSections)
				subBrick.SubSection.RefreshBrick(subBrick);

			// The brick's reference back to this section is cleared once its style has been
			// applied.
			brick.Section = null;
		}
		#endregion

		#region ** public methods
		/// <summary>
		/// Calculates height of the section, provided that all its subsections are visible.
		/// </summary>
		/// <remarks>
		/// This method can be used in your script code to calculate the height of the section.
		/// The height of the section is stored in the <see cref="RenderHeight"/> property.
		/// </remarks>
		public void CalculateSize()
		{
			// Running values are not updated and no format event fires, so calling this from
			// script does not trigger OnFormat again.
			InternalCalculateSize(false, false);
		}

		/// <summary>
		/// Copies properties of another instance of ReportObject to this instance. If the source 
		/// is not an instance of the same class, raises an exception.
		/// </summary>
		/// <param name="source">Source to copy members from.</param>
		/// <param name="assignName">Indicates whether name of the object should be assigned to.</param>
		/// <remarks>
		/// In addition to copying values of general ReportObject members,
		/// this method copies page break, flags, scripts, split behavior, auto height and subsections.
		/// </remarks>
		public override void AssignFrom(ReportObject source, bool assignName)
		{
			// Type is not copied here, so a copy keeps its own section type. Copying _flags brings
			// across Visible, Repeat, PrintAtPageBottom and UseColumnLayout together.
			base.AssignFrom(source, assignName);
			Section section = source as Section;
			if (section != null)
			{
				_forcePageBreak = section._forcePageBreak;
				_flags = section._flags;
				_onFormat = section._onFormat;
				_onPrint = section._onPrint;
				_splitBehavior = section._splitBehavior;
				_autoHeight = section._autoHeight;
				_subSections.AssignFrom(section._subSections);
			}
		}
		#endregion

		#region ** public properties
		/// <summary>
		/// Gets or sets parent FlexReport that contains this section.
		/// </summary>
		public override C1FlexReport ParentReport
		{
			get
			{
				return _owner;
			}
			internal set
			{
				_owner = value;
			}
		}

		/// <summary>
		/// Name of the section.
		/// </summary>
		public override string Name
		{
			get { return base.Name; }
			set { base.Name = value; }
		}

		/// <summary>
		/// Type of section: header, detail, group, page, etc. Indicates position of this section in the report.
		/// </summary>
		[Browsable(false)]
		public SectionTypeEnum Type
		{
			get { return _type; }
			internal set { _type = value; }
		}

		/// <summary>
		/// Collection of fields in this section.
		/// </summary>
		[Browsable(false)]
		public FieldCollection Fields
		{
			get { return _fields; }
		}

		/// <summary>
		/// Collection of subsections in this section.
		/// </summary>
		[Browsable(false)]
		public SubSectionCollection SubSections
		{
			get { return _subSections; }
		}

		/// <summary>
		/// If false, the section doesn't render in the report.
		/// </summary>
		[DefaultValue(c_DefVisible)]
		[C1Category("Behavior")]
		[C1Description("Section.Visible", "Specifies whether the section will be rendered in the report.")]
		public bool Visible
		{
			get { return GetFlag(c_flgVisible); }
			set
			{
				// Setting the same value again returns early and raises no property-change
				// notification. The other setters follow the same rule.
				if (Visible == value) return;
				SetFlag(c_flgVisible, value);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Determines height of the section body.
		/// </summary>
		[Browsable(false)]
		public double Height
		{
			get
			{
				// This reads element 0 directly and starts the loop at index 1, so it requires at
				// least one subsection. Hidden subsections are included, unlike RenderHeight.
				double result = SubSections[0].Height;
				for (int index = 1; index < _subSections.Count; index++)
					result += this.SubSections[index].Height;
				return result;
			}
			set
			{
				// With several subsections there is no single height to assign, so setting it
				// throws instead of guessing how to distribute the value.
				if (SubSections.Count > 1)
					throw new Exception(Strings.SectionHeightCanNotBeSet);
				SubSections[0].Height = value;
			}
		}

		/// <summary>
		/// Determines whether the height of the section grows when it is too small for its content.
		/// </summary>
		[DefaultValue(c_DefAutoHeight)]
		[C1Category("Layout")]
		[C1Description("Section.AutoHeight", "Determines how the height of the section changes depending on its content.")]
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

		/// <summary>
		/// Allows the section height to grow if the contents of the section is too big.
		/// </summary>
		/// <remarks>If false, then the section stays the same size despite its content. 
		/// </remarks>
		[Obsolete("Use AutoHeight instead.")]
		[Browsable(false)]
		public bool CanGrow
		{
			get { return (AutoHeight & AutoSizeBehavior.CanGrow) != 0; }
			// This goes through AutoHeight, so only the CanGrow bit changes and a notification is
			// raised.
			set { if (value) AutoHeight |= AutoSizeBehavior.CanGrow; else AutoHeight &= ~AutoSizeBehavior.CanGrow; }
		}
		/// <summary>
		/// Allows the section height to shrink if the contents of the section is smaller than reserved space.
		/// </summary>
		/// <remarks>If false, then the section stays the same size despite its content. 
		/// </remarks>
		[Obsolete("Use AutoHeight instead.")]
		[Browsable(false)]
		public bool CanShrink
		{
			get { return (AutoHeight & AutoSizeBehavior.CanShrink) != 0; }
			set { if (value) AutoHeight |= AutoSizeBehavior.CanShrink; else AutoHeight &= ~AutoSizeBehavior.CanShrink; }
		}

		/// <summary>
		/// Determines whether the section tries to stay whole.
		/// </summary>
		[Browsable(false)]
		[Obsolete("Use SplitBehavior instead.")]
		public bool KeepTogether
		{
			get { return _splitBehavior == SplitBehavior.KeepTogether; }
			// Assigning false selects SplitIfNeeded through the SplitBehavior setter.
			set { SplitBehavior = value ? SplitBehavior.KeepTogether : SplitBehavior.SplitIfNeeded; }
		}

		/// <summary>
		/// Determines whether the section tries to stay whole or split if needed.
		/// </summary>
		[DefaultValue(c_DefSplitBehavior)]
		[C1Category("Behavior")]
		[C1Description("Section.SplitBehavior", "Determines how the section behaves when it is too high to fit in the vertical space available on the current page.")]
		public SplitBehavior SplitBehavior
		{
			get { return _splitBehavior; }
			set
			{
				if (_splitBehavior == value) return;
				_splitBehavior = value;
                OnPropertyChanged();
			}
		}

		/// <summary>
		/// Inserts a page break before or after this section.
		/// </summary>
		[DefaultValue(c_DefForcePageBreak)]
		[C1Category("Behavior")]
		[C1Description("Section.ForcePageBreak", "Determines whether page breaks should be inserted before and/or after the section.")]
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

		/// <summary>
		/// Indicates that the section should be repeated at the top or bottom of each page.
		/// </summary>
		[DefaultValue(c_DefRepeat)]
		[C1Category("Layout")]
		[C1Description("Section.Repeat", "Determines whether the section is repeated at the top or bottom of each page (for GroupHeader, GroupFooter and ReportFooter sections only).")]
		public bool Repeat
		{
			get { return GetFlag(c_flgRepeat); }
			set
			{
				if (Repeat == value) return;

				SetFlag(c_flgRepeat, value);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Prints this section at the bottom of each page (immediately above the page footer).
		/// </summary>
		[DefaultValue(c_DefPrintAtPageBottom)]
		[C1Category("Layout")]
		[C1Description("Section.PrintAtPageBottom", "Determines whether the section prints at the bottom of each page immediately above the page footer (for master report only).")]
		public bool PrintAtPageBottom
		{
			get { return GetFlag(c_flgPrintAtPageBottom); }
			set
			{
				if (PrintAtPageBottom == value) return;

				SetFlag(c_flgPrintAtPageBottom, value);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// If true, the section uses Columns and Column Layout properties of the report.
		/// </summary>
		[DefaultValue(c_DefUseColumnLayout)]
		[C1Category("Layout")]
		[C1Description("Section.UseColumnLayout", "Determines whether the section uses column layout defined by Layout.Columns and Layout.ColumnLayout properties (for group and detail sections of master report only).")]
		public bool UseColumnLayout
		{
			get { return GetFlag(c_flgUseColumnLayout); }
			set
			{
				if (UseColumnLayout == value) return;
				SetFlag(c_flgUseColumnLayout, value);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Script executed every time the section is formatted.
		/// </summary>
		[DefaultValue((string)null)]
		[C1Category("Script")]
		[C1Description("Section.OnFormat", "The VBScript code executed before the section is formatted.")]
		public string OnFormat
		{
			get { return _onFormat; }
			set
			{
				if (_onFormat == value) return;
				_onFormat = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Script executed every time the section is printed in the report.
		/// </summary>
		[DefaultValue((string)null)]
		[C1Category("Script")]
		[C1Description("Section.OnPrint", "The VBScript code executed before the section is printed (after it is formatted).")]
		public string OnPrint
		{
			get { return _onPrint; }
			set
			{
				if (_onPrint == value) return;
				_onPrint = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Indicates whether the Height property of the section has a meaningful value (true) or 
		/// the height should be calculated on demand (false).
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
		/// Gets the actual height of the section when subsections with Visible==false are omitted.
		/// </summary>
		[Browsable(false)]
		public double RenderHeight
		{
			get
			{
				var report = ParentReport;
				// This returns -1 unless the master report is rendering or printing and a size has
				// been calculated. A value of -1 therefore means "not available", not a real
				// height.
				if (report?.MasterReport == null ||
					report.MasterReport.BusyState != C1DocumentSourceBusyState.Rendering &&
					report.MasterReport.BusyState != C1DocumentSourceBusyState.Printing ||
					_renderHeight == null)
					return -1;
				return _renderHeight.Value;
			}
		}
		#endregion
	}
}
