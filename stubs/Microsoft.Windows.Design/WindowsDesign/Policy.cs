// Stand-in for the Visual Studio designer host API (Microsoft.Windows.Design.Policy):
// which items a selection-bound feature (such as a context menu) applies to.
using Microsoft.Windows.Design.Interaction;
using Microsoft.Windows.Design.Model;

namespace Microsoft.Windows.Design.Policy
{
    public class PrimarySelectionPolicy
    {
        public bool IsInPolicy(Selection selection, ModelItem item) => selection != null && item != null && selection.PrimarySelection == item;
    }
}
