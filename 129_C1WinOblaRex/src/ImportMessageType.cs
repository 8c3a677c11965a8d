/*
 * Severity levels for import messages, from Information up to Error.
 */
namespace C1.Win.OblaRex
{
    public enum ImportMessageType
    {
        Information = 0,
        Warning = 1,
        Error = 2,
    }
}
