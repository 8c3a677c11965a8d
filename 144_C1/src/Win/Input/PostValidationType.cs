namespace C1.Win.Input
{
    /// <summary>
    /// ValuesAndIntervals is 0, so it is the value of any unset field of this type.
    /// </summary>
    public enum PostValidationType
    {
        ValuesAndIntervals,
        PostValidatingEvent,
        /// <summary>The value must be a number; PostValidated handlers may still refuse it.</summary>
        Decimal
    }
}
