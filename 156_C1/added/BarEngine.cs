namespace C1.BarCode
{
    /// <summary>
    /// Engine settings that option objects copy in through UpdateBarEngine (no part holds this class;
    /// only the settings the options write are kept here).
    /// </summary>
    internal class BarEngine
    {
        public int Code49Group;
        public bool Code49Grouping;
        public int Code128BarAdjust;
        public int Code128Dpi;
        public int Code128ModuleSize;
    }
}
