/*
 * Supplies script values that depend on a group's page layout. During the first pass,
 * GetFirstPassValue takes the GroupPageInfo from the ReportFirstPassPosition it is handed. The
 * script's first argument can swap that info for another group's. The info and the render fragment
 * then go to the subclass's CreateTwoPassValue, whose result works out the number later.
 * Implementing ITwoPassIdentifier makes ReportScriptContextBase flag any expression that names one
 * of these wrappers.
 */
using System;
using System.Reflection;
using C1.Win.Document;

namespace C1.Win.FlexReport.ScriptEngine
{
	abstract class GroupPageValueWrapperBase : IReadonlyScriptValue, ITwoPassIdentifier
	{
		private C1FlexReport _report;

		public GroupPageValueWrapperBase(C1FlexReport report)
		{
			_report = report;
		}

		/// <summary>
		/// Identifier kinds are tried in a fixed order: Group object, then name string, then
		/// number. A string such as "1" is therefore looked up as a name, not an index. A number
		/// indexes the report's Groups after the int cast truncates it, so 1.7 selects group 1. A
		/// group with no page info, or any other kind of identifier, throws a ScriptException.
		/// </summary>
		private GroupPageInfo FindGroupPageInfo(ScriptEngine scriptEngine, GroupPageInfo rootGroupPageInfo, object groupId)
		{
			Group group = groupId as Group;
			if (group != null)
			{
				GroupPageInfo info = rootGroupPageInfo.FindGroupPageInfo(group);
				if (info == null)
					throw new ScriptException(String.Format(Strings.ScriptEngineGroupNotFoundForGroupPageValue, group.Name));
				return info;
			}

			string s = groupId as string;
			if (s != null)
			{
				GroupPageInfo info = rootGroupPageInfo.FindGroupPageInfo(s);
				if (info == null)
					throw new ScriptException(String.Format(Strings.ScriptEngineGroupNotFoundForGroupPageValue, s));
				return info;
			}

			double index;
			if (ScriptEngine.TryToDbl(groupId, scriptEngine.Culture, true, out index))
			{
				group = _report.Groups[(int)index];
				GroupPageInfo info = rootGroupPageInfo.FindGroupPageInfo(group);
				if (info == null)
					throw new ScriptException(String.Format(Strings.ScriptEngineGroupNotFoundForGroupPageValue, group.Name));
				return info;
			}

			throw new ScriptException(String.Format(Strings.ScriptEngineInvalidGroupIdentifierUsedInGroupPageValue, groupId));
		}

		protected abstract object CreateTwoPassValue(RenderFragment renderFragment, GroupPageInfo groupPageInfo);

	    #region IReadonlyScriptValue Members

        public object GetTag()
        {
            return "";
        }

        public object GetFirstPassValue(ScriptEngine scriptEngine, object firstPassData, params object[] parameters)
        {
            ReportFirstPassPosition firstPassPos = (ReportFirstPassPosition)firstPassData;
            if (firstPassPos.GroupPageInfo == null)
                throw new ScriptException(Strings.ScriptEngineInvalidUsingOfGroupPageValue);

            GroupPageInfo groupPageInfo = firstPassPos.GroupPageInfo;

            // With no parameters, or a null first parameter, the current group's page info is
            // used.
            if (parameters != null && parameters.Length >= 1)
            {
                object groupId = parameters[0];
                if (groupId != null)
                    groupPageInfo = FindGroupPageInfo(scriptEngine, groupPageInfo, groupId);
            }

            return CreateTwoPassValue(firstPassPos.RenderFragment, groupPageInfo);
        }

        [Obfuscation(Exclude=true),SmartAssembly.Attributes.DoNotObfuscate]
        public object Value(Expression arg)
        {
            return 1;
        }

	    [Obfuscation(Exclude=true),SmartAssembly.Attributes.DoNotObfuscate]
        public object GetValue()
        {
            return 1;
        }
	    #endregion
	}
}
