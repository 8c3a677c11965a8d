using System.Windows.Forms;

namespace C1.Data
{
	/// <summary>
	/// Lets an object hand out the data source it is bound to.
	/// </summary>
	internal interface IC1GetDataSource
	{
		IC1DataSource GetDataSource();
	}

	/// <summary>
	/// This interface must be implemented by the complex controls to support
	/// the C1DataSource class.
	/// </summary>
	internal interface IC1ComplexBoundControl
	{
		/// <summary>
		/// The C1DataSource calls this method to obtain the value of the row
		/// that is currently displayed at the top of the control.
		/// </summary>
		int	GetFirstVisibleRow();

		/// <summary>
		/// Returns the number of elements that are currently displayed in
		/// the control.
		/// </summary>
		/// <returns>Number of rows.</returns>
		int GetVisibleRowCount();

		/// <summary>
		/// Scroll the control to make the row identified by firstVisibleRow
		/// appear at the top of the view port.
		/// </summary>
		void ScrollToRow(int firstVisibleRow, int rowCount);
	}

	/// <summary>
	/// This interface must be implemented by all objects using the C1DataSource class.
	/// </summary>
	internal interface IC1DataSource
	{
		/// <summary>
		/// The C1DataSource will call this method to control the number of rows
		/// that appear in each segment.  It is up to the object to determine what 
		/// the size will be.
		/// </summary>
		/// <returns>The segment size in rows.</returns>
		int GetVirtualSegmentSize();

		/// <summary>
		/// Tells the data source how many rows the named bound control shows. This file does not
		/// show how the name is used.
		/// </summary>
		void SetVisibleRowCount(int value, string name);

        /// <summary>
        /// Call this when the bound control's scrolled.
        /// </summary>
        void BoundControlScrolled();

        /// <summary>
        /// Notifies the data source that the control has been bound/unbound.
        /// </summary>
        void SetBoundControl(object boundControl, string name);
    }


	/// <summary>
	/// This interface is implemented by objects that allow modification of
	/// member fields when pointing to a valid row in a database.
	/// </summary>
	internal interface IC1EditableObject
	{
		/// <summary>
		/// Requests permission to modify the current row.
		/// </summary>
		void RequestModification();
	}
}
