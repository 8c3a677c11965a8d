/*
 * Lists five behaviors a grid can carry in the designer's Behaviors section: full-text filter, row
 * details, check list, skeleton loading and empty view. Initialize builds each group from the
 * behavior's full type name, a set of property actions naming the behavior properties to edit, and
 * a Help link action. For every group it sets MaxCount to 1 and then hands the group to AddGroup,
 * in that order. The property overrides name the Interaction type's Behaviors property that holds
 * the behaviors, and let the provider also apply to types derived from the one it is attached to.
 */
using System.Diagnostics;
using BELVIVAN.Grid;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;

namespace BELVIVAN.Grid.DesignTools
{
    public class FlexGridBehaviorsActionProvider : BehaviorActionProvider
    {
        /// <summary>
        /// Together with the type name below, this names the attached property where the behaviors
        /// live: Behaviors on the Interaction type.
        /// </summary>
        public override string BehaviorPropertyName { get { return "Behaviors"; } }

        public override string BehaviorPropertyTypeFullName { get { return "Microsoft.Xaml.Behaviors.Interaction"; } }

        public override string Header { get { return "Behaviors"; } }

        /// <summary>
        /// True, so the panel is offered on types derived from the grid as well.
        /// </summary>
        public override bool AppearsOnInheritedTypes { get { return true; } }

        /// <summary>
        /// The groups are added in a fixed order: filter, details, check list, skeleton loading,
        /// empty view.
        /// </summary>
        public override void Initialize()
        {
            // Each group is keyed by a full type name given as a string, so a renamed or moved
            // behavior type must be updated here by hand.
            var FullTextFilterGroup = new BehaviorActionGroup("BELVIVAN.Grid.FullTextFilterBehavior", new ActionBase[]
            {
                new PropertyAction("FilterEntry"),
                new PropertyAction("MatchCase"),
                new PropertyAction("TreatSpacesAsAndOperator"),
                new PropertyAction("MatchNumbers"),
                new PropertyAction("MatchWholeWord"),
                new LinkAction("Help", () => Process.Start("https://docs.vendor.example/wpf/online-flexgrid/fulltextfilter.html"))
            });

            // MaxCount is set to 1 on each group before AddGroup, so the limit is already in place
            // when the base class receives the group.
            FullTextFilterGroup.MaxCount = 1;
            base.AddGroup(FullTextFilterGroup);

            // Row details exposes the most properties, including three template properties for the
            // detail row and its expand and collapse icons.
            var DetailProviderGroup = new BehaviorActionGroup("BELVIVAN.Grid.FlexGridDetailProvider", new ActionBase[]
            {
                new PropertyAction("DetailVisibilityMode"),
                new PropertyAction("Height"),
                new PropertyAction("ShowExpandButton"),
                new PropertyAction("RowDetailTemplate"),
                new PropertyAction("DetailCollapsedIconTemplate"),
                new PropertyAction("DetailExpandedIconTemplate"),
                new LinkAction("Help", () => Process.Start("https://docs.vendor.example/wpf/online-flexgrid/Row-Details.html"))
            });

            DetailProviderGroup.MaxCount = 1;
            base.AddGroup(DetailProviderGroup);

            // The check list, skeleton loading and empty view groups each show one property, and
            // all three Help links open the same quick-start page.
            var CheckListGroup = new BehaviorActionGroup("BELVIVAN.Grid.CheckListBehavior", new ActionBase[]
            {
                new PropertyAction("SelectionBinding"),
                new LinkAction("Help", () => Process.Start("https://docs.vendor.example/wpf/online-flexgrid/FlexGridQuickStart.html"))
            });

            CheckListGroup.MaxCount = 1;
            base.AddGroup(CheckListGroup);

            var SkeletonLoadingGroup = new BehaviorActionGroup("BELVIVAN.Grid.SkeletonLoadingBehavior", new ActionBase[]
            {
                new PropertyAction("SkeletonLoading"),
                new LinkAction("Help", () => Process.Start("https://docs.vendor.example/wpf/online-flexgrid/FlexGridQuickStart.html"))
            });

            SkeletonLoadingGroup.MaxCount = 1;
            base.AddGroup(SkeletonLoadingGroup);

            var EmptyViewGroup = new BehaviorActionGroup("BELVIVAN.Grid.EmptyGridBehavior", new ActionBase[]
            {
                new PropertyAction("EmptyView"),
                new LinkAction("Help", () => Process.Start("https://docs.vendor.example/wpf/online-flexgrid/FlexGridQuickStart.html"))
            });

            EmptyViewGroup.MaxCount = 1;
            base.AddGroup(EmptyViewGroup);
        }
    }
}
