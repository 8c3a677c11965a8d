/*
 * Read-only settings a format object takes from its owner: culture, trimming, custom format and
 * format type, empty and null text handling, and the mask. It also gives access to error state,
 * the error provider, the control itself, and an Update call.
 */
namespace C1.Win.Input.Formating
{
    using System.Globalization;
    using System.Windows.Forms;

    internal interface IFormatInfoHolder
    {
        CultureInfo CultureInfo { get; }
        bool TrimStart { get; }
        bool TrimEnd { get; }
        string CustomFormat { get; }
        bool EmptyAsNull { get; }
        FormatType FormatType { get; }
        string NullText { get; }
        MaskInfo MaskInfo { get; }

        bool IsErrorState();

        void Update();

        ErrorProvider GetErrorProvider();

        Control GetControl();
    }
}
