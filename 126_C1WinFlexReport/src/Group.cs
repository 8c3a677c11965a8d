using System;
using System.Text.RegularExpressions;
using System.ComponentModel;

namespace C1.Win.FlexReport
{
	#region Group
	/// <summary>
	/// Represents a data group.
	/// </summary>
	public class Group : ReportObject, C1.Win.FlexReport.ScriptEngine.IScriptContextProvider
	{
		private const SortEnum c_DefSort = SortEnum.NoSort;
		private const KeepTogetherEnum c_DefKeepTogether = KeepTogetherEnum.KeepNothing;

		private C1FlexReport _owner;
		private string _groupBy;
		private SortEnum _sort;
		private KeepTogetherEnum _keepTogether;
		private ScriptStringValue _outlineLabel;
		private string _outlineParent;
		private string _sortExpression;

		/// <summary>
		/// Initializes a new instance of the <see cref="Group"/> class.
		/// </summary>
		public Group() : base()
		{
			// The label value is owned by this group, so its changes raise this group's OnChanged
			// through IScriptContextProvider.
			_outlineLabel = new ScriptStringValue() { Owner = this };
		}

		#region ** IC1PropsProvider

		static private readonly PropsTable s_PropsTable = new PropsTable();

		internal override C1.Win.C1Document.Serialization.IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		private class PropsTable : PropsTable<Group>
		{
			#region ** property consts

			private const string c_GroupBy = "GroupBy";
			private const string c_Sort = "Sort";
			private const string c_KeepTogether = "KeepTogether";
			private const string c_OutlineLabel = "OutlineLabel";
			private const string c_OutlineParent = "OutlineParent";
			private const string c_SortExpression = "SortExpression";

			#endregion

			#region ** ctor

			public PropsTable()
			{
				// ** string
				this.RegisterProp(c_GroupBy,
					((w, o) =>
					{
						// Null and empty GroupBy are both omitted on write. After a round trip, an
						// unset value reads back as whatever the reader's default is.
						w.WriteIfNotNullOrEmpty(c_GroupBy, o._groupBy);
					}),
					((r, o) =>
					{
						o._groupBy = r.ReadString();
					}));
				// ** enum
				this.RegisterProp(c_Sort,
					((w, o) =>
					{
						w.WriteEnum(c_Sort, o._sort, c_DefSort);
					}),
					((r, o) =>
					{
						o._sort = r.ReadEnum<SortEnum>();
					}));
				// ** enum
				this.RegisterProp(c_KeepTogether,
					((w, o) =>
					{
						w.WriteEnum(c_KeepTogether, o._keepTogether, c_DefKeepTogether);
					}),
					((r, o) =>
					{
						o._keepTogether = r.ReadEnum<KeepTogetherEnum>();
					}));
				// ** object
				this.RegisterProp(c_OutlineLabel,
					((w, o) =>
					{
						// The label is written only when ShouldSerialize reports a non-default
						// value. On read, it is filled in place, so its Owner link is kept.
						if(o._outlineLabel.ShouldSerialize())
						{
							w.WriteObject(c_OutlineLabel, o._outlineLabel);
						}
					}),
					((r, o) =>
					{
						r.ReadObject(o._outlineLabel);
					}));
				// ** string
				this.RegisterProp(c_OutlineParent,
					((w, o) =>
					{
						w.WriteIfNotNullOrEmpty(c_OutlineParent, o._outlineParent);
					}),
					((r, o) =>
					{
						o._outlineParent = r.ReadString();
					}));
				// ** string
				this.RegisterProp(c_SortExpression,
					((w, o) =>
					{
						w.WriteIfNotNullOrEmpty(c_SortExpression, o._sortExpression);
					}),
					((r, o) =>
					{
						o._sortExpression = r.ReadString();
					}));
			}

			#endregion
		}

		#endregion

		#region ** object model
		/// <summary>
		/// Called before the report is rendered.
		/// </summary>
		internal void BeforeRender()
		{
			// Evaluated label state is dropped both before and after rendering, so no value
			// carries over between runs.
			_outlineLabel.Deinit();
		}

		/// <summary>
		/// Called after the report is rendered.
		/// </summary>
		internal void AfterRender()
		{
			_outlineLabel.Deinit();
		}

		/// <summary>
		/// Resets the group.
		/// </summary>
		internal void ResetState()
		{
			_outlineLabel.ResetValue();
		}

		/// <summary>
		/// Copies parameters from another group.
		/// </summary>
		/// <param name="source">The source group.</param>
		/// <param name="assignName">A value indicating whether the name property should be copied or not.</param>
		public override void AssignFrom(ReportObject source, bool assignName)
		{
			base.AssignFrom(source, assignName);
			Group src = source as Group;
			if (src != null)
			{
				this._groupBy = src._groupBy;
				this._sort = src._sort;
				this._keepTogether = src._keepTogether;
				// The label is copied into this group's own instance rather than shared, so its
				// Owner stays this group.
				this._outlineLabel.AssignFrom(src._outlineLabel);
				this._outlineParent = src._outlineParent;
				this._sortExpression = src._sortExpression;
			}
		}

		/// <summary>
		/// Gets or sets expression used to break records into groups. Evaluated
		/// for every record, whenever the value changes a new group is started.
		/// </summary>
		[DefaultValue("")]
		[C1Description("Group.GroupBy", "Expression used to break records into groups. Evaluated for every record, whenever the value changes a new group is started.")]
		public string GroupBy
		{
			get { return _groupBy; }
			set
			{
				if (_groupBy == value)
				{
					return;
				}
				_groupBy = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the group's sort order.
		/// If <see cref="SortExpression"/> is specified, it is used for sorting,
		/// otherwise GroupBy is used.
		/// </summary>
		[DefaultValue(c_DefSort)]
		[C1Description("Group.Sort", "The group's sort order. If SortExpression is specified, it is used for sorting, otherwise GroupBy is used.")]
		public SortEnum Sort
		{
			get { return _sort; }
			set
			{
				if (_sort == value)
				{
					return;
				}
				_sort = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the sort expression. If empty, the group is sorted by the 
		/// GroupBy value. But if specified, this is used for sorting instead. 
		/// Note that aggregate functions (scoped to the group) can be used in 
		/// this expression.
		/// </summary>
		[C1Description("Group.SortExpression", "The sort expression. If empty, the group is sorted by the GroupBy value. But if specified, this is used for sorting instead. Note that aggregate functions (scoped to the group) can be used in this expression.")]
		public string SortExpression
		{
			get { return _sortExpression; }
			set
			{
				if (_sortExpression == value)
				{
					return;
				}
				_sortExpression = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets whether the group should be kept together on a page.
		/// </summary>
		[DefaultValue(c_DefKeepTogether)]
		[C1Description("Group.KeepTogether", "Indicates whether the group should be kept together on a page.")]
		public KeepTogetherEnum KeepTogether
		{
			get { return _keepTogether; }
			set
			{
				if (_keepTogether == value)
				{
					return;
				}
				_keepTogether = value;
				OnPropertyChanged();
			}
		}
		#endregion

		#region ** events & callbacks

		/// <summary>
		/// Gets or sets the owning report.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override C1FlexReport ParentReport
		{
			get { return _owner; }
			internal set { _owner = value; }
		}
		#endregion

		#region ** appearance
		/// <summary>
		/// Gets a reference to the group header section
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Section SectionHeader
		{
			get
			{
				if (_owner == null) return null;
				// The header of the group at index i is section 5+2i, after the five fixed
				// sections. Example: group 2 uses section 9. If the group is not in its owner's
				// list, IndexOf returns -1 and the index becomes 3, which is a fixed section, not
				// a header.
				int index = 5 + 2 * _owner.Groups.IndexOf(this);
				if (index >= _owner.Sections.Count)
					return null;
				else
					return _owner.Sections[index];
			}
		}
		/// <summary>
		/// Gets a reference to the group footer section
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Section SectionFooter
		{
			get
			{
				if (_owner == null) return null;
				// The footer always directly follows its header. Example: group 2 uses section 10.
				// A null result means the sections have not yet been normalized to the group
				// count.
				int index = 5 + 2 * _owner.Groups.IndexOf(this) + 1;
				if (index >= _owner.Sections.Count)
					return null;
				else
					return _owner.Sections[index];
			}
		}
		#endregion

		#region ** outline

		/// <summary>
		/// Gets or sets a text or expression yielding the label of the group 
		/// in the outline tree.
		/// </summary>
		[C1Description("Group.OutlineLabel", "Text or expression yielding the label of the group in the outline tree.")]
		[C1Category("Special")]
		public ScriptStringValue OutlineLabel
		{
			get { return _outlineLabel; }
			set
			{
				if (_outlineLabel.SetProp(value))
				{
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of the object to use as the parent of the 
		/// group in the outline tree. Clear to use the report hierarchy
		/// to determine the parent.
		/// </summary>
		[C1Description("Group.OutlineParent", "The name of the object to use as the parent of the group in the outline tree. Clear to use the report hierarchy to determine the parent.")]
		[C1Category("Special")]
		public string OutlineParent
		{
			get { return _outlineParent; }
			set
			{
				if (_outlineParent == value)
				{
					return;
				}
				_outlineParent = value;
				OnPropertyChanged();
			}
		}
		#endregion

		#region ** IScriptContextProvider

		ScriptEngine.ReportScriptContextBase C1.Win.FlexReport.ScriptEngine.IScriptContextProvider.ScriptContext
		{
			// This needs ParentReport. For a group not in a report it throws
			// NullReferenceException.
			get { return this.ParentReport.ScriptContext; }
		}

		void C1.Win.FlexReport.ScriptEngine.IScriptContextProvider.OnChanged(object sender)
		{
			base.OnPropertyChanged();
		}
		#endregion

		#region ** legacy

		internal override void Import(C1.Win.C1Document.Serialization.XmlNodeWrapperBase node)
		{
			_name = Legacy.Utils.ReadString(node, "Name", null);
			_groupBy = Legacy.Utils.ReadString(node, "GroupBy", null);
			_sort = Legacy.Utils.ReadEnum<SortEnum>(node, "Sort", c_DefSort);
			_keepTogether = Legacy.Utils.ReadEnum<KeepTogetherEnum>(node, "KeepTogether", c_DefKeepTogether);
			// Legacy files have no outline label, so the label becomes the GroupBy expression read
			// just above. That read must come first.
			_outlineLabel.Expression = this.GroupBy;
			_tag = Legacy.Utils.ReadTag(node, "Tag", null);
		}

		#endregion
	}
	#endregion

	#region GroupCollection
	/// <summary>
	/// Represents the collection of <see cref="Group"/> data groups.
	/// </summary>
	public class GroupCollection : ReportObjectList<Group>
	{
		private C1FlexReport _owner; // owning report

		internal GroupCollection(C1FlexReport owner) : base()
		{
			_owner = owner;
		}

		internal override void AddInt(Group item)
		{
			// ParentReport is set when a group is added, so SectionHeader and SectionFooter can
			// find their sections.
			item.ParentReport = _owner;
			Items.Add(item);
		}

		internal override void RemoveAtInt(int index)
		{
			// ParentReport is cleared so the removed group no longer resolves sections of this
			// report.
			Items[index].ParentReport = null;
			Items.RemoveAt(index);
		}

		internal override void ClearInt()
		{
			foreach (Group g in Items)
			{
				g.ParentReport = null;
			}
			Items.Clear();
			// Every group is detached from the report before the list is emptied. ClearInt itself
			// leaves fields in place, and InternalClear removes them first.
			_owner.Sections.Normalize(Count);
		}

		internal override void MoveInt(int index, int newIndex)
		{
			// Group i owns section 5+2i as header and 5+2i+1 as footer. Sections 0-4 are fixed and
			// not tied to any group. Example: moving group 0 to index 2 gives section 5, footer 6,
			// new header 9, new footer 10.
			int section = 5 + index * 2;
			int sectionFooter = section + 1;
			int newSection = 5 + newIndex * 2;
			int newSectionFooter = newSection + 1;
			C1FlexReport report = Report;
			for (int i = 0; i < report.FieldList.Count; i++)
			{
				FieldBase fld = report.FieldList[i];
				int fldsect = (int)fld.Section;
				// Fields in sections 0-4 never change. A field in the moved group's header or
				// footer follows it to the new slots. Fields in sections between the old and new
				// slots shift by 2, down when moving forward and up when moving backward, to fill
				// the gap.
				if (fldsect >= 5)
				{
					if (fldsect == section)
						fld._section = (SectionTypeEnum)(newSection);
					else if (fldsect == sectionFooter)
						fld._section = (SectionTypeEnum)(newSectionFooter);
					else if (fldsect > sectionFooter && fldsect <= newSectionFooter)
						fld._section = (SectionTypeEnum)((int)fld._section - 2);
					else if (fldsect < section && fldsect >= newSection)
						fld._section = (SectionTypeEnum)((int)fld._section + 2);
				}
			}
			// update sections: moved (not swapped) as the fields above, the header first when moving
			// backward and the footer first when moving forward, so the other index stays valid.
			// Example: 5,6 -> 9,10 moves 6 to 10 and then 5 to 9.
			if (newIndex < index)
			{
				report.Sections.MoveItem(section, newSection);
				report.Sections.MoveItem(sectionFooter, newSectionFooter);
			}
			else
			{
				report.Sections.MoveItem(sectionFooter, newSectionFooter);
				report.Sections.MoveItem(section, newSection);
			}
			// After the move, each section's Type must equal its position again. Field sections
			// are stored by that number.
			for (int i = 5; i < report.Sections.Count; i++)
			{
				report.Sections[i].Type = (SectionTypeEnum)i;
			}
			// The group itself moves only after its fields and sections, so group i still matches
			// sections 5+2i and 5+2i+1.
			MoveItem(index, newIndex);
		}

		internal override void InternalAdd(Group item)
		{
			// A group may belong to only one report. A group that already has a ParentReport is
			// rejected rather than shared.
			if (item.ParentReport != null)
				throw new Exception(C1.Win.C1Document.Strings.ItemAlreadyHasOwner);
			AddInt(item);
			// Normalization adds or trims sections so that there is a header and footer pair for
			// each group.
			_owner.Sections.Normalize(Count);
		}

		internal override void InternalRemoveAt(int index)
		{
			int section = 5 + (index * 2);
			int footer = section + 1;
			// This runs backward because fields are removed inside the loop. Fields in the removed
			// group's header or footer are detached and deleted. Fields in later groups' sections
			// move down 2. Fields in sections 0-4 and in earlier groups stay as they are.
			for (int i = _owner.FieldList.Count - 1; i >= 0; i--)
			{
				FieldBase fld = _owner.FieldList[i];
				if ((int)fld.Section > footer)
				{
					fld.Section = (SectionTypeEnum)((int)fld.Section - 2); // 2=two sections added for Header & Footer
				}
				else if ((int)fld.Section == footer || (int)fld.Section == section)
				{
					_owner.FieldList[i].ParentReport = null;
					_owner.FieldList.RemoveAt(i);
				}
			}
			// Later sections are renumbered before removal so that their Type matches the position
			// they will hold after the two removals.
			for (int i = footer + 1; i < _owner.Sections.Count; i++)
				_owner.Sections[i].Type = (SectionTypeEnum)((int)_owner.Sections[i].Type - 2); // 2=two sections added for Header & Footer
			// the sections shift
			_owner.Sections.RemoveAtInt(footer);
			_owner.Sections.RemoveAtInt(section);
			RemoveAtInt(index);
            // Normalization runs last, once the group list holds its new count.
            _owner.Sections.Normalize(Count);
		}

		internal override void InternalClear()
		{
			for (int i = _owner.FieldList.Count - 1; i >= 0; i--)
			{
				// Every field in a group section (index 5 and up) belongs to some group, so
				// clearing all groups removes them all. Fields in sections 0-4 are kept.
				if ((int)_owner.FieldList[i].Section > 4)
				{
					_owner.FieldList[i].ParentReport = null;
					_owner.FieldList.RemoveAt(i);
				}
			}
			// This runs backward so the indexes still to be removed stay valid. Only the five
			// fixed sections remain.
			for (int i = _owner.Sections.Items.Count - 1; i > 4; i--)
				_owner.Sections.RemoveAtInt(i);
			ClearInt();
			_owner.Sections.Normalize(Count);
		}

		internal GroupDefList GetGroupDefList()
		{
			GroupDefList defs = new GroupDefList();
			for (int i = 0; i < this.Count; i++)
			{
				Group g = this[i];
				defs.Add(new GroupDef()
				{
					Source = g,
					GroupName = g.Name,
					Expression = g.GroupBy,
					Sorting = g.Sort,
					SortExpression = g.SortExpression,
				});
			}
			return defs;
		}

		/// <summary>
		/// Creates and adds a new group with the specified parameters.
		/// </summary>
		/// <param name="name">The group name.</param>
		/// <param name="groupBy">The group by expression.</param>
		/// <param name="sort">The sorting order.</param>
		/// <returns>A new <see cref="Group"/> object.</returns>
		public Group Add(string name, string groupBy, SortEnum sort)
		{
			Group g = new Group();
			g.Name = name;
			g.GroupBy = groupBy;
			g.Sort = sort;
			InternalAdd(g);
			return g;
		}

		/// <summary>
		/// Removes the group at the specified index.
		/// </summary>
		/// <param name="index">The index of the group to remove.</param>
		public void RemoveAt(int index)
		{
			InternalRemoveAt(index);
		}

		/// <summary>
		/// Removes all groups.
		/// </summary>
		public void Clear()
		{
			InternalClear();
		}

		#region ** properties

		/// <summary>
		/// Gets the parent <see cref="C1FlexReport"/> control.
		/// </summary>
		public override C1FlexReport Report
		{
			get { return _owner; }
		}
		#endregion
	}
	#endregion
}
