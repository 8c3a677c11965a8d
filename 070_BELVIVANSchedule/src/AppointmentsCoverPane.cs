namespace BELVIVAN.Schedule
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
	using C1.Schedule;
	using Cursor = System.Windows.Input.Cursor;
	using Cursors = System.Windows.Input.Cursors;

	/// <summary>
	/// Pane that lays appointments over time-slot cells; UseSimpleLayout starts true and the pane
	/// does not take keyboard focus.
	/// </summary>
	public class AppointmentsCoverPane : CoverElementsPane
	{
		public static readonly DependencyProperty AppointmentFilterProperty = DependencyProperty.RegisterAttached("AppointmentFilter", typeof(AppointmentFilterEnum), typeof(AppointmentsCoverPane), new PropertyMetadata(AppointmentFilterEnum.All));
		public AppointmentsCoverPane()
		{
			this.UseSimpleLayout = true;
			this.Focusable = false;
		}

		/// <summary>
		/// Appointment keeps only non all-day, non multi-day items; Event keeps only all-day or
		/// multi-day items; any other filter, including All, accepts everything.
		/// </summary>
		public virtual bool IsPaneAppointment(Appointment appointment, AppointmentFilterEnum filter)
		{
			switch (filter)
			{
				case AppointmentFilterEnum.Appointment:
					if (!appointment.IsAllDayOrMultiDay)
					{
						return true;
					}
					break;

				case AppointmentFilterEnum.Event:
					if (appointment.IsAllDayOrMultiDay)
					{
						return true;
					}
					break;

				default:
					return true;
			}

			return false;
		}
		public virtual void InitializeAppointment(Appointment appointment)
		{
		}

		/// <summary>
		///	Gets or sets a value that represents content type of the cover pane.
		/// </summary>
		public override object ContentKind
		{
			get
			{
				return typeof(IntervalAppointment);
			}
			set
			{
			}
		}

		/// <summary>
		/// Gets <see cref="AppointmentFilterEnum"/> value that represents element's appointment filter.
		/// </summary>
		/// <param name="element">The element whose appointment filter should be returned.</param>
		/// <returns><see cref="AppointmentFilterEnum"/> value that represents the appointment filter of the element.</returns>
		public static AppointmentFilterEnum GetAppointmentFilter(FrameworkElement element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			return (AppointmentFilterEnum)element.GetValue(AppointmentFilterProperty);
		}

		/// <summary>
		/// Sets appointment filter to the <b>FrameworkElement</b>.
		/// </summary>
		/// <param name="element">The element whose appointment filter should be set.</param>
		/// <param name="value"><see cref="AppointmentFilterEnum"/> value which should be set to the element as the appointment filter.</param>
		public static void SetAppointmentFilter(FrameworkElement element, AppointmentFilterEnum value)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			element.SetValue(AppointmentFilterProperty, value);
		}

		public static readonly DependencyProperty KeepTimesAtDropProperty = DependencyProperty.RegisterAttached("KeepTimesAtDrop", typeof(bool), typeof(AppointmentsCoverPane), new PropertyMetadata(false));

		/// <summary>
		/// Gets a Boolean value that shows if appointment should be dropped as-is or adjusted to the time slot beneath the dropping point.
		/// </summary>
		/// <param name="element">The element whose <b>KeepTimesAtDrop</b> should be returned.</param>
		/// <returns>Boolean value that represents appointment behavior at drop.</returns>
		public static bool GetKeepTimesAtDrop(FrameworkElement element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			return (bool)element.GetValue(KeepTimesAtDropProperty);
		}

		/// <summary>
		/// Switches to the mode when appointment is dropped as-is or adjusted to the time slot beneath the dropping point.
		/// </summary>
		/// <param name="element">The element whose <b>KeepTimesAtDrop</b> should be set.</param>
		/// <param name="value">Boolean value which represents appointment behavior at drop.</param>
		public static void SetKeepTimesAtDrop(FrameworkElement element, bool value)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			element.SetValue(KeepTimesAtDropProperty, value);
		}

		public bool UseSimpleLayout { get; set; }

		/// <summary>
		/// Any sizing other than Fixed uses AppointmentElement, whose pieces are trimmed to exact
		/// appointment times; Fixed falls back to the base element.
		/// </summary>
		protected override CoverElement GetCoverElement(object dataObject)
		{
			if (this.SizingType != SizingType.Fixed)
			{
				return new AppointmentElement(dataObject as Appointment);
			}
			return base.GetCoverElement(dataObject);
		}

		protected override IList<DependencyObject> GetHosts()
		{
			IList<DependencyObject> list = new List<DependencyObject>();
			// Hosts are every VisualIntervalsPresenter found below HostControl.
			BELVIVAN.Core.VTreeHelper.GetChildrenOfType(this.HostControl, typeof(VisualIntervalsPresenter), ref list);
			return list;
		}

		protected override bool IsPaneElementInternal(FrameworkElement element)
		{
			// An element tagged with another pane's name is rejected; an untagged one may join any
			// pane.
			var paneName = GetPaneName(element);
			if (!string.IsNullOrEmpty(paneName) && !paneName.Equals(this.Name))
				return false;
			VisualInterval vi = element.DataContext as VisualInterval;
			if (vi == null || vi.Owner != this.Owner)
				return false;
			// With the full layout, the probe point must fall inside the canvas bounds, edges
			// included.
			if (!this.UseSimpleLayout)
			{
				Canvas canvas = this.ElementsCanvas;
				try
				{
					Point refPoint = element.TransformToVisual(canvas).Transform(probePoint);
					if (refPoint.X < 0 || refPoint.X > canvas.ActualWidth ||
						refPoint.Y < 0 || refPoint.Y > canvas.ActualHeight)
						return false;
				}
				catch
				{
					this._isAboutToUnload = true;
					return false;
				}
			}
			// A slot earlier than the last start seen marks the list for re-sorting.
			if (vi.StartTime < this._lastStart)
				this._needSort = true;
			return true;
		}
		protected override bool IsHostElementInternal(FrameworkElement element)
		{
			if(element is VisualIntervalsPresenter)
			{
				// A presenter bound to a different view model belongs to another host; presenters
				// with any other DataContext are accepted.
				if (element.DataContext is C1SchedulerViewModel)
				{
					if(element.DataContext != Host)
						return false;
				}
				return true;
			}
			else
				return false;
		}

		protected override double GetLaneSize(SizingType sizingType, object dataContext, double availableSpace, int totalLanes)
		{
			// When the visible scale is under one day, all-day and multi-day appointments use
			// Fixed lane sizing instead of ExtendedSingle.
			if(sizingType == SizingType.ExtendedSingle)
			{
				C1Scheduler scheduler = this.HostControl as C1Scheduler;
				if( scheduler!= null)
				{
					if(scheduler.VisualIntervalScale.TotalDays < 1)
					{
						IntervalAppointment ia = dataContext as IntervalAppointment;
						if(ia!= null && ia.Appointment.IsAllDayOrMultiDay)
						{
							sizingType = SizingType.Fixed;
						}
					}
				}
			}
			return base.GetLaneSize(sizingType, dataContext, availableSpace, totalLanes);
		}
	}
}
