using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.FlexPivot.Slicer.Localization;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.FlexPivot.Styles
{
    /// <summary>
    /// Defines common aspects of appearance for <see cref="C1FlexPivotSlicer"/>.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CommonStyle : BaseC1FrameworkStyle, ICommonStyle, INotifyPropertyChanged
    {
        /// <summary>
        /// These values must match the explicit defaults in the Reset methods below.
        /// </summary>
        internal CommonStyle()
        {
            BackColor = Color.Empty;
            Padding = Thickness.Empty;
            CheckListPadding = Thickness.Empty;
        }

        #region - BackColor

        /// <summary>
        /// Gets or sets a background color.
        /// </summary>
        [C1Description("Style.BackColor", "Color to paint background.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color BackColor
        {
            // As in ButtonStateStyle, the brush provider takes priority, and setting a colour
            // clears it.
            get { return BackBrushProvider != null ? BackBrushProvider.BackColor : (Color)GetProperty(nameof(BackColor)); }
            set
            {
                BackBrushProvider = null;
                SetProperty(value, nameof(BackColor));
            }
        }

        /// <summary>
        /// Determines if BackColor should be preserved at design time.
        /// </summary>
        protected bool ShouldSerializeBackColor()
        {
            return !IsDefaultProperty(nameof(BackColor));
        }

        /// <summary>
        /// Restores the users options to their default state.
        /// </summary>
        protected void ResetBackColor()
        {
            // Color.Empty matches the constructor default.
            ResetProperty(nameof(BackColor), Color.Empty);
        }
        #endregion

        #region - Padding

        /// <summary>
        /// Gets or sets a padding between the element edges and its content.
        /// 
        /// This padding is applied inside the Margins.
        /// </summary>
        [C1Description("Style.Padding", "Padding between the element edges and its content.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Thickness Padding
        {
            get { return (Thickness)GetProperty(nameof(Padding)); }
            set { SetProperty(value, nameof(Padding)); }
        }

        /// <summary>
        /// Determines if Padding should be preserved at design time.
        /// </summary>
        protected bool ShouldSerializePadding()
        {
            return !IsDefaultProperty(nameof(Padding));
        }

        /// <summary>
        /// Restores the users options to their default state.
        /// </summary>
        protected void ResetPadding()
        {
            ResetProperty(nameof(Padding), Thickness.Empty);
        }
        #endregion

        #region - CheckListPadding

        /// <summary>
        /// Gets or sets a padding between the check list edges and its content.
        /// 
        /// This padding is applied inside the Margins.
        /// </summary>
        [C1Description("CommonStyle.CheckListPadding", "Padding between the check list edges and its content.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Thickness CheckListPadding
        {
            get { return (Thickness)GetProperty(nameof(CheckListPadding)); }
            set { SetProperty(value, nameof(CheckListPadding)); }
        }

        /// <summary>
        /// Determines if CheckListPadding should be preserved at design time.
        /// </summary>
        protected bool ShouldSerializeCheckListPadding()
        {
            return !IsDefaultProperty(nameof(CheckListPadding));
        }

        /// <summary>
        /// Restores the users options to their default state.
        /// </summary>
        protected void ResetCheckListPadding()
        {
            // Resetting restores no check list padding, which matches the constructor.
            ResetProperty(nameof(CheckListPadding), Thickness.Empty);
        }
        #endregion
    }
}
