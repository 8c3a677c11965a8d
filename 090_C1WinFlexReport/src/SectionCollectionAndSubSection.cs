/*
 * Manages a report's sections and the sub-sections inside them. SectionCollection keeps one
 * Section per SectionTypeEnum value at the list position equal to that value, and sets each
 * section's ParentReport as sections are added or removed. Fields do not live in per-section
 * lists: SectionFields and SubSectionFields are filtered views over the report's FieldList,
 * matched by section type and sub-section index, so SubSectionCollection renumbers field indexes
 * whenever a sub-section moves or is removed. For rendering, a SubSection needs BeforeRender to
 * collect its fields before CalculateSize, ResetState or BuildBrick run, and BuildBrick needs
 * CalculateSize first because RenderHeight throws until then.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using C1.Win.Document;
using C1.Win.Document.Serialization;
using C1.Win.FlexReport.Rendering;
using FC = C1.Win.FlexReport.Rendering.FC;


namespace C1.Win.FlexReport
{
	/// <summary>
	/// The position of each section equals its SectionTypeEnum value, which FindSection and the
	/// type indexer rely on. The Internal* mutators throw, so only the internal *Int methods,
	/// Normalize and AssignFrom change the list.
	/// </summary>
	public class SectionCollection : ReportObjectList<Section>
	{
		private C1FlexReport _owner;

		internal SectionCollection(C1FlexReport owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Detaches every section from the report before emptying the list, so removed sections no
		/// longer report a parent.
		/// </summary>
		internal override void ClearInt()
		{
			foreach (Section section in Items)
			{
				section.ParentReport = null;
			}

			Items.Clear();
		}

		/// <summary>
		/// Sets the ownership link before the item joins the list.
		/// </summary>
		internal override void AddInt(Section item)
		{
			item.ParentReport = _owner;

			Items.Add(item);
		}

		internal override void RemoveAtInt(int index)
		{
			Items[index].ParentReport = null;
			Items.RemoveAt(index);
		}

		internal override void InternalAdd(Section item)
		{
			throw new InvalidOperationException();
		}

		internal override void InternalRemoveAt(int index)
		{
			throw new InvalidOperationException();
		}

		internal override void InternalClear()
		{
			throw new InvalidOperationException();
		}

		/// <summary>
		/// Only appends the sections that are missing; sections beyond the required count are left
		/// in place. Example with 5 existing sections and groupCount 2: required is 9, and i = 5..8
		/// produces GroupHeader0, GroupFooter0, GroupHeader1 and GroupFooter1, because odd i gives
		/// Header and (i - 5) / 2 gives the group number.
		/// </summary>
		internal void Normalize(int groupCount)
		{
			string[] staticSectionNames = new[] { "Detail", "Header", "Footer", "PageHeader", "PageFooter" };

			int existingSectionsCount = Items.Count;
			int requiredSectionsCount = 5 /* <- static sections count */ + groupCount * 2;

			for (int i = existingSectionsCount; i < requiredSectionsCount; i++)
			{
				string name = (i < 5)
					? staticSectionNames[i]
					: string.Format(System.Globalization.CultureInfo.CurrentCulture, "Group{0}{1}", (i % 2 == 0) ? "Footer" : "Header", (i - 5) / 2);

				// The type is the list position cast to the enum, which keeps position and type
				// equal.
				Section section = new Section(_owner, (SectionTypeEnum)i, name, false);

				Items.Add(section);
			}
		}

		/// <summary>
		/// Builds a deep copy. It clears and detaches the current sections, clones each source
		/// section through CreateSame and AssignFrom with its name, copies Type explicitly, then
		/// attaches the clone to this report. Source order is kept, so positions still match types.
		/// </summary>
		internal override void AssignFrom(ReportObjectCollection<Section> source)
		{
			ClearInt();

			foreach (Section srcSection in source)
			{
				Section section = (Section)srcSection.CreateSame();

				section.AssignFrom(srcSection, true);
				section.Type = srcSection.Type;

				AddInt(section);
			}
		}

		/// <summary>
		/// Returns null when the type has no section, for example a group section for a group that
		/// does not exist. The type indexer below throws in that case instead.
		/// </summary>
		public Section FindSection(SectionTypeEnum sectionType)
		{
			if ((sectionType < 0) || ((int)sectionType >= Items.Count))
				return null;

			return Items[(int)sectionType];
		}

		public override C1FlexReport Report
		{
			get { return _owner; }
		}

		public Section this[SectionTypeEnum index]
		{
			get { return Items[(int)index]; }
		}

		public Section Detail
		{
			get { return this[SectionTypeEnum.Detail]; }
		}

		public Section Header
		{
			get { return this[SectionTypeEnum.Header]; }
		}

		public Section Footer
		{
			get { return this[SectionTypeEnum.Footer]; }
		}

		public Section PageHeader
		{
			get { return this[SectionTypeEnum.PageHeader]; }
		}

		public Section PageFooter
		{
			get { return this[SectionTypeEnum.PageFooter]; }
		}
	}

	/// <summary>
	/// A view over the report's field list. A field belongs to it when its Section equals the
	/// owning section's Type.
	/// </summary>
	internal class SectionFields : VirtualFieldCollection
	{
		Section _owner;

		internal SectionFields(Section owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// After the base add, the field is stamped with the owner's section type, which is what
		/// IsFieldBelongsToCollection later tests.
		/// </summary>
		internal override void AddInt(FieldBase field)
		{
			base.AddInt(field);

			field._section = _owner.Type;
		}

		internal override bool IsFieldBelongsToCollection(FieldBase field)
		{
			return (field.Section == _owner.Type);
		}

		public override C1FlexReport Report
		{
			get 
			{ 
				if (_owner != null)
					return _owner.ParentReport;
				return null; 
			}
		}
	}

	/// <summary>
	/// A horizontal band inside a Section. Its fields are those in the report's FieldList whose
	/// Section is the parent's Type and whose SubSectionIndex equals this sub-section's Index. That
	/// index is positional and changes when the parent's collection is reordered.
	/// </summary>
	public class SubSection : VisualReportObject
	{
		Section _owner;
		SubSectionFields _fields;

		/// <summary>
		/// Starts without a parent section; it gets one when added through
		/// SubSectionCollection.AddInt.
		/// </summary>
		internal SubSection()
		{
			_fields = new SubSectionFields(this);
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		/// <summary>
		/// One property table is shared by all instances. Each entry pairs a writer, which receives
		/// the current and default values, with a reader that assigns the backing field directly,
		/// so loading raises no OnPropertyChanged.
		/// </summary>
		static readonly PropsTable s_PropsTable = new PropsTable();

		sealed class PropsTable : PropsTable<SubSection>
		{
			const string c_SplitBehavior = "SplitBehavior";
			const string c_Visible = "Visible";
			const string c_PrintAtPageBottom = "PrintAtPageBottom";
			const string c_Height = "Height";
			const string c_AutoHeight = "AutoHeight";
			const string c_ForcePageBreak = "ForcePageBreak";

			public PropsTable()
			{
				RegisterProp(c_SplitBehavior, 
					delegate(C1.Win.Document.Serialization.C1WriterBase w, SubSection o) 
					{ w.WriteEnum<SplitBehavior>(c_SplitBehavior, o.SplitBehavior, SplitBehavior.KeepTogether); },
					delegate(C1.Win.Document.Serialization.C1ReaderBase r, SubSection o)
					{ o._splitBehavior = r.ReadEnum<SplitBehavior>(); }
				);

				RegisterProp(c_Visible,
					delegate(C1.Win.Document.Serialization.C1WriterBase w, SubSection o) 
					{ w.WriteBool(c_Visible, o.Visible, c_DefVisible); },
					delegate(C1.Win.Document.Serialization.C1ReaderBase r, SubSection o)
					{ r.ReadFlag(ref o._flags, c_flgVisible); }
				);

				RegisterProp(c_PrintAtPageBottom,
					delegate(C1.Win.Document.Serialization.C1WriterBase w, SubSection o) 
					{ w.WriteBool(c_PrintAtPageBottom, o.PrintAtPageBottom, c_DefPrintAtPageBottom); },
					delegate(C1.Win.Document.Serialization.C1ReaderBase r, SubSection o)
					{ r.ReadFlag(ref o._flags, c_flgPrintAtPageBottom); }
				);

				RegisterProp(c_Height,
					delegate(C1.Win.Document.Serialization.C1WriterBase w, SubSection o) { w.WriteDouble(c_Height, o._height, c_DefHeight); },
					delegate(C1.Win.Document.Serialization.C1ReaderBase r, SubSection o) { o._height = r.ReadDouble(); }
				);

				RegisterProp(c_AutoHeight,
					delegate(C1.Win.Document.Serialization.C1WriterBase w, SubSection o)
					{ w.WriteEnum<AutoSizeBehavior>(c_AutoHeight, o._autoHeight, c_DefAutoHeight); },
					delegate(C1.Win.Document.Serialization.C1ReaderBase r, SubSection o)
					{ o._autoHeight = r.ReadEnum<AutoSizeBehavior>(); }
				);

				RegisterProp(c_ForcePageBreak,
					delegate(C1.Win.Document.Serialization.C1WriterBase w, SubSection o)
					{ w.WriteEnum<ForcePageBreakEnum>(c_ForcePageBreak, o._forcePageBreak, c_DefForcePageBreak); },
					delegate(C1.Win.Document.Serialization.C1ReaderBase r, SubSection o)
					{ o._forcePageBreak = r.ReadEnum<ForcePageBreakEnum>(); }
				);
			}
		}

		/// <summary>
		/// Bit 0x1 holds Visible and 0x2 holds PrintAtPageBottom. The default sets only Visible,
		/// matching c_DefVisible true and c_DefPrintAtPageBottom false.
		/// </summary>
		int _flags = c_DefFlags;

		const int c_DefFlags = c_flgVisible;
		const int c_flgVisible = 0x1;
		const int c_flgPrintAtPageBottom = 0x2;

		internal double _height;
		const double c_DefHeight = 0.0;

		internal SplitBehavior _splitBehavior = c_DefSplitBehavior;
		const SplitBehavior c_DefSplitBehavior = SplitBehavior.KeepTogether;

		private ForcePageBreakEnum _forcePageBreak = c_DefForcePageBreak;
		private const ForcePageBreakEnum c_DefForcePageBreak = ForcePageBreakEnum.None;

		internal AutoSizeBehavior _autoHeight = c_DefAutoHeight;
		const AutoSizeBehavior c_DefAutoHeight = AutoSizeBehavior.CanGrow;

		const bool c_DefVisible = true;

		const bool c_DefPrintAtPageBottom = false;

		private bool GetFlag(int mask)
		{
			return Utils.GetFlag(_flags, mask);
		}

		private void SetFlag(int mask, bool value)
		{
			Utils.SetFlag(ref _flags, mask, value);
		}

		/// <summary>
		/// Returns a blank, unparented SubSection that AssignFrom can then fill for cloning.
		/// </summary>
		protected internal override ReportObject CreateSame()
		{
			return new SubSection();
		}

		/// <summary>
		/// Copies flags, split behavior, height, auto-height and page-break settings. The parent
		/// section and the field view are not copied, so the target keeps its own place.
		/// </summary>
		public override void AssignFrom(ReportObject source, bool assignName)
		{
			base.AssignFrom(source, assignName);

			SubSection subSection = source as SubSection;
			if (subSection != null)
			{
				_flags = subSection._flags;
				_splitBehavior = subSection._splitBehavior;
				_height = subSection._height;
				_autoHeight = subSection._autoHeight;
				_forcePageBreak = subSection._forcePageBreak;
			}
		}


		[DefaultValue(c_DefSplitBehavior)]
		[C1Category("Behavior")]
		[C1Description("SubSection.SplitBehavior", "Determines how the sub-section behaves when it is too high to fit in the vertical space available on the current page.")]
		public SplitBehavior SplitBehavior
		{
			get { return _splitBehavior; }
			set
			{
				// Returns early on an unchanged value so no change notification is raised; the
				// other setters follow the same pattern.
				if (_splitBehavior == value)
					return;

				_splitBehavior = value;
				OnPropertyChanged();
			}
		}

		[DefaultValue(c_DefForcePageBreak)]
		[C1Category("Behavior")]
		[C1Description("SubSection.ForcePageBreak", "Determines whether page breaks should be inserted before and/or after the sub-section.")]
		public ForcePageBreakEnum ForcePageBreak
		{
			get
			{
				return _forcePageBreak;
			}
			set
			{
				if (_forcePageBreak == value)
					return;
				_forcePageBreak = value;
				OnPropertyChanged();
			}
		}
		#region ** object model

		[System.ComponentModel.Browsable(false)]
		public FieldCollection Fields
		{
			get { return _fields; }
		}

		[System.ComponentModel.Browsable(false)]
		public int Index
		{
			// Found by IndexOf on the parent's list at each call, so it is a linear search. It is
			// -1 while detached.
			get { return _owner != null ? _owner.SubSections.IndexOf(this) : -1; }
		}

		[System.ComponentModel.Browsable(false)]
		public Section ParentSection
		{
			get { return _owner; }
			internal set { _owner = value; }
		}

		/// <summary>
		/// The report is always reached through the parent section. Setting it directly throws,
		/// because ownership is assigned through ParentSection.
		/// </summary>
		public override C1FlexReport ParentReport
		{
			get { return _owner != null ? _owner.ParentReport : null; }
			internal set { throw new InvalidOperationException(); }
		}

		[System.ComponentModel.DefaultValue(c_DefHeight)]
		[C1Category("Layout")]
		[TypeConverter(typeof(C1.Win.FlexReport.Design.PageUnitConverter))]
		public double Height
		{
			get { return _height; }
			set
			{
				if (_height == value)
					return;

				_height = value;
				OnPropertyChanged();
			}
		}

		[System.ComponentModel.DefaultValue(c_DefVisible)]
		[C1Category("Behavior")]
		[C1Description("SubSection.Visible", "Specifies whether the sub-section will be rendered in the report.")]
		public bool Visible
		{
			get { return GetFlag(c_flgVisible); }
			set
			{
				if (Visible == value)
					return;

				SetFlag(c_flgVisible, value);
				OnPropertyChanged();
			}
		}

		[System.ComponentModel.DefaultValue(c_DefAutoHeight)]
		[C1Category("Layout")]
		[C1Description("SubSection.AutoHeight", "Determines how the height of the sub-section changes depending on its content.")]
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

		[System.ComponentModel.DefaultValue(c_DefPrintAtPageBottom)]
		[C1Category("Layout")]
		[C1Description("SubSection.PrintAtPageBottom", "Determines whether the sub-section prints at the bottom of each page immediately above the page footer (for master report only).")]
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

		#region ** brick builder

		/// <summary>
		/// _renderFields exists only between BeforeRender and AfterRender; CalculateSize,
		/// ResetState and BuildBrick dereference it. _renderHeight stays null until CalculateSize
		/// assigns it.
		/// </summary>
		List<FieldBase> _renderFields;
		double? _renderHeight;

		/// <summary>
		/// Collects the matching fields in FieldList order and prepares each one. Index is read
		/// once because each read scans the parent's list.
		/// </summary>
		internal override void BeforeRender()
		{
			base.BeforeRender();

			_renderFields = new List<FieldBase>();
			int index = this.Index;

			foreach (FieldBase field in ParentReport.FieldList)
			{
				if ((field.Section == _owner.Type) && (field.SubSectionIndex == index))
				{
					_renderFields.Add(field);
					field.BeforeRender();
				}
			}
		}

		/// <summary>
		/// Drops the collected list first, then finds the same fields again with the same filter to
		/// notify them.
		/// </summary>
		internal override void AfterRender()
		{
			base.AfterRender();

			_renderFields = null;
			int index = this.Index;

			foreach (FieldBase field in ParentReport.FieldList)
			{
				if ((field.Section == _owner.Type) && (field.SubSectionIndex == index))
				{
					field.AfterRender();
				}
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool Calculated
		{
			get { return _renderHeight.HasValue; }
		}

		/// <summary>
		/// Throws an exception whose message includes Name if read before CalculateSize.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public double RenderHeight
		{
			get
			{
				if (!_renderHeight.HasValue)
					throw new Exception(string.Format(Strings.SubSectionRenderHeightNotCalculated, Name));

				return _renderHeight.Value;
			}
		}

		internal void ResetState()
		{
			OutlineLabel.ResetValue();
			Bookmark.ResetValue();

			foreach (FieldBase field in _renderFields)
			{
				field.ResetState();
			}
		}

		/// <summary>
		/// Runs in stages. It places each field at its design position and sizes it, shifts fields
		/// right past grown neighbours if any field has horizontal auto-size, shifts fields down
		/// and tracks the section bottom if any field has vertical auto-size, then applies the
		/// combined auto-height rule, the optional fit-to-fields rule and the bottom anchors.
		/// </summary>
		internal void CalculateSize()
		{
			C1FlexReport report = ParentReport;

			bool anchorY = false;
			bool anchorX = false;

			foreach (FieldBase field in _renderFields)
			{
				// With this option an invisible field is skipped entirely, so its render bounds
				// keep whatever values they had before.
				if (report.BehaviorOptions.IgnoreInvisibleFieldsInGrowShrinkSections && !field.Visible)
					continue;

				// определяем положение поля по умолчанию:
				field.m_RenderBounds.X = field.Left;
				field.m_RenderBounds.Y = field.Top;

				// рассчитываем размеры поля
				if (field.Visible)
				{
					field.CalculateSize();
				}
				else
				{
					// если поле невидно, обнуляем его размеры
					field.m_RenderBounds.Width = field.m_RenderBounds.Height = 0;
				}

				// Any field sharing a bit with GrowAndShrink turns on the matching repositioning
				// pass below.
				if ((field.AutoHeight & AutoSizeBehavior.GrowAndShrink) != 0)
				{
					anchorY = true;
				}

				if ((field.AutoWidth & AutoSizeBehavior.GrowAndShrink) != 0)
				{
					anchorX = true;
				}
			}

			// перестановка горизонтально выросших полей
			if (anchorX)
			{
				// Sorting by Left, with ties broken by m_RenderIndex, puts every field that can
				// push a field ahead of it in the list.
				_renderFields.Sort(FieldComparerX.Instance);

				for (int i = 0; i < _renderFields.Count; i++)
				{
					FieldBase pfield = _renderFields[i];

					if (report.BehaviorOptions.IgnoreInvisibleFieldsInGrowShrinkSections && !pfield.Visible)
						continue;

					// Among the fields to its left, the one whose rendered right edge is furthest
					// (checked in sorted order) sets the shift; lastPosition holds that edge.
					double lastPosition = 0;
					for (int j = 0; j < i; j++)
					{
						FieldBase field = _renderFields[j];

						if (report.BehaviorOptions.IgnoreInvisibleFieldsInGrowShrinkSections && !field.Visible)
							continue;

						// если поле слева
						if (!FC.G(field.Right, pfield.Left)
							// и Normal, или Insert и пересекаются по высоте
							&& (ParentReport.GrowShrinkMode == GrowShrinkModeEnum.Normal || !(FC.LEQ(field.Bottom, pfield.Top) || FC.GEQ(field.Top, pfield.Bottom)))
							// то
							&& FC.GEQ(field.m_RenderBounds.Right, lastPosition))
						{
							// Keeps the original gap after the pushing field. Example: the pushing
							// field has Right 100 but renders to 150, and this field has Left 120,
							// so X = 150 + 120 - 100 = 170.
							pfield.m_RenderBounds.X = field.m_RenderBounds.Right + pfield.Left - field.Right;
							lastPosition = field.m_RenderBounds.Right;
						}
					}
				}
			}

			// начальное значение размера секции = высота подсекции.
			double sectionHeight = _height;

			// перестановка вертикально выросших полей
			if (anchorY)
			{
				_renderFields.Sort(FieldComparerY.Instance);

				double lastPosition = 0;

				for (int i = 0; i < _renderFields.Count; i++)
				{
					FieldBase pfield = _renderFields[i];

					if (report.BehaviorOptions.IgnoreInvisibleFieldsInGrowShrinkSections && !pfield.Visible)
						continue;

					double maxB = 0;
					for (int j = 0; j < i; j++)
					{
						FieldBase field = _renderFields[j];

						if (report.BehaviorOptions.IgnoreInvisibleFieldsInGrowShrinkSections && !field.Visible)
							continue;

						// если поле сверху
						if (!FC.G(field.Bottom, pfield.Top)
							// и Normal, или Insert и пересекаются по ширине
							&& (ParentReport.GrowShrinkMode == GrowShrinkModeEnum.Normal || !(FC.LEQ(field.Right, pfield.Left) || FC.GEQ(field.Left, pfield.Right)))
							// то
							&& FC.GEQ(field.m_RenderBounds.Bottom, maxB))
						{
							// Same gap rule as the horizontal pass, applied with Bottom and Top.
							pfield.m_RenderBounds.Y = field.m_RenderBounds.Bottom + pfield.Top - field.Bottom;
							maxB = field.m_RenderBounds.Bottom;
						}
					}

					// The lowest rendered field decides the height, keeping its original bottom
					// margin. Example: _height 500, a field with Bottom 400 renders to 700, so
					// sectionHeight = 700 + (500 - 400) = 800.
					if (FC.GEQ(pfield.m_RenderBounds.Bottom, lastPosition))
					{
						sectionHeight = pfield.m_RenderBounds.Bottom + (_height - pfield.Bottom);
						lastPosition = pfield.m_RenderBounds.Bottom;
					}
				}
			}
			else
			{
				// A sub-section with no collected fields measures 0 before borders are added.
				if (_renderFields.Count <= 0)
				{
					sectionHeight = 0;
				}
			}

			// Half of each horizontal border width is added to the measured height.
			sectionHeight += Border.Top.ActualWidth / 2 + Border.Bottom.ActualWidth / 2;

			// The sub-section's and section's auto-height are combined with AND, so a mode applies
			// only if both allow it. Example: CanGrow & GrowAndShrink gives CanGrow, and the
			// height becomes max(design, measured).
			switch (_autoHeight & _owner.AutoHeight)
			{
				case AutoSizeBehavior.CanGrow:
					_renderHeight = Math.Max(_height, sectionHeight);
					break;

				case AutoSizeBehavior.GrowAndShrink:
					_renderHeight = sectionHeight;
					break;

				case AutoSizeBehavior.CanShrink:
					_renderHeight = Math.Min(_height, sectionHeight);
					break;

				case AutoSizeBehavior.None:
					_renderHeight = _height;
					break;
			}


			// This option can raise the height above what the auto-height rule chose, up to the
			// lowest visible field.
			if (report.BehaviorOptions.IncreaseSubSectionHeightToFitFields)
			{
				double maxFieldBottom = 0;

				foreach (FieldBase field in _renderFields)
				{
					if (field.Visible)
						maxFieldBottom = Math.Max(maxFieldBottom, field.m_RenderBounds.Bottom);
				}

				_renderHeight = Math.Max(_renderHeight.Value, maxFieldBottom);
			}

			// Runs over all collected fields, visible or not, after the final height is known.
			foreach (FieldBase field in _renderFields)
			{
				switch (field.Anchor)
				{
					case AnchorEnum.Bottom:
						// Keeps the design distance to the bottom edge. Example: _height 500,
						// Bottom 450, render height 800 and field height 50 give Y = 800 - 50 - 50
						// = 700.
						field.m_RenderBounds.Y = _renderHeight.Value - field.m_RenderBounds.Height - (_height - field.Bottom);
						break;

					case AnchorEnum.TopAndBottom:
						field.m_RenderBounds.Y = field.Top;
						// Stretches the field so that both its top offset and its bottom margin
						// match the design.
						field.m_RenderBounds.Height = _renderHeight.Value - field.Top - (_height - field.Bottom);
						break;
				}
			}
		}

		/// <summary>
		/// Creates the brick and links its render object and fragment under the section brick. It
		/// then adds bricks for visible fields in z-order, sets the width to the furthest field
		/// brick right edge and the height to RenderHeight, and attaches the outline and bookmark.
		/// </summary>
		internal SubSectionBrick BuildBrick(SectionBrick sectionBrick)
		{
			SubSectionBrick brick = new SubSectionBrick(this);

			#region ** setting properties

			brick.GrowShrinkMode = this.ParentReport.GrowShrinkMode;
			brick.SplitBehavior = this.SplitBehavior;
			brick.PrintAtPageBottom = this.PrintAtPageBottom;
			brick.Parent = sectionBrick;

			brick.RenderObject = new RenderArea();
			brick.RenderFragment = new RenderAreaFragment(brick.RenderObject);
			sectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
			sectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);

			brick.RenderObject.BordersSplitVertMode = this.BordersSplitVertMode;
			brick.RenderObject.BordersSplitHorzMode = this.BordersSplitHorzMode;
			brick.SetBorder(this.Border);

			brick.ForcePageBreak = this.ForcePageBreak;

			#endregion

			// This re-sort replaces the Left or Top order that CalculateSize may have left in
			// _renderFields.
			_renderFields.Sort(FieldComparerRender.Instance);

			double contentRight = 0;

			foreach (FieldBase field in _renderFields)
			{
				if (!field.Visible)
					continue;

				var field_brick = field.BuildBrick(brick);
				field_brick.Parent = brick;
				brick.Children.Add(field_brick);
				contentRight = Math.Max(contentRight, field_brick.Right);
			}

			brick.Bounds = new C1.Win.Interop.Rect(0, 0, contentRight, this.RenderHeight);

			brick.Outline = OutlineInfo.Build(OutlineLabel, Name, OutlineParent);
			brick.RenderObject.Bookmark = Bookmark.Value;

			return brick;
		}

		/// <summary>
		/// Builds the cached style from Border and Background only on first use, points the brick's
		/// style at it, refreshes each field brick, and finally clears the brick's link back to
		/// this sub-section.
		/// </summary>
		internal void RefreshBrick(SubSectionBrick brick)
		{
			if (m_StyleCache.Style == null)
			{
				StyleKey key = new StyleKey();
				key.Border = this.Border;
				key.Background = this.Background;
				m_StyleCache.BuildStyle(key);
			}

			brick.RenderObject.Style.Parents = m_StyleCache.Style;

			foreach (FieldBrickBase fieldBrick in brick.Fields)
			{
				fieldBrick.Field.RefreshBrick(fieldBrick);
			}

			brick.SubSection = null;
		}

		#region ** fields comparers

		/// <summary>
		/// Orders by ZOrder, then by Top, then by m_RenderIndex when Tops compare equal.
		/// FieldComparerY and FieldComparerX below apply the last two steps using Top or Left.
		/// </summary>
		class FieldComparerRender : IComparer<FieldBase>
		{
			int IComparer<FieldBase>.Compare(FieldBase x, FieldBase y)
			{
				int cmp = x.ZOrder - y.ZOrder;
				if (cmp != 0)
					return cmp;

				if (FC.EQ(x.Top, y.Top))
					return x.m_RenderIndex - y.m_RenderIndex;
				else
					return Math.Sign(x.Top - y.Top);
			}

			public static readonly FieldComparerRender Instance = new FieldComparerRender();
		}

		class FieldComparerY : IComparer<FieldBase>
		{
			int IComparer<FieldBase>.Compare(FieldBase x, FieldBase y)
			{
				if (FC.EQ(x.Top, y.Top))
					return x.m_RenderIndex - y.m_RenderIndex;
				else
					return Math.Sign(x.Top - y.Top);
			}

			public static readonly FieldComparerY Instance = new FieldComparerY();
		}

		class FieldComparerX : IComparer<FieldBase>
		{
			int IComparer<FieldBase>.Compare(FieldBase x, FieldBase y)
			{
				if (FC.EQ(x.Left, y.Left))
					return x.m_RenderIndex - y.m_RenderIndex;
				else
					return Math.Sign(x.Left - y.Left);
			}

			public static readonly FieldComparerX Instance = new FieldComparerX();
		}

		#endregion

		#endregion
	}

	/// <summary>
	/// Keeps at least one sub-section at all times: removing the last one or clearing throws.
	/// Because fields refer to sub-sections by position, moves and removals renumber the
	/// SubSectionIndex of the fields in the owning section.
	/// </summary>
	public class SubSectionCollection : ReportObjectList<SubSection>
	{
		private Section _owner;

		internal SubSectionCollection(Section owner)
		{
			_owner = owner;
		}

		internal override void ClearInt()
		{
			foreach (SubSection subSection in Items)
			{
				subSection.ParentSection = null;
			}
			Items.Clear();
		}

		internal override void AddInt(SubSection item)
		{
			item.ParentSection = _owner;
			Items.Add(item);
		}

		internal override void RemoveAtInt(int index)
		{
			Items[index].ParentSection = null;
			Items.RemoveAt(index);
		}

		/// <summary>
		/// Renumbers fields before moving the item. Example for index 1 to newIndex 3: fields at 1
		/// become 3, fields at 2 and 3 drop to 1 and 2, and fields at 0 are untouched. A move from
		/// 3 to 1 raises fields at 1 and 2 by one instead.
		/// </summary>
		internal override void MoveInt(int index, int newIndex)
		{
			C1FlexReport report = Report;
			for(int i = 0; i < report.FieldList.Count; i++)
			{
				FieldBase field = report.FieldList[i];
				if(field.Section == _owner.Type)
				{
					if(field.SubSectionIndex == index)
					{
						field._subSectionIndex = newIndex;
					}
					else if(field.SubSectionIndex > index && field.SubSectionIndex <= newIndex)
					{
						field.SubSectionIndex --;
					}
					else if(field.SubSectionIndex < index && field.SubSectionIndex >= newIndex)
					{
						field.SubSectionIndex ++;
					}
				}
			}
			MoveItem(index, newIndex);
		}

		/// <summary>
		/// Rejects a sub-section that already has a parent, so one instance never sits in two
		/// sections.
		/// </summary>
		internal override void InternalAdd(SubSection item)
		{
			if (item.ParentSection != null)
			{
				throw new Exception(Strings.SubSectionAlreadyHasParentSection);
			}

			base.InternalAdd(item);
		}

		/// <summary>
		/// Walks FieldList backwards so RemoveAt(i) does not skip the next entry. Fields of the
		/// removed sub-section are detached and deleted, and later indexes shift down. Example:
		/// removing index 1 deletes fields at 1 and moves fields at 2 to 1.
		/// </summary>
		internal override void InternalRemoveAt(int index)
		{
			if (Items.Count <= 1)
			{
				throw new Exception(Strings.SubSectionCollectionCanNotBeEmpty);
			}

			C1FlexReport report = Report;
			for(int i = report.FieldList.Count - 1;i>=0;i--)
			{
				FieldBase field = report.FieldList[i];
				if(field.Section == _owner.Type)
				{
					if(field.SubSectionIndex == index)
					{
						field.ParentReport = null;
						report.FieldList.RemoveAt(i);
					}
					else if(field.SubSectionIndex > index)
					{
						field.SubSectionIndex--;
					}
				}
			}
			base.InternalRemoveAt(index);
		}
		
		internal override void InternalClear()
		{
			throw new Exception(Strings.SubSectionCollectionCanNotBeEmpty);
		}

		//паблик
		public SubSection Add()
		{
			var result = new SubSection();
			InternalAdd(result);
			return result;
		}

		public void RemoveAt(int index)
		{
			InternalRemoveAt(index);
		}

		/// <summary>
		/// Does nothing when the item is not in the collection.
		/// </summary>
		public void Remove(SubSection item)
		{
			var index = IndexOf(item);
			if (index >= 0)
			{
				InternalRemoveAt(index);
			}
		}

		public override C1FlexReport Report
		{
			get { return _owner != null ? _owner.ParentReport : null; }
		}
	}

	/// <summary>
	/// A view over the report's field list restricted to one sub-section of one section. Both
	/// AddInt and the membership test dereference ParentSection, so they throw
	/// NullReferenceException while the owner is detached.
	/// </summary>
	internal class SubSectionFields : VirtualFieldCollection
	{
		SubSection _owner;

		internal SubSectionFields(SubSection owner)
		{
			_owner = owner;
		}

		internal override void AddInt(FieldBase field)
		{
			base.AddInt(field);

			field._section = _owner.ParentSection.Type;
			// The stored index is the owner's position at the time of adding; SubSectionCollection
			// keeps it current on moves and removals.
			field._subSectionIndex = _owner.Index;
		}

		internal override bool IsFieldBelongsToCollection(FieldBase field)
		{
			return (field.Section == _owner.ParentSection.Type) && (field.SubSectionIndex == _owner.Index);
		}

		public override C1FlexReport Report
		{
			get { return _owner != null ? _owner.ParentReport : null; }
		}
	}
}
