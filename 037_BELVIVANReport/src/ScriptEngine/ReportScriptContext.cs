/*
 * Maps identifiers in report scripts to report objects and supplies the wrappers behind the page
 * and group-page values. InternalGetObjectByName tries the reserved names, then fields, sections,
 * groups, parameters and data sources, then the base lookup. It returns the first item for which
 * CompareIdent gives 0. The page wrappers implement ITwoPassIdentifier: GetFirstPassValue receives
 * the first-pass position and returns the object whose GetValue supplies the final number.
 * PageWrapper captures the render fragment at that point, while PagesWrapper returns itself and so
 * reads the page count whenever it is asked.
 */
using System;
using Expression = System.Linq.Expressions.Expression;

namespace BELVIVAN.Report.ScriptEngine
{
	/// <summary>
	/// ReportScriptContext class which provides object resolution for report fields and collection of one pass objects used during rendering process.
	/// </summary>
	internal class ReportScriptContext : ReportScriptContextBase
	{
		#region fields

		/// <summary>
		/// The reserved names are tested before any report object, so a field, section, group,
		/// parameter or data source with one of these names is shadowed by the built-in value.
		/// </summary>
		internal const string c_objPage = "page";
		internal const string c_objPages = "pages";
		internal const string c_objGroupPage = "grouppage";
		internal const string c_objGroupPages = "grouppages";
		internal const string c_objDataSources = "datasources";
		internal const string c_objGroupValue = "groupvalue";
		internal const string c_objGroupRow = "grouprow";
		internal const string c_objGroupRowCount = "grouprowcount";

		private FlexReport _report;
		#endregion fields

		internal ReportScriptContext(FlexReport report)
		{
			_report = report;
		}

		protected override object InternalGetObjectByName(string name)
		{
			if (ScriptEngine.CompareIdent(name, c_objDataSources) == 0)
				return this.Report.DataSources;
			// Each request builds a fresh wrapper. The page and page-count wrappers use
			// MasterReport, whereas the group wrappers below are given this report or this
			// context.
			if (ScriptEngine.CompareIdent(name, c_objPage) == 0)
				return new PageWrapper(this.Report.MasterReport);
			if (ScriptEngine.CompareIdent(name, c_objPages) == 0)
				return new PagesWrapper(this.Report.MasterReport);
			if (ScriptEngine.CompareIdent(name, c_objGroupPage) == 0)
				return new GroupPageWrapper(this.Report);
			if (ScriptEngine.CompareIdent(name, c_objGroupPages) == 0)
				return new GroupPagesWrapper(this.Report);
			if (ScriptEngine.CompareIdent(name, c_objGroupRow) == 0)
				return new GroupRowWrapper(this);
			if (ScriptEngine.CompareIdent(name, c_objGroupRowCount) == 0)
				return new GroupRowCountWrapper(this);
			if (ScriptEngine.CompareIdent(name, c_objGroupValue) == 0)
				return new GroupValueWrapper(this);

			// Search order decides ties: a field beats a section, group, parameter or data source
			// with the same name.
			foreach (FieldBase f in _report.FieldList)
				if (ScriptEngine.CompareIdent(f.Name, name) == 0)
					return f;

			foreach (Section s in this._report.Sections)
				if (ScriptEngine.CompareIdent(s.Name, name) == 0)
					return s;

			foreach (Group g in this._report.Groups)
				if (ScriptEngine.CompareIdent(g.Name, name) == 0)
					return g;

			foreach (ReportParameter p in this._report.Parameters)
				if (ScriptEngine.CompareIdent(p.Name, name) == 0)
					return p;

			foreach (DataSource d in this._report.DataSources)
				if (ScriptEngine.CompareIdent(d.Name, name) == 0)
					return d;

			return base.InternalGetObjectByName(name);
		}

		public override FlexReport Report
		{
			get { return _report; }
		}
	}

	internal class PageWrapper : IScriptValue, IReadonlyScriptValue, ITwoPassIdentifier
	{
		private FlexReport _report;

		public PageWrapper(FlexReport report)
		{
			_report = report;
		}

		public object GetTag()
		{
			return "{Page}";
		}

		public object GetFirstPassValue(ScriptEngine scriptEngine, object firstPassData, params object[] parameters)
		{
			// firstPassData must be a ReportFirstPassPosition; anything else makes the cast throw.
			ReportFirstPassPosition pos = (ReportFirstPassPosition)firstPassData;
			return new TwoPassWrapper() { RenderFragment = pos.RenderFragment };
		}

		public object GetValue()
		{
			return _report.Page;
		}

		public void SetValue(object value, ScriptEngine scriptEngine)
		{
			double d;
			if (!scriptEngine.TryToDbl(value, false, out d))
				throw new ArgumentException(string.Format(Strings.ScriptEngineInvalidValueNotNumber, ScriptEngine.FormatValue(value)));
			// The cast truncates toward zero, so a script value of 3.7 sets page 3 and -2.5 sets
			// page -2.
			_report.Page = (int)d;
		}

		private class TwoPassWrapper : IReadonlyScriptValue
		{
			public BELVIVAN.Document.RenderFragment RenderFragment;

			public object GetValue()
			{
				// With no fragment, or a fragment without a page, the result is -1 rather than an
				// exception.
				if (RenderFragment == null || RenderFragment.Page == null)
					return -1;
				return RenderFragment.Page.PageNo;
			}
		}
	}

	internal class PagesWrapper : IReadonlyScriptValue, ITwoPassIdentifier
	{
		private FlexReport _report;

		public PagesWrapper(FlexReport report)
		{
			_report = report;
		}

		public object GetTag()
		{
			return "{Pages}";
		}

		public object GetFirstPassValue(ScriptEngine scriptEngine, object firstPassData, params object[] parameters)
		{
			// Returning itself defers the value, so the count comes from RenderPages at the moment
			// GetValue runs.
			return this;
		}

		public object GetValue()
		{
			return _report.RenderPages.Count;
		}
	}

	internal abstract partial class GroupPageValueWrapperBase : IReadonlyScriptValue, ITwoPassIdentifier
	{
		private FlexReport _report;

		/// <summary>
		/// Derived wrappers turn the fragment and the chosen group's page info into the value they
		/// expose.
		/// </summary>
		protected abstract object CreateTwoPassValue(BELVIVAN.Document.RenderFragment renderFragment, GroupPageInfo groupPageInfo);

		public GroupPageValueWrapperBase(FlexReport report)
		{
			_report = report;
		}

		/// <summary>
		/// Accepts a Group, a group name, or a value TryToDbl can turn into a number used as an
		/// index into Groups; for example, 1.9 is truncated to Groups[1]. A group that is absent
		/// from the page-info tree throws ScriptException.
		/// </summary>
		private GroupPageInfo FindGroupPageInfo(ScriptEngine scriptEngine, GroupPageInfo rootGroupPageInfo, object groupId)
		{
			Group g = groupId as Group;
			if (g != null)
			{
				GroupPageInfo gpi = rootGroupPageInfo.FindGroupPageInfo(g);
				if (gpi == null)
					throw new ScriptException(string.Format(Strings.ScriptEngineGroupNotFoundForGroupPageValue, g.Name));
				return gpi;
			}
			string gn = groupId as string;
			// A string is always looked up as a name and never converted, so the string "1" names
			// a group called 1, not the group at index 1.
			if (gn != null)
			{
				GroupPageInfo gpi = rootGroupPageInfo.FindGroupPageInfo(gn);
				if (gpi == null)
					throw new ScriptException(string.Format(Strings.ScriptEngineGroupNotFoundForGroupPageValue, gn));
				return gpi;
			}
			else
			{
				double gi;
				if (ScriptEngine.TryToDbl(groupId, scriptEngine.Culture, true, out gi))
				{
					g = this._report.Groups[(int)gi];
					GroupPageInfo gpi = rootGroupPageInfo.FindGroupPageInfo(g);
					if (gpi == null)
						throw new ScriptException(string.Format(Strings.ScriptEngineGroupNotFoundForGroupPageValue, g.Name));
					return gpi;
				}
			}
			// Reached only when the identifier is neither a Group, a string, nor convertible to a
			// number.
			throw new ScriptException(string.Format(Strings.ScriptEngineInvalidGroupIdentifierUsedInGroupPageValue, groupId));
		}

		#region IReadonlyScriptValue
		public object GetTag()
		{
			return c_GroupPageValueTag;
		}

		public object GetFirstPassValue(ScriptEngine scriptEngine, object firstPassData, params object[] parameters)
		{
			ReportFirstPassPosition pos = (ReportFirstPassPosition)firstPassData;
			// Group page values are only valid where the position carries group page info;
			// otherwise this throws.
			if (pos.GroupPageInfo == null)
				throw new ScriptException(Strings.ScriptEngineInvalidUsingOfGroupPageValue);

			GroupPageInfo gpi = pos.GroupPageInfo;
			// Only the first argument is used. With no arguments, or a null first one, the value
			// uses the position's own group page info.
			if (parameters != null && parameters.Length != 0)
			{
				object groupId = parameters[0];
				if (groupId != null)
					gpi = FindGroupPageInfo(scriptEngine, gpi, groupId);
			}
			return CreateTwoPassValue(pos.RenderFragment, gpi);
		}
		#endregion IReadonlyScriptValue

		[System.Reflection.Obfuscation(Exclude=true)]
		public object Value(Expression arg)
		{
			return 1;
		}

		[System.Reflection.Obfuscation(Exclude=true)]
		public object GetValue()
		{
			return 1;
		}
	}
}
