// Members of the older split container that 074's split-container preview sets in its designer code and 076's
// C1SplitContainer lacks (written from the caller; C# extension members, as 080's added/Previews/Trial/
// OlderPreviewControlMembers.cs): 076's container draws neither an enlarged collapsing handle nor a frame of its own,
// so the settings are kept per control for the code that reads them back.
using GardeRel.Controls.ThemeTree;

namespace GardeRel
{
    public static class OlderSplitContainerMembers
    {
        extension(C1.Win.SplitContainer.C1SplitContainer splitContainer)
        {
            /// <summary>Whether the panels' collapsing handles are drawn larger.</summary>
            public bool EnlargeCollapsingHandle
            {
                get { return OlderControlSettings.Get(splitContainer, "EnlargeCollapsingHandle", false); }
                set { OlderControlSettings.Set(splitContainer, "EnlargeCollapsingHandle", value); }
            }

            /// <summary>The width of the frame around the container.</summary>
            public int BorderWidth
            {
                get { return OlderControlSettings.Get(splitContainer, "BorderWidth", 0); }
                set { OlderControlSettings.Set(splitContainer, "BorderWidth", value); }
            }
        }
    }
}
