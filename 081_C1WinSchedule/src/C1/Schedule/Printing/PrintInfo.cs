using System;
using System.Collections.Generic;
using C1.Win.Schedule;
using C1.Win.Schedule.Printing;
using System.ComponentModel;
using System.Linq;

namespace C1.Schedule.Printing
{
	#region PrintInfo

	/// <summary>
	/// The PrintInfo class represents various print operations for the <see cref="C1.Win.Schedule.C1Schedule"/> appointment and resource scheduling control.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class PrintInfo
	{
		internal C1Schedule _schedule;
		private PrintDocumentWrapper _printDoc;
		private PreviewWrapper _preview;
		private PrintStyleCollection _printStyles;
		private bool _hidePrivateAppointments;
		// remember this user choice to make further print without it
		private bool _selectedGroupOnly;
		private PrintStyle _currentStyle;
		private List<Appointment> _currentAppointments;
		private DateTime? _currentStart;
		private DateTime? _currentEnd;

		private void OnBeforeOptionsFormShow(CancelEventArgs args)
		{
			_schedule.OnBeforeOptionsFormShow(this, args);
		}

		private void OnBeforePrint(CancelEventArgs args)
		{
			_schedule.OnBeforePrint(this, args);
		}

		private void OnBeforePrintPreview(CancelEventArgs args)
		{
			_schedule.OnBeforePrintPreview(this, args);
		}

		private bool _showOptionsForm = true;
		private bool _enablePrint = true;
		private bool _showProgressForm = true;

		/// <summary>
		/// This constructor leaves _schedule null, and members that read _schedule need it assigned
		/// first.
		/// </summary>
		internal PrintInfo()
		{
			_schedule = null;
			_printDoc = new PrintDocumentWrapper(this);
			_printStyles = new PrintStyleCollection();
			_printStyles.LoadDefaults();
			// Tags are rebuilt every time the document starts, so each print or preview sees the
			// current selection.
			_printDoc.DocumentStarting += _printDoc_DocumentStarting;
			_preview = new PreviewWrapper(this);
		}

		internal PrintInfo(C1Schedule schedule)
		{
			_schedule = schedule;
			_printDoc = new PrintDocumentWrapper(this);
			_printStyles = new PrintStyleCollection();
			_printStyles.LoadDefaults();
			_printDoc.DocumentStarting += _printDoc_DocumentStarting;
			_preview = new PreviewWrapper(this);
		}

		/// <summary>
		/// Determines whether print operations are enabled.
		/// </summary>
		[DefaultValue(true)]
		[C1.Win.Schedule.Localization.C1Description("Printing.IsPrintingEnabled", "Determines whether print operations are enabled.")]
		public bool IsPrintingEnabled
		{
			get
			{
				bool ret = _enablePrint;
				// Outside design mode, printing also needs an underlying C1PrintDocument. In
				// design mode, only the flag counts.
				if (!_schedule.IsDesignMode)
				{
					ret = ret && (_printDoc.C1PrintDocument != null);
				}
				return ret;
			}
			set => _enablePrint = value;
		}

		/// <summary>
		/// Determines whether print preview is enabled.
		/// </summary>
		[Browsable(false)]
		public bool IsPreviewEnabled => IsPrintingEnabled && (_preview.C1PrintPreviewDialog != null);

		/// <summary>
		/// The collection of printing styles.
		/// </summary>
		[ParenthesizePropertyName(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1.Win.Schedule.Localization.C1Description("Printing.PrintStyles", "The collection of printing styles.")]
		public PrintStyleCollection PrintStyles => _printStyles;

		/// <summary>
		/// The C1PrintDocument wrapper.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1.Win.Schedule.Localization.C1Description("Printing.PrintDocumentWrapper", "The C1PrintDocument wrapper.")]
		public PrintDocumentWrapper PrintDocumentHelper => _printDoc;

		/// <summary>
		/// Preview wrapper.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1.Win.Schedule.Localization.C1Description("Printing.PreviewWrapper", "The preview wrapper.")]
		public PreviewWrapper PreviewHelper => _preview;

		/// <summary>
		/// Determines whether the Options form appears.
		/// </summary>
		[DefaultValue(true)]
		[C1.Win.Schedule.Localization.C1Description("Printing.ShowOptionsForm", "Determines whether the Options form appears.")]
		public bool ShowOptionsForm
		{
			get => _showOptionsForm;
			set => _showOptionsForm = value;
		}

		/// <summary>
		/// Determines whether the Progress Form appears.
		/// </summary>
		[DefaultValue(true)]
		[C1.Win.Schedule.Localization.C1Description("Printing.ShowProgressForm", "Determines whether the Progress Form appears.")]
		public bool ShowProgressForm
		{
			get => _showProgressForm;
			set => _showProgressForm = value;
		}

		/// <summary>
		/// Gets the printing style.
		/// </summary>
		[Browsable(false)]
		public PrintStyle CurrentStyle
		{
			get => _currentStyle;
			internal set
			{
				// Switching styles clears IsLoaded on the outgoing style. HidePrivateAppointments
				// can only be turned on here, never off, so once any chosen style hides private
				// appointments, later prints hide them too.
				if (_currentStyle != value)
				{
					if (_currentStyle != null)
					{
						_currentStyle.IsLoaded = false;
					}
					_currentStyle = value;
					// if any printings contain private appointments, hide them for all
					HidePrivateAppointments = HidePrivateAppointments || (_currentStyle != null && _currentStyle.HidePrivateAppointments);
				}

				// The calendar info is refreshed even when the same style is assigned again, so a
				// reused style picks up the schedule's current calendar settings.
				if (_currentStyle != null)
				{
					_currentStyle.CalendarInfo = _schedule.CalendarInfo;
				}
			}
		}

		/// <summary>
		/// Determines whether the private appointments should be printed.
		/// </summary>
		[DefaultValue(false)]
		[C1.Win.Schedule.Localization.C1Description("Printing.HidePrivateAppointments", "Determines whether the private appointments should be printed.")]
		public bool HidePrivateAppointments
		{
			get => _hidePrivateAppointments;
			set => _hidePrivateAppointments = value;
		}

		/// <summary>
		/// Determines whether selected ScheduleGroupItem appointments should be printed.
		/// </summary>
		[DefaultValue(false)]
		[C1.Win.Schedule.Localization.C1Description("Printing.PrintSelectedCalendar", "Determines whether selected ScheduleGroupItem appointments should be printed.")]
		public bool PrintSelectedCalendar
		{
			get => _selectedGroupOnly;
			set => _selectedGroupOnly = value;
		}

		/// <summary>
		/// Prints the current <see cref="PrintStyle"/>.
		/// </summary>
		public void Print()
		{
			if (!IsPrintingEnabled)
				return;

			if (SetupPrintContext(null))
			{
				InternalPrint();
			}
		}

		/// <summary>
		/// Prints the specified <see cref="PrintStyle"/> in the range of dates
		/// specified by the SelectedDates value of the <see cref="C1.Win.Schedule.Calendar"/> control.
		/// </summary>
		/// <param name="style">The PrintStyle object.</param>
		public void Print(PrintStyle style)
		{
			if (!IsPrintingEnabled)
				return;

			// The print range runs from the first to the last selected date.
			Print(
				style,
				_schedule.SelectedDates[0], _schedule.SelectedDates[_schedule.SelectedDates.Length - 1]);
		}

		/// <summary>
		/// Prints a single appointment.
		/// </summary>
		/// <param name="appointment">The appointment object.</param>
		public void Print(Appointment appointment)
		{
			if (!IsPrintingEnabled)
				return;

			if (SetupPrintContext(appointment))
			{
				InternalPrint();
			}
		}

		/// <summary>
		/// Prints the specified <see cref="PrintStyle"/>.
		/// </summary>
		/// <param name="style">The PrintStyle object.</param>
		/// <param name="start">The start <see cref="DateTime"/> of the print range.</param>
		/// <param name="end">The end <see cref="DateTime"/> of the print range.</param>
		public void Print(PrintStyle style, DateTime start, DateTime end)
		{
			if (!IsPrintingEnabled)
				return;

			// A null style does nothing and raises no events.
			if (style != null)
			{
				SetupPrintContext(style, start, end);

				InternalPrint();
			}
		}

		/// <summary>
		/// Shows the print preview for the current <see cref="PrintStyle"/>.
		/// </summary>
		public void Preview()
		{
			if (!IsPreviewEnabled)
				return;

			if (SetupPrintContext(null))
			{
				PreviewCurrentStyle();
			}
		}

		/// <summary>
		/// Shows the print preview for the specified <see cref="PrintStyle"/>
		/// in range of dates specified by the SelectedDates value of the current <see cref="C1.Win.Schedule.Calendar"/>.
		/// </summary>
		/// <param name="style">The <see cref="PrintStyle"/> object.</param>
		public void Preview(PrintStyle style)
		{
			if (!IsPreviewEnabled)
				return;

			Preview(style, _schedule.SelectedDates[0], _schedule.SelectedDates[_schedule.SelectedDates.Length - 1]);
		}

		/// <summary>
		/// Shows the print preview of a single appointment.
		/// </summary>
		/// <param name="appointment">The appointment object.</param>
		public void Preview(Appointment appointment)
		{
			if (!IsPreviewEnabled)
				return;

			if (SetupPrintContext(appointment))
			{
				PreviewCurrentStyle();
			}
		}

		/// <summary>
		/// Shows the print preview of the specified <see cref="PrintStyle"/>.
		/// </summary>
		/// <param name="style">The <see cref="PrintStyle"/> object.</param>
		/// <param name="start">The start <see cref="DateTime"/> of the preview range.</param>
		/// <param name="end">The end <see cref="DateTime"/> of the preview range.</param>
		public void Preview(PrintStyle style, DateTime start, DateTime end)
		{
			if (!IsPreviewEnabled)
				return;

			if (style != null)
			{
				SetupPrintContext(style, start, end);

				PreviewCurrentStyle();
			}
		}

		/// <summary>
		/// Loads the specified <see cref="PrintStyle"/> to <see cref="PrintDocumentWrapper"/>.
		/// </summary>
		/// <param name="style">The print style to load.</param>
		public void LoadStyle(PrintStyle style)
		{
			if (!IsPrintingEnabled)
				return;

			_currentStart = null;
			_currentEnd = null;
			if (style.Load(_printDoc))
			{
				CurrentStyle = style;
			}
		}

		internal bool EditPrintStyle(PrintStyle style)
		{
			PrintStyleOptionsForm editPrintForm = new PrintStyleOptionsForm(style, _schedule.CalendarInfo.CultureInfo);
			editPrintForm.RightToLeft = _schedule.RightToLeft;
			// Only OK counts as an accepted edit.
			if (editPrintForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				return true;
			return false;
		}

		internal bool EditPrintStyle()
		{
			// Date range is always offered. Appointment is added only when something is selected.
			PrintContextType context = PrintContextType.DateRange;
			if (_schedule.SelectedAppointments.Count > 0)
			{
				context |= PrintContextType.Appointment;
			}

			CancelEventArgs args = new CancelEventArgs(false);
			OnBeforeOptionsFormShow(args);
			// Cancelling here counts as success, not as the user backing out.
			if (args.Cancel)
			{
				if (CurrentStyle != null)
				{
					SetupPrintContext(CurrentStyle, _schedule.SelectedDates[0],
						_schedule.SelectedDates[_schedule.SelectedDates.Length - 1]);
				}
				return true;
			}

			PrintOptionsForm theForm = new PrintOptionsForm(this, CurrentStyle, context);
			theForm.StartDate = _schedule.SelectedDates[0];
			theForm.EndDate = _schedule.SelectedDates[_schedule.SelectedDates.Length - 1];
			if (theForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				CurrentStyle = theForm.SelectedStyle;
				// The form's choices replace the stored flags outright, so the user can switch
				// hiding back off here.
				_hidePrivateAppointments = theForm.HidePrivateAppointments;
				_selectedGroupOnly = theForm.PrintSelectedCalendar;
				SetupPrintContext(CurrentStyle, theForm.StartDate, theForm.EndDate);
				return true;
			}

			return false;
		}

		internal C1Schedule Owner => _schedule;

		private void InternalPrint()
		{
			// The host can veto the print. The args start as not cancelled.
			CancelEventArgs args = new CancelEventArgs(false);
			OnBeforePrint(args);
			if (args.Cancel)
				return;
			_printDoc.Print();
		}

		private bool SetupPrintContext(Appointment appointment)
		{
			_currentAppointments = null;
			bool showForm = _showOptionsForm;

			if (appointment != null)
			{
				_currentAppointments = new List<Appointment>();
				_currentAppointments.Add(appointment);
				// A single appointment never shows the options form.
				showForm = false;
			}
			else
			{
				// A copy of the selection, so later selection changes don't change what this print
				// covers.
				_currentAppointments = new List<Appointment>(_schedule.SelectedAppointments);
			}

			// Memo wins whenever there are appointments to print, whether one passed in or the
			// current selection.
			if (_printStyles.Contains("Memo") &&
				_currentAppointments != null && _currentAppointments.Count > 0)
			{
				CurrentStyle = _printStyles["Memo"];
			}
			else
			{
				// The layout follows the number of selected dates. More than 14 gives Month,
				// exactly 7 gives Week, anything else falls back to Daily, then Details, then the
				// first style. For example, 10 selected days give Daily.
				int visibleDayCount = _schedule.SelectedDates.Length;
				if ((visibleDayCount > 14) && (_printStyles.Contains("Month")))
				{
					CurrentStyle = _printStyles["Month"];
				}
				else if ((visibleDayCount == 7) && (_printStyles.Contains("Week")))
				{
					CurrentStyle = _printStyles["Week"];
				}
				else
				{
					if (_printStyles.Contains("Daily"))
					{
						CurrentStyle = _printStyles["Daily"];
					}
					else
					{
						if (_printStyles.Contains("Details"))
						{
							CurrentStyle = _printStyles["Details"];
						}
						else
						{
							CurrentStyle = _printStyles[0];
						}
					}
				}
			}

			if (showForm)
			{
				// A host that cancels the options form makes EditPrintStyle return true, so
				// printing still goes ahead with the style chosen above.
				if (!EditPrintStyle())
				{
					return false;
				}
			}
			else
			{
				// Without a style, nothing is printed or previewed.
				if (CurrentStyle == null)
				{
					return false;
				}

				// The range is the first and last entries of SelectedDates, so SelectedDates must
				// not be empty.
				SetupPrintContext(CurrentStyle, _schedule.SelectedDates[0],
					_schedule.SelectedDates[_schedule.SelectedDates.Length - 1]);
			}

			return true;
		}

		private void _printDoc_DocumentStarting(object sender, EventArgs e)
		{
			if (_currentStyle == null)
				return;
			// The date range is the one passed to SetupPrintContext, falling back to SelectedDates
			// when none was given, with the time of day dropped.
			DateTime start = (_currentStart ?? _schedule.SelectedDates[0]).Date;
			DateTime end = (_currentEnd ?? _schedule.SelectedDates[_schedule.SelectedDates.Length - 1]).Date;

			CalendarInfo calendarInfo = _schedule.CalendarInfo;

			// Tags are built from all stored appointments and filtered by the current list, the
			// private flag, and the group settings. A null SelectedGroupItem passes a null owner.
			_currentStyle.SetupTags(
				((C1ScheduleStorage)_schedule.DataStorage).AppointmentStorage.Appointments,
				_currentAppointments, start, end, HidePrivateAppointments,
				calendarInfo, _selectedGroupOnly,
				_schedule.SelectedGroupItem == null ? null : _schedule.SelectedGroupItem.Owner,
				_schedule.GroupBy, _schedule.AppointmentComparison);

			// The host event fires only after the tags are set, so its handlers see the prepared
			// style.
			_schedule.OnPrintDocumentStarting(sender, e);
		}

		internal void SetupPrintContext(PrintStyle style, DateTime start, DateTime end)
		{
			// LoadStyle makes the style current only when Load succeeds, but the date tags are set
			// on the style either way.
			LoadStyle(style);
			_currentStart = start;
			_currentEnd = end;
			style.SetDateRangeTags(start, end);
		}

		private void PreviewCurrentStyle()
		{
			CancelEventArgs args = new CancelEventArgs(false);
			OnBeforePrintPreview(args);
			if (args.Cancel)
				return;
			// Passed by ref, so the preview may hand back different page settings. The local copy
			// is not written back to the style.
			System.Drawing.Printing.PageSettings p = CurrentStyle.CurrentPageSettings;
			_preview.Preview(_printDoc, ref p);
		}
	}

	#endregion
}
