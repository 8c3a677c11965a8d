namespace BELVIVAN.GanttView
{
    /// <summary>
    /// KO, JP and ZH pick locale-specific formats; EN covers every other locale.
    /// </summary>
    internal enum FormatAndExampleLocat
    {
        KO,        // Korean
        JP,        // Japanese
        ZH,        // Chinese
        EN         // other
    }
}
