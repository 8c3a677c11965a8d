using System;
using BELVIVAN.Document;
using BELVIVAN.Document.Serialization;

namespace BELVIVAN.Report
{
    /// <summary>
    /// Represents action that executes script provided in the Script property.
    /// </summary>
    public class ExecuteScriptAction : C1DocumentAction
    {
        /// <summary>
        /// The props table is created before the type is registered, so it already exists when the
        /// registration runs. The tag and the number 100 identify this action type in saved
        /// documents and must stay stable.
        /// </summary>
        private static readonly PropsTable s_PropsTable;
        static ExecuteScriptAction()
        {
            s_PropsTable = new PropsTable();
            RegisterType(typeof(ExecuteScriptAction), "FRESA", 100);
        }

        /// <summary>
        /// Parameterless constructor used when the action is read back; the script is then filled
        /// from the props table.
        /// </summary>
        internal ExecuteScriptAction()
        {
        }
        /// <summary>
        /// Initializes new instance of the ExecuteScriptAction class.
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
        /// Determines whether objects have the same value.
        /// </summary>
        /// <param name="obj">Object to compare with this instance.</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            var other = obj as ExecuteScriptAction;
            if (other == null)
            {
                return false;
            }
            // Equality rests on the script text alone with ordinal string comparison, and two null
            // scripts are equal. GetHashCode must stay consistent with this.
            return _script == other._script;
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return (_script != null) ? _script.GetHashCode() : 0;
        }

        #region Public Interface 

        /// <summary>
        /// Gets the script.
        /// </summary>
        /// <value>
        /// The script.
        /// </value>
        public string Script
        {
            get { return _script; }
        }
        #endregion
   
        #region Serialization

        private const string c_Script = "S";

        private string _script;
        class PropsTable : PropsTable<ExecuteScriptAction>
        {
            public PropsTable()
            {
                // A null or empty script is not written, so reading back leaves the field null; an
                // empty script therefore round-trips as null.
                RegisterProp(c_Script, (w, o) => { w.WriteIfNotNullOrEmpty(c_Script, o._script); }, (r, o) => o._script = r.ReadString());
            }
        }

        #endregion
    }
}
