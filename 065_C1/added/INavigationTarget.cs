namespace C1.Win.FlexViewer
{
    /// <summary>
    /// A place in the document shown by a <see cref="SelbeVexPane"/> (a page and an offset or area on it, or a link
    /// target), as returned by <see cref="SelbeVexPane.GetNavigationTarget"/> and taken by
    /// <see cref="SelbeVexPane.NavigateTo"/>.
    /// </summary>
    public interface INavigationTarget
    {
    }
}
