namespace C1.GanttView
{
    using System.ComponentModel;
    using BELVIVAN.GanttView;

    /// <summary>
    /// Represents an operator used in advanced filter conditions.
    /// </summary>    
    [TypeConverter(typeof(BaseTestOperatorConverter))]
    public abstract class BaseTestOperator
    {
        /// <summary>
        /// Perform condition.
        /// </summary>
        /// <param name="obj">Field</param>
        /// <param name="target">Value</param>
        /// <returns>Check result</returns>
        public abstract bool PerformOperation(object obj, object target);

        /// <summary>
        /// Operator name.
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Internal name for each operator, separate from the public Name.
        /// </summary>
        internal abstract string NodeName { get; }
    }
}
