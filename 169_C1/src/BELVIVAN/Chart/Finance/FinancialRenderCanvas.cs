using System.ComponentModel;
using C1.Chart;

namespace BELVIVAN.Chart.Finance
{
    /// <summary>
    /// DO NOT USE THIS CLASS DIRECTLY.
    /// This type is hidden from intellisense, and is for the designer support only.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class FinancialRenderCanvas : RenderCanvas
    {

    }
}
