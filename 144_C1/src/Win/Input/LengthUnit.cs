namespace C1.Win.Input
{
    /// <summary>
    /// Controls the unit of measurement for the <see cref="C1.Win.Input.C1BaseDropDown.MaxLength">C1BaseDropDown.MaxLength</see> property. 
    /// </summary>
    public enum LengthUnit
    {
        /// <summary>
        /// The max length of the input text will be use Char as unit of measurement.  
        /// </summary>
        Char,
        /// <summary>
        /// The max length of the input text will be use Byte as unit of measurement.  
        /// </summary>
        Byte
    }
}
