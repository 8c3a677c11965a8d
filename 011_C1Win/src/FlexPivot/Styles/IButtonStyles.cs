using C1.Framework;
using C1.Win.FlexPivot.Resources;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

#nullable disable

namespace C1.Win.FlexPivot.Styles
{
    /// <summary>
    /// Interface that defines all styles about painting header button for a slicer in the 
    /// <see cref="C1.Win.FlexPivot.C1FlexPivotPanel"/> control.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public interface IButtonStyles
    {
        /// <summary>
        /// Gets or sets the padding of button.
        /// </summary>
        /// <example>
        /// This example shows how to get and set padding of the button.
        /// <code>
        /// ' Get padding of the button
        /// Dim bndPadding As Thickness = Me.flexPivotPanel1.Styles.Slicer.Header.Button.Padding
        /// ' Set padding of the button
        /// Me.flexPivotPanel1.Styles.Slicer.Header.Button.Padding = New Thickness(1, 2, 3, 3)
        /// </code>
        /// </example>
        Thickness Padding { get; set; }

        /// <summary>
        /// Gets or sets the margins of button.
        /// </summary>
        /// <example>
        /// This example shows how to get and set margins of the button.
        /// <code>
        /// ' Get margins of the button
        /// Dim bndMargins As Thickness = Me.flexPivotPanel1.Styles.Slicer.Header.Button.Margins
        /// ' Set margins of the button
        /// Me.flexPivotPanel1.Styles.Slicer.Header.Button.Margins = New Thickness(1, 2, 3, 3)
        /// </code>
        /// </example>
        Thickness Margins { get; set; }

        /// <summary>
        /// Gets or sets the button corners.
        /// </summary>
        Corners Corners { get; set; }

        /// <summary>
        /// Gets or sets the color of the button text.
        /// </summary>
        Color ForeColor { get; set; }

        /// <summary>
        /// Gets the style of the button in the default state.
        /// </summary>
        IButtonStateStyles Default { get; }

        /// <summary>
        /// Gets the style of the button in the hot state.
        /// </summary>
        IButtonStateStyles Hot { get; }

        /// <summary>
        /// Gets the style of the button in the pressed state.
        /// </summary>
        IButtonStateStyles Pressed { get; }

        /// <summary>
        /// Gets the style of the button in the hot pressed state.
        /// </summary>
        IButtonStateStyles HotPressed { get; }
    }
}
