using C1.Win.TreeView.Styles;
using System.ComponentModel;

#nullable disable

namespace C1.Win.FlexPivot.Styles
{
    /// <summary>
    /// Interface that groups the common, header and checklist styles of a slicer.
    /// </summary>
    internal interface ISlicerStyles : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the common styles of the slicer.
        /// </summary>
        ICommonStyle Common { get; }

        /// <summary>
        /// Gets the styles of the slicer header.
        /// </summary>
        IHeaderStyle Header { get; }

        /// <summary>
        /// Gets the styles of the slicer checklist.
        /// </summary>
        CheckListStyles CheckList { get; }
    }
}
