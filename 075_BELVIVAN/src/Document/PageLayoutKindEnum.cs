/*
 * Selects the pages a layout applies to: the default, first, last, even or odd pages.
 */
using System.ComponentModel;

namespace BELVIVAN.Document
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum PageLayoutKindEnum
    {
        Default,
        FirstPage,
        LastPage,
        EvenPages,
        OddPages
    }
}
