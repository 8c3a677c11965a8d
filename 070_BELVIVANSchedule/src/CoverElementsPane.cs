/*
 * Lays out chunk controls on a template canvas over elements found in a host's visual tree, keeps
 * them as cover elements keyed by data object, and turns mouse gestures on the chunks into actions
 * the host carries out. On Loaded or template apply the pane finds its host through its ancestors
 * or DataContext and registers with it. The host pushes data through SetData or UpdateObjectUI,
 * which build cover elements and call RebuildUI to compute chunks, size them into lanes, split or
 * extend around overflowing elements and place them on the canvas. Mouse handlers arm an action on
 * a chunk, wait for the system drag distance, then pass positions to the host until button-up
 * commits or a click cancels. The _isDirty flag, host element lists filled for all registered
 * panes at once, and weak size and template subscriptions keep layout in step with the host, and
 * losing the host runs the same cleanup as Unloaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using BELVIVAN.Core;

namespace BELVIVAN.Schedule
{
	/// <summary>
	/// This class provides UIElements Elements layout processing for C1Schedule control and it's popups.
	/// 
	/// CoverElementsPane represents rectangular surface that shoud cover schedulling and reservation elements in Schedule view.
	/// Cover pane is permitted to cover several schedulling elements, thus it can be splitted into chunks.
	/// Cover pane provides data covering and several UI elements for covering them.
	/// User may drag and resize the cover pane elements.
	/// Cover pane UI elements can be dynamicaly shown and hidden depending on total space available for drawing cover pane elements
	/// Cover pane distribution in panel can be performed with it's SizingType related API
	/// </summary>
	[TemplatePart(Name = "PART_ElementsCanvas", Type = typeof(Canvas))]
	public class CoverElementsPane : Control, ICoverElementsPane, IWeakEventListener
	{
		/// <summary>
		/// Default for CoverElementsSize, and the fallback GetMinElementSize returns when that
		/// property is NaN.
		/// </summary>
		private const double DEFAULT_COVER_ELEMENT_SIZE = 19;

		/// <summary>
		/// Identifies the PaneName attached dependency property.
		/// </summary>
		public static readonly DependencyProperty PaneNameProperty = DependencyProperty.RegisterAttached("PaneName", typeof(string), typeof(CoverElementsPane), new PropertyMetadata(null));

		/// <summary>
		/// Identifies the Orientation attached dependency property. 
		/// </summary>
		public static readonly DependencyProperty OrientationProperty = DependencyProperty.RegisterAttached("Orientation", typeof(Orientation?), typeof(CoverElementsPane),
																		new PropertyMetadata(null));

		/// <summary>
		/// Identifies the CoverElementsSize dependency property.
		/// </summary>
		public static readonly DependencyProperty CoverElementsSizeProperty =
			DependencyProperty.Register("CoverElementsSize", typeof(double), typeof(CoverElementsPane),
			  new PropertyMetadata(DEFAULT_COVER_ELEMENT_SIZE));

		/// <summary>
		/// Identifies the CoverElementsMargin dependency property.
		/// </summary>
		public static readonly DependencyProperty CoverElementsMarginProperty =
			DependencyProperty.Register("CoverElementsMargin", typeof(double), typeof(CoverElementsPane),
			  new PropertyMetadata(5.0));

		/// <summary>
		/// Identifies the element's CoverElementsOverflow attached dependency property.
		/// </summary>
		public static readonly DependencyProperty CoverElementsOverflowProperty = DependencyProperty.RegisterAttached("CoverElementsOverflow", typeof(bool), typeof(CoverElementsPane),
																		new PropertyMetadata(false));

		/// <summary>
		/// Identifies the IsDragDropDisabled dependency property.
		/// </summary>
		public static readonly DependencyProperty IsDragDropDisabledProperty =
			DependencyProperty.Register("IsDragDropDisabled", typeof(bool), typeof(CoverElementsPane),
			  new PropertyMetadata(false));

		/// <summary>
		/// Identifies the Owner dependency property.
		/// </summary>
		public static readonly DependencyProperty OwnerProperty =
			DependencyProperty.Register("Owner", typeof(object), typeof(CoverElementsPane),  new PropertyMetadata(null));



		/// <summary>
		/// Filled lazily by ElementsCanvas; later code reads this field directly, so ElementsCanvas
		/// must be read first, as the SetData guard does.
		/// </summary>
		private Canvas _elementsCanvas;
		/// <summary>
		/// Set as a side effect of GetHost, which every read of Host or HostControl triggers.
		/// </summary>
		private ICoverPaneHostControl _hostControl;
		/// <summary>
		/// Assigned only by AttachToHost and nulled by the unload cleanup; ValidateHost can detach
		/// the pane but never attaches a new host.
		/// </summary>
		private ICoverPaneHost _host;
		private readonly CoverElementCollection _dataCoverElements;
		/// <summary>
		/// Elements a chunk was found to overflow; after layout each key gets CoverElementsOverflow
		/// set to true, and the next SetData resets them to false. Each key maps to itself.
		/// </summary>
		private readonly Dictionary<FrameworkElement, FrameworkElement> _overflowElementsCache = new Dictionary<FrameworkElement, FrameworkElement>();
		/// <summary>
		/// Covered elements whose owners SetData subscribes to for SizeChanged;
		/// ClearCoveredElementsCache unsubscribes the same entries before emptying it.
		/// </summary>
		private readonly CoveredElementsCollection _coveredElements = new CoveredElementsCollection();
		private bool _extendOnOverflow;
		private object _contentKind;
		private SizingType _sizingType;
		/// <summary>
		/// In degrees; GetVectorOrientation treats a vector as vertical or horizontal when it lies
		/// within this angle of that axis.
		/// </summary>
		private double _chunkBreakingAngle = 10;
		/// <summary>
		/// True means layout must be recomputed: set on attach, on a refused SetData, on size
		/// changes and when an action ends, and cleared only by a RebuildUI that completes.
		/// </summary>
		private bool _isDirty = true;
		/// <summary>
		/// Pane-relative point drag distances are measured from; updated on left-button down and
		/// each time a move passes the system drag threshold.
		/// </summary>
		private Point _lastPoint = new Point(0, 0);
		/// <summary>
		/// Together with _coverElementInAction this describes the drag in progress; a non-null
		/// _coverElementInAction is what InCoverElementAction reports.
		/// </summary>
		private CoverPaneChunkActionEnum _activeCoverElementAction;
		private CoverElement _coverElementInAction;
		private List<FrameworkElement> _hostElementsList = new List<FrameworkElement>();
		/// <summary>
		/// Keeps ProcessMouseMoveInAction from being entered again while the host is still handling
		/// a call.
		/// </summary>
		private bool _isProcessMouseMoveInAction;
		/// <summary>
		/// Cursor saved when the No cursor is shown over an invalid drop point, so it can be
		/// restored once the point is valid again.
		/// </summary>
		private Cursor _cachedCursor;
		/// <summary>
		/// True while a press on a chunk has not yet moved past the drag threshold; releasing or
		/// leaving in that state cancels the action instead of committing it.
		/// </summary>
		private bool _tryStartDraging;
		[CLSCompliant(false)]
		protected bool _needSort;
		[CLSCompliant(false)]
		protected bool _isAboutToUnload;
		[CLSCompliant(false)]
		protected DateTime _lastStart = DateTime.MinValue;
		/// <summary>
		/// Point in an element's own coordinates that IsPaneElementInternal maps into the canvas;
		/// the element belongs to the pane only if that point lands inside the canvas bounds.
		/// </summary>
		internal static Point probePoint;
		public bool IsDragDropDisabled
		{
			get { return (bool)GetValue(IsDragDropDisabledProperty); }
			set { SetValue(IsDragDropDisabledProperty, value); }
		}

		[DefaultValue(null)]
		public object Owner
		{
			get { return GetValue(OwnerProperty); }
			set { SetValue(OwnerProperty, value); }
		}

		private static readonly Cursor _moveCursor; 
		private static Vector HorzVector, VertVector;
		private static double VertDragLimit, HorzDragLimit;

		static CoverElementsPane()
		{
			HorzVector = new Vector(1, 0);
			VertVector = new Vector(0, 1);
			// Drag thresholds come from the system settings, so a move counts as a drag only past
			// the platform's minimum distance.
			VertDragLimit = SystemParameters.MinimumVerticalDragDistance;
			HorzDragLimit = SystemParameters.MinimumHorizontalDragDistance;
			_moveCursor = Cursors.Arrow;
			probePoint = new Point(2, 2);
			// Override the metadata for the DefaultStyleKeyProperty property
			DefaultStyleKeyProperty.OverrideMetadata(typeof(CoverElementsPane), new FrameworkPropertyMetadata(typeof(CoverElementsPane)));
		}

		public CoverElementsPane()
		{
			_dataCoverElements = new CoverElementCollection(this);

			// Loaded and OnApplyTemplate both call AttachToHost, which returns early when the
			// resolved host has not changed.
			Loaded += (s, e) => AttachToHost();
			// Unloaded runs the same cleanup ValidateHost uses when the host is lost.
			Unloaded += CoverElementsPane_Unloaded;
		}

		public virtual object ContentKind
		{
			get { return _contentKind; }
			set { _contentKind = value; }
		}

		[DefaultValue(SizingType.Fixed)]
		public SizingType SizingType 
		{
			get { return _sizingType; }
			set { _sizingType = value; }
		}

		public CoverElementCollection DataCoverElements
		{
			get { return _dataCoverElements; }
		}

		[DefaultValue(10.0)]
		public double ChunkBreakingAngle 
		{
			get { return _chunkBreakingAngle; }
			set
			{
				// Stored as an absolute value, so -15 and 15 both give a 15-degree tolerance.
				_chunkBreakingAngle = Math.Abs(value);
			}
		}

		[DefaultValue(false)]
		public bool ExtendOnOverflow 
		{
			get { return _extendOnOverflow; }
			set { _extendOnOverflow = value; }
		}

		public double CoverElementsMargin
		{
			get { return (double)GetValue(CoverElementsMarginProperty); }
			set { SetValue(CoverElementsMarginProperty, value); }
		}

		public double CoverElementsSize
		{
			get { return (double)GetValue(CoverElementsSizeProperty); }
			set { SetValue(CoverElementsSizeProperty, value); }
		}

		
		/// <summary>
		/// Gets the value of the PaneName attached property for a specified element.
		/// </summary>
		public static string GetPaneName(FrameworkElement element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			return (string)element.GetValue(PaneNameProperty);
		}

		/// <summary>
		/// Sets the value of the PaneName attached property for a specified element.
		/// </summary>
		public static void SetPaneName(FrameworkElement element, string value)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			element.SetValue(PaneNameProperty, value);
		}

		/// <summary>
		/// Gets the value of the Orientation attached property for a specified element.
		/// </summary>
		public static Orientation? GetOrientation(FrameworkElement element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			return (Orientation?)element.GetValue(OrientationProperty);
		}

		/// <summary>
		/// Sets the value of the Orientation attached property for a specified element.
		/// </summary>
		public static void SetOrientation(FrameworkElement element, Orientation? value)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			element.SetValue(OrientationProperty, value);
		}

		/// <summary>
		/// Gets the value of the CoverElementsOverflow attached property for a specified element.
		/// </summary>
		public static bool GetCoverElementsOverflow(FrameworkElement element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			return (bool)element.GetValue(CoverElementsOverflowProperty);
		}

		/// <summary>
		/// Sets the value of the CoverElementsOverflow attached property for a specified element.
		/// </summary>
		public static void SetCoverElementsOverflow(FrameworkElement element, bool value)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			element.SetValue(CoverElementsOverflowProperty, value);
		}


		/// <summary>
		/// Template Apply
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// Resolves and registers with the host once the template is in place, in addition to
			// the Loaded handler.
			AttachToHost();
		}

		internal Canvas ElementsCanvas
		{
			get
			{
				// Cached after the first successful lookup; while the template is not applied it
				// stays null and the lookup is retried on each access.
				return _elementsCanvas ?? (_elementsCanvas = GetTemplateChild("PART_ElementsCanvas") as Canvas);
			}
		}

		internal ICoverPaneHost Host
		{
			get
			{
				// Every read re-resolves the host and may detach the pane, so Host can turn null
				// between two reads.
				ValidateHost();
				return _host;
			}
		}

		internal ICoverPaneHostControl HostControl
		{
			get
			{
				ValidateHost();
				return _hostControl; 	
			}
		}

		private ICoverPaneHost GetHost()
		{
			// A pane without a logical parent has no host.
			if (Parent == null)
			{
				return null;
			}
			try
			{
				// The host control is the nearest visual ancestor implementing
				// ICoverPaneHostControl; the host comes from the DataContext when it implements
				// ICoverPaneHost, otherwise from the host control's default host.
				_hostControl = VTreeHelper.GetParentOfType(this, typeof(ICoverPaneHostControl)) as ICoverPaneHostControl;
				var pch = DataContext as ICoverPaneHost;
				if (pch == null && _hostControl != null)
				{
					pch = _hostControl.GetDefaultHost();
				}
				return pch;
			}
			catch
			{
				// Any failure during the lookup counts as no host.
				return null;
			}
			
		}

		private void ValidateHost()
		{
			var actualHost = GetHost();
			// Only an attached pane is checked: it is detached when no host resolves any more, or
			// when the resolved host is not a Control and no host control was found.
			if (_host != null)
			{ // we are attached
				if (actualHost == null || (!(actualHost is Control) && _hostControl == null))
				{
					// Calls the unload cleanup directly, which unregisters from the host and sets
					// _host to null.
					CoverElementsPane_Unloaded(null, null);
				}
			}
		}

		private void AttachToHost()
		{
			var prevHost = _host;
			_host = GetHost();
			// Same host as before, so there is nothing to unregister, register or refresh.
			if (ReferenceEquals(_host, prevHost))
			{
				return;
			}
			if (prevHost != null)
			{ // we were attached, so we need to detach
				prevHost.Unregister(this);
			}
			if (_host != null)
			{ // we are attaching
				_host.Register(this);
				// Marked dirty so the refresh requested next reloads the pane's data.
				_isDirty = true;
				_host.RequestRefresh(this);

				// additional weak subscription to 2 events in code-behind in this case
				var sc = VTreeHelper.GetParentOfType(this, typeof(C1Scheduler)) as C1Scheduler;
				// Both subscriptions lead to ValidateHost, so changes to the scheduler's visible
				// groups or template detach the pane once its host is gone; the cleanup removes
				// them again through _hostControl.
				if (sc != null)
				{
					sc.VisibleGroupItems.CollectionChanged += VisibleGroupItems_CollectionChanged;
					TemplateChangedEventManager.AddListener(sc, this);
				}
			}
		}

		void VisibleGroupItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			ValidateHost();
		}

		void CoverElementsPane_Unloaded(object sender, RoutedEventArgs e)
		{
			// Does nothing unless attached, so repeated calls have no further effect.
			if (_host != null)
			{
				_host.Unregister(this);
				// Drops every cached list and all drawn chunks so a later attach starts from
				// empty.
				_hostElementsList.Clear();
				_overflowElementsCache.Clear();
				ClearCoveredElementsCache();
				_dataCoverElements.Clear();
				if (_elementsCanvas != null)
				{
					_elementsCanvas.Children.Clear();
				}
				// unsubscribe from weak events in code behind
				var sc = _hostControl as C1Scheduler;
				if (sc != null)
				{
					sc.VisibleGroupItems.CollectionChanged -= VisibleGroupItems_CollectionChanged;
					TemplateChangedEventManager.RemoveListener(sc, this);
				}
				// Clearing _host last marks the pane detached for Host, SetData and the mouse
				// handlers.
				_host = null;
			}
		}

		private void ClearCoveredElementsCache()
		{
			// Removes the SizeChanged listener SetData added for each covered element's owner; the
			// collection is emptied only afterwards, since the listeners are found through it.
			int l = _coveredElements.Count;
			for( var i = 0; i < l; i++ )
			{
				SizeChangedEventManager.RemoveListener(_coveredElements[i].Owner,this);
			}
			_coveredElements.Clear();
		}

		// mouse management
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			// Nothing is tracked while drag-drop is off or no host is attached; reading Host also
			// revalidates the host.
			if(IsDragDropDisabled || Host == null )
				return;
			var pt = e.GetPosition(this);
			if (InCoverElementAction)
			{
				// Moves within the system drag distance of _lastPoint are ignored; with a
				// horizontal limit of 4, moving from X 10 to 13 does nothing, while moving to 15
				// processes the move and makes 15 the new reference.
				if (Math.Abs(pt.X - _lastPoint.X) > HorzDragLimit || Math.Abs(pt.Y - _lastPoint.Y) > VertDragLimit)
				{
					_lastPoint = pt;
					_tryStartDraging = false;
					// Validity is checked in host-control coordinates, the same space
					// ProcessMouseMoveInAction sends to the host.
					var r = e.GetPosition(HostControl as UIElement);
					if( !Host.IsValidDragPoint(r, this, _activeCoverElementAction) )
					{
						// When a move action reaches an invalid point and CheckForExternalDragging
						// returns true, the local action is cancelled and this move goes no
						// further.
						if (_activeCoverElementAction == CoverPaneChunkActionEnum.Move
							&& Host.CheckForExternalDragging(e, _coverElementInAction.DataObject))
						{
							(this as ICoverElementsPane).CancelDataObjectAction();
							return;
						}
						else
						{
							// Otherwise the No cursor is shown, and the current cursor is saved
							// only once so repeated invalid moves do not overwrite it.
							if (_cachedCursor == null)
							{
								_cachedCursor = Cursor;
								Cursor = Cursors.No;
							}
						}
					}
					else
					{
						// Back on a valid point, a saved cursor is restored; with nothing saved, a
						// move action shows the move cursor.
						if (_cachedCursor == null)
						{
							if (_activeCoverElementAction == CoverPaneChunkActionEnum.Move)
								Cursor = _moveCursor;
						}
						else
						{
							Cursor = _cachedCursor;
							_cachedCursor = null;
						}
					}

					// Forwards the move to the host as an unfinished step.
					ProcessMouseMoveInAction(e, false);
				}
			}
			else
			{
				// With no action yet, the source must be a DependencyObject, and sources whose
				// type is TextBox or one of TextBox's base types are left alone.
				var o = e.OriginalSource as DependencyObject;
				if (o == null || o.GetType().IsAssignableFrom(typeof(TextBox)))
					return;
				// Finds the chunk containing the source by searching its ancestors up to this
				// pane.
				var cec = VTreeHelper.GetParentOfType(o, typeof(CoverElementChunk), this)
					as CoverElementChunk;

				if (cec != null)
				{
					Cursor cursor = null;
					var ptc = e.GetPosition(cec);
					// The chunk decides from the local mouse position which action applies and
					// which cursor shows it.
					var action = cec.GetMouseAction(ptc, out cursor);
					if (action != CoverPaneChunkActionEnum.None)
					{
						Cursor = cursor;
						// With the button down but still within the drag distance of the press
						// point, the action is armed and the mouse captured, but nothing reaches
						// the host until a later move passes the threshold.
						if (Mouse.LeftButton == MouseButtonState.Pressed)
						{
							if (Math.Abs(pt.X - _lastPoint.X) <= HorzDragLimit && Math.Abs(pt.Y - _lastPoint.Y) <= VertDragLimit)
							{
								_coverElementInAction = cec.Owner;
								_activeCoverElementAction = action;
								Capture();
								_tryStartDraging = true;
								return;
							}
							
							// Already past the threshold, so the action starts and its first step
							// goes to the host at once.
							_lastPoint = pt;
							_coverElementInAction = cec.Owner;
							_activeCoverElementAction = action;
							Capture();
							ProcessMouseMoveInAction(e, false);
						}
						return;
					}

				}
				// Off any chunk, or over a chunk that offers no action, the default cursor
				// returns.
				Cursor = null;
			}
		}

		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			// Records the press point that OnMouseMove measures the drag threshold from, and marks
			// the event handled.
			_lastPoint = e.GetPosition(this);
			e.Handled = true;
			base.OnMouseLeftButtonDown(e);
		}

		protected override void OnMouseDown(MouseButtonEventArgs e)
		{
			base.OnMouseDown(e);
			if (Host == null)
				return;
			// Every button press is passed to the host with the pane-relative position; _host is
			// current because the Host read just validated it.
			_host.ProcessMouseDownAction(this, e.GetPosition(this));
		}

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			// Capture is released first, so the pane stops receiving captured mouse input even
			// when no action is active.
			ReleaseCaptures();
			base.OnMouseLeftButtonUp(e);
			if (InCoverElementAction && !IsDragDropDisabled)
			{
				try
				{
					var pt = e.GetPosition(this);
					// A press that never moved past the threshold is a click, so the armed action
					// is cancelled instead of being committed.
					if (_tryStartDraging && (Math.Abs(pt.X - _lastPoint.X) <= HorzDragLimit && Math.Abs(pt.Y - _lastPoint.Y) <= VertDragLimit))
					{
						(this as ICoverElementsPane).CancelDataObjectAction();
						return;
					}
					// Otherwise the final position is sent with finish set, which ends the action
					// on the host's side.
					ProcessMouseMoveInAction(e, true);
				}
				finally
				{
					// The action state is cleared whatever the host did, including when it threw.
					_coverElementInAction = null;
					_activeCoverElementAction = CoverPaneChunkActionEnum.None;
				}
			}
		}

		protected override void OnMouseLeave(MouseEventArgs e)
		{
			// Leaving with the button still pressed keeps the action going under capture; leaving
			// after release ends it the same way a button-up does.
			if (InCoverElementAction && e.LeftButton != MouseButtonState.Pressed)
			{
				try
				{
					var pt = e.GetPosition(this);
					if (_tryStartDraging && (Math.Abs(pt.X - _lastPoint.X) <= HorzDragLimit && Math.Abs(pt.Y - _lastPoint.Y) <= VertDragLimit))
					{
						(this as ICoverElementsPane).CancelDataObjectAction();
						return;
					}
					ProcessMouseMoveInAction(e, true);
				}
				finally
				{
					_coverElementInAction = null;
					_activeCoverElementAction = CoverPaneChunkActionEnum.None;
				}
			}

			base.OnMouseLeave(e);
		}

		private void ProcessMouseMoveInAction(MouseEventArgs e, bool finish)
		{
			// Reentrant calls and calls while drag-drop is off are dropped.
			if (_isProcessMouseMoveInAction || IsDragDropDisabled)
				return;
			// An action without an element cannot continue, so only the capture is released.
			if (_coverElementInAction == null)
			{
				ReleaseCaptures();
				return;
			}
			_isProcessMouseMoveInAction = true;
			try
			{
				// The host receives the position in host-control coordinates, matching the
				// IsValidDragPoint check in OnMouseMove.
				var pt = e.GetPosition(_hostControl as UIElement);
				_host.ProcessDataObjectAction(this, _coverElementInAction.DataObject, _activeCoverElementAction, pt, finish);
			}
			finally
			{
				_isProcessMouseMoveInAction = false;
			}
		}

		private bool InCoverElementAction
		{
			get 
			{
				return _coverElementInAction != null;
			}
		}

	
		void ICoverElementsPane.ContinueDataObjectAction(object dataObject, ICoverElementsPane oldPane, ICoverElementsPane newPane)
		{
			// Hands a running drag from one pane to another; both panes must be CoverElementsPane,
			// since the casts throw otherwise.
			var oldSchedulePane = (CoverElementsPane)oldPane;
			var newSchedulePane = (CoverElementsPane)newPane;
			// State is copied to the new pane before the old pane's FinishDataObjectAction clears
			// it; in the reverse order the new pane would copy nulls.
			newSchedulePane.Cursor = oldSchedulePane.Cursor;
			newSchedulePane._coverElementInAction = oldSchedulePane._coverElementInAction;
			// The new pane never treats the handed-over action as an unmoved click.
			newSchedulePane._tryStartDraging = false;
			newSchedulePane._activeCoverElementAction = oldSchedulePane._activeCoverElementAction;
			oldPane.FinishDataObjectAction();

			// The old pane stops showing the object: its cover element is removed, lane data
			// cleared and the canvas redrawn.
			if (oldSchedulePane.DataCoverElements.Contains(dataObject))
			{
				var ce = oldSchedulePane.DataCoverElements[dataObject];
				oldSchedulePane.DataCoverElements.Remove(dataObject);
				oldPane.CoveredElements.ClearLanes();
				ce.CoveredElements.Clear();
				oldSchedulePane.RebuildUI();
			}
			// The new pane takes the mouse capture so it receives the rest of the drag.
			newSchedulePane.Capture();
		}

		CoveredElementsCollection ICoverElementsPane.CoveredElements
		{
			get { return _coveredElements; }
		}

		string ICoverElementsPane.PaneName
		{
			// The interface's pane name is the control's Name, which IsPaneElementInternal
			// compares with the PaneName attached property.
			get { return Name; }
		}

		object ICoverElementsPane.ContentKind
		{
			get { return ContentKind; }
		}

		object ICoverElementsPane.Owner
		{
			get { return Owner; }
			set { Owner = value; }
		}

		UIElement ICoverElementsPane.CoordinatesRoot
		{
			// Coordinates handed to the pane are relative to the pane itself.
			get { return this; }
		}

		bool ICoverElementsPane.IsDirty
		{
			get { return _isDirty; }
			set { _isDirty = value; }
		}

		void ICoverElementsPane.SetData(IList<KeyValuePair<object, IList<FrameworkElement>>> data)
		{
			// Data is accepted only when the canvas exists, the pane has a parent and a host, its
			// host element list is not empty and the canvas shares a visual ancestor with the host
			// control; otherwise the pane stays dirty for a later refresh.
			if (ElementsCanvas == null || Parent == null || Host == null 
				|| _hostElementsList == null || _hostElementsList.Count == 0 
				|| _elementsCanvas.FindCommonVisualAncestor(_hostControl as DependencyObject) == null)
			{
				_isDirty = true;
				return;
			}
			// Previous overflow flags, size subscriptions and cover elements are all discarded, so
			// the data is rebuilt from scratch.
			ClearOverflowElementsCache();
			ClearCoveredElementsCache();
			_dataCoverElements.Clear();
			if (data != null)
			{
				int cc = data.Count;
				for (int cci = 0; cci < cc; cci++)
				{
					var viw = data[cci];
					// Entries with a null key, a null list or no elements are skipped.
					if (viw.Key != null && viw.Value != null && viw.Value.Count > 0)
					{
						var ce = GetCoverElement(viw.Key);
						ce.AddCoveredElements(this, viw.Value);
						// A cover element left with no covered elements after AddCoveredElements
						// is not kept.
						if (ce.CoveredElements.Count == 0)
							continue;
						_dataCoverElements.Add(ce);
					}
				}
			}

			RebuildUI();
			// After drawing, each covered element's owner is watched through a weak SizeChanged
			// subscription; a size change then marks the pane dirty and asks the host for a
			// refresh.
			int count = _coveredElements.Count;
			for( var i = 0; i < count; i++ )
			{
				SizeChangedEventManager.AddListener(_coveredElements[i].Owner, this);
			}
		}

		void ICoverElementsPane.UpdateObjectUI(object dataObject, IList<FrameworkElement> coveredElements)
		{
			if (dataObject == null)
			{
				return;
			}
			// Lane data is cleared before anything else, even when the covered elements turn out
			// unchanged.
			_coveredElements.ClearLanes();
			CoverElement ce = null;
			if (_dataCoverElements.Contains(dataObject))
			{
				ce = _dataCoverElements[dataObject];
				// An unchanged set of covered elements needs no redraw.
				if (ce.CoveredElements.IsEqualCollection(coveredElements))
				{
					return;
				}
				ce.CoveredElements.Clear();
				ce.AddCoveredElements(this, coveredElements);
				// An existing object left with nothing to cover is removed, and the UI is still
				// rebuilt so its chunks disappear.
				if (ce.CoveredElements.Count == 0)
				{
					_dataCoverElements.Remove(dataObject);
				}
			}
			else
			{
				ce = GetCoverElement(dataObject);
				ce.AddCoveredElements(this, coveredElements);
				// A new object with nothing to cover is neither added nor drawn.
				if (ce.CoveredElements.Count == 0)
					return;
				_dataCoverElements.Add(ce);
			}
			RebuildUI();
		}

		IList ICoverElementsPane.GetChunksDataContexts()
		{
			// Collects the non-null DataContext of every chunk, in cover-element order and then
			// chunk order; the list is empty when there are none.
			var res = new List<object>();
			var ce_count = _dataCoverElements.Count;
			for (int ce_n = 0; ce_n < ce_count; ce_n++)
			{
				var cec = _dataCoverElements[ce_n].Chunks;
				var cec_count = cec.Count;
				for (int cec_n = 0; cec_n < cec_count; cec_n++)
				{
					var obj = cec[cec_n].DataContext;
					if (obj != null)
					{
						res.Add(obj);
					}
				}
			}
			return res;
		}

		void ICoverElementsPane.FinishDataObjectAction()
		{
			// Resets every piece of action state and marks the pane dirty so the host's next
			// refresh redraws it.
			ReleaseCaptures();
			_cachedCursor = null;
			Cursor = null;
			_coverElementInAction = null;
			_activeCoverElementAction = CoverPaneChunkActionEnum.None;
			_tryStartDraging = false;
			_isDirty = true;
		}

		void ICoverElementsPane.CancelDataObjectAction()
		{
			// The host is told to cancel only when an action is active; the try flag and dirty
			// mark are reset either way.
			if (InCoverElementAction)
			{
				_host.CancelDataObjectAction(_coverElementInAction.DataObject);
				(this as ICoverElementsPane).FinishDataObjectAction();
			}
			_tryStartDraging = false;
			_isDirty = true;
		}

		bool ICoverElementsPane.IsPaneElement(FrameworkElement element)
		{
			// Only elements carrying the Orientation attached property are candidates; the rest of
			// the decision is left to the overridable filter.
			if (GetOrientation(element) == null)
			{
				return false;
			}

			return IsPaneElementInternal(element);
		}

		void ICoverElementsPane.UpdateHostElements()
		{
			// Emptying the list makes the next HostElementsList read rebuild it.
			_hostElementsList.Clear();
			_lastStart = DateTime.MinValue;
			_needSort = false;
		}

		List<FrameworkElement> ICoverElementsPane.HostElementsList
		{
			get 
			{
				// Built lazily, only when empty and a host is attached; one build walks the host
				// trees once and appends to the lists of every registered CoverElementsPane, not
				// just this one.
				if (_hostElementsList.Count == 0 && Host != null)
				{
					// build list of panes in Z order
					var listOfPanes = _host.GetRegisteredPanes();
					var cnt = listOfPanes.Count;
					var panes = new List<CoverElementsPane>();
					for (int i = 0; i < cnt; i++)
					{
						var pane = listOfPanes[i] as CoverElementsPane;
						if (pane != null)
						{
							panes.Add(pane);	
						}
					}
					// start collecting from the host
					CollectHostElementsForPanes(GetHosts(), panes);
					// sort panes that changed the host elements order while crossing
					cnt = panes.Count;
					for (int i = 0; i < cnt; i++)
					{
						if (panes[i]._needSort)
						{
							panes[i]._hostElementsList.Sort(ElementWithIntervalComparer.Default);
						}	
					}
				}
				return _hostElementsList;
			}
		}

		private static void CollectHostElementsForPanes(FrameworkElement element, List<CoverElementsPane> panes)
		{
			// Hidden or non-hit-testable subtrees are skipped entirely.
			if (element == null || !element.IsHitTestVisible || element.Visibility != System.Windows.Visibility.Visible)
				return;
			// do not go into pane elements
			if (GetOrientation(element) != null)
			{
				// An element carrying Orientation goes to the first pane that accepts it, and its
				// children are not searched.
				for (int i = 0; i < panes.Count; i++ )
				{
					var pane = panes[i];
					if (pane.IsPaneElementInternal(element))
					{
						pane._hostElementsList.Add(element);
						// the pane wich absorbed the element shifts to front
						if (i > 0)
						{
							// The accepting pane is moved to the front, so it is tested first for
							// the next element.
							panes.RemoveAt(i);
							panes.Insert(0, pane);
						}
						return;
					}
					// A pane that failed a probe is removed from the candidates, and i is stepped
					// back so the following pane is not skipped.
					if (pane._isAboutToUnload)
					{
						panes.RemoveAt(i--);
					}
				}
				// An element that no pane accepts is dropped.
				return;
			}
			var count = VisualTreeHelper.GetChildrenCount(element);
			for (int i = 0; i < count; i++)
			{
				CollectHostElementsForPanes(VisualTreeHelper.GetChild(element, i) as FrameworkElement, panes);
			}
		}

		private static void CollectHostElementsForPanes(IList<DependencyObject> hostElements, List<CoverElementsPane> panes)
		{
			for (int i = 0; i < hostElements.Count; i++)
			{
				var el = hostElements[i] as FrameworkElement;
				// Only hit-testable roots that the pane currently first in the list accepts
				// through IsHostElementInternal are walked; panes must hold at least one pane,
				// because panes[0] is read.
				if (el != null && el.IsHitTestVisible
					&& panes[0].IsHostElementInternal(el))
				{
					CollectHostElementsForPanes(el, panes);
				}
			}
		}

#region Naming methods

		
		/// <summary>
		/// When implemented in a derived class, returns class-specific CoverElement object.
		/// </summary>
		/// <returns>A CoverElement object</returns>
		protected virtual CoverElement GetCoverElement(object dataObject)
		{
			// The base version wraps the data object in a plain CoverElement; overrides can supply
			// a derived type.
			return new CoverElement(dataObject);
		}

		/// <summary>
		/// When implemented in a derived class, provides filter for scheduling elements.
		/// </summary>
		/// <returns>True if the  element is accepted, False otherwise</returns>
		protected virtual bool IsPaneElementInternal(FrameworkElement element)
		{
			// A null or empty PaneName matches any pane; otherwise it must equal this pane's Name.
			string paneName = GetPaneName(element);
			if (!string.IsNullOrEmpty(paneName) &&
				!paneName.Equals(Name))
			{
				return false;
			}
			var epl = ElementsCanvas;
			try
			{
				var refProbePoint = probePoint;
				// The probe point is mapped from the element into canvas coordinates; with no
				// scaling, an element whose top-left lies at canvas (-5, 40) maps the probe to
				// (-3, 42) and is rejected because X is below 0.
				var epPt = element.TransformToVisual(epl).Transform(refProbePoint);
				if (epPt.X < 0 || epPt.X > ((FrameworkElement)epl).ActualWidth || epPt.Y < 0 || epPt.Y > ((FrameworkElement)epl).ActualHeight)
					return false;
			}
			catch (Exception)
			{
				// a safeguard: we are killing ourselves here at this point, 
				// we can not afford to crash the application
				// the closing of the dropdown on which we stand is on the way
				_isAboutToUnload = true;
				return false;
			}
			return true;
		}

		protected virtual IList<DependencyObject> GetHosts()
		{
			IList<DependencyObject> res = new List<DependencyObject>();
			// A host control that is itself a host is the only root; otherwise every descendant
			// implementing ICoverPaneHost is collected as a root.
			if (_hostControl is ICoverPaneHost)
			{
				res.Add(_hostControl as DependencyObject);
			}
			else
			{
				VTreeHelper.GetChildrenOfType(_hostControl as DependencyObject, typeof(ICoverPaneHost), ref res);
			}
			return res;
		}

		/// <summary>
		/// When implemented in a derived class, provides filter for host's elements.
		/// </summary>
		/// <returns>True if the host element is accepted, False otherwise</returns>
		/// <remarks>
		/// This method is called sequentialy while iterating host's visual tree.
		/// If this method returns false for an element, then the element children are not examined.
		/// </remarks>
		protected virtual bool IsHostElementInternal(FrameworkElement element)
		{
			// The base filter accepts every host element.
			return true;
		}

		/// <summary>
		/// When implemented in a derived class, gets the reference size using the specified sizingType,
		/// data context for CoverElementChunk to be drawn, totalLanes,
		/// remainning availableSpace. 
		/// </summary>
		/// <returns>lane size</returns>
		protected virtual double GetLaneSize(SizingType sizingType, object dataContext, double availableSpace, int totalLanes)
		{
			double value = double.NaN;
							
			// Proportional sizing divides the space evenly; for example, 60 units over 3 lanes
			// gives 20 each.
			if (sizingType == SizingType.Proportional) 
			{
				value = availableSpace / totalLanes;
			}
			else {
				// ExtendedSingle uses the full space only when there is at most one lane; with
				// more lanes it falls back to the fixed element size, which Fixed uses in every
				// case.
				if (sizingType == SizingType.ExtendedSingle &&
					totalLanes <= 1) 
				{
					value = availableSpace;
				}
						
				if (double.IsNaN(value)) 
				{
					value = GetMinElementSize();
				}
			}
			return value;
		}

		internal double GetMinElementSize () 
		{
			// CoverElementsSize can be set to NaN, and the constant default is used then.
			if (!double.IsNaN(CoverElementsSize))
			{
				return CoverElementsSize;
			}

			return DEFAULT_COVER_ELEMENT_SIZE;
		}

		#endregion Naming methods
		#region Actions helpers
		private void ReleaseCaptures()
		{
			ReleaseMouseCapture();
		}

		private void Capture()
		{
			CaptureMouse();
		}

		#endregion Actions helpers

		#region CoverElement Collection
		private void ClearOverflowElementsCache()
		{
			// Clears the overflow flag on every element marked by the previous layout before
			// forgetting them.
			foreach (var el in _overflowElementsCache.Keys)
			{
				SetCoverElementsOverflow(el, false);
			}
			_overflowElementsCache.Clear();
		}


		private void RebuildUI()
		{
			try
			{
				// Order matters: CalculateUI produces the chunks and lanes, draw rects are
				// computed from them, and drawing uses the draw rects.
				_dataCoverElements.CalculateUI();
				CalculateDrawRects();
				DrawElements();
				// _isDirty is cleared only here; an ArgumentException from any step skips this
				// line and is swallowed, leaving the flag as it was.
				_isDirty = false;
			}
			catch (ArgumentException)
			{
			}

		}

		private void CalculateDrawRects()
		{
			// First pass: each chunk's draw rect is its tunnel bound narrowed to its own lane
			// across the chunk's orientation.
			var marginSize = CoverElementsMargin;
			var CoverElementCount = _dataCoverElements.Count;
			for (int ecn = 0; ecn < CoverElementCount; ecn++)
			{
				var lcec = _dataCoverElements[ecn].Chunks;
				var chunkscnt = lcec.Count;
				for (int chn = 0; chn < chunkscnt; chn++)
				{
					var cchunk = lcec[chn];
					var r = cchunk.TunnelBoundRect;
					var o = cchunk.Orientation;
					if (o == Orientation.Vertical)
					{
						// Vertical chunks sit side by side; with a tunnel 65 wide, margin 5 and
						// Fixed size 19, lane 2 starts 38 right of the tunnel and is 19 wide,
						// while Proportional with 3 lanes gives (65 - 5) / 3 = 20 and an offset of
						// 40.
						var size = GetLaneSize(_sizingType, cchunk.DataContext, cchunk.TunnelBoundRect.Width - marginSize, cchunk.CoveredElements.TotalLanes);
						r.X += size * cchunk.Lane;
						// A negative size, from a tunnel narrower than the margin, is clamped to
						// 0.
						r.Width = Math.Max(size, 0);
					}
					else
					{
						// Horizontal chunks are stacked the same way along Y.
						var h = GetLaneSize(_sizingType, cchunk.DataContext, cchunk.TunnelBoundRect.Height - marginSize, cchunk.CoveredElements.TotalLanes);
						r.Y += h * cchunk.Lane;
						r.Height = Math.Max(h, 0);
					}
					cchunk.DrawRect = r;
				}
			}

			// Proportional lanes always divide their tunnel, so no overflow handling follows.
			if( SizingType == SizingType.Proportional)
			{
				return;
			}
			// ExtendOnOverflow enlarges the covered elements instead of splitting chunks.
			if (_extendOnOverflow)
			{
				DoExtendOnOverflow();
				return;
			}
			for (int ecn = 0; ecn < CoverElementCount; ecn++)
			{
				var lcec = _dataCoverElements[ecn];
				var chunks = lcec.Chunks;
				// Chunks are walked backwards so removing or replacing the chunk at cn leaves the
				// unvisited lower indices in place.
				for (int cn = chunks.Count - 1; cn >= 0; cn--) // cn loop
				{
					var cchunk = chunks[cn];
					var cr = cchunk.DrawRect;
					var o = cchunk.Orientation;
					var isHor = o.Value == Orientation.Horizontal;
					var split_range = new List<KeyValuePair<int, int>>();
					bool needSplit = false;
					int start = -1;
					var lece = cchunk.CoveredElements;
					var count = lece.Count;
					for (int ecCnt = 0; ecCnt < count; ecCnt++)
					{
						var el = lece[ecCnt].Owner;
						var cel = GetRefBounds(el);
						// An element counts as overflowed when a horizontal chunk reaches below
						// its bottom minus the margin, or a vertical chunk reaches past its right
						// edge.
						var bounds = isHor ? cr.Bottom > (cel.Bottom - marginSize) : cr.Right > cel.Right;
						if (bounds)
						{
							// An overflowed element closes the current run of fitting elements and
							// is marked in the overflow cache.
							needSplit = true;
							if (start >= 0)
							{
								split_range.Add(new KeyValuePair<int, int>(start, ecCnt - 1));
								start = -1;
							}
							_overflowElementsCache[el] = el;
						}
						else
						{
							if (start < 0)
							{
								start = ecCnt;
							}
						}
					}
					// For five elements where only index 2 overflows, the ranges are (0,1) and
					// (3,5); the closing range ends at the count and is clamped to index 4 below,
					// so two chunks replace the original.
					if (needSplit)
					{
						if (start >= 0)
						{
							split_range.Add(new KeyValuePair<int, int>(start, count));
						}
						// When every element overflows, no range exists and the chunk is dropped.
						if (split_range.Count == 0)
						{
							chunks.RemoveAt(cn);
						}
						else
						{
							// remove the chunk and insert split chunks
							var new_chunks = new List<CoverElementChunk>(split_range.Count);
							foreach (var range in split_range)
							{
								var left_coef = Math.Min(range.Key, lece.Count - 1);
								var right_coef = Math.Min(range.Value, lece.Count - 1);
								var cec = new CoverElementChunk();
								cec.Orientation = cchunk.Orientation;
								cec.Lane = cchunk.Lane;
								// Each split chunk spans from the start point of its first element
								// to the end point of its last along the chunk's axis, and keeps
								// the original chunk's extent across it.
								var cel = new Rect(GetStartRefPoint(lece[left_coef].Owner), GetEndRefPoint(lece[right_coef].Owner));
								if (isHor)
								{
									cec.DrawRect = new Rect(new Point(cel.X, cr.Y), new Point(cel.Right, cr.Bottom));
								}
								else
								{
									cec.DrawRect = new Rect(new Point(cr.X, cel.Y), new Point(cr.Right, cel.Bottom));
								}
								// Each element in the range is added to the new chunk, and AddLane
								// is called on it.
								for (int ni = left_coef; ni <= right_coef; ni++)
								{
									cec.CoveredElements.Add(lece[ni]);
									lece[ni].AddLane();
								}
								new_chunks.Add(cec);
							}
							// Inserting at an increasing index keeps the split chunks in range
							// order, in the original chunk's place.
							var index = cn;
							chunks.RemoveAt(index);
							foreach (var cec in new_chunks)
							{
								chunks.Insert(index, cec);
								cec.InitUIandData(lcec.DataObject, this);
								index++;
							}
						}
					}
				}
			}
			// Overflow flags are set on the elements only after every chunk has been processed.
			foreach (var el in _overflowElementsCache.Keys)
			{
				SetCoverElementsOverflow(el, true);
			}
		}

		private void DoExtendOnOverflow()
		{
			var marginSize = CoverElementsMargin;
			var CoverElementCount = _dataCoverElements.Count;
			// Finds the largest size any overflowed element needs, then raises the minimum size of
			// every covered element below it, not only the overflowed ones.
			double extend_height = 0;
			double extend_width = 0;
			for (int ecn = 0; ecn < CoverElementCount; ecn++)
			{
				var lcec = _dataCoverElements[ecn].Chunks;
				var count = lcec.Count;
				for (int cn = count - 1; cn >= 0; cn--) // cn loop
				{
					var cchunk = lcec[cn];
					var cr = cchunk.DrawRect;
					var lece = cchunk.CoveredElements;
					var lece_cnt = lece.Count;
					if (cchunk.Orientation.Value == Orientation.Horizontal)
					{
						for (int ecCnt = 0; ecCnt < lece_cnt; ecCnt++)
						{
							var lecb = GetRefBounds(lece[ecCnt].Owner);
							if (cr.Bottom > (lecb.Bottom - marginSize))
							{
								// The needed height runs from the element's top to the chunk's
								// bottom plus the margin; an element from 100 to 130 under a chunk
								// ending at 140 with margin 5 qualifies, since 140 > 125, and
								// needs 45.
								extend_height = Math.Max(cr.Bottom - lecb.Top + marginSize, extend_height);
							}
						}
					}
					else
					{
						for (int ecCnt = 0; ecCnt < lece_cnt; ecCnt++)
						{
							var lecb = GetRefBounds(lece[ecCnt].Owner);
							// The width test uses no margin, but the margin is still added to the
							// needed width.
							if (cr.Right > lecb.Right)
							{
								extend_width = Math.Max(cr.Right - lecb.Left + marginSize, extend_width);
							}
						}
					}
				}
			}
			if (extend_height > 0)
			{
				for (int ecn = 0; ecn < CoverElementCount; ecn++)
				{
					var lece = _dataCoverElements[ecn].CoveredElements;
					var count = lece.Count;
					for (int cn = count - 1; cn >= 0; cn--) // cn loop
					{
						var el = lece[cn].Owner;
						// Only elements that are currently smaller get a MinHeight, which the
						// layout system then applies.
						if (el.ActualHeight < extend_height)
							el.MinHeight = extend_height;
					}
				}
			}
			if (extend_width > 0)
			{
				for (int ecn = 0; ecn < CoverElementCount; ecn++)
				{
					var lece = _dataCoverElements[ecn].CoveredElements;
					var count = lece.Count;
					for (int cn = count - 1; cn >= 0; cn--) // cn loop
					{
						var el = lece[cn].Owner;
						if (el.ActualWidth < extend_width)
							el.MinWidth = extend_width;
					}
				}
			}
		}

		private void DrawElements()
		{
			// The canvas is filled again from scratch with every chunk of every cover element.
			var cnc = ElementsCanvas.Children;
			lock(cnc)
			{
				try
				{
					// A NullReferenceException from clearing ends drawing before any chunk is
					// added.
					cnc.Clear();
				}
				catch (NullReferenceException)
				{
					return;
				}
				var CoverElementCount = _dataCoverElements.Count;
				for (int ecn = 0; ecn < CoverElementCount; ecn++)
				{
					var lcec = _dataCoverElements[ecn].Chunks;
					var chunckElCount = lcec.Count;
					for (int chn = 0; chn < chunckElCount; chn++)
					{
						var el = lcec[chn];
						var r = el.DrawRect;

						// Each chunk is sized and positioned on the canvas from its draw rect.
						el.Width = r.Width;
						el.Height = r.Height;
						Canvas.SetTop(el, r.Top);
						Canvas.SetLeft(el, r.Left);
						cnc.Add(el);
					}
				}
			}
		}

		internal Point GetStartRefPoint(FrameworkElement element)
		{
			// Inner top-left corner in canvas coordinates; a Border's thickness is skipped so the
			// point sits inside the border.
			var gt = element.TransformToVisual(ElementsCanvas);
			double left = 0;
			double top = 0;
			var brd = element as Border;
			if (brd != null)
			{
				left += brd.BorderThickness.Left;
				top += brd.BorderThickness.Top;
			}
			return gt.Transform(new Point(left, top));
		}

		internal Point GetEndRefPoint(FrameworkElement element)
		{
			// Inner bottom-right corner, pulled in by the right and bottom border widths.
			var gt = element.TransformToVisual(ElementsCanvas);
			double right = element.ActualWidth;
			double bottom = element.ActualHeight;
			var brd = element as Border;
			if (brd != null)
			{
				right -= brd.BorderThickness.Right;
				bottom -= brd.BorderThickness.Bottom;

			}
			return gt.Transform(new Point(right, bottom));
		}

		internal Rect GetRefBounds(FrameworkElement element)
		{
			// Inner bounds in canvas coordinates; the Rect takes a width and height, so right and
			// bottom become sizes: a Border 100 by 40 with 1-unit borders gives Rect(1, 1, 98, 38)
			// before the transform.
			var gt = element.TransformToVisual(ElementsCanvas);
			double left = 0;
			double top = 0;
			double right = element.ActualWidth;
			double bottom = element.ActualHeight;
			var brd = element as Border;
			if (brd != null)
			{
				left += brd.BorderThickness.Left;
				top += brd.BorderThickness.Top;
				right -= (left + brd.BorderThickness.Right);
				bottom -= (top + brd.BorderThickness.Bottom);
			}
			return gt.TransformBounds(new Rect(left, top, right, bottom));
		}

		internal Orientation? GetVectorOrientation(Vector vect)
		{
			// Vertical is tested first; with the default 10 degrees, (10, 1) is about 5.7 degrees
			// from horizontal and gives Horizontal, (1, 1) is 45 degrees from both axes and gives
			// null, and (-1, 0) is 180 degrees from HorzVector and also gives null.
			if (Math.Abs(Vector.AngleBetween(vect, VertVector)) <= ChunkBreakingAngle)
			{
				return Orientation.Vertical;
			}
			if (Math.Abs(Vector.AngleBetween(vect, HorzVector)) <= ChunkBreakingAngle)
			{
				return Orientation.Horizontal;
			}

			return null;
		}

#endregion CoverElement Collection

		public bool ReceiveWeakEvent(System.Type managerType, System.Object sender, System.EventArgs e)
		{
			// Size changes of covered elements mark the pane dirty and ask an attached host to
			// refresh it.
			if (managerType == typeof(SizeChangedEventManager))
			{
				if (Host != null)
				{
					_isDirty = true;
					_host.RequestRefresh(this);
				}
				return true;
			}
			// Template changes of the scheduler re-run the host check, which detaches the pane
			// when its host is gone.
			if (managerType == typeof(TemplateChangedEventManager))
			{
				// code for the template can be absorbed and disposed of by a Dropdown
				ValidateHost();
				return true;
			}
			return false; // unknown event
		}

	}
}
