namespace C1.Win.FlexReport.ScriptEngine
{
    /// <summary>
    /// A custom Script that is embedded into a report.
    /// </summary>
    internal class Script
    {
        /// <summary>
        /// Shared counter used to give unnamed scripts names of the form 0, 1, 2 and so on.
        /// </summary>
        private static int AutoModuleName;

        /// <summary>
        /// Gets the module name of this script.
        /// </summary>
        public string ModuleName
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a flag value indicating whether this script should applied to all reports handled by the ReportScriptContext.
        /// </summary>
        public bool IsGlobal
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the script expression.
        /// </summary>
        public string Expression
        {
            get;
            private set;
        }

        /// <summary>
        /// Creates a new instance of Script with the specified expression.
        /// </summary>
        /// <param name="expression">The script expression.</param>
        public Script(string expression)
            : this(expression, null, false)
        {
        }

        /// <summary>
        /// Creates a new instance of Script with the specified expression.
        /// </summary>
        /// <param name="expression">The script expression.</param>
        /// <param name="moduleName">The module name of this script.</param>
        /// <param name="isGlobal">The flag value indicating whether this script should applied to all reports handled by the ReportScriptContext.</param>
        public Script(string expression, string moduleName, bool isGlobal)
        {
            // A null expression is stored as an empty string, so Expression is never null.
            Expression = expression == null ? string.Empty : expression;
            // The counter advances only when no module name is supplied, and the increment is not
            // synchronized between threads.
            ModuleName = moduleName ?? (AutoModuleName++).ToString();
            IsGlobal = isGlobal;
        }
    }
}
