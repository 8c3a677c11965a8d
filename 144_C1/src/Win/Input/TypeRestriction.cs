namespace C1.Win.Input
{
    /// <summary>
    /// Speciefies type restriction for <see cref="C1.Win.Input.C1NumericEdit"/> control.
    /// </summary>
    public enum TypeRestriction
    {
        /// <summary>
        /// Control allows to enter and set any numeric value. For example, 3.14, 123.45, 99.
        /// </summary>
        AnyType,
        /// <summary>
        /// Entered and set value are integer numbers. Trims any non-integer
        /// part, for example 3.14 will be rounded to 3, 123.45 to 123 and 99 stays 99.
        /// </summary>
        Numbers,
        /// <summary>
        /// Entered and set value are date values. Trims any time part, for example 03/11/2016 02:09:11 PM will be rounded to 03/11/2016.
        /// </summary>
        DateTime
    }
}
