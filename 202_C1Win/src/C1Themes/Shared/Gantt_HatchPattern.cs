namespace C1.Win.C1Themes.Shared
{
    /// <summary>
    /// A HatchPattern for use with a GanttBarStyle.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Gantt_HatchPattern
    {
        /// <summary>
        /// Do not display a pattern inside the bar.
        /// </summary>
        Empty,
        /// <summary>
        /// Fill the bar completely with the ForeColor.
        /// </summary>
        SolidBrush,
        /// <summary>
        /// Fill the bar with a Gradient between the Fore and Back colors.
        /// </summary>
        Gradient,
        /// <summary>
        /// 25% filled with the ForeColor.
        /// </summary>
        Percent25,
        /// <summary>
        /// 50% filled with the ForeColor.
        /// </summary>
        Percent50,
        /// <summary>
        /// 70% filled with the ForeColor.
        /// </summary>
        Percent70,
        /// <summary>
        /// Lines offset forward.
        /// </summary>
        ForwardDiagonal,
        /// <summary>
        /// Lines bending backwards.
        /// </summary>
        BackwardDiagonal,
        /// <summary>
        /// Crossing diagonal line pattern.
        /// </summary>
        DiagonalCross,
        /// <summary>
        /// A pattern of vertical lines.
        /// </summary>
        Vertical,
        /// <summary>
        /// A pattern of horizontal lines.
        /// </summary>
        Horizontal,
        /// <summary>
        /// Closed vertical lines.
        /// </summary>
        NarrowVertical,
        /// <summary>
        /// Horizontal lines close to one another.
        /// </summary>
        NarrowHorizontal,
        /// <summary>
        /// A confetti pattern.
        /// </summary>
        Confetti,
        /// <summary>
        /// A zigzag pattern.
        /// </summary>
        ZigZag	
   }
}
