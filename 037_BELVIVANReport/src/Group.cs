/*
 * Models one grouping level of a report: the grouping expression, the sort mode and sort
 * expression, the keep-together mode, and the outline label and parent. A static property table
 * registers one writer and one reader per property, and Import loads a subset of them from legacy
 * XML. Setters raise OnPropertyChanged only when the value actually changes. The outline label is
 * a script value owned by the group, which reaches the report's script context through
 * IScriptContextProvider. Header and footer sections are found from the group's position in the
 * owning report's Groups list.
 */
using System;
using BELVIVAN.Report.Legacy;
using BELVIVAN.Report.Serialization;
using BELVIVAN.Document;
using BELVIVAN.Document.Serialization;
using BELVIVAN.Report.ScriptEngine;

namespace BELVIVAN.Report
{
	/// <summary>
	/// <para>Represents group in report.</para>
	/// </summary>
	public class Group : ReportObject, IScriptContextProvider
	{
		FlexReport _owner;
		string _groupBy;
		SortEnum _sort = c_DefSort;
		KeepTogetherEnum _keepTogether = c_DefKeepTogether;
		ScriptStringValue _outlineLabel;
		string _outlineParent;
		string _sortExpression;

		const SortEnum c_DefSort = SortEnum.NoSort;
		const KeepTogetherEnum c_DefKeepTogether = KeepTogetherEnum.KeepNothing;

		/// <summary>
		/// Returns a single static table shared by every Group, so properties are registered once
		/// per type rather than once per instance.
		/// </summary>
		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		static readonly PropsTable s_PropsTable = new PropsTable();
		class PropsTable : ReportObject.PropsTable<Group>
		{
			const string c_GroupBy = "GroupBy";
			const string c_Sort = "Sort";
			const string c_KeepTogether = "KeepTogether";
			const string c_OutlineLabel = "OutlineLabel";
			const string c_OutlineParent = "OutlineParent";
			const string c_SortExpression = "SortExpression";
			public PropsTable()
			{
				// Each entry pairs a property name with a writer and a reader. String writers skip
				// null or empty values, and enum writers are given the default so it can be left
				// out. Readers assign fields directly and raise no change notifications.
				RegisterProp(c_GroupBy, delegate(C1WriterBase w, Group o) { w.WriteIfNotNullOrEmpty(c_GroupBy, o._groupBy); }, delegate(C1ReaderBase r, Group o) { o._groupBy = r.ReadString(); });
				RegisterProp(c_Sort, delegate(C1WriterBase w, Group o) { w.WriteEnum(c_Sort, o._sort, c_DefSort); }, delegate(C1ReaderBase r, Group o) { o._sort = r.ReadEnum<SortEnum>(); });
				RegisterProp(c_KeepTogether, delegate(C1WriterBase w, Group o) { w.WriteEnum(c_KeepTogether, o._keepTogether, c_DefKeepTogether); }, delegate(C1ReaderBase r, Group o) { o._keepTogether = r.ReadEnum<KeepTogetherEnum>(); });
				// The label is written only when it reports that it should be, and it is read into
				// the existing instance so its Owner link survives.
				RegisterProp(c_OutlineLabel, delegate(C1WriterBase w, Group o) { if (o._outlineLabel.ShouldSerialize()) { w.WriteObject(c_OutlineLabel, o._outlineLabel); } }, delegate(C1ReaderBase r, Group o) { r.ReadObject(o._outlineLabel); });
				RegisterProp(c_OutlineParent, delegate(C1WriterBase w, Group o) { w.WriteIfNotNullOrEmpty(c_OutlineParent, o._outlineParent); }, delegate(C1ReaderBase r, Group o) { o._outlineParent = r.ReadString(); });
				RegisterProp(c_SortExpression, delegate(C1WriterBase w, Group o) { w.WriteIfNotNullOrEmpty(c_SortExpression, o._sortExpression); }, delegate(C1ReaderBase r, Group o) { o._sortExpression = r.ReadString(); });
			}
		}

		/// <summary>
		/// Initializes a new instance of <see cref="Group"/>.
		/// </summary>
		public Group()
		{
			// Setting Owner to this group lets the script value reach the report's script context
			// and report its own changes back through IScriptContextProvider.
			_outlineLabel = new ScriptStringValue() { Owner = this };
		}

		/// <summary>
		/// Both render hooks call Deinit on the outline label, so it is deinitialized at the start
		/// and at the end of each render.
		/// </summary>
		internal void BeforeRender()
		{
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
		/// Assign properties from another instance.
		/// </summary>
		public override void AssignFrom(ReportObject source, bool assignName)
		{
			base.AssignFrom(source, assignName);
			// Fields are copied only when the source is a Group. The outline label is copied into
			// this group's own instance, which keeps its Owner, and no change notifications are
			// raised.
			var gp = source as Group;
			if (gp != null)
			{
				_groupBy = gp._groupBy;
				_sort = gp._sort;
				_keepTogether = gp._keepTogether;
				_outlineLabel.AssignFrom(gp._outlineLabel);
				_outlineParent = gp._outlineParent;
				_sortExpression = gp._sortExpression;
			}
		}

		/// <summary>
		/// <para>Gets or sets a value indicating name of group or expression.</para>
		/// </summary>
		[System.ComponentModel.DefaultValue("")]
		public string GroupBy
		{
			get { return _groupBy; }
			set
			{
				// Assigning an equal value returns early so that listeners hear nothing for a
				// no-op; the other setters follow the same pattern.
				if (_groupBy == value)
					return;
				_groupBy = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// <para>Gets or sets a value indicating sort mode.</para>
		/// </summary>
		[System.ComponentModel.DefaultValue(c_DefSort)]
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
		/// Expression for sorting
		/// </summary>
		public string SortExpression
		{
			get { return _sortExpression; }
			set
			{
				if (_sortExpression == value)
					return;
				_sortExpression = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// <para>Gets or sets a value indicating way of group is keep area.</para>
		/// </summary>
		[System.ComponentModel.DefaultValue(c_DefKeepTogether)]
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
		/// <para>Gets owner of group.</para>
		/// </summary>
		public override FlexReport ParentReport
		{
			get { return _owner; }
			internal set { _owner = value; }
		}
		/// <summary>
		/// <para>Gets section header of group.</para>
		/// </summary>
		public Section SectionHeader
		{
			get
			{
				if (_owner == null)
					return null;
				// Sections from index 5 onward are read as header/footer pairs, one pair per group
				// in Groups order. For example, the group at index 1 gets header 7 and footer 8.
				// An index past the end of Sections yields null.
				var section = 5 + 2 * _owner.Groups.IndexOf(this);
				if (section >= _owner.Sections.Count)
					return null;
				return _owner.Sections[section];
			}
		}
		/// <summary>
		/// <para>Gets section footer of group.</para>
		/// </summary>
		public Section SectionFooter
		{
			get
			{
				if (_owner == null)
					return null;
				var section = 5 + 2 * _owner.Groups.IndexOf(this) + 1;
				if (section >= _owner.Sections.Count)
					return null;
				return _owner.Sections[section];
			}
		}

		/// <summary>
		/// SetProp applies the value to the existing label and reports whether anything changed, so
		/// the instance and its Owner stay the same.
		/// </summary>
		public ScriptStringValue OutlineLabel { get { return _outlineLabel; } set { if (_outlineLabel.SetProp(value)) OnPropertyChanged(); } }

		public string OutlineParent
		{
			get { return _outlineParent; }
			set
			{
				if (_outlineParent == value)
					return;
				_outlineParent = value;
				OnPropertyChanged();
			}
		}

		ReportScriptContextBase IScriptContextProvider.ScriptContext
		{
			// The context is resolved through ParentReport, so the group must be attached to a
			// report before its outline label is evaluated.
			get { return ParentReport.ScriptContext; }
		}

		void IScriptContextProvider.OnChanged(object sender)
		{
			// A change inside the owned outline label surfaces as a property change on the group
			// itself.
			OnPropertyChanged();
		}

		internal override void Import(XmlNodeWrapperBase node)
		{
			_name = Utils.ReadString(node, "Name", null);
			_groupBy = Utils.ReadString(node, "GroupBy", null);
			_sort = Utils.ReadEnum(node, "Sort", c_DefSort);
			_keepTogether = Utils.ReadEnum(node, "KeepTogether", c_DefKeepTogether);
			// The label expression comes from the GroupBy value read just above, so this
			// assignment must stay after that read.
			_outlineLabel.Expression = GroupBy;
			_tag = Utils.ReadTag(node, "Tag", null);
		}
	}
}
