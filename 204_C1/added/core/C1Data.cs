// Data-source interfaces the grid's binding code (Frame) names and no part of the tree holds.
using System.ComponentModel;

namespace C1.Data
{
	/// <summary>A data source that follows the control bound to it (told of scrolling).</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IC1DataSource
	{
		void SetBoundControl(object control, string name);
		void BoundControlScrolled();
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

	/// <summary>Finds the IC1DataSource behind a bound list, when the list offers one.</summary>
	internal static class LateBindingIC1DataSource
	{
		public static IC1DataSource GetDataSource(object list)
		{
			IC1GetDataSource gds = list as IC1GetDataSource;
			return gds != null ? gds.GetDataSource() : null;
		}
	}
}
