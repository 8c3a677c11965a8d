/*
 * The vertical panel of DateElement rows that DateListPicker fills and the popup form displays.
 * All instances share one static style and are marked virtualized. Each pane keeps a reference to
 * the picker that owns it.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Schedule;

namespace C1.Win.Schedule.UI{
	class DateListPickerDropDownPane : ColumnPanel{
		private DateListPicker _ownerDropDown;

		static Style _st;
		static DateListPickerDropDownPane(){
			_st = new Style();
			_st.Padding = new Thickness(0, 3);
			_st.ChildSpacing = new System.Drawing.Size(2, 2);
			_st.BackBrush = SystemBrushes.Window;
			_st.HorizontalAlignment = Alignment.Stretch;
		}

		internal DateListPickerDropDownPane(DateListPicker ownerMonthPicker){
			// Turns on the Virtualized element flag before the shared style is applied.
			SetFlags(ElementFlags.Virtualized, true);
			Style = _st;
			_ownerDropDown = ownerMonthPicker;
		}

		internal DateListPicker OwnerDropDown{ get{return _ownerDropDown;}}

		internal static ElementList GetElements() {
			return new ElementList(null);
		}
	}
}
