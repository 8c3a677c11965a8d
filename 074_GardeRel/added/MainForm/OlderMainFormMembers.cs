// The enum members this edition's main form sets in its designer code and the built libraries lack, named (static
// extension members, as 080's added/Previews/Trial/OlderPreviewControlMembers.cs) as the built member that does the same.
namespace GardeRel
{
    public static class OlderMainFormEnumMembers
    {
        extension(C1.Win.Ribbon.SupportedGroupSizing)
        {
            /// <summary>The item shows its large image in every size of its group (120: LargeImageOnly).</summary>
            public static C1.Win.Ribbon.SupportedGroupSizing Large => C1.Win.Ribbon.SupportedGroupSizing.LargeImageOnly;
        }

        extension(C1.Win.Ribbon.AppMenuAppearance)
        {
            /// <summary>The application menu covers the whole form, as in Office 2016 (120: WholeForm).</summary>
            public static C1.Win.Ribbon.AppMenuAppearance Office2016 => C1.Win.Ribbon.AppMenuAppearance.WholeForm;
        }

        extension(SplitContainerToolTipGradient)
        {
            /// <summary>The Office 2010 tooltips' gradient: the blue one.</summary>
            public static SplitContainerToolTipGradient Office2010 => SplitContainerToolTipGradient.Blue;
        }
    }
}
