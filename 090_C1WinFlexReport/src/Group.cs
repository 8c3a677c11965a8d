using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using C1.Win.Document.Serialization;
using C1.Win.FlexReport.Legacy;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Defines a group of records.
	/// </summary>
	public class Group : ReportObject, IScriptContextProvider
	{
		/// <summary>
		/// One shared table per type drives reading and writing of every Group; entries are keyed
		/// by the property name strings below.
		/// </summary>
		static readonly PropsTable s_PropsTable = new PropsTable();

		sealed class PropsTable : PropsTable<Group>
		{
			private const string c_GroupBy = "GroupBy";
			private const string c_Sort = "Sort";
			private const string c_KeepTogether = "KeepTogether";
			private const string c_OutlineLabel = "OutlineLabel";
			private const string c_OutlineParent = "OutlineParent";
			private const string c_SortExpression = "SortExpression";

			public PropsTable()
			{
				// Empty or null GroupBy is not written, so a read-back report keeps its null field
				// rather than an empty string.
				RegisterProp(c_GroupBy,  (w, o) => w.WriteIfNotNullOrEmpty(c_GroupBy, o._groupBy),    (r, o) => o._groupBy = r.ReadString());
				RegisterProp(c_Sort, (w, o) => w.WriteEnum(c_Sort, o._sort, c_DefSort), (r, o) => o._sort = r.ReadEnum<SortEnum>());
				RegisterProp(c_KeepTogether, (w, o) => w.WriteEnum<KeepTogetherEnum>(c_KeepTogether, o._keepTogether, c_DefKeepTogether), (r, o) => o._keepTogether = r.ReadEnum<KeepTogetherEnum>());

				RegisterProp(c_OutlineLabel, (w, o) =>
				{
					// The outline label is written only when it holds something worth keeping; on
					// read it is filled in place, so the instance created in the constructor stays
					// owned by this group.
					if (o._outlineLabel.ShouldSerialize())
						w.WriteObject(c_OutlineLabel, o._outlineLabel);
				}, (r, o) => r.ReadObject(o._outlineLabel, null));

				RegisterProp(c_OutlineParent, (w, o) => w.WriteIfNotNullOrEmpty(c_OutlineParent, o._outlineParent), (r, o) => o._outlineParent = r.ReadString());

				RegisterProp(c_SortExpression, (w, o) => w.WriteIfNotNullOrEmpty( c_SortExpression, o._sortExpression), (r,o) => o._sortExpression = r.ReadString());


			}
		}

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
		public Group()
		{
			// The label needs this group as owner so its script context and change notifications
			// route through the report.
			_outlineLabel = new ScriptStringValue() { Owner = this };
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		internal void BeforeRender()
		{
			// Cached evaluation state of the label is dropped both before and after a render so
			// one run never sees values from another.
			_outlineLabel.Deinit();
		}

		internal void AfterRender()
		{
			_outlineLabel.Deinit();
		}

		internal void ResetState()
		{
			_outlineLabel.ResetValue();
		}

		/// <summary>
		/// Assigns properties from another report object.
		/// </summary>
		/// <param name="source">Object to copy properties from.</param>
		/// <param name="assignName"><strong>true</strong> to copy name as well; otherwise, <strong>false</strong>.</param>
		public override void AssignFrom(ReportObject source, bool assignName)
		{
			base.AssignFrom(source, assignName);
			// Copying from a non-group object transfers only the base properties.
			Group g = source as Group;
			if (g != null)
			{
				_groupBy = g._groupBy;
				_sort = g._sort;
				_keepTogether = g._keepTogether;
				// The label is copied into the existing instance rather than replaced, keeping its
				// owner link to this group.
				_outlineLabel.AssignFrom(g._outlineLabel);
				_outlineParent = g._outlineParent;
				_sortExpression = g._sortExpression;
			}
		}

		/// <summary>
		/// Expression used to break records into groups.
		/// </summary>
		[DefaultValue("")]
		[C1Description("Group.GroupBy", "Expression used to break records into groups. Evaluated for every record, whenever the value changes a new group is started.")]
		public string GroupBy
		{
			get
			{
				return _groupBy;
			}
			set
			{
				if (_groupBy == value)
					return;
				_groupBy = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// The sort order.
		/// </summary>
		[DefaultValue(SortEnum.NoSort)]
		[C1Description("Group.Sort", "The group's sort order. If SortExpression is specified, it is used for sorting, otherwise GroupBy is used.")]
		public SortEnum Sort
		{
			get { return _sort; }
			set
			{
				if (_sort == value)
					return;
				_sort = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// The sort expression. If empty, the group is sorted by the GroupBy value. But if specified, this is used for sorting instead. Note that aggregate functions (scoped to the group) can be used in this expression.
		/// </summary>
		[C1Description("Group.SortExpression", "The sort expression. If empty, the group is sorted by the GroupBy value. But if specified, this is used for sorting instead. Note that aggregate functions (scoped to the group) can be used in this expression.")]
		public string SortExpression
		{
			get
			{
				return _sortExpression;
			}
			set
			{
				if (_sortExpression == value)
					return;
				_sortExpression = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Indication whether the group should be kept together on a page.
		/// </summary>
		[DefaultValue(KeepTogetherEnum.KeepNothing)]
		[C1Description("Group.KeepTogether", "Indicates whether the group should be kept together on a page.")]
		public KeepTogetherEnum KeepTogether
		{
			get { return _keepTogether; }
			set
			{
				if (_keepTogether == value)
					return;
				_keepTogether = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// The report that owns the group.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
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
		/// The header of this group.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public Section SectionHeader
		{
			get
			{
				if (_owner == null)
					return null;

				// Sections 0 to 4 are the fixed report sections; each group then owns two
				// consecutive slots, header first. Group 0 gets 5 and 6, group 1 gets 7 and 8, and
				// so on.
				int index = 5 + (2 * _owner.Groups.IndexOf(this));
				// A group that is in the collection but whose sections have not been created yet
				// yields null instead of throwing.
				if (index >= _owner.Sections.Count)
					return null;

				return _owner.Sections[index];
			}
		}

		/// <summary>
		/// The footer of this group.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public Section SectionFooter
		{
			get
			{
				if (_owner == null)
					return null;

				// The footer always sits directly after its group's header, so group 1's footer is
				// 5 + 2 + 1 = 8.
				int index = 5 + (2 * _owner.Groups.IndexOf(this)) + 1;
				if (index >= _owner.Sections.Count)
					return null;

				return _owner.Sections[index];
			}
		}

		/// <summary>
		/// Text or expression that yields the label of the group in the outline tree.
		/// </summary>
		[C1Category("Special")]
		[C1Description("Group.OutlineLabel", "Text or expression yielding the label of the group in the outline tree.")]
		public ScriptStringValue OutlineLabel
		{
			get
			{
				return _outlineLabel;
			}
			set
			{
				if (_outlineLabel.SetProp(value))
					OnPropertyChanged();
			}
		}

		/// <summary>
		/// The name of the object that should be used as the parent in the outline tree. If empty, the report hierarchy is used to determine the parent.
		/// </summary>
		[C1Category("Special")]
		[C1Description("Group.OutlineParent", "The name of the object to use as the parent of the group in the outline tree. Clear to use the report hierarchy to determine the parent.")]
		public string OutlineParent
		{
			get
			{
				return _outlineParent;
			}
			set
			{
				if (_outlineParent == value)
					return;
				_outlineParent = value;
				OnPropertyChanged();
			}
		}

		#region IScriptContextProvider

		ScriptEngine.ReportScriptContextBase IScriptContextProvider.ScriptContext
		{
			get
			{
				// Only valid while the group belongs to a report; a detached group has no script
				// context.
				Debug.Assert(ParentReport != null);
				return ParentReport.ScriptContext;
			}
		}

		void IScriptContextProvider.OnChanged(object sender)
		{
			OnPropertyChanged();
		}

		#endregion

		internal override void Import(C1.Win.Document.Serialization.XmlNodeWrapperBase node)
		{
			_name = Utils.ReadString(node, "Name", null);
			_groupBy = Utils.ReadString(node, "GroupBy", null);
			_sort = Utils.ReadEnum<SortEnum>(node, "Sort", SortEnum.NoSort);
			_keepTogether = Utils.ReadEnum<KeepTogetherEnum>(node, "KeepTogether", KeepTogetherEnum.KeepNothing);
			// Legacy files carry no outline label, so the label takes the group expression as its
			// expression.
			_outlineLabel.Expression = GroupBy;
			_tag = Utils.ReadTag(node, "Tag", null);
		}
	}
}
