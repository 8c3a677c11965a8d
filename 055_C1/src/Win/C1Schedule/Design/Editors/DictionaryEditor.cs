using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;

namespace C1.Win.C1Schedule.Design.Editors
{
    /// <summary>
    /// Provides a user interface for a dictionary created at design time.
    /// </summary>
    /// <remarks>
    /// <para>The <see cref="System.ComponentModel.Design.CollectionEditor"><b>CollectionEditor</b></see> provides 
    /// a visual interface for enumerating the items in a collection and editing them.</para>
    /// </remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DictionaryEditor : CollectionEditor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DictionaryEditor"/> class
        /// using the specified collection type. 
        /// </summary>
        /// <param name="type">A <see cref="System.Type"/> that represents a collection.</param>
        public DictionaryEditor(Type type) : base(type) { }

        /// <summary>
        /// Gets the values of the dictionary being edited as an array.
        /// </summary>
        /// <param name="editValue">The dictionary to get the values from.</param>
        /// <returns>An array holding the values of the dictionary, or an empty array if
        /// <paramref name="editValue"/> is not a dictionary.</returns>
        protected override object[] GetItems(object editValue)
        {
            // Editing works on the values only; keys are not passed to the editor.
            if (editValue != null && editValue is IDictionary)
            {
                ArrayList values = new ArrayList();
                foreach (object item in ((IDictionary) editValue).Values)
                {
                    values.Add(item);
                }
                // Copies into an exact-size array; an empty dictionary gives a zero-length array,
                // the same result as a non-dictionary input.
                object[] items = new object[values.Count];
                values.CopyTo(items, 0);
                return items;
            }
            else return new object[0];
        }
    }
}
