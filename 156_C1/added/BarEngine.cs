namespace C1.BarCode
{
    /// <summary>
    /// Engine settings that option objects copy in through UpdateBarEngine (no part holds this class;
    /// the settings the options write are kept here; what the WPF document engine calls is in Part075.BarEngine.cs).
    /// </summary>
    internal partial class BarEngine
    {
        public int Code49Group;
        public bool Code49Grouping;
        public int Code128BarAdjust;
        public int Code128Dpi;
        public int Code128ModuleSize;
    }
}
