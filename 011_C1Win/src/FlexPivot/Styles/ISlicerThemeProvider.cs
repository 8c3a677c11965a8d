using System.ComponentModel;

#nullable disable

namespace C1.Win.FlexPivot.Styles
{
    /// <summary>
    /// Interface that provides the slicer styles.
    /// </summary>
    internal interface ISlicerThemeProvider : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the slicer styles.
        /// </summary>
        ISlicerStyles Styles { get; }
    }
}
