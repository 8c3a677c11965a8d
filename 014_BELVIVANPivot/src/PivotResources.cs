using BELVIVAN.Pivot.Resources;

namespace BELVIVAN.Pivot {
	/// <summary>
	/// Contains static strings localized for the current UI culture
	/// </summary>
	public class PivotResources : Resources.Resources {
	}
}
