using C1.Win.Themes;
using System.Drawing;
using System.ComponentModel;
using C1.Win.FlexPivot.Slicer.Localization;

namespace C1.Win.FlexPivot.Styles
{
    /// <summary>
    /// Contatins bitmaps for buttons presented in the caption of the <see cref="C1.Win.FlexPivot.Slicer.C1Slicer"/> area.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ButtonImages : BaseStyle, IButtonImages
    {
        /// <summary>
        /// The constructor loads one image per caption button from embedded resources, so a fresh
        /// instance starts with a picture for every button.
        /// </summary>
        internal ButtonImages()
        {
            // Each property is stored under a string key that must match the key used by its
            // getter, ShouldSerialize and Reset methods; a mismatch makes the designer save or
            // reset the wrong value.
            SortNone = ImageWorkerService.GetImageFromResource("SortNone.png");
            SortAscending = ImageWorkerService.GetImageFromResource("SortAsc.png");
            SortDescending = ImageWorkerService.GetImageFromResource("SortDesc.png");
            MultiSelect = ImageWorkerService.GetImageFromResource("MultiSelect.png");
            Clear = ImageWorkerService.GetImageFromResource("Clear.png");
        }

        #region Properties
        /// <summary>
        /// Gets or sets a value indicating the image for Sort button in unsorted mode.
        /// </summary>
        [C1Description("ButtonImages.SortNone", "Image for Sort button in unsorted mode.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Image SortNone
        {
            // The stored value is cast straight to Image, so only Image values or null may be
            // stored under this key.
            get { return (Image)GetProperty("SortNone"); }
            set { SetProperty(value, "SortNone"); }
        }
        /// <summary>
        /// Determines whether SortNone should be serialized.
        /// </summary>
        /// <returns>True if pofert is not default (so it must be serialized); otherwise false. </returns>
        protected bool ShouldSerializeSortNone()
        {
            // The designer calls this by naming convention; only a value that differs from the
            // default is written to the form's designer code.
            return !IsDefaultProperty("SortNone");
        }
        /// <summary>
        /// Resets the <see cref="SortNone"/> property to its default value.
        /// </summary>
        protected void ResetSortNone()
        {
            // No fallback value is passed here, unlike the colour and thickness styles, so the
            // default comes from the base style.
            ResetProperty("SortNone");
        }

        /// <summary>
        /// Gets or sets a value indicating the image for ascending Sort button.
        /// </summary>
        [C1Description("ButtonImages.SortAscending", "Image for ascending Sort button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Image SortAscending
        {
            // Same key rule as SortNone: the string here must match the one in
            // ShouldSerializeSortAscending and ResetSortAscending.
            get { return (Image)GetProperty("SortAscending"); }
            set { SetProperty(value, "SortAscending"); }
        }
        /// <summary>
        /// Determines whether SortAscending should be serialized.
        /// </summary>
        /// <returns>True if pofert is not default (so it must be serialized); otherwise false. </returns>
        protected bool ShouldSerializeSortAscending()
        {
            return !IsDefaultProperty("SortAscending");
        }
        /// <summary>
        /// Resets the <see cref="SortAscending"/> property to its default value.
        /// </summary>
        protected void ResetSortAscending()
        {
            ResetProperty("SortAscending");
        }

        /// <summary>
        /// Gets or sets a value indicating the image for descending Sort button.
        /// </summary>
        [C1Description("ButtonImages.SortDescending", "Image for descending Sort button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Image SortDescending
        {
            // Same key rule: the getter, setter, ShouldSerialize and Reset must all use
            // "SortDescending".
            get { return (Image)GetProperty("SortDescending"); }
            set { SetProperty(value, "SortDescending"); }
        }

        /// <summary>
        /// Determines whether SortDescending should be serialized.
        /// </summary>
        /// <returns>True if pofert is not default (so it must be serialized); otherwise false. </returns>
        protected bool ShouldSerializeSortDescending()
        {
            return !IsDefaultProperty("SortDescending");
        }
        /// <summary>
        /// Resets the <see cref="SortDescending"/> property to its default value.
        /// </summary>
        protected void ResetSortDescending()
        {
            ResetProperty("SortDescending");
        }

        /// <summary>
        /// Gets or sets a value indicating the image for <see cref="C1.Win.FlexPivot.Slicer.C1Slicer.MultiSelect"/> button.
        /// </summary>
        [C1Description("ButtonImages.MultiSelect", "Image for MultiSelect button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Image MultiSelect
        {
            // The key matches the property name, which the designer's naming convention for
            // ShouldSerialize and Reset relies on.
            get { return (Image)GetProperty("MultiSelect"); }
            set { SetProperty(value, "MultiSelect"); }
        }
        /// <summary>
        /// Determines whether MultiSelect should be serialized.
        /// </summary>
        /// <returns>True if pofert is not default (so it must be serialized); otherwise false. </returns>
        protected bool ShouldSerializeMultiSelect()
        {
            return !IsDefaultProperty("MultiSelect");
        }
        /// <summary>
        /// Resets the <see cref="MultiSelect"/> property to its default value.
        /// </summary>
        protected void ResetMultiSelect()
        {
            ResetProperty("MultiSelect");
        }

        /// <summary>
        /// Gets or sets a value indicating the image for Clear button.
        /// </summary>
        [C1Description("ButtonImages.Clear", "Image for Clear button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Image Clear
        {
            // Same key rule: every accessor for this image uses "Clear".
            get { return (Image)GetProperty("Clear"); }
            set { SetProperty(value, "Clear"); }
        }
        /// <summary>
        /// Determines whether Clear should be serialized.
        /// </summary>
        /// <returns>True if pofert is not default (so it must be serialized); otherwise false. </returns>
        protected bool ShouldSerializeClear()
        {
            return !IsDefaultProperty("Clear");
        }
        /// <summary>
        /// Resets the <see cref="Clear"/> property to its default value.
        /// </summary>
        protected void ResetClear()
        {
            ResetProperty("Clear");
        }
        #endregion
    }
}
