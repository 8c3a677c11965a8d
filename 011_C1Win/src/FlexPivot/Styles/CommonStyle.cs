using System.ComponentModel;
using C1.Win.Themes;
using System.Drawing;
using C1.Framework;
using C1.Win.FlexPivot.Slicer.Localization;

namespace C1.Win.FlexPivot.Styles
{
    /// <summary>
    /// Contains the general style attributes for the <see cref="C1.Win.FlexPivot.Slicer.C1Slicer"/> area.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CommonStyle : BaseC1FrameworkStyle, ICommonStyle
    {
        /// <summary>
        /// These values are the defaults the Reset methods restore.
        /// </summary>
        internal CommonStyle()
        {
            BackColor = Color.Empty;
            Padding = Thickness.Empty;
            CheckListPadding = Thickness.Empty;
        }

        #region Properties
        /// <summary>Determines the Slicer background.</summary>
        [C1Description("Style.BackColor", "Color to paint background.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color BackColor
        {
            get
            {
                // A brush provider, when set, takes precedence over the stored colour.
                return BackBrushProvider != null ?
                    BackBrushProvider.BackColor :
                    (Color)GetProperty("BackColor");
            }
            set
            {
                // Dropping the brush lets the explicit colour show through the getter.
                BackBrushProvider = null;
                SetProperty(value, "BackColor");
            }
        }
        /// <summary>
        /// Determines whether BackColor must be serialized.
        /// </summary>
        /// <returns>True if BackColor is not default (so it must be serialized); otherwise false. </returns>
        protected bool ShouldSerializeBackColor()
        {
            return !IsDefaultProperty("BackColor");
        }
        /// <summary>
        /// Resets the BackColor to its default value.
        /// </summary>
        protected void ResetBackColor()
        {
            // Color.Empty leaves the background unpainted by default.
            ResetProperty("BackColor", Color.Empty);
        }

        /// <summary>Padding between the element edges and its content.</summary>
        [C1Description("Style.Padding", "Padding between the element edges and its content.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Thickness Padding
        {
            get { return (Thickness)GetProperty("Padding"); }
            set { SetProperty(value, "Padding"); }
        }
        /// <summary>
        /// Determines whether Padding must be serialized.
        /// </summary>
        /// <returns>True if Padding is not default (so it must be serialized); otherwise false. </returns>
        protected bool ShouldSerializePadding()
        {
            return !IsDefaultProperty("Padding");
        }
        /// <summary>
        /// Resets the Padding to its default value.
        /// </summary>
        protected void ResetPadding()
        {
            ResetProperty("Padding", Thickness.Empty);
        }

        /// <summary>Padding between the check list edges and its content.</summary>
        [C1Description("CommonStyle.CheckListPadding", "Padding between the check list edges and its content.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Thickness CheckListPadding
        {
            // This value is kept apart from Padding, so the check list and the whole panel can be
            // padded independently.
            get { return (Thickness)GetProperty("CheckListPadding"); }
            set { SetProperty(value, "CheckListPadding"); }
        }
        /// <summary>
        /// Determines whether CheckListPadding must be serialized.
        /// </summary>
        /// <returns>True if CheckListPadding is not default (so it must be serialized); otherwise false. </returns>
        protected bool ShouldSerializeCheckListPadding()
        {
            return !IsDefaultProperty("CheckListPadding");
        }
        /// <summary>
        /// Resets the CheckListPadding to its default value.
        /// </summary>
        protected void ResetCheckListPadding()
        {
            // Must match the constructor's Thickness.Empty.
            ResetProperty("CheckListPadding", Thickness.Empty);
        }
        #endregion
    }
}
