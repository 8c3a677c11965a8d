using System.ComponentModel;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Represents a field of a data source.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class FieldInfo
    {
        private string _name;
        private System.Type _dataType;
        private int _maxLength;

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldInfo"/> class using specified name and type.
        /// </summary>
        public FieldInfo(string name, System.Type dataType)
        {
            // The name is stored in the form returned by StringParser.Bracket, not exactly as
            // passed in.
            _name = StringParser.Bracket(name);
            _dataType = dataType;
            // -1 here marks that no maximum length was given.
            _maxLength = -1;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="FieldInfo"/> class using specified name, type and max length.
        /// </summary>
        public FieldInfo(string name, System.Type dataType, int maxLength)
        {
            _name = StringParser.Bracket(name);
            _dataType = dataType;
            _maxLength = maxLength;
        }

        /// <summary>
        /// Gets a field name.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Gets a field type.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Type DataType
        {
            get { return _dataType; }
        }

        /// <summary>
        /// Gets a field max length.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int MaxLength
        {
            get { return _maxLength; }
        }
    }
}
