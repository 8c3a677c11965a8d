/*
 * Holds a script's expression text, module name and global flag; a null expression becomes an
 * empty string and a missing module name is taken from a static counter.
 */
namespace BELVIVAN.Report.ScriptEngine
{
    internal class Script
    {
        /// <summary>
        /// Shared by all instances and advanced only when no name is given: the first unnamed
        /// script gets "0", the next "1", and so on.
        /// </summary>
        private static int AutoModuleName;

        public string ModuleName { get; private set; }

        public bool IsGlobal { get; private set; }

        public string Expression { get; private set; }

        public Script(string expression)
            : this(expression, null, false) { }

        public Script(string expression, string moduleName, bool isGlobal)
        {
            Expression = expression == null ? string.Empty : expression;
            ModuleName = moduleName ?? (AutoModuleName++).ToString();
            IsGlobal = isGlobal;
        }
    }
}
