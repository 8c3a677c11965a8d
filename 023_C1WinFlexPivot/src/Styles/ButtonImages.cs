using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.FlexPivot.Slicer.Localization;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.FlexPivot.Styles
{
    /// <summary>
    /// Defines and applies images for buttons.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ButtonImages : BaseStyle, IButtonImages, INotifyPropertyChanged
    {
        /// <summary>
        /// The built-in images are loaded from embedded resources at construction. These become the
        /// defaults that IsDefaultProperty and the Reset methods compare against.
        /// </summary>
        internal ButtonImages()
        {
            // Each property gets its own image instance, since each resource is loaded separately.
            SortNone = ImageWorkerService.GetImageFromResource("SortNone.png");
            SortAscending = ImageWorkerService.GetImageFromResource("SortAsc.png");
            SortDescending = ImageWorkerService.GetImageFromResource("SortDesc.png");
            MultiSelect = ImageWorkerService.GetImageFromResource("MultiSelect.png");
            Clear = ImageWorkerService.GetImageFromResource("Clear.png");
        }

        #region - SortNone

        /// <summary>
        /// Gets or sets an <see cref="Image"/> for Sort button in unsorted mode.
        /// 
        /// Defaults to standard image.
        /// </summary>
        [C1Description("ButtonImages.SortNone", "Image for Sort button in unsorted mode.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Image SortNone
        {
            // The stored value is cast back to Image, so a property holds an Image or null.
            get { return (Image)GetProperty(nameof(SortNone)); }
            set { SetProperty(value, nameof(SortNone)); }
        }

        /// <summary>
        /// Determines if image for SortNone should be preserved at design time.
        /// </summary>
        protected bool ShouldSerializeSortNone()
        {
            // A custom image is written to the designer file only when it differs from the
            // resource default.
            return !IsDefaultProperty(nameof(SortNone));
        }

        /// <summary>
        /// Restores the users options to their default state.
        /// </summary>
        protected void ResetSortNone()
        {
            // The overload without a value is used here, unlike the colour and thickness styles.
            // Which default it returns to depends on BaseStyle.
            ResetProperty(nameof(SortNone));
        }
        #endregion

        #region - SortAscending

        /// <summary>
        /// Gets or sets an <see cref="Image"/> for ascending Sort button.
        /// 
        /// Defaults to standard image.
        /// </summary>
        [C1Description("ButtonImages.SortAscending", "Image for ascending Sort button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Image SortAscending
        {
            get { return (Image)GetProperty(nameof(SortAscending)); }
            set { SetProperty(value, nameof(SortAscending)); }
        }

        /// <summary>
        /// Determines if image for SortAscending should be preserved at design time.
        /// </summary>
        protected bool ShouldSerializeSortAscending()
        {
            return !IsDefaultProperty(nameof(SortAscending));
        }

        /// <summary>
        /// Restores the users options to their default state.
        /// </summary>
        protected void ResetSortAscending()
        {
            ResetProperty(nameof(SortAscending));
        }
        #endregion

        #region - SortDescending

        /// <summary>
        /// Gets or sets an <see cref="Image"/> for descending Sort button.
        /// 
        /// Defaults to standard image.
        /// </summary>
        [C1Description("ButtonImages.SortDescending", "Image for descending Sort button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Image SortDescending
        {
            get { return (Image)GetProperty(nameof(SortDescending)); }
            set { SetProperty(value, nameof(SortDescending)); }
        }

        /// <summary>
        /// Determines if image for SortDescending should be preserved at design time.
        /// </summary>
        protected bool ShouldSerializeSortDescending()
        {
            return !IsDefaultProperty(nameof(SortDescending));
        }

        /// <summary>
        /// Restores the users options to their default state.
        /// </summary>
        protected void ResetSortDescending()
        {
            ResetProperty(nameof(SortDescending));
        }
        #endregion

        #region - MultiSelect

        /// <summary>
        /// Gets or sets an <see cref="Image"/> for MultiSelect button.
        /// 
        /// Defaults to standard image.
        /// </summary>
        [C1Description("ButtonImages.MultiSelect", "Image for MultiSelect button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Image MultiSelect
        {
            get { return (Image)GetProperty(nameof(MultiSelect)); }
            set { SetProperty(value, nameof(MultiSelect)); }
        }

        /// <summary>
        /// Determines if image for MultiSelect should be preserved at design time.
        /// </summary>
        protected bool ShouldSerializeMultiSelect()
        {
            return !IsDefaultProperty(nameof(MultiSelect));
        }

        /// <summary>
        /// Restores the users options to their default state.
        /// </summary>
        protected void ResetMultiSelect()
        {
            ResetProperty(nameof(MultiSelect));
        }
        #endregion

        #region - Clear

        /// <summary>
        /// Gets or sets an <see cref="Image"/> for Clear button.
        /// 
        /// Defaults to standard image.
        /// </summary>
        [C1Description("ButtonImages.Clear", "Image for Clear button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Image Clear
        {
            get { return (Image)GetProperty(nameof(Clear)); }
            set { SetProperty(value, nameof(Clear)); }
        }

        /// <summary>
        /// Determines if image for Clear should be preserved at design time.
        /// </summary>
        protected bool ShouldSerializeClear()
        {
            return !IsDefaultProperty(nameof(Clear));
        }

        /// <summary>
        /// Restores the users options to their default state.
        /// </summary>
        protected void ResetClear()
        {
            ResetProperty(nameof(Clear));
        }
        #endregion
    }
}
