using System.Reflection;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Provides the argument for <see cref="C1GridControl.AutoGeneratingColumn"/> event.
    /// </summary>
    public class GridAutoGeneratingColumnEventArgs : CancelEventArgs
    {
        public GridAutoGeneratingColumnEventArgs(PropertyInfo property, GridColumn column)
            : base(true)
        {
            Property = property;
            Column = column;
        }

        /// <summary>
        /// Gets the property which a column is created for.
        /// </summary>
        public PropertyInfo Property { get; private set; }

        /// <summary>
        /// Gets or sets the generated column.
        /// </summary>
        public GridColumn Column { get; set; }
    }
}
