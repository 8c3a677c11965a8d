namespace C1.Chart
{
    // do not move, rename, or modify properties - used in obfuscated version
    [SmartAssembly.Attributes.DoNotObfuscateType]
    class FinItem
    {
        public double X { get; set; }
        public double Open { get; set; }
        public double Close { get; set; }
        public double High { get; set; }
        public double Low { get; set; }
    }
}
