using System;
using C1.Win.C1Document;
using System.Diagnostics.CodeAnalysis;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// An action that executes a script.
    /// </summary>
    /// <remarks>
    /// <para>It can be used as an action on the Document Map bookmark (see <see cref="C1DocumentFieldMapItem.Action"/>),
    /// as a custom document action (see <see cref="FenleVel.CustomDocumentActions"/>)
    /// or on the <see cref="FenleVel.LinkClicking"/> event of <see cref="FenleVel"/>.</para>
    /// </remarks>
    public class ExecuteScriptAction : C1DocumentAction
    {
        private static readonly PropsTable s_PropsTable;

        private string _script;

        static ExecuteScriptAction()
        {
            s_PropsTable = new PropsTable();
            // The tag "FRESA" and the id 100 are registered once per type in the static
            // constructor. They identify this action type when it is serialized and must not
            // collide with other registered action types, such as 101, which RenderReportAction
            // uses.
            RegisterType(typeof(ExecuteScriptAction), "FRESA", 100); // "FlexReport Execute Script Action"
        }

        /// <summary>
        /// This parameterless constructor is used when reading a serialized action; the script is
        /// then filled in by the property table.
        /// </summary>
        internal ExecuteScriptAction()
        {
            // For deserialization.
        }

        /// <summary>
        /// Creates a new instance of <see cref="ExecuteScriptAction"/>.
        /// </summary>
        /// <param name="script">A script to execute.</param>
        public ExecuteScriptAction(string script)
        {
            _script = script;
        }

        internal override C1.Win.C1Document.Serialization.IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">Object to compare with the current object.</param>
        /// <returns>True if the specified object is equal to the current object; false otherwise.</returns>
        [SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates", Justification = "Actually overriden, not an operator.")]
        public override bool Equals(object obj)
        {
            ExecuteScriptAction other = (obj as ExecuteScriptAction);
            if (other == null)
                return false;
            // Equality depends only on the script text, using ordinal string comparison; two
            // actions with null scripts are equal.
            return _script == other._script;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            // Consistent with Equals: a null script hashes to 0, and equal scripts give equal
            // hashes.
            return (_script == null) ? 0 : _script.GetHashCode();
        }

        /// <summary>
        /// A script to execute.
        /// </summary>
        public string Script
        {
            get { return _script; }
        }

        private class PropsTable : C1DocumentAction.PropsTable<ExecuteScriptAction>
        {
            private const string c_Script = "S";

            public PropsTable()
            {
                RegisterProp(c_Script,
                    delegate(C1.Win.C1Document.Serialization.C1WriterBase w, ExecuteScriptAction o)
                    {
                        // A null or empty script is not written, so after a round trip the script
                        // is whatever ReadString leaves unset, which is null. An empty script
                        // therefore comes back as null, and the two are no longer Equal.
                        w.WriteIfNotNullOrEmpty(c_Script, o._script);
                    },
                    delegate(C1.Win.C1Document.Serialization.C1ReaderBase r, ExecuteScriptAction o)
                    {
                        o._script = r.ReadString();
                    });
            }
        }
    }
}
