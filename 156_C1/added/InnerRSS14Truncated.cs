namespace C1.BarCode
{
    /// <summary>
    /// GS1 DataBar Truncated (RSS-14 Truncated): the RSS-14 symbol cut down to 13 modules high.
    /// </summary>
    internal class InnerRSS14Truncated : InnerRSS14
    {
        protected override int SymbolHeight
        {
            get { return 13; }
        }
    }
}
