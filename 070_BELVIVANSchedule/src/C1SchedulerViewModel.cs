namespace BELVIVAN.Schedule
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.ComponentModel;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Windows.Media.Animation;
	using BELVIVAN.Calendar;
	using BELVIVAN.Core;
	using C1.Schedule;

    /// <summary>
	/// The C1SchedulerViewModel class is internal and used by the C1Scheduler control only to 
	/// provide the schedule intervals to host the appointments.
	/// </summary>
	public class C1SchedulerViewModel : ICoverPaneHost, IDisposable
	{
		//
		// internal enumerations used by the BELVIVAN.Scheduler.C1Scheduler.
		//

		/// <summary>
		/// Kind of schedule intervals.
		/// </summary>
		internal enum ViewModelType
		{
			Current,	// data from the current to the next period
			Previous,	// data from the previous to the current period
			Next		// hidden
		}

		//-- fields
		private C1Scheduler						_scheduler;
		private SchedulerGroupItemCollection	_groupItems;
		private SchedulerGroupItemCollection	_visibleGroupItems;
		private SchedulerGroupItem				_totalGroup;

		// keep track of covering panes to be updated
		private readonly Collection<ICoverElementsPane > _coverPanes = new Collection<ICoverElementsPane>();

		private DependencyObject	_processDataObjectActionHitTest;
		private bool				_processingCoverPaneAction;
		private DependencyObject	_lastCoverPaneActionElement;
		private ViewModelType		_viewType;

		//-- constructor
		internal C1SchedulerViewModel(C1Scheduler owner, ViewModelType type)
		{
			if (owner == null)
			{
				throw new ArgumentException("Unable to create the C1SchedulerViewodel with not specified owner.");
			}
			this._scheduler = owner;
			this._viewType = type;
			this.VisibleDates = new BELVIVAN.Calendar.DateList();
			this._totalGroup = SchedulerGroupItem.CreateTotalGroup(this);
			this._groupItems = new SchedulerGroupItemCollection();
			var g = new SchedulerGroupItem(this, null);
			this._groupItems.Add(g);
			this._visibleGroupItems = new SchedulerGroupItemCollection();
			this._visibleGroupItems.Add(g);
		}

		//-- public stuff

		/// <summary>
		/// Gets the owner of this C1SchedulerViewModel, i.e. the C1Scheduler control.
		/// </summary>
		public C1Scheduler Scheduler
		{
			get { return this._scheduler; }
		}
		/// <summary>
		/// Gets collection of SchedulerGroupItem objects that describes the possible groups
		/// according to current specified C1Scheduler.GroupBy in the content range.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SchedulerGroupItemCollection GroupItems
		{
			get { return this._groupItems; }
		}

		/// <summary>
		/// Gets collection of SchedulerGroupItem objects that describes the currently visible groups.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SchedulerGroupItemCollection VisibleGroupItems
		{
			get { return this._visibleGroupItems; }
		}

		/// <summary>
		/// Gets SchedulerGroupItem that describes the 
		/// total group with all appointments in the content range.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SchedulerGroupItem TotalGroupItem
		{
			get { return this._totalGroup; }
		}

		/// <summary>
		/// Searches for a FrameworkElement with an VisualInterval DataContext
		/// that contains the specified time.
		/// The FrameworkElement is searched in the C1Scheduler ICoverElementsPane collecion.
		/// 
		/// The method searches in the same way as when starting a new appointment with double-click 
		/// on scheduler or clicking 'Appointment' button in Ribbon.
		/// </summary>
		/// <param name="time">The specified time.</param>
		/// <returns>The FrameworkElement with an VisualInterval DataContext 
		/// that contains the specified time. Otherwise, null.</returns>
		public System.Windows.FrameworkElement FindUIForTime(System.DateTime time)
		{
			// With a time scale under a day, event (all-day) panes are skipped so only timed slots
			// are matched.
			bool detectEvents = (this._scheduler.VisualIntervalScale.TotalDays < 1);
			for (int i = 0; i < this._coverPanes.Count; i++)
			{
				ICoverElementsPane pane = this._coverPanes[i];
				if (detectEvents && AppointmentFilterEnum.Event == AppointmentsCoverPane.GetAppointmentFilter((FrameworkElement)pane))
				{
					continue;
				}
				List<FrameworkElement> lst = pane.HostElementsList;
				for (var j = 0; j < lst.Count; j++)
				{
					var p = lst[j].DataContext as VisualInterval;
					// Slots are half-open: a time equal to the end belongs to the next slot.
					if (p != null && p.StartTime <= time && time < p.EndTime)
					{
						var fe = lst[j];
						// The enclosing presenter is preferred so callers get the whole interval
						// UI, falling back to the host element itself.
						var dp = VTreeHelper.GetParentOfType(fe, typeof(VisualIntervalPresenter));
						if (dp != null)
						{
							return dp as FrameworkElement;
						}
						return fe;
					}
				}
			}
			return null;
		}

		internal void BeginUpdate()
		{
			foreach (var g in this._groupItems)
			{
				g.BeginUpdate();
			}
		}

		internal ViewModelType ViewType
		{
			get { return this._viewType; }
			set { this._viewType = value; }
		}

		internal System.DateTime VisualStartTime
		{
			// Requires at least one visible date; an empty list throws here.
			get { return this.VisibleDates[0]; }
		}

		internal System.DateTime VisualEndTime
		{
			// The end is exclusive: the midnight after the last visible date, so the list must not
			// be empty.
			get { return this.VisibleDates[this.VisibleDates.Count - 1].AddDays(1); }
		}

		internal BELVIVAN.Calendar.DateList VisibleDates
		{
			get; private set;
		}

		internal void RebuildVisualIntervals()
		{
			this._processDataObjectActionHitTest = null;
			this._lastCoverPaneActionElement = null;

			try
			{
				// The total group is also entered when disabled but still holding intervals, so
				// its EndUpdate in the finally block is always balanced.
				if (this._scheduler.IsTotalGroupItemEnabled || this._totalGroup.VisualIntervals.Count > 0)
				{
					this._totalGroup.BeginUpdate();
				}
				if (this._scheduler.IsTotalGroupItemEnabled)
				{
					this._totalGroup.RebuildVisualIntervals(this.VisualStartTime, this.VisualEndTime, this.VisibleDates);
				}
				foreach (var g in this._visibleGroupItems)
				{
					g.BeginUpdate();
					g.RebuildVisualIntervals(this.VisualStartTime, this.VisualEndTime, this.VisibleDates);
				}

				// Host elements are refreshed before appointments are added, so panes see the new
				// intervals.
				foreach (var cp in _coverPanes)
				{
					cp.UpdateHostElements();
				}

				// Only occurrences between the first visible date and the day after the last are
				// placed.
				var apps = this._scheduler._appCollection.GetOccurrences(VisualStartTime, VisualEndTime);
				for (int i = 0, cnt = apps.Count; i < cnt; i++)
				{
					this.AddAppointmentToIntervals(apps[i]);
				}

				this.SetAllPanesDirty();
			}
			finally
			{
				// EndUpdate runs for every group even when a rebuild fails, so no group stays in
				// update mode.
				this._totalGroup.EndUpdate();
				foreach (var g in this._groupItems)
				{
					g.EndUpdate();
				}
			}
		}

		internal bool AddAppointmentToIntervals(Appointment app)
		{
			bool added = false;
			foreach (var g in this._visibleGroupItems)
			{
				var a = g.AddAppointmentToIntervals(app);
				if (a)
				{
					this.SetGroupPanesDirty(g.Owner);
				}
				added = a || added;
			}
			// The total group receives an appointment only when at least one visible group showed
			// it.
			if (this._scheduler.IsTotalGroupItemEnabled && added)
			{ // just for not hidden
				this._totalGroup.AddAppointmentToIntervals(app);
			}
			return added;
		}

		internal bool RemoveAppointmentFromIntervals(Appointment app)
		{
			bool removed = false;
			// The total group is cleared unconditionally, since it may still hold the appointment
			// after the total group was disabled.
			this._totalGroup.RemoveAppointmentFromIntervals(app);
			foreach (var g in this._visibleGroupItems)
			{
				var r = g.RemoveAppointmentFromIntervals(app);
				if (r)
				{
					this.SetGroupPanesDirty(g.Owner);
				}
				removed = r || removed;
			}
			return removed;
		}

		internal void RefreshGroupNames()
		{
			foreach (var g in this._groupItems)
			{
				if (g.Owner != null)
				{
					g.DisplayName = g.Owner.MenuCaption;
				}
			}
		}

		private void SetGroupPanesDirty(object owner)
		{
			foreach (var pane in this._coverPanes)
			{
				if (pane.Owner == owner)
				{
					pane.IsDirty = true;
				}
			}
		}

		private void SetAllPanesDirty()
		{
			foreach (var pane in this._coverPanes)
			{
				pane.IsDirty = true;
			}
		}

		// check if a pane is a chunks container component that is able to show appointments etc.
		private static bool IsAppointmentsPane(ICoverElementsPane pane)
		{
			if (pane != null)
			{
				var conType = pane.ContentKind as Type;
				if (conType != null)
				{ // we are not interested in the pane containing e.g. just linear gradient for background
					return typeof(IntervalAppointment).IsAssignableFrom(conType) || typeof(Appointment).IsAssignableFrom(conType);
				}
			}
			return false;
		}

		/// <summary>
		/// Finds a pane active for a specified point.
		/// </summary>
		/// <param name="point">A location in coordinates of the scheduler.</param>
		/// <param name="proposedFE">A proposed FrameworkElement for multiple panes with the same name.</param>
		/// <returns>An active ICoverElementsPane or null, if none is active for a given point.</returns>
		internal ICoverElementsPane GetActivePane(Point point, FrameworkElement proposedFE)
		{
			var r = new Rect(0, 0, this._scheduler.ActualWidth, this._scheduler.ActualHeight);
			if (!r.Contains(point))
			{
				return null;
			}
			ICoverElementsPane firstAlternative = null;
			for (int i = 0; i < this._coverPanes.Count; i++)
			{
				var pane = this._coverPanes[i];
				var fe = pane as FrameworkElement;
				// Pane bounds are mapped into scheduler coordinates so they compare directly with
				// the point.
				var gt = pane.CoordinatesRoot.TransformToVisual(this._scheduler);
				var r2 = new Rect(gt.Transform(new Point(0, 0)), gt.Transform(new Point(fe.ActualWidth, fe.ActualHeight)));
				if (r2.Contains(point))
				{
					// it is possible to have two scrolling panes with the same name: if proposedFE is not null one of them can be selected by the name
					if (proposedFE != null)
					{
						string pname = CoverElementsPane.GetPaneName(proposedFE);
						// A named proposed element narrows the search to panes of that name; an
						// unnamed one accepts any pane.
						if (!string.IsNullOrEmpty(pname) && !pname.Equals(pane.PaneName))
						{
							continue;
						}
					}
					// A pane whose origin is inside the scheduler is returned at once; a partly
					// scrolled-out one is kept only as a fallback, and the last such match wins.
					if (r2.Left >= 0 && r2.Top >= 0)
					{ // prefer just found pane that shows a specified proposedFE element
						return pane;
					}
					firstAlternative = pane; // alternative pane - may scroll into view
				}
			}
			return firstAlternative; // one of panes => last pane is logical Header, (which shows just Splitters)
		}

		internal void UpdateCoverPanes()
		{
			if (this._coverPanes.Count == 0)
			{
				return;
			}
			// update bottom to top
			for (int i = this._coverPanes.Count - 1; i >= 0; i--)
			{
				this.UpdateCoverPane(this._coverPanes[i]);
			}
		}

		private void UpdateCoverPane(ICoverElementsPane pane)
		{
			// Updates are skipped until the scheduler is initialized and while its layout is
			// suspended; dirty panes stay dirty for a later pass.
			if (!this._scheduler.IsInitialized || this._scheduler.IsLayoutSuspended)
				return;
			if (!pane.IsDirty)
			{
				return;
			}
			// create a new list of chunks
			var objectElements = new List<KeyValuePair<object, IList<FrameworkElement>>>();
			this.CollectElementsForAppointments(pane, objectElements);
			pane.SetData(objectElements);
		}

		// do the first pass: to update panes that show just appointments
		private void CollectElementsForAppointments(ICoverElementsPane pane, IList<KeyValuePair<object, IList<FrameworkElement>>> objectElements)
		{
			var appPane = pane as AppointmentsCoverPane;
			if (appPane != null)
			{
				List<FrameworkElement> hostElements = pane.HostElementsList;
				AppointmentFilterEnum filter = AppointmentsCoverPane.GetAppointmentFilter((FrameworkElement)pane);
				for (int h = hostElements.Count, i = 0; i < h; i++)
				{
					var vi = hostElements[i].DataContext as VisualInterval;
					if (vi != null)
					{
						var appList = new List<Appointment>();
						vi.CollectAppointments(appPane, filter, ref appList);
						int appSize = appList.Count;
						if (appSize > 0)
						{
							// Appointments are sorted by the scheduler comparison so each slot
							// adds them in display order.
							appList.Sort(this._scheduler.AppointmentComparison);
							for (var j = 0; j < appSize; j++)
							{
								var app = appList[j];
								IList<FrameworkElement> covered = null;
								// Groups all slots of one appointment under a single key, so a
								// long appointment becomes one cover element with several chunks.
								for (int ib = objectElements.Count, k = 0; k < ib; k++)
								{
									if (objectElements[k].Key == app)
									{
										covered = objectElements[k].Value;
										break;
									}
								}
								if (covered == null)
								{
									covered = new List<FrameworkElement>();
									objectElements.Add(new KeyValuePair<object, IList<FrameworkElement>>(app, covered));
								}
								covered.Add(hostElements[i]);
							}
						}
					}
				}
			}
		}

		internal void FocusAppointment(Appointment app, bool startEditing)
		{
			CoverElement covered = null;
			foreach (CoverElementsPane pane in this._coverPanes)
			{
				// Each appointment is covered by one pane only, so the first pane holding it is
				// used.
				if (pane.DataCoverElements.Contains(app)) 
				{ // this app has the chunks => this pane covers our app (one app - one pane)
					covered = pane.DataCoverElements[app];
					break;
				}
			}
			if (covered != null && covered.Chunks.Count > 0)
			{
				var chk = covered.Chunks[0];
				// The template is applied before focusing so the chunk's visual children exist for
				// the editing lookup below.
				chk.ApplyTemplate();
				chk.Focus();
				this._scheduler.SelectedIntervalAppointment = (IntervalAppointment)chk.DataContext;
				if (startEditing && VisualTreeHelper.GetChildrenCount(chk) > 0)
				{
					var cp = VTreeHelper.GetChildOfType(chk, typeof(ContentPresenter)) as ContentPresenter;
					if (cp != null)
					{
						// Editing is started later on the dispatcher, after focus and selection
						// have updated the layout.
						this._scheduler.C1BeginInvoke(() =>
						{
							var panel = cp.ContentTemplate.FindName("appointmentWrapPanel", cp) as AppointmentWrapPanel;
							if (panel != null)
							{
								panel.StartEditing();
							}
						});
					}
				}
			}
		}

		internal void CancelDataObjectAction()
		{
			for (int i = 0; i < this._coverPanes.Count; i++)
			{
				this._coverPanes[i].CancelDataObjectAction();
			}
		}

		internal IEnumerable GetCoverPaneIntervalAppointments()
		{
			foreach (var pane in this._coverPanes)
			{
				var chunks = pane.GetChunksDataContexts();
				for (int i = 0; i < chunks.Count; i++)
				{
					if (chunks[i] is IntervalAppointment) {
						yield return chunks[i];
					}
				}
			}
		}

		internal void InitializeAppointmentByPane(Appointment appointment)
		{
			// scroll = remains focused element => find previously selected interval element
			var uiRoot = this._scheduler as DependencyObject;
			// Walks up to the nearest focus scope to read which element keeps focus there.
			while (uiRoot != null)
			{
				if (FocusManager.GetIsFocusScope(uiRoot))
					break;
				else
					uiRoot = VisualTreeHelper.GetParent(uiRoot);
			}
			if (uiRoot == null)
			{
				return;
			}
			var focusedFE = FocusManager.GetFocusedElement(uiRoot) as FrameworkElement;
			if (focusedFE != null) {
				var fvi = focusedFE.DataContext as VisualInterval;
				// Only an appointment starting exactly at the focused slot is placed by a pane.
				if (fvi != null && fvi.StartTime == appointment.Start)
				{
					foreach (var cp in _coverPanes)
					{
						AppointmentsCoverPane aCP = cp as AppointmentsCoverPane;
						Canvas apCanvas = aCP.ElementsCanvas;
						try
						{
							// does the focusedFE belong to the pane being looked through?
							Point ptInPane = focusedFE.TransformToVisual(apCanvas).Transform(new Point(2, 2));
							if (ptInPane.X < 0 || ptInPane.X > apCanvas.ActualWidth || ptInPane.Y < 0 || ptInPane.Y > apCanvas.ActualHeight)
							{
								continue;
							}
							aCP.InitializeAppointment(appointment);
							return;
						}
						catch
						{
						}
					}
				}
			}
		}

		private HitTestResultBehavior AppointmentHostHitTestResultCallback(HitTestResult result)
		{
			var fe = result.VisualHit as FrameworkElement;
			if (fe != null)
			{
				// especially for MonthCalendar
				if (this._scheduler.Style != this._scheduler.MonthStyle)
				{
					if (!CoverElementsPane.GetOrientation(fe).HasValue) return HitTestResultBehavior.Continue;
				}
				// example: fe.DataContext can be an appointment so the hit is not searched
				var vi = fe.DataContext as VisualInterval;
				if (vi != null)
				{
					this._processDataObjectActionHitTest = fe;
					return HitTestResultBehavior.Stop;
				}
			}
			return HitTestResultBehavior.Continue;
		}

		// returns a proposed object for Drag and Drop (among panels hosting Appointments at the moment)
		internal DependencyObject GetProposedFrameworkElement(Point point)
		{
			this._processDataObjectActionHitTest = null;
			VisualTreeHelper.HitTest(this._scheduler, null, this.AppointmentHostHitTestResultCallback, new PointHitTestParameters(point));
			// The last found host is remembered so a drag keeps its target; a miss returns null
			// here.
			if (this._processDataObjectActionHitTest == null)
			{
				return null;
			}
			if (_processDataObjectActionHitTest != null)
			{
				this._lastCoverPaneActionElement = this._processDataObjectActionHitTest;
			}
			return this._lastCoverPaneActionElement;
		}

		#region ** DataObject action elements for ICoverPaneHost
		//--ICoverPaneHost
		void ICoverPaneHost.ProcessMouseDownAction(ICoverElementsPane pane, Point location)
		{
			// A mouse down selects the first IntervalAppointment under the point and focuses the
			// scheduler when selection changes.
			VisualTreeHelper.HitTest(pane as Visual, null, this.SelectIntervalAppointmentHitTestResultCallback, new PointHitTestParameters(location));
		}

		private HitTestResultBehavior SelectIntervalAppointmentHitTestResultCallback(HitTestResult result)
		{
			var fe = result.VisualHit as FrameworkElement;
			if (fe != null)
			{
				var app = fe.DataContext as IntervalAppointment;
				if (app != null)
				{
					if (this._scheduler.SelectedIntervalAppointment != app)
					{
						this._scheduler.Focus();
						this._scheduler.SelectedIntervalAppointment = app;
					}
					return HitTestResultBehavior.Stop;
				}
			}
			return HitTestResultBehavior.Continue;
		}

		void ICoverPaneHost.Register(ICoverElementsPane pane)
		{
			// Only panes that show appointments are kept, and each only once.
			if (pane == null || this._coverPanes.Contains(pane) || !IsAppointmentsPane(pane))
			{
				return;
			}
			this._coverPanes.Add(pane);
			this._scheduler.CoverPanesDirty(false);
		}

		void ICoverPaneHost.Unregister(ICoverElementsPane pane)
		{
			if (pane == null)
			{
				return;
			}
			_coverPanes.Remove(pane);
		}

		object ICoverPaneHost.GetChunkDataContext(ICoverElementsPane pane, object baseDataObject, ICollection<FrameworkElement> coveredElements)
		{
			if (baseDataObject == null || coveredElements == null || coveredElements.Count == 0 || !IsAppointmentsPane(pane))
			{
				return baseDataObject;
			}
			var app = baseDataObject as Appointment;
			if (app == null)
			{
				return baseDataObject;
			}
			// create an interval with the same data of the app
			DateTime sa = DateTime.MaxValue, fa = DateTime.MinValue;
			bool foundSA = false; // just interested of VisualInterval|Appointment objects as DataContext: other objects do not free the caption space for chunks
			foreach (FrameworkElement fe in coveredElements)
			{
				DateTime s, e;
				var vi = fe.DataContext as VisualInterval;
				if (vi != null)
				{
					s = vi.StartTime;
					e = vi.EndTime;
					foundSA = true;
				}
				else
				{
					var a = fe.DataContext as Appointment;
					if (a != null)
					{
						s = a.Start;
						e = a.End;
						foundSA = true;
					}
					else
					{
						continue; // ignore elements that do not free the caption space for chunks
					}
				}
				if (s < sa)
				{
					sa = s;
				}
				if (e > fa)
				{
					fa = e;
				}
			}
			if (!foundSA)
			{
				return baseDataObject;
			}
			// The chunk gets an interval spanning exactly the covered slots, tied to the group of
			// the pane owner.
			return new IntervalAppointment(new VisualInterval(this._scheduler, this._groupItems[pane.Owner], sa, fa - sa, false), app);
		}

		// 'simple' default (not just appointments on any date must be in a greyed area)
		DataTemplate ICoverPaneHost.GetChunkDataTemplate(CoverElementChunk chunk)
		{
			return ((ICoverPaneHost)this).GetChunkDataTemplate(null, chunk);
		}

		DataTemplate ICoverPaneHost.GetChunkDataTemplate(ICoverElementsPane pane, CoverElementChunk chunk)
		{
			if (chunk.DataContext is IntervalAppointment)
			{
				return this._scheduler.IntervalAppointmentTemplate;
			}
			return null; // default
		}

		void ICoverPaneHost.RequestRefresh(ICoverElementsPane pane)
		{
			this._scheduler.CoverPanesDirty(false);
		}

		void ICoverPaneHost.ProcessDataObjectAction(ICoverElementsPane pane, object dataObject, CoverPaneChunkActionEnum action, Point newPoint, bool finishAction)
		{
			// Re-entry is refused while an action is in progress, because the cover pane updates
			// in the finally block can raise this callback again.
			if (this._processingCoverPaneAction || pane == null || !IsAppointmentsPane(pane) || action == CoverPaneChunkActionEnum.None)
			{
				return;
			}
			this._processingCoverPaneAction = true; // protect the recursive call
			try
			{
				// The data object is either an Appointment or an IntervalAppointment; any other
				// type fails this cast.
				var app = dataObject as Appointment ?? ((IntervalAppointment)dataObject).Appointment;
				var proposedFE = this.GetProposedFrameworkElement(newPoint) as FrameworkElement;
				// Without a host slot under the point there is nothing to drop onto, so a
				// finishing action restores the appointment and redraws all panes.
				if (proposedFE == null)
				{ // we did not provide a valid host UI element
					if (finishAction)
					{
						app.CancelEdit();
						this.SetAllPanesDirty();
					}
					return;
				}
				var proposedVisualInterval = proposedFE.DataContext as VisualInterval;
				if (proposedVisualInterval == null)
				{ // we did not provide a valid UI element
					if (finishAction)
					{
						app.CancelEdit();
						this.SetAllPanesDirty();
					}
					return;
				}
				// it is possible to have two scrolling panes with the same name: GetActivePane returns a pane - not
				// necessarily the first one here - see returning in the function code that explains it
				var activePane = this.GetActivePane(newPoint, proposedFE);
				if (finishAction && activePane == null)
				{
					app.CancelEdit();
					this.SetAllPanesDirty();
					return;
				}
				// The appointment stays in edit mode for the whole drag so CancelEdit can restore
				// its original times and owner.
				if (!app.IsEdit)
				{
					app.BeginEdit();
				}

				if (activePane != null && activePane != pane) // pane finishing the move
				{
					// Crossing into a pane of another group owner is only allowed for moves, which
					// reassign the owner; resizes are rejected and the source pane is redrawn.
					if (activePane.Owner != pane.Owner)
					{ // loged with another resource
						if (action == CoverPaneChunkActionEnum.Move)
						{ // also may require owner clearer
							app.SetOwner((BaseObject)activePane.Owner, (BaseObject)pane.Owner, this._scheduler.GroupBy);
							((AppointmentsCoverPane)activePane).InitializeAppointment(app);
						}
						else
						{
							if (finishAction)
							{
								app.CancelEdit();
								pane.IsDirty = true; // restore the "pure" state
							}
							return; // rejected
						}
					}
					if (finishAction)
					{
						pane.FinishDataObjectAction();
					}
					else // update the (old)pane of DataObject
					{
						pane.ContinueDataObjectAction(app, pane, activePane);
					}
					// From here the target pane owns the action, so finishing and UI updates are
					// applied to it.
					pane = activePane; // new pane that will finish the action
				}

				if (!this._scheduler.IsKeyboardFocusWithin)
				{
					this._scheduler.Focus();
				}
				if (finishAction)
				{
					this.FinishDataObjectAction(pane, action, app, proposedFE, proposedVisualInterval);
				}
				else
				{
					var changedUIObjects = this.ProcessDataObjectAction(pane, action, app, proposedFE, proposedVisualInterval);
					if (changedUIObjects != null)
					{
						pane.UpdateObjectUI(dataObject, changedUIObjects);
					}
				}
			}
			finally
			{
				// Panes are refreshed even on early returns so a cancelled edit is redrawn; the
				// guard flag is cleared last so that refresh cannot start a new action.
				this._scheduler.UpdateCoverPanes();
				this._processingCoverPaneAction = false;
			}
		}

		private void FinishDataObjectAction(ICoverElementsPane pane, CoverPaneChunkActionEnum action, Appointment app, FrameworkElement proposedFE, VisualInterval proposedVisualInterval)
		{
			// Stays true only if every step succeeds and no handler rejects the change; the
			// finally block then commits, otherwise it cancels.
			bool tryEndEdit = true;
			try
			{
				switch (action)
				{
					case CoverPaneChunkActionEnum.ResizeBeginning:
						// A beginning dragged to or past the end collapses the appointment to zero
						// length at its old end.
						if (proposedVisualInterval.StartTime >= app.End)
						{
							var time = app.End;
							app.Start = time;
							app.End = time;
						}
						else
						{
							// The end is saved before the start is set so it can be written back
							// afterwards, keeping it at its previous value.
							var end = app.End;
							app.Start = proposedVisualInterval.StartTime;
							app.End = end;
						}
						break;
					case CoverPaneChunkActionEnum.ResizeEnding:
						// An end dragged above the start collapses the appointment to zero length
						// at its start.
						if (proposedVisualInterval.EndTime < app.Start)
						{
							app.End = app.Start;
						}
						else
						{
							app.End = proposedVisualInterval.EndTime;
						}
						break;
					default:
						if (AppointmentsCoverPane.GetKeepTimesAtDrop((FrameworkElement)pane) || AppointmentsCoverPane.GetKeepTimesAtDrop(proposedFE))
						{
							app.Start = proposedVisualInterval.StartTime.Date.Add(app.Start.TimeOfDay);
						}
						else
						{
							app.Start = proposedVisualInterval.StartTime;
							var filter = AppointmentsCoverPane.GetAppointmentFilter((FrameworkElement)pane);
							// Dropping on an event pane turns the appointment into an all-day
							// event; dropping a 24 hour or longer item on a timed pane shrinks it
							// to one slot.
							if (filter == AppointmentFilterEnum.Event)
							{
								app.AllDayEvent = true;
							}
							// can 'consume' any interval
							else if (filter == AppointmentFilterEnum.Appointment && app.Duration.TotalHours >= 24)
							{ // can be it switched to long event?
								app.Duration = proposedVisualInterval.TimeScale;
							}
						}
						((AppointmentsCoverPane)pane).InitializeAppointment(app);
						break;
				}

				if (tryEndEdit)
				{
					AppointmentActionEventArgs e;
					if (action == CoverPaneChunkActionEnum.Move)
					{
						e = new AppointmentActionEventArgs(BELVIVAN.Schedule.C1Scheduler.BeforeAppointmentDropEvent, app);
						this._scheduler.OnBeforeAppointmentDrop(e);
					}
					else
					{
						e = new AppointmentActionEventArgs(BELVIVAN.Schedule.C1Scheduler.BeforeAppointmentResizeEvent, app);
						this._scheduler.OnBeforeAppointmentResize(e);
					}
					// The pane is marked dirty before the handler result is checked so it is
					// redrawn whether the change is kept or rejected.
					pane.IsDirty = true; // while rejecting a change we return intervals to the pane in BeginDataObjectAction !
					// A handled Before event vetoes the drop or resize: the edit is cancelled and
					// every pane redrawn.
					if (e.Handled)
					{
						app.CancelEdit();
						foreach (var cp in this._coverPanes)
						{
							cp.IsDirty = true;
						}
						tryEndEdit = false;
						return;
					}
				}
			}
			catch
			{
				tryEndEdit = false;
			}
			finally
			{
				if (tryEndEdit)
				{
					app.EndEdit();
				}
				else
				{
					app.CancelEdit();
				}
			}
			// finish (select) new (bigger) model object
			this._groupItems[pane.Owner].IsSelected = true;
		}

		// it returns all appointments replaced with single dummy interval app (if step interval 
		// obscures a key moment if cursor is just in this obscured interval), so later
		//it will be restored from statics (after move interval to legal inteval
		// if changedUIObjects == null this method is requested to cancel DOA
		private List<FrameworkElement> ProcessDataObjectAction(ICoverElementsPane pane, CoverPaneChunkActionEnum action, Appointment app, FrameworkElement proposedFE, VisualInterval proposedVisualInterval)
		{
			DateTime s, e /* updated app time interval*/;
			switch (action)
			{
				case CoverPaneChunkActionEnum.ResizeBeginning:
					// Dragging the beginning past the end is not allowed, so the target is
					// replaced with the slot holding the appointment end; a null return tells the
					// caller to leave the appointment UI unchanged.
					if (proposedVisualInterval.StartTime > app.End)
					{
						proposedFE = this.FindUIForTime(app.End) as FrameworkElement;
						if (proposedFE == null || !(proposedFE.DataContext is VisualInterval))
						{ // ignore click below appointment but beyond the scheduler => returns app back
							return null;
						}
						proposedVisualInterval = (VisualInterval)proposedFE.DataContext;
					}
					s = proposedVisualInterval.StartTime;
					e = app.End;
					break;
				case CoverPaneChunkActionEnum.ResizeEnding:
					// Mirror of the beginning case: the end may not be dragged above the start, so
					// the slot holding the start is used instead.
					if (proposedVisualInterval.EndTime < app.Start)
					{ // ignore click above appointment = returns app back
						proposedFE = this.FindUIForTime(app.Start) as FrameworkElement;
						if (proposedFE == null || !(proposedFE.DataContext is VisualInterval))
						{ // ignore click above appointment but above the scheduler => returns app back
							return null;
						}
						proposedVisualInterval = (VisualInterval)proposedFE.DataContext;
					}
					e = proposedVisualInterval.EndTime;
					s = app.Start;
					break;
				default: // (action == CoverPaneChunkActionEnum.Move || action == CoverPaneChunkActionEnum.None)
					// Keep-times mode moves only the date: a 09:30 appointment dropped on any slot
					// of a day still starts at 09:30 that day and keeps its duration.
					if (AppointmentsCoverPane.GetKeepTimesAtDrop((FrameworkElement)pane) || AppointmentsCoverPane.GetKeepTimesAtDrop(proposedFE))
					{
						s = proposedVisualInterval.StartTime.Date.Add(app.Start.TimeOfDay);
						e = s + app.Duration;
					}
					else
					{
						s = proposedVisualInterval.StartTime;
						AppointmentFilterEnum filter = AppointmentsCoverPane.GetAppointmentFilter((FrameworkElement)pane);
						bool isAllDayOrMultiDay = app.IsAllDayOrMultiDay;
						// A timed appointment over an event pane, or an all-day or multi-day one
						// over a timed pane, takes exactly the target slot length so its preview
						// fits the new kind.
						if (!isAllDayOrMultiDay && filter == AppointmentFilterEnum.Event)
						{ // can be it switched to long event?
							e = proposedVisualInterval.EndTime;
						}
						else if (isAllDayOrMultiDay && filter == AppointmentFilterEnum.Appointment)
						{ // can be it switched to long event?
							e = proposedVisualInterval.EndTime;
						}
						else
						{
							// Otherwise the duration is kept and the end may fall inside a slot;
							// the slot walk below resolves which elements it covers.
							e = s + app.Duration; // interval 'conflict' can happen here => solving after that
						}
					}
					break;
			}
			// e is exceeded by 1(+ or -)
			var refElements = pane.HostElementsList;
			// search with the binary search the element UI that contains the end point / be careful of borders when search there:		next UI element | current UI element
			// so in my search there should be done -1
			int base_index = refElements.BinarySearch(proposedFE, ElementWithIntervalComparer.Default);
			if (base_index < 0)
			{
				base_index = ~base_index - 1; // aim is on the elements that is just before the element with greater start // ex. if (15:15 is looked => 15:00)
				// Only a resize of the ending may keep index -1 here; move and resize-beginning
				// walk forward and need a real first element, so they are clamped to 0.
				if (action != CoverPaneChunkActionEnum.ResizeEnding && base_index < 0)
				{
					base_index = 0;
				}
			}

			// get everything that is in s,e interval or a little more
			int delta_a = (action == CoverPaneChunkActionEnum.ResizeEnding) ? -1 : /*move and resize beginning*/ 1;
			// An empty interval being resized at its end must be shown in the slot after the one
			// holding its start, so the base index is stepped forward.
			if (delta_a < 0 && s == e)
			{
				base_index++; // because UI which element contains the start of an empty interval at 00:48 is updated => so we need the element which is after
			}
			// find all elements that contains (intersect with) the time interval: the above [base inverval] x [s, e]
			var objectElements = new List<FrameworkElement>();
			// A zero-length interval always maps to exactly one host element.
			if (s == e)
			{
				objectElements.Add(refElements[base_index]);
			}
			else
			{
				int size = refElements.Count;
				// The walk stops at the first slot that does not overlap [s, e), so the slots must
				// be ordered by time for the result to be contiguous.
				for (int i = base_index; i >= 0 && i < size; i += delta_a)
				{
					var fe = refElements[i];
					var vi = (VisualInterval)fe.DataContext;
					if (vi.EndTime <= s || vi.StartTime >= e)
					{ // no intersection
						break;
					}
					objectElements.Add(fe);
				}
				// The backward walk collected slots from latest to earliest; reversing keeps the
				// returned list in time order like the forward case.
				if (delta_a < 0)
				{
					objectElements.Reverse();
				}
			}
			return objectElements;
		}

		bool ICoverPaneHost.IsValidDragPoint(Point point, ICoverElementsPane pane, CoverPaneChunkActionEnum action)
		{
			var proposedCP = this.GetActivePane(point, null);
			if (proposedCP == null)
			{
				return false;
			}
			// Only moves may cross into a pane with another owner; resizes there are invalid.
			if (proposedCP != pane && proposedCP.Owner != pane.Owner && action != CoverPaneChunkActionEnum.Move)
			{ // reject resizing to another pane worked with another owner object
				return false; 
			}
			return true; // valid, but scheduler must to connect itself with the target pane owner and to start new data object editing with calling BeginDataObjectAction necessarily when the target pane is not the same as pane
		}

		// user moved his mouse outside the window - press Escape
		void ICoverPaneHost.CancelDataObjectAction(object dataObject)
		{
			// The guard is cleared since the interrupted action will not reach its own finally
			// block.
			this._processingCoverPaneAction = false;
			Appointment app = dataObject as Appointment ?? ((IntervalAppointment)dataObject).Appointment;
			if (app != null)
			{
				app.CancelEdit();
				this.SetAllPanesDirty(); // restore
				this._scheduler.UpdateCoverPanes();
			}
		}

		bool ICoverPaneHost.CheckForExternalDragging(MouseEventArgs e, object dataObject)
		{
			var location = e.GetPosition(this._scheduler);
			var r = new Rect(0, 0, this._scheduler.ActualWidth, this._scheduler.ActualHeight);
			if (!r.Contains(location))
			{ // DragDrop operation outside scheduler boundaries => let external operation to work, when Drag and Drop thread is ended - restore appointment
				var app = dataObject as Appointment ?? ((IntervalAppointment)dataObject).Appointment;
				app.CancelEdit(); // restore the (old) appointment time-location
				var d = new DataObject(app); // DataObject must be an Appointment object
				DragDrop.DoDragDrop(this._scheduler, d, DragDropEffects.Move);
				return true;
			}
			return false;
		}

		#endregion

		/// <summary>
		/// Returns all elements inheriting ICoverElementsPane,working as chunks 
		/// container and showing appointments.
		/// </summary>
		IList<ICoverElementsPane> ICoverPaneHost.GetRegisteredPanes()
		{
			return this._coverPanes;
		}

		#region IDisposable Members

		/// <summary>
		/// Performs application-defined tasks associated with 
		/// freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{ // here we dispose managed resources
				this._lastCoverPaneActionElement = null;
				this._processDataObjectActionHitTest = null;
				this._visibleGroupItems.Clear();
				// Groups are disposed before the collections are cleared; the total group is
				// separate and disposed on its own.
				foreach (var g in this._groupItems)
				{
					g.Dispose();
				}
				this._totalGroup.Dispose();
				this._groupItems.Clear();
				this._coverPanes.Clear();
			}
		}

		#endregion

	}
}
