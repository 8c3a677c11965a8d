using System.Windows.Forms;

namespace C1.Win.FlexReport.FlexDesigner
{
    /// <summary>
    /// This class is used to hold a string value.
    /// </summary>
    public class ValueHolder
    {
        /// <summary>
        /// Get or set the value for this holder.
        /// </summary>
        public string Value { get; set; }
    }
}
