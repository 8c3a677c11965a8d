namespace C1.Win.ExpressionEditor
{
    /// <summary>
    /// Kinds of expression item categories shown in the tree of the <see cref="C1ExpressionEditorPanel"/>.
    /// The values are those of <see cref="C1.ExpressionEditor.Engine.ItemType"/>, which the panel casts them to.
    /// </summary>
    public enum CategoryType
    {
        /// <summary>None.</summary>
        None = 0,
        /// <summary>Fields of the data source.</summary>
        Field = 1 << 1,
        /// <summary>Constants.</summary>
        Constant = 1 << 2,
        /// <summary>Operators.</summary>
        Operator = 1 << 3,
        /// <summary>Aggregate functions.</summary>
        AggregateFuncs = 1 << 4,
        /// <summary>Text functions.</summary>
        TextFuncs = 1 << 5,
        /// <summary>Date and time functions.</summary>
        DateTimeFuncs = 1 << 6,
        /// <summary>Logical functions.</summary>
        LogicalFuncs = 1 << 7,
        /// <summary>Math functions.</summary>
        MathFuncs = 1 << 8,
        /// <summary>Conversion functions.</summary>
        ConvertFuncs = 1 << 9,
        /// <summary>All functions.</summary>
        Functions = AggregateFuncs | TextFuncs | DateTimeFuncs | LogicalFuncs | MathFuncs | ConvertFuncs
    }
}
