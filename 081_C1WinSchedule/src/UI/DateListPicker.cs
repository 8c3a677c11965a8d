using System;
using System.Globalization;
using System.Drawing;
using System.Windows.Forms;

using C1.Framework;
using C1.Win.Schedule;

namespace C1.Win.Schedule.UI {

	/// <summary>
	/// Shows the current month as text and on click drops down a popup list of ItemCount months
	/// spaced Step months apart, centered on the current date.
	/// </summary>
	class DateListPicker : StackPanel, IDisposable{
		TextDropDownElement _dropDownElement;
		DateListPickerDropDownPane _dropDownPane;
		DateListPickerPopupForm _popupForm;

		private object _tag;
		
		internal event EventHandler UserChangedCurrentDate;
		internal void OnUserChangedCurrentDate(DateTime date){
			// Stores the picked date through CurrentDate, so the shown text and list are
			// refreshed before handlers run.
			CurrentDate = date;
			if(UserChangedCurrentDate != null){
				// Handlers get null event args and read the new value from CurrentDate.
				UserChangedCurrentDate(this, null);
			}
		}
		
		static DateListPicker(){
			_textStyle = new Style();
			_textStyle.Font = SystemFonts.DefaultFont;
			_textStyle.Padding = new Thickness(4, 0);
			_textStyle.HorizontalAlignment = Alignment.Center;
			_textStyle.ForeColor = SystemColors.WindowText;
			_textStyle.BackColor = SystemColors.Window;
			_textStyle.Hot = _textStyle.Clone();
			_textStyle.Hot.ForeColor = SystemColors.HighlightText;
			_textStyle.Hot.BackColor = SystemColors.Highlight;
		}

		int _step = 1;
		int _itemCount = 9;
		/// <summary>
		/// Kept equal to _itemCount/2 so the current month sits in the middle of the list.
		/// </summary>
		int _itemHalfCount = 4;
		string _format = "MMMM yyy";
		CultureInfo _culture = CultureInfo.CurrentCulture;
		static Style _textStyle;

		DateTime _currentDate;
		
		internal DateListPicker(DateTime currentDate, int step){
			_step = step;
			_currentDate = currentDate;
			Orientation = System.Windows.Forms.Orientation.Horizontal;
			Focusable = true;
			ShowFocusRectangle = false;
			HitTestable = true;

			_dropDownElement = new TextDropDownElement(this);
			_dropDownElement.Text = currentDate.ToString(_format, _culture);

			_dropDownPane = new DateListPickerDropDownPane(this);
			Children.Add(_dropDownElement);
		}

		#region public properties
		/// <summary>
		/// The current date.
		/// </summary>
		internal DateTime CurrentDate{
			get{return _currentDate;}
			set{
				if(_currentDate != value){
					_currentDate = value;
					Rebuild();
				}
			}
		}
		
		/// <summary>
		/// The format string that defines the visualization of the selected date.
		/// </summary>
		internal string Format{
			get{return _format;}
			set{
				if(_format != value){
					_format = value;
					Rebuild();
				}
			}
		}
		
		/// <summary>
		/// The culture info that defines the visualization localization of the selected date.
		/// </summary>
		internal CultureInfo Culture {
			get{return _culture;}
			set{
				if(_culture != value){
					_culture = value;
					Rebuild();
				}
			}
		}
		
		/// <summary>
		/// The number of months to skip when the date picker goes forward or backward.
		/// </summary>
		internal int Step {
			get{return _step;}
			set{
				if(_step != value){
					_step = value;
					Rebuild();
				}
			}
		}
		
		/// <summary>
		/// The number of the items shown in the date picker.
		/// </summary>
		internal int ItemCount {
			get{return _itemCount;}
			set{
				if(_itemCount != value){
					_itemCount = value;
					// Integer division: an even count such as 8 gives 4, placing the current month
					// fifth of eight, one past the middle.
					_itemHalfCount = value/2;
					Rebuild();
				}
			}
		}
		#endregion

		#region public methods
		bool _inUpdate;

		#region Rebuild
		void Rebuild(){
			// Skipped during BeginUpdate/EndUpdate so several property changes cause one rebuild.
			if(_inUpdate){
				return;
			}
			_dropDownElement.Text = _currentDate.ToString(_format, _culture);
			DropDownPane.Children.Clear();
			// With the defaults (9 items, step 1) the list runs from four months before to four
			// months after the current one; with step 3 it spans twelve months each way.
			DateTime day = _currentDate.AddMonths(-_itemHalfCount * _step);
			for(int i = 0; i < _itemCount; i++){
				DropDownPane.Children.Add(new DateElement(_textStyle, day.AddMonths(i * _step), _format, _culture));
			}
		}
		#endregion Rebuild

		#region BeginUpdate
		/// <summary>
		/// Begins an update properties operation.
		/// </summary>
		internal void BeginUpdate(){
			// Not counted: nested BeginUpdate calls end at the first EndUpdate.
			_inUpdate = true;
		}
		#endregion BeginUpdate

		#region EndUpdate
		/// <summary>
		/// Ends an update properties operation.
		/// </summary>
		internal void EndUpdate(){
			_inUpdate = false;
			Rebuild();
		}
		#endregion EndUpdate
		#endregion public methods
		
		#region internal properties
		internal DateListPickerDropDownPane DropDownPane{ get{return _dropDownPane;} }

		internal bool IsDroppedDown{
			get{ return _popupForm != null && _popupForm.Visible;}
			set{
				// Re-asserting the current state does nothing, so the popup is never opened twice
				// or closed when already hidden.
				if(value != IsDroppedDown){
					if(value){
						if(_popupForm == null){
							_popupForm = new DateListPickerPopupForm(this);
							if(_popupForm == null){
								return;
							}
						}
						// A disposed popup is not recreated, so after Dispose the picker can no
						// longer drop down.
						if(_popupForm.IsDisposed){
							return;
						}
						
						_dropDownElement.IsPressed = true;
						_popupForm.OpenPopup();
					}
					else{
						if(_popupForm != null){
							_popupForm.ClosePopup();
						}
					}
				}
			}
		}

		internal int ElementHeight{
			get{
				// -1 means auto-sized, matching the element's own auto size convention.
				return _dropDownElement.AutoHeight ? -1 : _dropDownElement.Height;
			}
			set{
				_dropDownElement.Height = value;
			}
		}

		internal int ElementWidth{
			get{
				return _dropDownElement.AutoWidth ? -1 : _dropDownElement.Width;
			}
			set{
				_dropDownElement.Width = value;
			}
		}
		#endregion

		#region internal methods
		internal Element ContentElement{ get {return this._dropDownElement;} }

		/// <summary>
		/// A general-purpose property used by application users to associate
		/// custom data with the DateListPicker. 
		/// </summary>
		internal object Tag{ get{return _tag;} set{_tag = value;} }


		internal void OnCloseUp(){
			_dropDownElement.IsPressed = false;
		}

		internal virtual bool HandleMouseWheel(MouseEventArgs e){
			return false;
		}
		#endregion

		#region mnemonic processing
		internal virtual bool WantsMnemonic(char charCode){
			return false;
		}

		internal virtual bool ProcessMnemonic(char charCode){
			return false;
		}
		#endregion
		
		#region dispose
		void IDisposable.Dispose(){
			this.Dispose();
		}

		internal virtual void Dispose(){
			// The popup form holds window handles and must be disposed; the pane only needs to be
			// released.
			if(_popupForm != null){
				_popupForm.Dispose();
				_popupForm = null;
			}
			if(_dropDownPane != null){
				_dropDownPane = null;
			}
		}
		#endregion
	}
}
