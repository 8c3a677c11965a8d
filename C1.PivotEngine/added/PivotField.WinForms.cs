using System.Collections.Generic;

namespace C1.PivotEngine
{
    /// <summary>
    /// The field members the WinForms FlexPivot controls call that the WPF edition (203) lacks: a field
    /// copied from another one, so that one data field can stand in several areas of the view.
    /// </summary>
    public partial class PivotField
    {
        private PivotField _parentField;

        /// <summary>
        /// Creates a copy of <paramref name="field"/> (same data, caption, format and subtotal) and adds
        /// it to the engine's fields, as a child of <paramref name="field"/>.
        /// </summary>
        public PivotField(PivotField field)
            : this(field._olap, field._pd)
        {
            _parentField = field;
            _caption = field._caption;
            _format = field._format;
            _subtotal = field._subtotal;
            _width = field._width;
            _olap.Fields.Add(this);
        }

        /// <summary>
        /// Gets the key that identifies this field in the engine's field list (its name).
        /// </summary>
        public string Key
        {
            get { return Name; }
        }

        /// <summary>
        /// Gets or sets the texts shown for this field's values (value to text), or null to show the
        /// formatted values.
        /// </summary>
        public IDictionary<object, string> Lookup { get; set; }

        /// <summary>
        /// Gets the field this one was copied from, or null for a field of the data source.
        /// </summary>
        public PivotField ParentField
        {
            get { return _parentField; }
        }
    }
}
