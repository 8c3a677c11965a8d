/*
 * Group size steps as bit values; MediumToCG is 14, and SmallToCG is 12.
 */
namespace C1.Win.C1Ribbon
{
    internal enum GroupSizing
    {
        Full = 0,
        TrimGroupCaption = 1,
        Medium = 2,
        Small = 4,
        CollapsedGalleries = 8,
        Collapsed = 16,
        MediumToCG = 2 | 8 | 4,
        SmallToCG = 4 | 8
    }
}
