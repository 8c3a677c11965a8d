namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Specifies the month to use as start of fiscal year. 
    /// </summary>
	public enum FirstMonthOfFY
	{
        /// <summary>
        /// January.
        /// </summary>
        January = 1,
        /// <summary>
        /// February.
        /// </summary>
        February,
        /// <summary>
        /// March.
        /// </summary>
        March,
        /// <summary>
        /// April.
        /// </summary>
        April,
        /// <summary>
        /// May.
        /// </summary>
        May,
        /// <summary>
        /// June.
        /// </summary>
        June,
        /// <summary>
        /// July.
        /// </summary>
        July,
        /// <summary>
        /// August.
        /// </summary>
        August,
        /// <summary>
        /// September.
        /// </summary>
        September,
        /// <summary>
        /// October.
        /// </summary>
        October,
        /// <summary>
        /// November.
        /// </summary>
        November,
        /// <summary>
        /// December.
        /// </summary>
        December,
	}
}
