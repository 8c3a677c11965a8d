using C1.Framework;
using C1.Win.FlexPivot.Resources;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

#nullable disable

namespace C1.Win.FlexPivot.Styles
{
    /// <summary>
    /// Interface that defines styles of header button for each state: default, hot, pressed, pressed hot
    /// in <see cref="C1.Win.FlexPivot.C1FlexPivotPanel"/> control.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public interface IButtonStateStyles
    {
        /// <summary>
        /// Gets or sets the border of the button.
        /// </summary>
        /// <example>
        /// This example shows how to get and set the border of the button.
        /// <code>
        /// ' Get border of the header sorting button with default state defaults
        /// Dim bndColor As Thickness = Me.flexPivotPanel1.Styles.Slicer.Header.Button.Default.Border
        /// ' Set border of the header sorting button with default state defaults
        /// Me.flexPivotPanel1.Styles.Slicer.Header.Button.Default.Border = New Thickness(1, 3, 4, 3)
        /// </code>
        /// </example>
        Thickness Border { get; set; }

        /// <summary>
        /// Gets or sets the color of the button border.
        /// </summary>
        /// <example>
        /// This example shows how to get and set color of the sorting button border.
        /// <code>
        /// ' Get color of the sorting button border in default state
        /// Dim bndColor As Color = Me.flexPivotPanel1.Styles.Slicer.Header.Button.Default.BorderColor
        /// ' Set color of the sorting button border in default state
        /// Me.flexPivotPanel1.Styles.Slicer.Header.Button.Default.BorderColor = Color.FromArgb(220, 0, 0)
        /// </code>
        /// </example>
        Color BorderColor { get; set; }

        /// <summary>
        /// Gets or sets the background color of the button.
        /// </summary>
        /// <example>
        /// This example shows how to get and set color of the sorting button.
        /// <code>
        /// ' Get background color of the sorting button in default state
        /// Dim backColor As Color = Me.flexPivotPanel1.Styles.Slicer.Header.Button.Default.BackColor
        /// ' Set background color of the sorting button in default state
        /// Me.flexPivotPanel1.Styles.Slicer.Header.Button.Default.BackColor = SystemColors.Control
        /// </code>
        /// </example>
        Color BackColor { get; set; }
    }
}
