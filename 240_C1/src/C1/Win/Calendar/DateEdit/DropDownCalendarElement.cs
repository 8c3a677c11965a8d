/*
 * Drop-down panel for a date editor, with a calendar view filling the panel and a Clear button
 * docked below it. Selections flow back to the owning C1DateEdit: a chosen date becomes its Value,
 * and an empty selection proposes DBNull. IDropDownCalendar.Update pushes CalendarSettings and a
 * DropDownCalendarStyle into the calendar between BeginUpdate and EndUpdate, and it can lay the
 * panel out again. The cached SyncValueWithSelection setting decides whether the owner is updated
 * on every selection change or only when a day is picked or Clear is clicked; both of those
 * actions close the drop-down.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using C1.Framework;
using C1.Framework.Accessibility;
using C1.Win.Calendar.UI;
using C1.Win.Input.Base;
using C1.Win.Input.Styles;
using C1.Win.Themes;

using BaseStyle = C1.Win.Themes.BaseStyle;
namespace C1.Win.Calendar.DateEdit
{
	internal class DropDownCalendarElement : DockPanel, IDropDownCalendar, IAccessibleElementsHolder
	{
		/// <summary>
		/// Host whose ApplyStyle does nothing, so panel styling is not pushed into the hosted
		/// calendar.
		/// </summary>
		private class ControlHostElementInternal : ControlHostElement
		{
			public ControlHostElementInternal(Control control) 
				: base(control)
			{
			}

			public override void ApplyStyle()
			{
			}
		}

		#region private
		private C1DateEdit _owner;

		private ControlHostElement _calendarHost;
		private ButtonElement _clear;
		/// <summary>
		/// Cached SyncValueWithSelection. It is reset on each ApplySettings call with non-null
		/// settings and is false until then.
		/// </summary>
		private bool _syncValue;

		private EventHandler _clearButtonClick;
		/// <summary>
		/// Backing delegate for the ValueChanges event, raised only through OnValueChanged.
		/// </summary>
		private EventHandler _valueChanges;
		#endregion

		#region constructor
		public DropDownCalendarElement(C1DateEdit owner)
			: base(new Style())
		{
			this._owner = owner;

			this.Calendar = new C1CalendarView(false, owner.CalendarThemeProvider);
			this.Calendar.AutoSize = true;
			// A single selectable date matches PostChanged, which reads only the first selected
			// date.
			this.Calendar.MaxSelectionCount = 1;
			this.Calendar.SelectionChanged += new EventHandler(this.OncalendarSelectionChanged);
			this.Calendar.DayElementSelected += new EventHandler(OnDayElementSelected);

			this._calendarHost = new ControlHostElementInternal(this.Calendar);

			// Every state style of the Clear button spreads horizontally, and its text shows the
			// hotkey prefix.
			this._clear = new AccessibleButtonElement(C1.Win.Calendar.Localization.Strings.CalendarUIStrings.Clear);
			this._clear.Style = new Style();
			this._clear.Style.HorizontalAlignment = Alignment.Spread;
			this._clear.Style.Hot = new Style();
			this._clear.Style.Hot.HorizontalAlignment = Alignment.Spread;
			this._clear.Style.Pressed = new Style();
			this._clear.Style.Pressed.HorizontalAlignment = Alignment.Spread;
			this._clear.Style.HotPressed = new Style();
			this._clear.Style.HotPressed.HorizontalAlignment = Alignment.Spread;
			this._clear.Style.Disabled = new Style();
			this._clear.Style.Disabled.HorizontalAlignment = Alignment.Spread;
			this._clear.GetTextElement().Style = new Style();
			this._clear.GetTextElement().Style.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
			this._clear.Click += new EventHandler(this.OnClearButtonClick);

			this.Focusable = true;

			this.AddChild(_clear, DockStyle.Bottom);
			this.AddChild(_calendarHost, DockStyle.Fill);
		}

		public C1CalendarView Calendar { get; private set; }
		#endregion

		#region event handlers
		/// <summary>
		/// An empty selection proposes DBNull.Value to the owner; otherwise the first selected date
		/// is assigned to the owner's Value.
		/// </summary>
		private void PostChanged()
		{
			DateTime[] dates = this.Calendar.SelectedDates;
			if (dates.Length == 0)
			{
				_owner.SetProposedValue(DBNull.Value);
			}
			else
			{
				_owner.Value = dates[0];
			}
		}

		private void OncalendarSelectionChanged(object sender, EventArgs e)
		{
			// With syncing on, each selection change reaches the owner at once.
			if (this._syncValue)
			{
				this.PostChanged();
			}
		}

		private void OnDayElementSelected(object sender, EventArgs e)
		{
			// With syncing off, the value is posted only here, when a day is picked; in either
			// case the drop-down then closes.
			if (!this._syncValue)
			{
				this.PostChanged();
			}
			_owner.DroppedDown = false;
		}

		event EventHandler IDropDownCalendar.ClearButtonClick
		{
			add { this._clearButtonClick += value; }
			remove { this._clearButtonClick -= value; }
		}

		/// <summary>
		/// Notifies ClearButtonClick subscribers first, then empties the selection. With syncing
		/// off, it posts the empty result directly before closing the drop-down.
		/// </summary>
		private void OnClearButtonClick(object sender, EventArgs e)
		{
			if (this._clearButtonClick != null)
			{
				this._clearButtonClick(this, EventArgs.Empty);
			}

			this.Calendar.SelectedDates = new DateTime[] { };
			if (!this._syncValue)
			{
				this.PostChanged();
			}
			_owner.DroppedDown = false;
		}

		event EventHandler IDropDownCalendar.ValueChanges
		{
			add { this._valueChanges += value; }
			remove { this._valueChanges -= value; }
		}

		protected void OnValueChanged()
		{
			if (this._valueChanges != null)
			{
				this._valueChanges(this, EventArgs.Empty);
			}
		}
		#endregion

		void IDropDownCalendar.Update(CalendarSettings settings, BaseStyle style, bool layout)
		{
			// Does nothing when both arguments are null; otherwise a null settings or style
			// argument is skipped on its own.
			if (settings == null && style == null)
			{
				return;
			}

			this.Calendar.BeginUpdate();
			this.ApplySettings(settings);
			this.ApplyStyle(style);
			this.Calendar.EndUpdate();

			if (layout)
			{
				// The host takes the calendar's preferred size before Layout, so the panel follows
				// the new calendar dimensions.
				this._calendarHost.Size = this.Calendar.GetPreferredSize(this.Calendar.Size);
				this.Layout();
			}
		}

		private void ApplySettings(CalendarSettings settings)
		{
			if (settings == null)
			{
				return;
			}

			// Min and max dates are copied only when the settings report them as set. The initial
			// selection comes from DefaultSelectedDate when it has a value and either
			// ShowDefaultDate is true or the owner Value is null. Otherwise it comes from the
			// owner Value if that is a DateTime. For example, with Value set to DBNull and
			// ShowDefaultDate false, the selection is left unchanged.
			this._syncValue = settings.SyncValueWithSelection;

			this.Calendar.ShowToolTips = settings.ShowToolTips;
			this.Calendar.CurrentMonthDisplayOffset = settings.CurrentMonthDisplayOffset;

			// The culture comes from the owner, not from the settings.
			this.Calendar.CurrentCulture = _owner.CultureInfo;

			this.Calendar.CalendarType = settings.CalendarType;
			if (settings.ShouldSerializeMinDate())
			{
				this.Calendar.MinDate = settings.MinDate;
			}
			if (settings.ShouldSerializeMaxDate())
			{
				this.Calendar.MaxDate = settings.MaxDate;
			}
			DateTime? defDate = null;
			if ((settings.ShowDefaultDate || _owner.Value == null) && settings.DefaultSelectedDate.HasValue)
			{
				defDate = settings.DefaultSelectedDate;
			}
			else if (_owner.Value is DateTime)
			{
				DateTime tempDate1 = (DateTime)_owner.Value;
				defDate = new DateTime?(tempDate1);
			}

			if (defDate.HasValue)
			{
				this.Calendar.SelectedDates = new DateTime[] { defDate.Value };
			}

			this.Calendar.CalendarDimensions = settings.CalendarDimensions;
			this.Calendar.MaxColumns = settings.MaxColumns;
			this.Calendar.FirstDayOfWeek = settings.FirstDayOfWeek;
			this.Calendar.CaptionFormat = settings.CaptionFormat;
			this.Calendar.DayNameLength = settings.DayNameLength;
			this.Calendar.BoldedDates = settings.BoldedDates;
			this.Calendar.AnnuallyBoldedDates = settings.AnnuallyBoldedDates;
			this.Calendar.DisabledDates = settings.DisabledDates;
			this.Calendar.ShowToday = settings.ShowToday;
			this.Calendar.TodayFormat = settings.TodayFormat;
			this._clear.Text = settings.ClearText;
			this.Calendar.CalendarWeekRule = settings.CalendarWeekRule;
			this.Calendar.ShowWeekNumbers = settings.ShowWeekNumbers;
			this.Calendar.RightToLeft = settings.RightToLeft;
			this.Calendar.RightToLeftLayout = settings.RightToLeftLayout;
			this.Calendar.TitleNavigation = settings.TitleNavigation;
			this._clear.Visible = settings.ShowClearButton;
			this.Calendar.PeriodSelectionType = settings.PeriodSelectionType;
			this.Calendar.VerticalOrientationLayout = settings.VerticalOrientationLayout;
			this.Calendar.MonthTitlePosition = settings.MonthTitlePosition;
			this.Calendar.DayTitlePosition = settings.DayTitlePosition;
		}

		private void ApplyStyle(BaseStyle style)
		{
			// Accepts only a DropDownCalendarStyle. The panel border is forced to 0, while Common
			// supplies only the border and back colors.
			DropDownCalendarStyle s = style as DropDownCalendarStyle;
			if (s == null)
			{
				return;
			}

			CommonStyle common = s.Common;
			this.Style.Border = 0;
			this.Style.BorderColor = common.BorderColor;
			this.Style.BackColor = common.BackColor;
			this.Style.ChildSpacing = new Size(4, 4);


			Style style2 = this._clear.Style;
			s.ClearButton.ApplyToStyle(style2);

			Thickness border = style2.Border;
			// The chained assignment copies the clear button's base border to its Hot, Pressed and
			// HotPressed states; Disabled keeps its own border.
			style2.Hot.Border = style2.Border = style2.Hot.Border = border;
			style2.Pressed.Border = style2.HotPressed.Border = border;
			if (this._clear.Visible)
			{
				// The repaint is requested only while the Clear button is visible.
				this._clear.SetDirty();
			}
		}

		#region IAccessibleElementsHolder
		/// <summary>
		/// Exposes the panel's accessible children to accessibility clients.
		/// </summary>
		List<IAccessibleElement> IAccessibleElementsHolder.GetAccessibleElements()
		{
			return this.Children.GetAccessibleChildren();
		}
		#endregion IAccessibleElementsHolder

	}
}
