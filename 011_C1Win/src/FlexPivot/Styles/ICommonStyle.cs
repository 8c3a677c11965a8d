using C1.Framework;
using C1.Win.FlexPivot.Resources;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

#nullable disable

namespace C1.Win.FlexPivot.Styles
{
    /// <summary>
    /// Interface that defines all common styles about painting slicer in the <see cref="C1.Win.FlexPivot.C1FlexPivotPanel"/> control.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public interface ICommonStyle : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the common padding of slicer.
        /// </summary>
        Thickness Padding { get; set; }

        /// <summary>
        /// Gets or sets the padding of the checklist of the slicer.
        /// </summary>
        Thickness CheckListPadding { get; set; }

        /// <summary>
        /// Gets or sets the slicer background color.
        /// </summary>
        /// <example>
        /// <code>
        /// Me.flexPivotField2.Editor.Styles.Slicer.Common.BackColor = Color.FromArgb(250, 173, 216)
        /// </code>
        /// </example>
        Color BackColor { get; set; }
    }
}
