namespace C1.ExpressionEditor.Engine
{
    using System;
    using C1.ExpressionEditor.Localization;

    /// <summary>
    /// Class contains information about a function arguments.
    /// </summary>
    public class Argument
    {
        private string _fullName;
        private string _name;
        private Type[] _types;
        private string _description;

        /// <summary>
        /// Initializes a new instance of the <see cref="Argument"/> class.
        /// </summary>
        /// <param name="name">Name of argument.</param>
        /// <param name="availableTypes">Argument available types.</param>
        public Argument(string name, params Type[] availableTypes)
        {
            // The full dotted name is the resource key for the description, while Name keeps only
            // the text after the last dot, e.g. "Format.date" gives Name "date". A null name
            // throws here.
            this._fullName = name;
            int index = this._fullName.LastIndexOf('.');
            this._name = index < 0 ? this._fullName : this._fullName.Substring(index + 1);
            this._types = availableTypes;

            this._description = RuntimeStrings.Description.GetArgument(this._fullName);
            this.IsShowDescription = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Argument"/> class.
        /// </summary>
        /// <param name="name">Name of argument.</param>
        /// <param name="availableType">Argument available type.</param>
        public Argument(string name, Type availableType)
        {
            this._fullName = name;
            int index = this._fullName.LastIndexOf('.');
            this._name = index < 0 ? this._fullName : this._fullName.Substring(index + 1);
            // Wraps the single type in an array so Types looks the same for both constructors.
            this._types = new Type[] { availableType };

            this._description = RuntimeStrings.Description.GetArgument(this._fullName);
            this.IsShowDescription = true;
        }

        /// <summary>
        /// Gets the argument name.
        /// </summary>
        public string Name
        {
            get
            {
                return this._name;
            }
        }

        /// <summary>
        /// Gets or sets a description of the argument.
        /// </summary>
        public string Description
        {
            get
            {
                return this._description;
            }

            set
            {
                this._description = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Description must be shown. default value is True.
        /// </summary>
        public bool IsShowDescription
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the argument types which are available for using.
        /// </summary>
        public Type[] Types
        {
            get
            {
                return this._types;
            }
        }
    }
}
