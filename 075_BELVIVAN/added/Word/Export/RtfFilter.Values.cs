namespace BELVIVAN.Document.Export
{
    /// <summary>The one-argument value conversion this edition's RTF filter calls (075's RtfFilter).</summary>
    public partial class RtfFilter
    {
        /// <summary>A document-unit value in points; NaN, or a value that fails to convert, gives 0.</summary>
        internal float GetRtfValue(double value)
        {
            return GetRtfValue(value, 0);
        }
    }
}
