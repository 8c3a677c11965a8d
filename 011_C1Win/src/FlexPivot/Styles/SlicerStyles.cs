using C1.Win.Themes;
using System.ComponentModel;
using C1.Win.TreeView.Styles;
using C1.Win.FlexPivot.Slicer.Localization;
using C1.Win.TreeView;
using System.Reflection;

namespace C1.Win.FlexPivot.Styles
{
    /// <summary>
    /// Contains style informatiun for different areas of the <see cref="C1.Win.FlexPivot.Slicer.C1Slicer"/>.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class SlicerStyles : C1.Win.Themes.BaseC1FrameworkStyle, ISlicerStyles
    {
        /// <summary>
        /// The provider is passed to the base so that CheckList can reach the provider's check
        /// list.
        /// </summary>
        internal SlicerStyles(SlicerThemeProvider provider)
            : base (provider, null)
        {
            // Root sets where these styles sit under the theme; a changed path may stop existing
            // themes from applying.
            Root = "C1FlexPivot\\C1FlexPivotSlicer";

            Common = new CommonStyle();
            Header = new HeaderStyle();
        }

        /// <summary>
        /// Gets whether all properties stored by the style have default values.
        /// </summary>
        [Browsable(false), StyledPropertyCollection.ExcludeFromStyledProperty]
        public override bool IsDefault
        {
            get
            {
                // CheckList is excluded from the styled property set, so the base check misses it
                // and its state is added here.
                return base.IsDefault && !ShouldSerializeCheckList();
            }
        }

        internal void Reset()
        {
            // The base reset skips CheckList for the same reason, so it is reset separately
            // afterwards.
            base.Reset();
            ResetCheckList();
        }

        #region Properties
        /// <summary>Gets reference to the FlexPivotStyleCommon.</summary>
        [C1Description("FlexPivotStyles.Common", "General style attributes.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ICommonStyle Common
        {
            // The private setter means Common is replaced only in the constructor.
            get { return (ICommonStyle)GetProperty("Common"); }
            private set { SetProperty(value, "Common"); }
        }

        /// <summary>
        /// Determines whether Common must be serialized.
        /// </summary>
        /// <returns>True if Common is not default (so it must be serialized); otherwise false. </returns>
        protected bool ShouldSerializeCommon()
        {
            // The cast assumes a CommonStyle, which the constructor assigns.
            return !((CommonStyle)Common).IsDefault;
        }
        /// <summary>
        /// Resets the Common to its default value.
        /// </summary>
        protected void ResetCommon()
        {
            ((CommonStyle)Common).Reset();
        }

        /// <summary>Gets reference to the FlexPivotStyleHeader.</summary>
        [C1Description("FlexPivotStyles.Header", "Determines appearance of the control header.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public IHeaderStyle Header
        {
            get { return (IHeaderStyle)GetProperty("Header"); }
            private set { SetProperty(value, "Header"); }
        }
        /// <summary>
        /// Determines whether Header must be serialized.
        /// </summary>
        /// <returns>True if Header is not default (so it must be serialized); otherwise false. </returns>
        protected bool ShouldSerializeHeader()
        {
            // The cast assumes a HeaderStyle, which the constructor assigns.
            return !((HeaderStyle)Header).IsDefault;
        }
        /// <summary>
        /// Resets the Header to its default value.
        /// </summary>
        protected void ResetHeader()
        {
            ((HeaderStyle)Header).Reset();
        }

        /// <summary>
        /// Gets reference to the <see cref="CheckListStyles"/>.
        /// </summary>
        [C1Description("FlexPivotStyles.CheckList", "Determines appearance of the check list.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [StyledPropertyCollection.ExcludeFromStyledProperty]
        public CheckListStyles CheckList
        {
            // There is no stored value: this returns the live styles of the provider's check list,
            // so edits apply to that control directly.
            get { return ((SlicerThemeProvider)ThemeProvider).CheckList.Styles; }
        }

        /// <summary>
        /// Determines whether CheckList must be serialized.
        /// </summary>
        /// <returns>True if CheckList is not default (so it must be serialized); otherwise false. </returns>
        protected internal bool ShouldSerializeCheckList()
        {
            // The check list's own ShouldSerializeStyles is found by reflection, including
            // non-public members, since it may not be public.
            C1CheckList cl = ((SlicerThemeProvider)ThemeProvider).CheckList;
            MethodInfo m = cl.GetType().GetMethod("ShouldSerializeStyles",
                        BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // If the method is not found, the check list counts as default and is not serialized.
            return m != null && (bool)m.Invoke(cl, null);
        }
        /// <summary>
        /// Resets the CheckList to its default value.
        /// </summary>
        protected internal void ResetCheckList()
        {
            // The check list's ResetStyles is likewise found by reflection.
            C1CheckList cl = ((SlicerThemeProvider)ThemeProvider).CheckList;
            MethodInfo m = cl.GetType().GetMethod("ResetStyles",
                        BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // When the method does not exist, the reset silently does nothing.
            if (m != null)
                m.Invoke(cl, null);
        }
        #endregion
    }
}
