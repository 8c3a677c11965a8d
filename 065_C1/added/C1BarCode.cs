namespace C1.Win.BarCode
{
    /// <summary>
    /// The WinForms bar code control (another assembly, in no part). The pane's static constructor only names its
    /// type; the bar codes of a document are drawn by the document source (095, with 156's encoder).
    /// </summary>
    internal class C1BarCode
    {
    }
}
