/*
 * The picker's clickable date text and the selectable rows of its drop-down list. A left mouse
 * press on TextDropDownElement opens or closes the owner's popup. Each DateElement shows one date
 * formatted with the picker's format and culture and keeps that date for the popup's click and
 * Enter handlers.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Schedule;

namespace C1.Win.Schedule.UI {
	class TextDropDownElement : TextElement {
		protected DateListPicker _owner;

		internal TextDropDownElement(DateListPicker owner){
			HitTestable = true;
			_owner = owner;
		}

		public override void OnMouseDown(MouseEventArgs e){
			if(e.Button == MouseButtons.Left){
				// Each left press toggles the popup, so a second press on the text closes it
				// again. Other buttons are ignored.
				_owner.IsDroppedDown = !_owner.IsDroppedDown;
			}
		}
	}
	
	class DateElement : RowPanel{
		private DateTime _date;
		
		internal DateElement(Style s, DateTime currentDate, string format, CultureInfo culture) : base(s){
			_date = currentDate;
			HitTestable = true;
			// The formatted text is fixed at construction; a later change of format or culture
			// takes effect only when the picker creates new rows.
			Children.Add(new TextElement(currentDate.ToString(format, culture)));
		}
		
		internal DateTime Date{
			get{return _date;}
		}
	}
}
