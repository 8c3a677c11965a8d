/*
 * Theme object for the dashboard. It holds four named style groups (common, container header, item
 * container and cues) under the root name C1DashboardLayout. Each group is created once in the
 * constructor and is stored and read through the base theme's property storage by name. Each group
 * also has ShouldSerialize and Reset companions, so designers serialize only groups that differ
 * from their defaults and can reset them.
 */
using C1.Framework;
using C1.Win.Layout.Localization;
using System.ComponentModel;

namespace C1.Win.Layout.Styles
{
    /// <summary>
    /// Represents a dashboard theme.
    /// </summary>
    public class DashboardTheme : C1.Win.C1Themes.BaseTheme
    {
        /// <summary>
        /// ThemeProvider.CreateEmptyTheme fills the values in after construction.
        /// </summary>
        internal DashboardTheme(ThemeProvider provider)
            : base(provider)
        {
            Root = "C1DashboardLayout";

            Common = new CommonStyle();
            ContainerHeader = new ContainerHeaderStyle();
            ItemContainer = new ItemContainerStyle();
            Cues = new CuesStyle();
        }

        /// <summary>
        /// Content visibility makes the serializer write the style's own properties instead of
        /// replacing the object, which fits the private setter.
        /// </summary>
        [
        C1Description("DashboardTheme.Common", "Gets CommonStyle containing display attributes that determine the general appearance of the control on the screen."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public CommonStyle Common
        {
            // The string key has to match the one the setter uses, and the cast expects the stored
            // value to be a CommonStyle.
            get { return (CommonStyle)GetProperty("Common"); }
            private set { SetProperty(value, "Common"); }
        }

        /// <exclude/>
        protected bool ShouldSerializeCommon()
        {
            // The designer finds this through the ShouldSerialize naming pattern, and a group
            // still at its defaults is left out of generated code.
            return !Common.IsDefault;
        }

        /// <exclude/>
        protected void ResetCommon()
        {
            // Resets the existing group rather than assigning a new one.
            Common.Reset();
        }

        [
        C1Description("DashboardTheme.ContainerHeader", "Gets ContainerHeaderStyle containing display attributes that determine the general appearance of the ItemContainer header on the screen."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public ContainerHeaderStyle ContainerHeader
        {
            get { return (ContainerHeaderStyle)GetProperty("ContainerHeader"); }
            private set { SetProperty(value, "ContainerHeader"); }
        }

        /// <exclude/>
        protected bool ShouldSerializeContainerHeader()
        {
            return !ContainerHeader.IsDefault;
        }

        /// <exclude/>
        protected void ResetContainerHeader()
        {
            ContainerHeader.Reset();
        }

        [
        C1Description("DashboardTheme.ItemContainer", "Gets ItemContainerStyle containing display attributes that determine the general appearance of the ItemContainer on the screen."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public ItemContainerStyle ItemContainer
        {
            get { return (ItemContainerStyle)GetProperty("ItemContainer"); }
            private set { SetProperty(value, "ItemContainer"); }
        }

        /// <exclude/>
        protected bool ShouldSerializeItemContainer()
        {
            return !ItemContainer.IsDefault;
        }

        /// <exclude/>
        protected void ResetItemContainer()
        {
            ItemContainer.Reset();
        }

        [
        C1Description("DashboardTheme.Cues", "Gets CommonStyle containing display attributes that determine the general appearance of the Cues on the screen."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public CuesStyle Cues
        {
            get { return (CuesStyle)GetProperty("Cues"); }
            private set { SetProperty(value, "Cues"); }
        }

        /// <exclude/>
        protected bool ShouldSerializeCues()
        {
            return !Cues.IsDefault;
        }

        /// <exclude/>
        protected void ResetCues()
        {
            Cues.Reset();
        }
    }
}
