using System.ComponentModel;

namespace C1.Util.Licensing
{
    /// <summary>
    /// Provides assembly Strings
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    static class ProductInfo
    {
        /// <summary>
        /// Product name.
        /// </summary>
        public const string ProductName = "C1.Win.C1Schedule.Extended";
        /// <summary>
        /// Component description.
        /// </summary>
        public const string ProductDescription = "AgendaView and TableView extensions for Schedule.NET";
    }
}
