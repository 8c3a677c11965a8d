/*
 * Table auto-fit settings for Word export, numbered 0 to 3 in declaration order.
 */
namespace BELVIVAN.Document.Export.Ssrs
{
    public enum WordTableAutoFitMode
    {
        False, True, Never, Default
    }
}
