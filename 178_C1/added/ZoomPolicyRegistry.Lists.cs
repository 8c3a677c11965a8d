// Members of ZoomPolicyRegistry and NonActivatingBorderForm that C1Zoom, C1ZoomPanel and
// ScrollIndicatorController call and no part holds.
using System.Collections.Generic;

namespace C1.Win.TouchToolKit
{
    internal partial class ZoomPolicyRegistry
    {
        /// <summary>The user's policies (C1Zoom.ZoomPolicies), the list itself.</summary>
        public List<ZoomPolicy> Policies
        {
            get { return CustomPolicies; }
        }

        /// <summary>A copy of the user's policies (C1ZoomPanel.ZoomPolicies).</summary>
        public List<ZoomPolicy> ToList()
        {
            return new List<ZoomPolicy>(CustomPolicies);
        }
    }

    internal partial class NonActivatingBorderForm
    {
        /// <summary>
        /// Whether the indicator is shown. The form stays shown without activation and is hidden by its
        /// opacity, so Visible does not tell.
        /// </summary>
        public bool IsVisible { get; set; }
    }
}
