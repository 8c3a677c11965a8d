using C1.Win.FlexPivot.Resources;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

#nullable disable


namespace C1.Win.FlexPivot.Styles
{
    /// <summary>
    /// Interface that defines all images of sorting and multi-select button for a slicer in the 
    /// <see cref="C1.Win.FlexPivot.C1FlexPivotPanel"/> control.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public interface IButtonImages : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the image of sorting button with state sorted none.
        /// </summary>
        /// <example>
        /// This example shows how to set an image of the sorting button with state sorted none in a slicer styles.
        /// <code>
        /// Me.flexPivotField1.Editor.Styles.Slicer.Header.Images.SortNone = Image.FromFile("1.png")
        /// </code>
        /// </example>
        Image SortNone { get; set; }

        /// <summary>
        /// Gets or sets the image of sorting button with state sorted ascending.
        /// </summary>
        /// <example>
        /// This example shows how to set an image of the sorting button 
        /// with state sorted ascending in a slicer styles.
        /// <code>
        /// Me.flexPivotField1.Editor.Styles.Slicer.Header.Images.SortAscending = Image.FromFile("1.png")
        /// </code>
        /// </example>
        Image SortAscending { get; set; }

        /// <summary>
        /// Gets or sets the image of sorting button with state sorted descending.
        /// </summary>
        /// <example>
        /// This example shows how to set an image of the sorting button 
        /// with state sorted descending in a slicer styles.
        /// <code>
        /// Me.flexPivotField1.Editor.Styles.Slicer.Header.Images.SortDescending = Image.FromFile("1.png")
        /// </code>
        /// </example>
        Image SortDescending { get; set; }

        /// <summary>
        /// Gets or sets the image of multi-select button.
        /// </summary>
        /// <example>
        /// This example shows how to set an image of the multi-select button in a slicer styles.
        /// <code>
        /// Me.flexPivotField1.Editor.Styles.Slicer.Header.Images.MultiSelect = Image.FromFile("1.png")
        /// </code>
        /// </example>
        Image MultiSelect { get; set; }

        /// <summary>
        /// Gets or sets the image of clear-filter button.
        /// </summary>
        /// <example>
        /// This example shows how to set an image of the clear-filter button in a slicer styles.
        /// <code>
        /// Me.flexPivotField1.Editor.Styles.Slicer.Header.Images.Clear = Image.FromFile("1.png")
        /// </code>
        /// </example>
        Image Clear { get; set; }
    }
}
