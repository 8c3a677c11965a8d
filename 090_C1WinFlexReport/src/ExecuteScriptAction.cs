using C1.Win.Document;
using C1.Win.Document.Serialization;
#pragma warning disable 436 //ignore conflicting types between Report and Document

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Represents a <i>C1Report</i>-compatible "FRESA" action that executes a script.
	/// </summary>
	public partial class ExecuteScriptAction : C1DocumentAction
	{
		/// <summary>
		/// The static constructor registers the type under the key "FRESA", so saved actions with
		/// that key can be created again on load. The props table is built before that
		/// registration.
		/// </summary>
		static ExecuteScriptAction()
		{
			s_PropsTable = new PropsTable();
			C1DocumentAction.RegisterType(typeof(ExecuteScriptAction), "FRESA", 100);
		}
		/// <summary>
		/// Parameterless constructor used when the action is deserialized; the script is filled in
		/// by the props table.
		/// </summary>
		internal ExecuteScriptAction()
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="ExecuteScriptAction"/> class.
		/// </summary>
		/// <param name="script">Script.</param>
		public ExecuteScriptAction(string script)
		{
			_script = script;
		}
		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}
		/// <summary>
		/// Tests whether the specified <see cref="ExecuteScriptAction"/> instance is equivalent to the current object.
		/// </summary>
		/// <param name="obj">The <see cref="ExecuteScriptAction"/> to test for equality.</param>
		/// <returns>true if the two <see cref="ExecuteScriptAction"/> instances are equivalent; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			ExecuteScriptAction other = obj as ExecuteScriptAction;
			if (other == null)
				return false;
			// Two actions are equal when their script strings are equal by ordinal comparison; two
			// null scripts are equal.
			return _script == other._script;
		}
		/// <override/>
		public override int GetHashCode()
		{
			// A null script gives hash 0, which keeps the hash consistent with Equals when both
			// scripts are null.
			return _script != null ? _script.GetHashCode() : 0;
		}

        /// <summary>
        /// Gets the script.
        /// </summary>
        /// <value>The script.</value>
        public string Script
		{
			get
			{
				return _script;
			}
		}
	}
}
