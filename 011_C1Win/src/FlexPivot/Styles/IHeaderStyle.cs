using C1.Framework;
using C1.Win.FlexPivot.Resources;
using C1.Win.TreeView.Styles;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

#nullable disable


namespace C1.Win.FlexPivot.Styles
{
    /// <summary>
    /// Interface that defines all styles about painting header for a slicer in the 
    /// <see cref="C1.Win.FlexPivot.C1FlexPivotPanel"/> control.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public interface IHeaderStyle : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the font of header text.
        /// </summary>
        Font Font { get; set; }

        /// <summary>
        /// Gets or sets the padding of header.
        /// </summary>
        /// <example>
        /// This example shows how to get and set padding of the header.
        /// <code>
        /// ' Get padding of the header
        /// Dim bndPadding As Thickness = Me.flexPivotPanel1.Styles.Slicer.Header.Padding
        /// ' Set padding of the header
        /// Me.flexPivotPanel1.Styles.Slicer.Header.Padding = New Thickness(10, 10, 10, 10)
        /// </code>
        /// </example>
        Thickness Padding { get; set; }

        /// <summary>
        /// Gets or sets the margins of header.
        /// </summary>
        /// <example>
        /// This example shows how to get and set margins of the header.
        /// <code>
        /// ' Get margins of the header
        /// Dim bndMargins As Thickness = Me.flexPivotPanel1.Styles.Slicer.Header.Margins
        /// ' Set margins of the header.
        /// Me.flexPivotPanel1.Styles.Slicer.Header.Margins = New Thickness(0, 0, 0, 0)
        /// </code>
        /// </example>
        Thickness Margins { get; set; }

        /// <summary>
        /// Gets all images of sorting and multi-select buttons.
        /// </summary>
        IButtonImages Images { get; }

        /// <summary>
        /// Gets the button styles for sorting as well as multi-select buttons.
        /// </summary>
        IButtonStyles Button { get; }

        /// <summary>
        /// Gets or sets the header background color.
        /// </summary>
        /// <example>
        /// This example shows how to set color of the header.
        /// <code>
        /// Me.flexPivotField2.Editor.Styles.Slicer.Header.BackColor = Color.FromArgb(250, 155, 216)
        /// </code>
        /// </example>
        Color BackColor { get; set; }

        /// <summary>
        /// Gets or sets the header horizontal alignment that determines how to fill header labels with it.
        /// </summary>
        /// <example>
        /// This example shows how to set horizontal alignment of the header.
        /// <code>
        /// Me.flexPivotField2.Editor.Styles.Slicer.Header.HorizontalAlignment = Alignment.Near
        /// </code>
        /// </example>
        Alignment HorizontalAlignment { get; set; }

        /// <summary>
        /// Gets or sets the header vertical alignment that determines how to fill header labels with it.
        /// </summary>
        /// <example>
        /// This example shows how to set vertical alignment of the header.
        /// <code>
        /// Me.flexPivotField2.Editor.Styles.Slicer.Header.VerticalAlignment = Alignment.Center
        /// </code>
        /// </example>
        Alignment VerticalAlignment { get; set; }

        /// <summary>
        /// Gets or sets the header corners.
        /// </summary>
        Corners Corners { get; set; }

        /// <summary>
        /// Gets or sets the thickness of the header border.
        /// </summary>
        /// <example>
        /// This example shows how to set thickness of the header border.
        /// <code>
        /// Dim thickness As New Thickness(3, 3, 3)
        /// Me.flexPivotField2.Editor.Styles.Slicer.Header.Border = thickness
        /// </code>
        /// </example>
        Thickness Border { get; set; }

        /// <summary>
        /// Gets or sets the color of the header border.
        /// </summary>
        /// <example>
        /// This example shows how to set color of the header border.
        /// <code>
        /// Me.flexPivotField2.Editor.Styles.Slicer.Header.BorderColor = Color.Red
        /// </code>
        /// </example>
        Color BorderColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the header text.
        /// </summary>
        /// <example>
        /// This example shows how gets color of the header text.
        /// <code>
        /// Dim hdrForeColor As Color = Me.flexPivotField2.Editor.Styles.Slicer.Header.ForeColor
        /// </code>
        /// </example>
        Color ForeColor { get; set; }
    }
}
