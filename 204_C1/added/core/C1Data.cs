// Data-source interface and view finder the grid's binding code (Frame) names. IC1DataSource is public here
// because 204's public IC1GetDataSource returns it; its members are those of 028's internal one, which
// LateBindingIC1DataSource (built from 028_C1/src/Data/LateBindingIC1DataSource.cs) implements.
using System.ComponentModel;

namespace C1.Data
{
	/// <summary>A data source that follows the control bound to it (told of scrolling).</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IC1DataSource
	{
		int GetVirtualSegmentSize();
		void SetVisibleRowCount(int value, string name);
		void BoundControlScrolled();
		void SetBoundControl(object boundControl, string name);
	}

	/// <summary>Finds the IC1DataView behind a bound list, when the list offers one.</summary>
	internal static class LateBindingIC1DataView
	{
		public static IC1DataView GetDataView(object list)
		{
			IC1DataView dv = list as IC1DataView;
			if (dv != null)
				return dv;
			IC1GetDataSource gds = list as IC1GetDataSource;
			return gds != null ? gds.GetDataView() : null;
		}
	}
}
