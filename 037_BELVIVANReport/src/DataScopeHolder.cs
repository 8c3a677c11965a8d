/*
 * Switches the script context to a new data scope and, on Dispose, restores the previous scope's
 * bookmark first and then the scope itself.
 */
using System;

namespace BELVIVAN.Report
{
	/// <summary>
	/// DataScopeHolder.
	/// </summary>
	internal struct DataScopeHolder : IDisposable
	{
		public DataScopeHolder(BELVIVAN.Report.ScriptEngine.ReportScriptContext scriptContext, DataScope newDataScope)
		{
			_scriptContext = scriptContext;
			_savedDataScope = _scriptContext.SetDataScope(newDataScope);
			// The bookmark comes from the previous scope's handler, because that is the position
			// Dispose puts back.
			_bookmark = _savedDataScope.DataHandler.GetBookmark();
		}

		public void Dispose()
		{
			if (_scriptContext != null)
			{
				_savedDataScope.DataHandler.SetBookmark(this._bookmark);
				_scriptContext.SetDataScope(_savedDataScope);

				_scriptContext = null;
				_savedDataScope = null;
			}
		}

		private int _bookmark;

		private BELVIVAN.Report.ScriptEngine.ReportScriptContext _scriptContext;

		private DataScope _savedDataScope;
	}
}
