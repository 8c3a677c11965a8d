namespace C1.ExpressionEditor.Engine
{
    using System;
    using System.Collections.Generic;
    using C1.ExpressionEditor.Localization;

    /// <summary>
    /// Class contains information about Function/Operator/Constant.
    /// </summary>
    public class ExpressionItem : IComparable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExpressionItem"/> class.
        /// </summary>
        /// <param name="name">Name of the item.</param>
        /// <param name="syntax">Syntax for the item.</param>
        /// <param name="type">Specifies the type of the item.</param>
        public ExpressionItem(string name, string syntax, ItemType type)
        {
            this.Name = name;
            this.Syntax = syntax;
            this.ItemType = type;
            this.Arguments = new List<Argument>();
            // Descriptions for built-in items are looked up by kind: constants and operators by
            // Name, functions by Syntax. Fields get no description.
            switch (this.ItemType)
            {
                case ItemType.Constant:
                    this.Description = RuntimeStrings.Description.GetConstant(this.Name);
                    break;
                case ItemType.Operator:
                    this.Description = RuntimeStrings.Description.GetOperator(this.Name);
                    break;
                case ItemType.AggregateFuncs:
                case ItemType.TextFuncs:
                case ItemType.DateTimeFuncs:
                case ItemType.LogicalFuncs:
                case ItemType.MathFuncs:
                case ItemType.ConvertFuncs:
                    this.Description = RuntimeStrings.Description.GetFunction(this.Syntax);
                    break;
                case ItemType.Field:
                    break;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExpressionItem"/> class.
        /// </summary>
        /// <param name="name">Name of the item.</param>
        /// <param name="syntax">Syntax for the item.</param>
        /// <param name="description">Description for the item.</param>
        /// <param name="type">Specifies the type of the item.</param>
        public ExpressionItem(string name, string syntax, string description, ItemType type)
        {
            this.Name = name;
            this.Syntax = syntax;
            this.ItemType = type;
            this.Arguments = new List<Argument>();
            this.Description = description;
        }

        /// <summary>
        /// Gets or sets a name of the item.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a syntax of the item.
        /// </summary>
        public string Syntax { get; set; }

        /// <summary>
        /// Gets or sets a description for the item.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets collection of the <see cref="Argument"/> objects.
        /// </summary>
        /// <remarks>
        /// Defines arguments for the item.
        /// </remarks>
        public List<Argument> Arguments { get; set; }

        /// <summary>
        /// Gets or sets a value indicates whether function works with variables arguments count.
        /// </summary>
        public bool IsMultiArguments { get; set; }

        /// <summary>
        /// Gets or sets a value of the ItemType.
        /// </summary>
        public ItemType ItemType { get; set; }

        /// <summary>
        /// Gets a definition, such as string: a function - 'Format(date, param)', a field - 'field1'.
        /// </summary>
        public string Definition
        {
            get
            {
                // Relies on the ItemType order: values after Constant are shown as calls with
                // their argument list, the others as a bare name.
                if (this.ItemType > ItemType.Constant)
                {
                    string parameters = string.Empty;
                    List<Argument> arguments = this.Arguments;
                    int count = arguments.Count;
                    for (int i = 0; i < count; i++)
                    {
                        Argument arg = arguments[i];
                        parameters += arg.Name;
                        if (i != count - 1)
                        {
                            parameters += ", ";
                        }
                    }

                    if (this.IsMultiArguments)
                    {
                        // For variadic functions the last argument is repeated with an "N" suffix,
                        // e.g. arguments a, b give "F(a, b...bN)". With no arguments this indexes
                        // -1 and throws.
                        parameters = parameters + "..." + arguments[count - 1].Name + "N";
                    }

                    return this.Name + "(" + parameters + ")";
                }

                return this.Name;
            }
        }

        int IComparable.CompareTo(object obj)
        {
            // The cast throws for a non-ExpressionItem, so the null check only ever catches a null
            // argument. Items order by ordinal name, then by argument count.
            ExpressionItem info = (ExpressionItem)obj;
            if (info == null)
            {
                return 1;
            }

            int res = string.Compare(this.Name, info.Name, StringComparison.Ordinal);
            if (res != 0)
            {
                return res;
            }

            return Arguments.Count.CompareTo(info.Arguments.Count);
        }

        internal string ToExpressionString()
        {
            // Text inserted into the expression: fields in square brackets, operators padded with
            // spaces, everything else as its Syntax.
            if (this.ItemType == ItemType.Field)
            {
                return "[" + this.Syntax + "]";
            }

            if (this.ItemType == ItemType.Operator)
            {
                return " " + this.Syntax + " ";
            }

            return this.Syntax;
        }
    }
}
