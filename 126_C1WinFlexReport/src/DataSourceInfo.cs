using System.Collections.Generic;
using System.ComponentModel;
using C1.Win.C1Document;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Represents information about data source fields.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DataSourceInfo
    {
        /// <summary>
        /// Stays null unless Clear is called with an error, so a null Error means no failure was
        /// recorded.
        /// </summary>
        System.Exception _error;
        /// <summary>
        /// Fields holds every field, while TextFields and ImageFields hold subsets; filling them is
        /// left to the caller.
        /// </summary>
        List<FieldInfo> _fields = new List<FieldInfo>();
        List<FieldInfo> _textFields = new List<FieldInfo>();
        List<FieldInfo> _imageFields = new List<FieldInfo>();

        internal DataSourceInfo()
        {
        }

        /// <summary>
        /// Empties all three field lists together and replaces any earlier error, passing null to
        /// clear it.
        /// </summary>
        internal void Clear(System.Exception error = null)
        {
            _fields.Clear();
            _textFields.Clear();
            _imageFields.Clear();
            _error = error;
        }

        /// <summary>
        /// Gets all fields.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public List<FieldInfo> Fields
        {
            get { return _fields; }
        }

        /// <summary>
        /// Gets text fields.
        /// </summary>
        /// <remarks>
        /// Text fields are String and Object fields.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public List<FieldInfo> TextFields
        {
            get { return _textFields; }
        }

        /// <summary>
        /// Gets image fields.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public List<FieldInfo> ImageFields
        {
            get { return _imageFields; }
        }

        /// <summary>
        /// Gets an error.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Exception Error
        {
            get { return _error; }
        }
    }
}
