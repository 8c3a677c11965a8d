/*
 * Hosts a control inside a pannable, zoomable panel and turns touch manipulations, double taps and
 * mouse wheel input into zoom and scroll changes. AttachContent wraps the host control in a
 * ZoomContent panel placed in a container from the scroll indicator controller, hooks wheel and
 * size events, and registers with the touch router; attaching null, or Dispose, tears this down.
 * Manipulation callbacks either move and scale the panel directly or, in Bitmap or
 * AlternativeContent preview mode, scale a captured image in an AlternativeContentView and commit
 * it to the panel through ApplyZoomRect when the gesture or wheel burst ends. A zoom requested
 * while nothing is attached is kept in pendingZoom and applied on the next attach. An overview
 * popup form and a full-screen snapshot reuse the same panel, overlay and layout state.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using GrapeCity.Manipulation.Container;
using GrapeCity.Manipulation;

namespace C1.Win.TouchToolKit
{
	internal partial class TouchZoomHost: IManipulationHandler, ITouchEventTarget, IZoomPolicyHost, IPenFlickSupport, IAutoShowHost, IDisposable
	{
		/// <summary>
		/// Panel created in AttachContent around the host control; null while nothing is attached.
		/// Many methods below use it without a null check, so they need content to be attached
		/// first.
		/// </summary>
		private ZoomContent zoomContent;

		/// <summary>
		/// Overlay that shows a captured image while a preview runs. It exists only while a
		/// container is present and PreviewMode is Bitmap or AlternativeContent. A non-null Image
		/// means a preview is in progress.
		/// </summary>
		private AlternativeContentView alternativeView;

		private ZoomPreviewMode previewMode;

		/// <summary>
		/// Created here; the AlternativeContent getter also recreates it if it is ever null.
		/// </summary>
		private AlternativeContentSettings alternativeSettings = new AlternativeContentSettings();

		/// <summary>
		/// Created lazily by ShowPopup and set back to null by OnPopupDisposed.
		/// </summary>
		private OverviewForm popupForm;

		private bool doubleTapZoomEnabled;

		private bool ctrlWheelZoomEnabled;

		/// <summary>
		/// Upper zoom limit, 4 by default; lower results are clamped at 1 only by ZoomByStep and
		/// UpdatePopupView.
		/// </summary>
		private float maxZoom = 4f;

		/// <summary>
		/// Zoom stored and reported while no content is attached; AttachContent applies it to new
		/// content and also passes it to zoomContent.e before releasing old content.
		/// </summary>
		private float pendingZoom = 1f;

		private ControlAnimator animator = new ControlAnimator();

		private MouseWheelScrollMode mouseWheelMode = MouseWheelScrollMode.VerticalScrollByWheel | MouseWheelScrollMode.HorizontalScrollByShiftWheel;

		/// <summary>
		/// True when the attached control had AutoSize on; that control's AutoSize is switched off
		/// at attach. Null means there is nothing to restore on detach.
		/// </summary>
		private bool? savedAutoSize = null;

		/// <summary>
		/// Set when a manipulation starts with two pointers and cleared on completion, so
		/// GetManipulationModesFor can allow panning even while the content fits.
		/// </summary>
		private bool multiPointerManipulation;

		private Control hostControl;

		/// <summary>
		/// Control returned by scrollIndicators.Attach; it receives the wheel and client size
		/// handlers and gives the sizes used for the host offset, the popup and the translucent
		/// capture.
		/// </summary>
		private Control clientControl;

		/// <summary>
		/// Parent holding the panel, the overlay and any snapshot; its client size is the viewport
		/// for every layout and boundary calculation.
		/// </summary>
		private Control container;

		private readonly ScrollIndicatorController scrollIndicators = new ScrollIndicatorController();

		private readonly InputPanelPositioner inputPanelPositioner = new InputPanelPositioner();

		private readonly ControlBinder binder = new ControlBinder();

		private readonly ZoomPolicyRegistry policyProvider;

		/// <summary>
		/// Point in panel client coordinates taken when an alternative-content preview starts; used
		/// as the origin in ApplyZoomRect and UpdatePopupView and reset to empty after a wheel zoom
		/// is committed.
		/// </summary>
		private Point zoomOrigin;

		/// <summary>
		/// Unclamped panel location during a manipulation; translations accumulate here so
		/// ApplyTranslation can compare it with the clamped point.
		/// </summary>
		private Point manipulationLocation;

		/// <summary>
		/// Touch point in overlay coordinates from the last preview delta; OnManipulationCompleted
		/// passes it to ZoomLayoutHelper.a and may reuse it as the animation anchor.
		/// </summary>
		private Point previewAnchor;

		/// <summary>
		/// Running product of scale deltas since the manipulation started. It may go above MaxZoom
		/// or below 1 so the bitmap preview can show resistance at the limits.
		/// </summary>
		private float manipulationScale;

		/// <summary>
		/// Environment.TickCount when inertia first pushed the panel past a boundary; null until
		/// then and cleared at every manipulation start.
		/// </summary>
		private int? boundaryHitTime;

		private InnerPanelLayoutMode layoutMode;

		/// <summary>
		/// True only while ZoomTo calls the binder, so OnClientSizeChanged ignores the size change
		/// that call may cause.
		/// </summary>
		private bool suppressSizeChanged;

		private IZoomHost zoomOptions;

		private bool zoomEnabled;

		private bool scrollEnabled;

		private BoundaryFeedbackMode boundaryFeedback;

		private List<float> snapZoomLevels;

		private float snapThreshold;

		private bool horizontalRails;

		private bool verticalRails;

		private List<Control> excludedControls;

		private FullScreenMode fullScreenBehavior;

		/// <summary>
		/// Set by every preview wheel step and cleared by every timer tick, so the commit waits for
		/// a tick with no new step.
		/// </summary>
		private bool wheelZoomPending;

		private Timer wheelZoomTimer;

		private Point savedLocation;

		/// <summary>
		/// savedLocation, savedZoom and snapshot hold the state between EnterFullScreen and
		/// ExitFullScreen; a non-null snapshot means that state is active.
		/// </summary>
		private float savedZoom;

		private PictureBox snapshot;

		internal readonly DefaultZoomPolicyList PolicyCollection = new DefaultZoomPolicyList();

		public event EventHandler ZoomChanged;

		public event EventHandler<ZoomManipulationStartingEventArgs> ZoomManipulationStarting;

		public event EventHandler<ControlAutoShowingEventArgs> ControlAutoShowing;

		public event EventHandler<AnimationStartingEventArgs> AnimationStarting;

		public event EventHandler ViewChanged;

		/// <summary>
		/// Defaults: zoom and scroll on, Split boundary feedback, an empty snap list, a 0.05 snap
		/// threshold and both rails. Both animator handlers go through AddAnimationStarting; one
		/// raises ViewChanged, the other AnimationStarting.
		/// </summary>
		public TouchZoomHost()
		{
			ZoomEnabled = true;
			ScrollEnabled = true;
			BoundaryFeedback = BoundaryFeedbackMode.Split;
			SnapZoomLevels = new List<float>();
			SnapThreshold = 0.05f;
			HorizontalRails = true;
			VerticalRails = true;
			policyProvider = new ZoomPolicyRegistry(PolicyCollection);
			animator.AddAnimationStarting(new EventHandler(OnAnimationCompleted));
			animator.AddAnimationStarting(new EventHandler<AnimationStartingEventArgs>(OnAnimatorAnimationStarting));
		}

		/// <summary>
		/// Value is held by the binder, not in this class.
		/// </summary>
		public bool ScrollRestricted
		{
			get { return binder.k(); }
			set { binder.f(value); }
		}

		public bool CenterWhenSmaller
		{
			get { return binder.f(); }
			set { binder.d(value); }
		}

		public IZoomHost ZoomOptions
		{
			get { return zoomOptions; }
			set { zoomOptions = value; }
		}

		/// <summary>
		/// When content is attached, a change creates or removes the overlay at once through
		/// EnsurePreviewView; equal values do nothing.
		/// </summary>
		public ZoomPreviewMode PreviewMode
		{
			get { return previewMode; }
			set
			{
				if (previewMode != value)
				{
					previewMode = value;
					EnsurePreviewView();
				}
			}
		}

		public bool AutoShowEnabled
		{
			get { return inputPanelPositioner.Active; }
			set { inputPanelPositioner.Active = value; }
		}

		public AlternativeContentSettings AlternativeContent
		{
			get
			{
				if (alternativeSettings == null)
				{
					alternativeSettings = new AlternativeContentSettings();
				}
				return alternativeSettings;
			}
		}

		public bool ZoomEnabled
		{
			get { return zoomEnabled; }
			set { zoomEnabled = value; }
		}

		public bool ScrollEnabled
		{
			get { return scrollEnabled; }
			set { scrollEnabled = value; }
		}

		/// <summary>
		/// Lowering the limit below the current zoom zooms out at once; for example, zoom 3 with
		/// MaxZoom set to 2 calls SetZoom(2). Raising it changes nothing until the next zoom.
		/// </summary>
		public float MaxZoom
		{
			get { return maxZoom; }
			set
			{
				maxZoom = value;
				if (maxZoom < CurrentZoom)
				{
					SetZoom(maxZoom);
				}
			}
		}

		/// <summary>
		/// Reads the panel only when both container and panel exist; otherwise returns pendingZoom,
		/// so a zoom set before attaching is still reported.
		/// </summary>
		public float CurrentZoom
		{
			get
			{
				if (container != null && zoomContent != null)
				{
					return zoomContent.g();
				}
				return pendingZoom;
			}
		}

		public void SetZoom(float zoom)
		{
			ZoomTo(zoom, false);
		}

		/// <summary>
		/// Setter goes through MoveTo without animation, so the location is clamped to the viewport
		/// with Standard feedback.
		/// </summary>
		public Point ContentLocation
		{
			get
			{
				if (zoomContent != null)
				{
					return zoomContent.Location;
				}
				return Point.Empty;
			}
			set { MoveTo(value, false); }
		}

		public BoundaryFeedbackMode BoundaryFeedback
		{
			get { return boundaryFeedback; }
			set { boundaryFeedback = value; }
		}

		/// <summary>
		/// Callers add levels to the returned list; the list instance is set once in the
		/// constructor.
		/// </summary>
		public List<float> SnapZoomLevels
		{
			get { return snapZoomLevels; }
			private set { snapZoomLevels = value; }
		}

		public float SnapThreshold
		{
			get { return snapThreshold; }
			set { snapThreshold = value; }
		}

		/// <summary>
		/// Prefers the panel's controls, falls back to the container's, and is null when neither
		/// exists.
		/// </summary>
		public Control.ControlCollection ContentControls
		{
			get
			{
				if (zoomContent != null)
				{
					return zoomContent.Controls;
				}
				if (container != null)
				{
					return container.Controls;
				}
				return null;
			}
		}

		public bool HorizontalRails
		{
			get { return horizontalRails; }
			set { horizontalRails = value; }
		}

		public bool VerticalRails
		{
			get { return verticalRails; }
			set { verticalRails = value; }
		}

		public ManipulationModes GetManipulationModes(Control control)
		{
			return GetManipulationModesCore(control, false);
		}

		/// <summary>
		/// Scale and its inertia are allowed when zooming is on and neither the control nor any
		/// ancestor is in ExcludedControls. Translation with inertia is allowed when scrolling is
		/// on and the visible content is larger than the container in either dimension, or, with
		/// includeActiveManipulation, while a two-pointer gesture is active. Rails are added per
		/// axis.
		/// </summary>
		private ManipulationModes GetManipulationModesCore(Control control, bool includeActiveManipulation)
		{
			ManipulationModes manipulationModes = ManipulationModes.None;
			if (ZoomEnabled)
			{
				bool zoomAllowed = true;
				if (ExcludedControls != null && ExcludedControls.Count > 0)
				{
					// Walk from the control up the parent chain; one excluded ancestor blocks
					// zooming for everything inside it.
					Control current = control;
					while (current != null)
					{
						if (!ExcludedControls.Contains(current))
						{
							current = current.Parent;
							continue;
						}
						zoomAllowed = false;
						break;
					}
				}
				if (zoomAllowed)
				{
					manipulationModes |= ManipulationModes.Scale | ManipulationModes.ScaleInertia;
				}
			}
			bool contentLarger = false;
			// A visible overlay is measured instead of the panel, because during a preview it
			// carries the scaled size. This branch and the next one read the container, so a
			// control must be attached.
			if (this.alternativeView != null && this.alternativeView.Visible)
			{
				if (container.Width < this.alternativeView.Width || container.Height < this.alternativeView.Height)
				{
					contentLarger = true;
				}
			}
			else if (this.zoomContent != null && this.zoomContent.Visible && (container.Width < this.zoomContent.Width || container.Height < this.zoomContent.Height))
			{
				contentLarger = true;
			}
			if (ScrollEnabled && (contentLarger || (includeActiveManipulation && multiPointerManipulation)))
			{
				manipulationModes |= ManipulationModes.TranslateX | ManipulationModes.TranslateY | ManipulationModes.TranslateInertia;
				if (HorizontalRails)
				{
					manipulationModes |= ManipulationModes.TranslateRailsX;
				}
				if (VerticalRails)
				{
					manipulationModes |= ManipulationModes.TranslateRailsY;
				}
			}
			return manipulationModes;
		}

		/// <summary>
		/// Passes true so a running two-pointer manipulation keeps translation allowed even when
		/// the content fits.
		/// </summary>
		public ManipulationModes GetManipulationModesFor(Control control, ManipulationModes? requestedModes)
		{
			ManipulationModes manipulationModes = GetManipulationModesCore(control, true);
			if (requestedModes.HasValue)
			{
				// The rotate and scale flags are cleared from the core modes. The caller's
				// requested modes are then ORed on top.
				manipulationModes &= ~(ManipulationModes.Rotate | ManipulationModes.Scale | ManipulationModes.RotateInertia | ManipulationModes.ScaleInertia);
				return requestedModes.Value | manipulationModes;
			}
			return manipulationModes;
		}

		public List<Control> ExcludedControls
		{
			get { return excludedControls; }
			set { excludedControls = value; }
		}

		public bool EnablePressAndHold => true;

		bool IPenFlickSupport.EnablePenFlicks => true;

		public ZoomPolicyRegistry PolicyProvider
		{
			get { return policyProvider; }
		}

		public bool IsPopupShowing
		{
			get
			{
				if (popupForm != null && popupForm.Visible)
				{
					return true;
				}
				return false;
			}
		}

		public OverviewForm PopupForm
		{
			get { return popupForm; }
		}

		public ScrollIndicatorMode IndicatorMode
		{
			get { return scrollIndicators.Mode; }
			set { scrollIndicators.Mode = value; }
		}

		internal Panel GetZoomContent() => zoomContent;

		internal Control GetContainer() => container;

		internal Control GetHostControl() => hostControl;

		/// <summary>
		/// Adds the client control's left and top to the host location; a host at (10, 20) with a
		/// client at (4, 30) gives (14, 50). Needs content attached.
		/// </summary>
		internal Point GetHostOffset()
		{
			Point location = hostControl.Location;
			location.X += clientControl.Left;
			location.Y += clientControl.Top;
			return location;
		}

		public Color IndicatorColor
		{
			get { return scrollIndicators.IndicatorColor; }
			set { scrollIndicators.IndicatorColor = value; }
		}

		public Image IndicatorImage
		{
			get { return scrollIndicators.IndicatorImage; }
			set { scrollIndicators.IndicatorImage = value; }
		}

		public ImageLayout IndicatorImageLayout
		{
			get { return scrollIndicators.IndicatorImageLayout; }
			set { scrollIndicators.IndicatorImageLayout = value; }
		}

		public bool DoubleTapZoomEnabled
		{
			get { return doubleTapZoomEnabled; }
			set { doubleTapZoomEnabled = value; }
		}

		public bool CtrlWheelZoomEnabled
		{
			get { return ctrlWheelZoomEnabled; }
			set { ctrlWheelZoomEnabled = value; }
		}

		public MouseWheelScrollMode MouseWheelMode
		{
			get { return mouseWheelMode; }
			set { mouseWheelMode = value; }
		}

		/// <summary>
		/// The new mode is also passed to the input panel positioner; equal values do nothing.
		/// </summary>
		public InnerPanelLayoutMode LayoutMode
		{
			get { return layoutMode; }
			set
			{
				if (layoutMode != value)
				{
					layoutMode = value;
					if (inputPanelPositioner != null)
					{
						inputPanelPositioner.LayoutMode = layoutMode;
					}
				}
			}
		}

		public FullScreenMode FullScreenBehavior
		{
			get { return fullScreenBehavior; }
			set { fullScreenBehavior = value; }
		}

		/// <summary>
		/// When ZoomManipulationStarting has subscribers, the translate and scale flags are mapped
		/// to Pan and Zoom, the handler may change them, and the result is mapped back;
		/// ScaleInertia is dropped when Zoom is removed. If this changes the modes, they are set
		/// and the method returns before the pen and splitter rules below.
		/// </summary>
		public void OnManipulationStarting(ManipulationStartingEventArgs e)
		{
			e.Handled = true;
			ManipulationModes mode = e.Mode;
			if (ZoomManipulationStarting != null)
			{
				// The position is converted from container coordinates to the source control's own
				// coordinates for the event.
				Point position = e.OriginalSource.PointToClient(container.PointToScreen(e.Position));
				ZoomManipulationModes modes = ZoomManipulationModes.None;
				if ((e.Mode & ManipulationModes.TranslateX) != 0 || (e.Mode & ManipulationModes.TranslateY) != 0)
				{
					modes |= ZoomManipulationModes.Pan;
				}
				if ((e.Mode & ManipulationModes.Scale) != 0)
				{
					modes |= ZoomManipulationModes.Zoom;
				}
				// Keeps every flag the event cannot change, such as rails and inertia flags.
				ManipulationModes manipulationModes = e.Mode & ~(ManipulationModes.TranslateX | ManipulationModes.TranslateY | ManipulationModes.Scale);
				ZoomManipulationStartingEventArgs zoomManipulationStartingEventArgs = new ZoomManipulationStartingEventArgs(e.OriginalSource, modes, position);
				ZoomManipulationStarting(this, zoomManipulationStartingEventArgs);
				if ((zoomManipulationStartingEventArgs.Mode & ZoomManipulationModes.Pan) != 0)
				{
					manipulationModes |= ManipulationModes.TranslateX | ManipulationModes.TranslateY;
				}
				if ((zoomManipulationStartingEventArgs.Mode & ZoomManipulationModes.Zoom) != 0)
				{
					manipulationModes |= ManipulationModes.Scale;
				}
				else
				{
					manipulationModes &= ~ManipulationModes.ScaleInertia;
				}
				if (manipulationModes != mode)
				{
					e.Mode = manipulationModes;
					return;
				}
			}
			// Pen input, splitters, split containers and the sizer type matched by full name get
			// no manipulation at all.
			if (e.PointerDeviceType == PointerDeviceType.Pen)
			{
				e.Mode = ManipulationModes.None;
			}
			else if (e.OriginalSource is Splitter || e.OriginalSource is SplitContainer)
			{
				e.Mode = ManipulationModes.None;
			}
			else if (e.OriginalSource.GetType().FullName.Equals("C1.Win.C1Sizer.C1Sizer"))
			{
				e.Mode = ManipulationModes.None;
			}
		}

		/// <summary>
		/// Stores the panel location and the zoomContent.g() value as the baseline for later deltas
		/// and clears the boundary timer.
		/// </summary>
		public void OnManipulationStarted(ManipulationStartedEventArgs e)
		{
			DropDownCloser.b();
			e.Handled = true;
			manipulationLocation = zoomContent.Location;
			manipulationScale = zoomContent.g();
			boundaryHitTime = null;
			// Only a two-pointer start begins a preview here; later pinches begin one in
			// OnManipulationDelta.
			if (e.PointerCount == 2)
			{
				multiPointerManipulation = true;
				StartPreview(e.TargetControl, e.Position);
			}
		}

		/// <summary>
		/// Live path (NoPreview, or zoomContent.f() true) scales and moves the panel directly and
		/// raises ZoomChanged on change. The preview path drives the overlay image and leaves the
		/// panel for OnManipulationCompleted.
		/// </summary>
		public void OnManipulationDelta(ManipulationDeltaEventArgs e)
		{
			e.Handled = true;
			if (PreviewMode == ZoomPreviewMode.NoPreview || zoomContent.f())
			{
				scrollIndicators.AutoHide = true;
				float oldZoom = zoomContent.g();
				if (e.Delta.Scale != 1f)
				{
					Point point = e.TargetControl.PointToScreen(e.Position);
					point = zoomContent.PointToClient(point);
					// The value is multiplied by the delta and capped only above: 3 with a delta
					// of 1.5 gives 4.5, capped to the default MaxZoom of 4.
					float newZoom = (float)(zoomContent.g() * (double)e.Delta.Scale);
					newZoom = Math.Min(MaxZoom, newZoom);
					zoomContent.e(newZoom, point);
				}
				// Re-baseline after scaling so the translation starts from the scaled panel's new
				// location.
				manipulationLocation = zoomContent.Location;
				ApplyTranslation(e);
				if (oldZoom != zoomContent.g())
				{
					RaiseZoomChanged(EventArgs.Empty);
				}
			}
			else
			{
				if (PreviewMode != ZoomPreviewMode.Bitmap && PreviewMode != ZoomPreviewMode.AlternativeContent)
				{
					return;
				}
				// Any pinch starts a preview if none exists; StartPreview returns at once while an
				// image is shown.
				if (e.Delta.Scale != 1f)
				{
					StartPreview(e.TargetControl, e.Position);
				}
				if (alternativeView.Image != null)
				{
					Point point2 = e.TargetControl.PointToScreen(e.Position);
					point2 = alternativeView.PointToClient(point2);
					previewAnchor = point2;
					if (alternativeView != null)
					{
						alternativeView.AnchorPoint = point2;
					}
					float previewZoom;
					// Bitmap preview: a running scale past a limit is replaced by the limit plus,
					// or minus, GetBoundaryFactor of the excess. With MaxZoom 4 and a running
					// scale of 5, the preview uses 4 plus the factor for 1.
					if (!alternativeView.IsAlternativeActive)
					{
						manipulationScale *= (float)e.Delta.Scale;
						if (manipulationScale > MaxZoom)
						{
							previewZoom = MaxZoom + (float)ManipulationAlgorithm.GetBoundaryFactor(manipulationScale - MaxZoom, MaxZoom);
						}
						else if (manipulationScale < 1f)
						{
							previewZoom = 1f - (float)ManipulationAlgorithm.GetBoundaryFactor(1f - manipulationScale, 1.0);
						}
						else
						{
							previewZoom = manipulationScale;
						}
					}
					else
					{
						// Alternative preview: the overlay's own scale is multiplied by the delta
						// with no limit handling, and the popup follows when the scale changed.
						previewZoom = (float)(alternativeView.Scale * (double)e.Delta.Scale);
						if (popupForm != null && e.Delta.Scale != 1f)
						{
							UpdatePopupView(previewZoom);
						}
					}
					alternativeView.ApplyZoom(previewZoom, point2, e.Delta.Translation, MaxZoom, false);
					// During inertia the gesture is ended once the overlay scale drops below 0.6,
					// exceeds 1.5 times MaxZoom, or the overlay lies fully outside the container
					// on either axis.
					if (e.IsInertia && (alternativeView.Scale < 0.6f || (double)alternativeView.Scale > (double)MaxZoom * 1.5 || alternativeView.Bounds.X < -alternativeView.Bounds.Width || alternativeView.Bounds.X > container.ClientSize.Width || alternativeView.Bounds.Y < -alternativeView.Bounds.Height || alternativeView.Bounds.Y > container.ClientSize.Height))
					{
						e.Complete();
					}
				}
				else
				{
					scrollIndicators.AutoHide = true;
					ApplyTranslation(e);
				}
			}
		}

		/// <summary>
		/// Renders the panel into a bitmap at its full size, shrinks it when larger than the size
		/// divided by CurrentZoom, and shows it over the panel at the same bounds. Returns false
		/// when creating or rendering the bitmap throws, leaving the overlay untouched.
		/// </summary>
		private bool CapturePreviewImage()
		{
			Bitmap bitmap;
			try
			{
				bitmap = new Bitmap(zoomContent.Width, zoomContent.Height);
				using (new LayoutSuspender(zoomContent))
				{
					ControlRenderer.e(zoomContent, bitmap, zoomContent.ClientRectangle);
				}
			}
			catch
			{
				return false;
			}
			// Sizes are rounded up: 801 wide at zoom 2 gives 401. The full bitmap is kept when
			// either side is already no larger than this, as at zoom 1.
			int width = (int)Math.Ceiling(zoomContent.Width / CurrentZoom);
			int height = (int)Math.Ceiling(zoomContent.Height / CurrentZoom);
			Bitmap image;
			if (bitmap.Width <= width || bitmap.Height <= height)
			{
				image = bitmap;
			}
			else
			{
				image = new Bitmap(bitmap, new Size(width, height));
				((Image)bitmap).Dispose();
			}
			alternativeView.Image = image;
			alternativeView.Bounds = zoomContent.Bounds;
			// False marks a bitmap preview; the delta and completion handlers treat the two
			// preview kinds differently.
			alternativeView.IsAlternativeActive = false;
			alternativeView.Scale = zoomContent.g();
			alternativeView.Visible = true;
			alternativeView.BringToFront();
			return true;
		}

		/// <summary>
		/// Returns without change when there is no preview mode, zoomContent.f() is true, zooming
		/// is off without force, or an image is already shown. The alternative capture below covers
		/// the whole client rectangle with a translucent copy of the client control.
		/// </summary>
		internal void StartPreview(Control control, Point position, bool force = false)
		{
			if (PreviewMode == ZoomPreviewMode.NoPreview || zoomContent.f() || !(ZoomEnabled | force) || alternativeView.Image != null)
			{
				return;
			}
			bool captured = true;
			if (PreviewMode == ZoomPreviewMode.Bitmap)
			{
				captured = CapturePreviewImage();
			}
			// Bitmap returns once its own capture works. If that capture fails, it
			// falls back to the translucent alternative-content capture below, as
			// AlternativeContent always does.
			if (PreviewMode != ZoomPreviewMode.AlternativeContent && captured)
			{
				return;
			}
			// Only the translucent copy is kept by the overlay; the plain capture is disposed
			// right after conversion.
			Image image = ImageHelper.CaptureControl(clientControl);
			Image translucent = ImageHelper.ToTranslucent(image);
			((Image)image).Dispose();
			alternativeView.Image = translucent;
			alternativeView.Bounds = clientControl.ClientRectangle;
			alternativeView.IsAlternativeActive = true;
			// The touch point, converted to panel coordinates, becomes zoomOrigin for the commit
			// and popup sizing.
			Point origin = control.PointToScreen(position);
			origin = zoomContent.PointToClient(origin);
			zoomOrigin = origin;
			alternativeView.AlternativeSettings.Font = AlternativeContent.Font;
			alternativeView.AlternativeSettings.ForeColor = AlternativeContent.ForeColor;
			alternativeView.AlternativeSettings.Format = AlternativeContent.Format;
			alternativeView.Scale = zoomContent.g();
			alternativeView.Visible = true;
			alternativeView.BringToFront();
		}

		public void OnInertiaStarting(ManipulationInertiaStartingEventArgs e)
		{
			e.Handled = true;
		}

		/// <summary>
		/// The overlay scale is passed with MaxZoom, snap levels and threshold to
		/// ZoomLayoutHelper.a for a target zoom. For a bitmap preview with a different target, the
		/// overlay is animated toward it and the result committed when BeginScrollAnimation returns
		/// true. Otherwise the target and current overlay bounds are committed without alignment.
		/// Without a preview the panel is only arranged, animated.
		/// </summary>
		public void OnManipulationCompleted(ManipulationCompletedEventArgs e)
		{
			e.Handled = true;
			multiPointerManipulation = false;
			if (alternativeView != null && alternativeView.Image != null)
			{
				List<float> snapLevels = this.SnapZoomLevels;
				float targetZoom = ZoomLayoutHelper.a(alternativeView.Scale, MaxZoom, snapLevels, SnapThreshold);
				if (targetZoom != alternativeView.Scale && !alternativeView.IsAlternativeActive)
				{
					Size size = GetUnscaledSize();
					Point? anchor = null;
					// The anchor is passed only when the overlay covers the client control in both
					// dimensions; otherwise it stays null.
					if (clientControl.Width <= alternativeView.Bounds.Width && clientControl.Height <= alternativeView.Bounds.Height)
					{
						anchor = previewAnchor;
					}
					Point point = ZoomLayoutHelper.a(alternativeView.Scale, targetZoom, previewAnchor, alternativeView.Bounds, container.ClientSize, size, LayoutMode);
					if (animator.BeginScrollAnimation(alternativeView, point, targetZoom, anchor, this))
					{
						alternativeView.ApplyZoom(targetZoom, anchor, point, MaxZoom, false);
						ApplyZoomRect(targetZoom, alternativeView.Bounds);
					}
				}
				else
				{
					ApplyZoomRect(targetZoom, alternativeView.Bounds, false, true);
				}
			}
			else
			{
				ArrangeContent(true);
			}
			// Turns indicator auto-hide back off after the gesture ends.
			scrollIndicators.AutoHide = false;
		}

		/// <summary>
		/// Uses ControlScaler.ScaleInt with the zoomContent.g() value as source and 1 as target for
		/// both panel sides.
		/// </summary>
		private Size GetUnscaledSize()
		{
			int width = ControlScaler.ScaleInt(zoomContent.Width, zoomContent.g(), 1f);
			int height = ControlScaler.ScaleInt(zoomContent.Height, zoomContent.g(), 1f);
			return new Size(width, height);
		}

		/// <summary>
		/// Pointer events other than cancel are accepted and ignored.
		/// </summary>
		public void OnPointerPressed(PointerEventArgs e)
		{
		}

		public void OnPointerReleased(PointerEventArgs e)
		{
		}

		public void OnPointerMoved(PointerEventArgs e)
		{
		}

		public void OnPointerEntered(PointerEventArgs e)
		{
		}

		public void OnPointerExited(PointerEventArgs e)
		{
		}

		public void OnPointerCanceled(PointerEventArgs e)
		{
			// A cancelled pointer finishes any running animation.
			animator.CompleteIfRunning();
		}

		public void OnPointerCaptureLost(PointerEventArgs e)
		{
		}

		public void OnHolding(HoldingEventArgs e)
		{
		}

		public void OnTapped(TappedEventArgs e)
		{
		}

		/// <summary>
		/// Toggles between a target of 2, or MaxZoom when lower, and 1. Zooming in keeps the tapped
		/// point fixed by scaling its content offset by target/current: location (0, 0), tap (100,
		/// 50), zoom 1 and target 2 give (-100, -50), which ZoomLayoutHelper.a then lays out.
		/// </summary>
		public void OnDoubleTapped(DoubleTappedEventArgs e)
		{
			if (DoubleTapZoomEnabled)
			{
				float targetZoom = ((MaxZoom > 2f) ? 2f : MaxZoom);
				bool proceed = true;
				Point contentLocation = ContentLocation;
				Point position = e.Position;
				float zoom = CurrentZoom;
				if (alternativeView != null)
				{
					alternativeView.AnchorPoint = position;
				}
				if (CurrentZoom < targetZoom)
				{
					Point location = new Point(position.X - (int)((double)(-contentLocation.X + position.X) / (double)zoom * targetZoom), position.Y - (int)((double)(-contentLocation.Y + position.Y) / (double)zoom * targetZoom));
					Size value = new Size(ControlScaler.ScaleInt(zoomContent.Width, CurrentZoom, targetZoom), ControlScaler.ScaleInt(zoomContent.Height, CurrentZoom, targetZoom));
					location = ZoomLayoutHelper.a(new Rectangle(location, value), container.ClientSize, LayoutMode);
					// With a preview image the overlay is animated by the offset from the current
					// panel location, and the panel changes only when BeginScrollAnimation returns
					// true; without one the panel changes at once.
					if (PreparePreview())
					{
						proceed = animator.BeginScrollAnimation(alternativeView, new Point(location.X - zoomContent.Location.X, location.Y - zoomContent.Location.Y), targetZoom, null, this);
					}
					if (proceed)
					{
						zoomContent.e(targetZoom, Point.Empty);
						ContentLocation = location;
						HidePreview();
					}
				}
				else
				{
					Point target;
					if (PreparePreview())
					{
						// Undoes the scaling around the tap: zoom 2, location (-100, -50) and tap
						// (100, 50) give (0, 0).
						if(CenterWhenSmaller && LayoutMode == InnerPanelLayoutMode.MiddleCenter)
						{
							target = new Point(position.X - (int)((double)(-contentLocation.X + position.X) / zoom), position.Y - (int)((double)(-contentLocation.Y + position.Y) / zoom));
						}
						else
						{
							target = ZoomLayoutHelper.a(new Rectangle(alternativeView.Bounds.Location, GetUnscaledSize()), container.ClientSize, LayoutMode);
						}
						proceed = animator.BeginScrollAnimation(alternativeView, new Point(target.X - zoomContent.Location.X, target.Y - zoomContent.Location.Y), 1f, null, this);
					}
					else
					{
						// Without a preview, the panel's own location at unscaled size is laid
						// out.
						target = ZoomLayoutHelper.a(new Rectangle(zoomContent.Location, GetUnscaledSize()), container.ClientSize, LayoutMode);
					}
					if (proceed)
					{
						zoomContent.e(1f, Point.Empty);
						GetZoomContent().Location = target;
						HidePreview();
					}
				}
			}
			// The tap is marked handled even when double-tap zoom is off.
			e.Handled = true;
		}

		public void OnRightTapped(RightTappedEventArgs e)
		{
		}

		/// <summary>
		/// Ctrl+wheel zooms in 0.05 steps when enabled, stopping at MaxZoom and 1; Shift+wheel
		/// scrolls horizontally and a plain wheel vertically when MouseWheelMode allows. Modifiers
		/// must match exactly, so Ctrl+Shift does nothing. A HandledMouseEventArgs is always marked
		/// handled.
		/// </summary>
		private void OnMouseWheel(object sender, MouseEventArgs e)
		{
			if (zoomContent == null)
			{
				return;
			}
			if (Control.ModifierKeys == Keys.Control && CtrlWheelZoomEnabled)
			{
				if (e.Delta > 0 && CurrentZoom != MaxZoom)
				{
					ZoomByStep(0.05f);
				}
				else if (e.Delta < 0 && CurrentZoom != 1f)
				{
					ZoomByStep(-0.05f);
				}
			}
			else if (Control.ModifierKeys == Keys.Shift)
			{
				if ((MouseWheelMode & MouseWheelScrollMode.HorizontalScrollByShiftWheel) != 0)
				{
					ScrollBy(e.Delta, false);
				}
			}
			else if (Control.ModifierKeys == Keys.None && (MouseWheelMode & MouseWheelScrollMode.VerticalScrollByWheel) != 0)
			{
				ScrollBy(e.Delta, true);
			}
			if (e is HandledMouseEventArgs)
			{
				(e as HandledMouseEventArgs).Handled = true;
			}
		}

		/// <summary>
		/// Live mode clamps to [1, MaxZoom] and applies at once: 3.98 plus 0.05 with MaxZoom 4
		/// gives 4. Preview modes start a forced preview, snap the stepped overlay scale, apply it
		/// at the mouse position and leave the commit to the wheel timer.
		/// </summary>
		private void ZoomByStep(float step)
		{
			if (PreviewMode == ZoomPreviewMode.NoPreview || zoomContent.f())
			{
				float newZoom = CurrentZoom + step;
				if (newZoom < 1f)
				{
					newZoom = 1f;
				}
				if (newZoom > MaxZoom)
				{
					newZoom = MaxZoom;
				}
				if (CurrentZoom != newZoom)
				{
					SetZoom(newZoom);
				}
				return;
			}
			if (PreviewMode != ZoomPreviewMode.Bitmap && PreviewMode != ZoomPreviewMode.AlternativeContent)
			{
				return;
			}
			// Mouse position in client control coordinates, the anchor for the overlay zoom.
			Point point = clientControl.PointToClient(Control.MousePosition);
			StartPreview(zoomContent, Point.Empty, true);
			if (alternativeView.Image == null)
			{
				return;
			}
			float requestedZoom = alternativeView.Scale + step;
			float snappedZoom = ZoomLayoutHelper.a(requestedZoom, MaxZoom, SnapZoomLevels, SnapThreshold);
			alternativeView.ApplyZoom(snappedZoom, point, Point.Empty, MaxZoom, true);
			if (popupForm != null && PreviewMode == ZoomPreviewMode.AlternativeContent)
			{
				UpdatePopupView(requestedZoom);
			}
			// Each step re-arms the pending flag; the timer is created once per burst.
			wheelZoomPending = true;
			if (wheelZoomTimer == null)
			{
				StartWheelZoomTimer();
			}
		}

		/// <summary>
		/// With 300 ms ticks and the pending flag, the commit lands between 300 and 600 ms after
		/// the last step.
		/// </summary>
		private void StartWheelZoomTimer()
		{
			wheelZoomTimer = new Timer();
			wheelZoomTimer.Interval = 300;
			wheelZoomTimer.Tick += OnWheelZoomTimerTick;
			wheelZoomTimer.Start();
		}

		private void StopWheelZoomTimer()
		{
			if (wheelZoomTimer != null)
			{
				wheelZoomTimer.Stop();
				wheelZoomTimer.Dispose();
				wheelZoomTimer = null;
			}
		}

		/// <summary>
		/// Commits through ApplyZoomRect with alignment and no animation, after clearing
		/// zoomOrigin.
		/// </summary>
		private void OnWheelZoomTimerTick(object sender, EventArgs e)
		{
			if (!wheelZoomPending)
			{
				StopWheelZoomTimer();
				zoomOrigin = Point.Empty;
				ApplyZoomRect(alternativeView.Scale, alternativeView.Bounds, true, false);
			}
			wheelZoomPending = false;
		}

		/// <summary>
		/// Moves the panel by the raw wheel delta and clamps so the near edge stays at or below 0
		/// and the far edge does not pass the container edge. Container 500 high, panel 800 high, Y
		/// -250 and delta -120 give -370, clamped to -300. The ContentLocation setter clamps once
		/// more.
		/// </summary>
		private void ScrollBy(int delta, bool vertical)
		{
			if (vertical)
			{
				int top = ContentLocation.Y + delta;
				if (top > 0)
				{
					top = 0;
				}
				else if (top < container.Height - GetZoomContent().Height)
				{
					top = container.Height - GetZoomContent().Height;
				}
				if (top != ContentLocation.Y)
				{
					ContentLocation = new Point(ContentLocation.X, top);
				}
			}
			else
			{
				int left = ContentLocation.X + delta;
				if (left > 0)
				{
					left = 0;
				}
				else if (left < container.Width - GetZoomContent().Width)
				{
					left = container.Width - GetZoomContent().Width;
				}
				if (left != ContentLocation.X)
				{
					ContentLocation = new Point(left, ContentLocation.Y);
				}
			}
		}

		/// <summary>
		/// Passing the hosted control again does nothing; null only detaches. Teardown runs first:
		/// the wheel timer is stopped, the popup closed on a full detach, animations finished, and
		/// routing, positioner and binder unhooked. Then, for a non-null control, a new panel and
		/// container are built and rewired.
		/// </summary>
		public void AttachContent(Control control, bool disposeContent = false)
		{
			if (control == hostControl)
			{
				return;
			}
			StopWheelZoomTimer();
			if (control == null && container != null)
			{
				ClosePopup();
			}
			if (animator != null)
			{
				animator.CompleteIfRunning();
			}
			if (container != null)
			{
				TouchInputRouter.Detach(container, this);
			}
			inputPanelPositioner.AutoShowing -= OnInputPanelAutoShowing;
			inputPanelPositioner.Detach();
			binder.l();
			if (container != null)
			{
				if (savedAutoSize.HasValue)
				{
					container.AutoSize = savedAutoSize.Value;
				}
				container = null;
			}
			if (clientControl != null)
			{
				clientControl.MouseWheel -= OnMouseWheel;
				clientControl.ClientSizeChanged -= OnClientSizeChanged;
				clientControl = null;
			}
			hostControl = null;
			if (zoomContent != null)
			{
				// The content is set to pendingZoom before it is released, unless it is disposed.
				if (!disposeContent && !zoomContent.IsDisposed)
					zoomContent.e(pendingZoom, Point.Empty);
				zoomContent.e(disposeContent);
				if (disposeContent)
				{
					zoomContent.Dispose();
				}
				zoomContent = null;
			}
			if (alternativeView != null)
			{
				alternativeView.RemoveFromParent();
				alternativeView.Dispose();
				alternativeView = null;
			}
			scrollIndicators.ReleaseResources();
			// AutoSize is turned off on the incoming control while hosted and remembered for
			// restore on detach.
			if (control != null)
			{
				if (control.AutoSize)
				{
					savedAutoSize = new bool?(true);
					control.AutoSize = false;
				}
				else
				{
					savedAutoSize = null;
				}
				zoomContent = new ZoomContent();
				zoomContent.e(ZoomOptions);
				zoomContent.e(control, PolicyProvider);
				hostControl = control;
				// Returns the container and, through out, the client control whose events are
				// hooked next.
				container = scrollIndicators.Attach(hostControl, zoomContent, out clientControl);
				clientControl.MouseWheel += OnMouseWheel;
				clientControl.ClientSizeChanged += OnClientSizeChanged;
				inputPanelPositioner.Attach(container, zoomContent, animator);
				binder.d(hostControl, this);
				inputPanelPositioner.AutoShowing += OnInputPanelAutoShowing;
				TouchInputRouter.Attach(container, this);
			}
			// Runs for attach and detach alike, creating or disposing the overlay to match the new
			// container.
			EnsurePreviewView();
			if (control != null)
			{
				// Applies the zoom stored while nothing was attached, or kept from the previous
				// content.
				SetZoom(pendingZoom);
			}
		}

		/// <summary>
		/// With LayoutMode None the panel is resized from the client size through
		/// ControlScaler.ScaleInt, then shifted so no gap opens at the right or bottom, its
		/// location kept at or below 0. Client 500 wide with a right edge of 450 shifts it 50.
		/// Other modes only reposition it through ZoomLayoutHelper.a.
		/// </summary>
		private void OnClientSizeChanged(object sender, EventArgs e)
		{
			if (zoomContent == null || suppressSizeChanged)
			{
				return;
			}
			if (LayoutMode == InnerPanelLayoutMode.None)
			{
				int width = ControlScaler.ScaleInt(clientControl.Width, 1f, zoomContent.g());
				int height = ControlScaler.ScaleInt(clientControl.Height, 1f, zoomContent.g());
				Size size = new Size(width, height);
				zoomContent.Size = size;
				int offsetX = 0;
				int offsetY = 0;
				if (clientControl.Width > zoomContent.Right)
				{
					offsetX = clientControl.Width - zoomContent.Right;
				}
				if (clientControl.Height > zoomContent.Bottom)
				{
					offsetY = clientControl.Height - zoomContent.Bottom;
				}
				Point location = zoomContent.Location;
				location.Offset(offsetX, offsetY);
				location = new Point(Math.Min(0, location.X), Math.Min(0, location.Y));
				zoomContent.Bounds = new Rectangle(location, size);
			}
			else
			{
				zoomContent.Location = ZoomLayoutHelper.a(zoomContent.Bounds, clientControl.Size, LayoutMode);
			}
		}

		/// <summary>
		/// Creates and adds a new overlay when a preview mode is set and the current one is
		/// missing, disposed or under another parent; removes and disposes it otherwise or when
		/// detached. The result, possibly null, is passed to the popup, binder and scroll
		/// indicators.
		/// </summary>
		private void EnsurePreviewView()
		{
			if (container != null)
			{
				if (previewMode == ZoomPreviewMode.AlternativeContent || previewMode == ZoomPreviewMode.Bitmap)
				{
					if (alternativeView == null || alternativeView.IsDisposed || alternativeView.Parent != container)
					{
						alternativeView = new AlternativeContentView();
						container.Controls.Add(alternativeView);
					}
				}
				else if (alternativeView != null && container.Controls.Contains(alternativeView))
				{
					container.Controls.Remove(alternativeView);
					alternativeView.Dispose();
					alternativeView = null;
				}
			}
			else if (alternativeView != null)
			{
				alternativeView.Parent = null;
				alternativeView.Dispose();
				alternativeView = null;
			}
			if (popupForm != null)
			{
				popupForm.Source = alternativeView;
			}
			if (binder != null)
			{
				binder.d(alternativeView);
			}
			scrollIndicators.AlternativeView = alternativeView;
		}

		/// <summary>
		/// Adds the delta to the unclamped manipulationLocation, clamps a copy through
		/// ZoomLayoutHelper.a with BoundaryFeedback, and places the panel at the clamped point.
		/// Skipped for an empty delta or when zoomContent.f() is true.
		/// </summary>
		private void ApplyTranslation(ManipulationDeltaEventArgs e)
		{
			ManipulationDelta delta = e.Delta;
			if (delta.Translation.IsEmpty)
			{
				return;
			}
			if (zoomContent.f())
			{
				return;
			}
			Point point = manipulationLocation;
			point.Offset(e.Delta.Translation);
			manipulationLocation = point;
			Point point2 = ZoomLayoutHelper.a(new Rectangle(point, zoomContent.Size), container.ClientSize, BoundaryFeedback, LayoutMode);
			// During inertia the first boundary hit records the time only when every moving axis
			// was clamped, so a diagonal fling touching one edge does not count. More than 150 ms
			// after the hit the inertia is ended.
			if (point != point2)
			{
				if (e.IsInertia)
				{
					if (!boundaryHitTime.HasValue)
					{
						Point translation = e.Delta.Translation;
						if (translation.X != 0 && translation.Y != 0)
						{
							if (point2.X != point.X && point2.Y != point.Y)
							{
								boundaryHitTime = Environment.TickCount;
							}
						}
						else if (translation.X != 0)
						{
							if (point2.X != point.X)
							{
								boundaryHitTime = Environment.TickCount;
							}
						}
						else if (translation.Y != 0 && point2.Y != point.Y)
						{
							boundaryHitTime = Environment.TickCount;
						}
					}
					else if (Environment.TickCount - boundaryHitTime.Value > 150)
					{
						e.Complete();
					}
				}
				// Standard feedback reports the overshoot: unclamped X 30 with clamped X 0 gives
				// (30, 0).
				if (BoundaryFeedback == BoundaryFeedbackMode.Standard)
				{
					int overshootX = point.X - point2.X;
					int overshootY = point.Y - point2.Y;
					e.ApplyPanningFeedback(new Point(overshootX, overshootY));
				}
				// Only the panel gets the clamped point; manipulationLocation keeps the unclamped
				// one.
				point = point2;
			}
			zoomContent.Location = point;
		}

		/// <summary>
		/// Passes the zoom and zoomOrigin to zoomContent.e, takes the overlay location for a bitmap
		/// preview or, with align, a laid-out location for an alternative one, disposes and hides
		/// the overlay image, then arranges the panel. ZoomChanged fires only when zoomContent.g()
		/// changed.
		/// </summary>
		internal void ApplyZoomRect(float zoom, Rectangle bounds, bool align = false, bool animate = true)
		{
			float oldZoom = zoomContent.g();
			zoomContent.e(zoom, zoomOrigin);
			if (!alternativeView.IsAlternativeActive)
			{
				zoomContent.Location = bounds.Location;
			}
			else if (align)
			{
				Point location = ZoomLayoutHelper.a(zoomContent.Bounds, container.ClientSize, LayoutMode);
				zoomContent.Location = location;
			}
			if (alternativeView.Image != null)
			{
				alternativeView.Image.Dispose();
				alternativeView.Image = null;
			}
			alternativeView.Visible = false;
			ArrangeContent(animate);
			if (oldZoom != zoomContent.g())
			{
				RaiseZoomChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Returns without moving when animate is set and BeginControlAnimation returns false;
		/// otherwise the panel is placed at the laid-out point and DropDownCloser.a runs.
		/// </summary>
		private void ArrangeContent(bool animate)
		{
			Point point = ZoomLayoutHelper.a(zoomContent.Bounds, container.ClientSize, LayoutMode);
			if (zoomContent.Location != point)
			{
				if (animate && !animator.BeginControlAnimation(zoomContent, point))
				{
					return;
				}
				zoomContent.Location = point;
				DropDownCloser.a();
			}
			else
			{
				DropDownCloser.a();
			}
		}

		/// <summary>
		/// The animator is unhooked and disposed before AttachContent(null); AttachContent checks
		/// it for null, so this order works.
		/// </summary>
		public void Dispose()
		{
			if (animator != null)
			{
				animator.RemoveAnimationStarting(new EventHandler(OnAnimationCompleted));
				animator.RemoveAnimationStarting(new EventHandler<AnimationStartingEventArgs>(OnAnimatorAnimationStarting));
				animator.Dispose();
				animator = null;
			}
			AttachContent(null);
		}

		/// <summary>
		/// Forwards to the binder only while content is attached; ResumeBinding follows the same
		/// rule.
		/// </summary>
		internal void PauseBinding()
		{
			if (binder != null && hostControl != null)
			{
				binder.h();
			}
		}

		internal void ResumeBinding()
		{
			if (binder != null && hostControl != null)
			{
				binder.g();
			}
		}

		private void OnAnimatorAnimationStarting(object sender, AnimationStartingEventArgs e)
		{
			RaiseAnimationStarting(e);
		}

		private void OnAnimationCompleted(object sender, EventArgs e)
		{
			RaiseViewChanged(e);
		}

		/// <summary>
		/// Ensures an overlay with an image for animated zooms, capturing a bitmap when needed.
		/// Returns false when zoomContent.f() is true, no overlay exists (NoPreview or no
		/// container) or the capture fails.
		/// </summary>
		private bool PreparePreview()
		{
			if (zoomContent.f())
			{
				return false;
			}
			EnsurePreviewView();
			if (alternativeView == null)
			{
				return false;
			}
			bool prepared = true;
			if (alternativeView.Image == null)
			{
				prepared = CapturePreviewImage();
			}
			if (prepared)
			{
				DropDownCloser.b();
			}
			return prepared;
		}

		/// <summary>
		/// Acts only while a preview image exists: aligns the overlay to the panel, disposes the
		/// image, hides it and re-syncs the overlay with PreviewMode.
		/// </summary>
		private void HidePreview()
		{
			if (alternativeView != null && alternativeView.Image != null)
			{
				alternativeView.Bounds = zoomContent.Bounds;
				alternativeView.Image.Dispose();
				alternativeView.Image = null;
				alternativeView.Visible = false;
				EnsurePreviewView();
				DropDownCloser.a();
			}
		}

		/// <summary>
		/// Without content only pendingZoom changes, and ZoomChanged fires if it differed.
		/// Otherwise running animations are cancelled and the anchor cleared; with animate and a
		/// preview the overlay is animated and the panel changes only when BeginScrollAnimation
		/// returns true. The value is not clamped here.
		/// </summary>
		public void ZoomTo(float zoom, bool animate = false)
		{
			if (container == null || zoomContent == null)
			{
				if (pendingZoom != zoom)
				{
					pendingZoom = zoom;
					RaiseZoomChanged(EventArgs.Empty);
				}
				return;
			}
			animator.CancelAnimation();
			if (alternativeView != null)
			{
				alternativeView.AnchorPoint = null;
			}
			float oldZoom = zoomContent.g();
			bool proceed = true;
			if (animate && PreparePreview())
			{
				// The target size scales the overlay bounds from its scale to the requested zoom;
				// CenterWhenSmaller with MiddleCenter lays out with None instead.
				Size value = new Size(ControlScaler.ScaleInt(alternativeView.Bounds.Width, alternativeView.Scale, zoom), ControlScaler.ScaleInt(alternativeView.Bounds.Height, alternativeView.Scale, zoom));
				Point target;
				if(CenterWhenSmaller && LayoutMode == InnerPanelLayoutMode.MiddleCenter)
				{
					target = ZoomLayoutHelper.a(new Rectangle(alternativeView.Bounds.Location, value), container.ClientSize, InnerPanelLayoutMode.None);
				}
				else
				{
					target = ZoomLayoutHelper.a(new Rectangle(alternativeView.Bounds.Location, value), container.ClientSize, LayoutMode);
				}
				proceed = animator.BeginScrollAnimation(alternativeView, new Point(target.X - alternativeView.Bounds.X, target.Y - alternativeView.Bounds.Y), zoom, null, this);
			}
			if (proceed)
			{
				zoomContent.e(zoom, Point.Empty);
				if(CenterWhenSmaller && LayoutMode == InnerPanelLayoutMode.MiddleCenter)
				{
					suppressSizeChanged = true;
					binder.d(new Rectangle(clientControl.PointToScreen(Point.Empty), zoomContent.Size));
					suppressSizeChanged = false;
				}
				if(CenterWhenSmaller && LayoutMode == InnerPanelLayoutMode.MiddleCenter && alternativeView != null && alternativeView.Visible)
				{
					zoomContent.Location = ZoomLayoutHelper.a(zoomContent.Bounds, container.ClientSize, InnerPanelLayoutMode.None);
				}
				else
				{
					zoomContent.Location = ZoomLayoutHelper.a(zoomContent.Bounds, container.ClientSize, LayoutMode);
				}
				HidePreview();
			}
			if (oldZoom != zoomContent.g())
			{
				RaiseZoomChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Ignored without content. The location is clamped with Standard feedback whatever
		/// BoundaryFeedback is, and the panel moves unless animate is set and BeginControlAnimation
		/// returns false.
		/// </summary>
		public void MoveTo(Point location, bool animate = false)
		{
			if (zoomContent == null || container == null)
			{
				return;
			}
			// A running zoom animation is finished before the move. Any other kind is
			// cancelled.
			if (animator.IsRunning && animator.GetMode() == AnimationKind.Zoom)
			{
				animator.CompleteIfRunning();
			}
			else
			{
				animator.CancelAnimation();
			}
			Point point = ZoomLayoutHelper.a(new Rectangle(location, zoomContent.Size), container.ClientSize, BoundaryFeedbackMode.Standard, LayoutMode);
			if (zoomContent.Location != point && (!animate || animator.BeginControlAnimation(zoomContent, point)))
			{
				zoomContent.Location = point;
			}
		}

		/// <summary>
		/// Creates the popup once and shows it; later calls ignore the arguments. Throws when
		/// zoomContent.f() is true and expects the host control to be a Form. With no arguments the
		/// popup is a third of the client size, placed beside the host form or its MDI parent, with
		/// tracking on; any argument turns tracking off. Returns null without content or popup.
		/// </summary>
		public Form ShowPopup(FormStartPosition? startPosition, Size? size, Point? location)
		{
			if (hostControl != null && zoomContent != null)
			{
				if (popupForm == null)
				{
					if (zoomContent.f())
					{
						throw new InvalidOperationException(Localization.Strings.MdiForm);
					}
					popupForm = new OverviewForm();
					if (!startPosition.HasValue && !size.HasValue && !location.HasValue)
					{
						popupForm.StartPosition = FormStartPosition.Manual;
						popupForm.ClientSize = new Size(clientControl.Width / 3, clientControl.Height / 3);
						if ((hostControl as Form).IsMdiChild)
						{
							popupForm.Location = GetPopupLocation(popupForm.Size, (hostControl as Form).MdiParent);
						}
						else
						{
							popupForm.Location = GetPopupLocation(popupForm.Size, hostControl as Form);
						}
						popupForm.IsTracking = true;
					}
					else
					{
						popupForm.IsTracking = false;
						if (size.HasValue)
						{
							popupForm.Size = size.Value;
						}
						// An explicit location wins over the start position; CenterParent is
						// computed here instead of left to the form.
						if (location.HasValue)
						{
							popupForm.StartPosition = FormStartPosition.Manual;
							popupForm.Location = location.Value;
						}
						else if (FormStartPosition.CenterParent == startPosition)
						{
							popupForm.StartPosition = FormStartPosition.Manual;
							if ((hostControl as Form).IsMdiChild)
							{
								popupForm.Location = GetPopupLocation(popupForm.Size, (hostControl as Form).MdiParent, true);
							}
							else
							{
								popupForm.Location = GetPopupLocation(popupForm.Size, hostControl as Form, true);
							}
						}
						else if (startPosition.HasValue)
						{
							popupForm.StartPosition = startPosition.Value;
						}
					}
					popupForm.Attach(hostControl as Form, zoomContent, alternativeView, this, container);
					popupForm.Disposed += OnPopupDisposed;
					popupForm.Owner = (hostControl as Form);
				}
				NativeMethods.ShowWindow(popupForm.Handle, 4);
			}
			return popupForm;
		}

		private void OnPopupDisposed(object sender, EventArgs e)
		{
			popupForm.Disposed -= OnPopupDisposed;
			popupForm = null;
		}

		/// <summary>
		/// Closing leads to disposal, which clears popupForm through OnPopupDisposed.
		/// </summary>
		public void ClosePopup()
		{
			if (popupForm != null)
			{
				popupForm.Close();
			}
		}

		/// <summary>
		/// Computes the panel size and location at the snapped zoom, shifting by the difference
		/// between zoomOrigin and its scaled value so that point stays put, and passes them to the
		/// popup. Skipped when the snapped value falls outside [1, MaxZoom].
		/// </summary>
		private void UpdatePopupView(float zoom)
		{
			float snappedZoom = ZoomLayoutHelper.a(zoom, MaxZoom, SnapZoomLevels, SnapThreshold);
			if (snappedZoom > MaxZoom || snappedZoom < 1f)
			{
				return;
			}
			Size size = default(Size);
			size.Width = ControlScaler.ScaleInt(zoomContent.Width, zoomContent.g(), snappedZoom);
			size.Height = ControlScaler.ScaleInt(zoomContent.Height, zoomContent.g(), snappedZoom);
			Point location = zoomContent.Location;
			location.Offset(zoomOrigin.X - ControlScaler.ScaleInt(zoomOrigin.X, zoomContent.g(), snappedZoom), zoomOrigin.Y - ControlScaler.ScaleInt(zoomOrigin.Y, zoomContent.g(), snappedZoom));
			location = ZoomLayoutHelper.a(new Rectangle(location, size), container.ClientSize, LayoutMode);
			popupForm.UpdateView(size, location);
		}

		/// <summary>
		/// Centered over the owner when requested. Otherwise a borderless owner covering its screen
		/// gets the popup at the screen's bottom-right, unclamped. When the popup is wider than the
		/// room left of the owner, as with width 300 and owner X 100 on an area starting at 0, it
		/// aligns to the owner's bottom-right; else it sits left of the owner, top-aligned.
		/// </summary>
		private Point GetPopupLocation(Size popupSize, Form owner, bool center = false)
		{
			if (owner == null)
			{
				return Point.Empty;
			}
			Rectangle workingArea = Screen.FromControl(owner).WorkingArea;
			Rectangle bounds = Screen.FromControl(owner).Bounds;
			int x;
			int y;
			if (center)
			{
				x = owner.Location.X + (owner.Size.Width - popupSize.Width) / 2;
				y = owner.Location.Y + (owner.Size.Height - popupSize.Height) / 2;
			}
			else
			{
				if (owner.FormBorderStyle == FormBorderStyle.None && owner.Width + owner.Location.X >= bounds.Width + bounds.Location.X && owner.Height + owner.Location.Y >= bounds.Height + bounds.Location.Y && owner.Location.X <= bounds.Location.X && owner.Location.Y <= bounds.Location.Y)
				{
					return new Point(bounds.X + bounds.Width - popupSize.Width, bounds.Y + bounds.Height - popupSize.Height);
				}
				if (popupSize.Width > owner.Location.X - workingArea.X)
				{
					x = owner.Location.X + owner.Size.Width - popupSize.Width;
					y = owner.Location.Y + owner.Size.Height - popupSize.Height;
				}
				else
				{
					x = owner.Location.X - popupSize.Width;
					y = owner.Location.Y;
				}
			}
			// Left and top are clamped first, then the right and bottom shifts, so a popup wider
			// than the area ends with its right edge at the area edge.
			if (x < workingArea.X)
			{
				x = workingArea.X;
			}
			if (y < workingArea.Y)
			{
				y = workingArea.Y;
			}
			if (x + popupSize.Width > workingArea.X + workingArea.Width)
			{
				x -= x + popupSize.Width - (workingArea.X + workingArea.Width);
			}
			if (y + popupSize.Height > workingArea.Y + workingArea.Height)
			{
				y -= y + popupSize.Height - (workingArea.Y + workingArea.Height);
			}
			return new Point(x, y);
		}

		/// <summary>
		/// Only when zoomed and not already saved: keeps location and zoom, covers the container
		/// with a picture of it, and resets zoom to 1. At zoom 1 nothing happens, so ExitFullScreen
		/// then does nothing either.
		/// </summary>
		public void EnterFullScreen()
		{
			if (CurrentZoom != 1f && snapshot == null)
			{
				savedLocation = ContentLocation;
				savedZoom = CurrentZoom;
				snapshot = CreateSnapshot();
				SetZoom(1f);
			}
		}

		public void ExitFullScreen()
		{
			if (snapshot != null)
			{
				// Zoom is restored before location because MoveTo clamps using the panel size at
				// the restored zoom.
				SetZoom(savedZoom);
				ContentLocation = savedLocation;
				RemoveSnapshot(snapshot);
				snapshot = null;
			}
		}

		/// <summary>
		/// The picture box takes the client control's size and is brought to front, so the reset to
		/// zoom 1 happens behind it.
		/// </summary>
		private PictureBox CreateSnapshot()
		{
			PictureBox pictureBox = new PictureBox
			{
				Image = ImageHelper.CaptureControl(container),
				Size = clientControl.Size
			};
			container.Controls.Add(pictureBox);
			pictureBox.Visible = true;
			pictureBox.BringToFront();
			return pictureBox;
		}

		private void RemoveSnapshot(PictureBox pictureBox)
		{
			if (pictureBox != null)
			{
				container.Controls.Remove(pictureBox);
				pictureBox.Dispose();
			}
		}

		public Rectangle GetAutoShowBounds(Control control)
		{
			return inputPanelPositioner.GetControlBoundsInHost(control);
		}

		private void OnInputPanelAutoShowing(object sender, ControlAutoShowingEventArgs e)
		{
			RaiseControlAutoShowing(e);
		}

		/// <summary>
		/// Each raiser invokes its event only when it has subscribers.
		/// </summary>
		protected virtual void RaiseZoomChanged(EventArgs e)
		{
			this.ZoomChanged?.Invoke(this, e);
		}

		protected virtual void RaiseControlAutoShowing(ControlAutoShowingEventArgs e)
		{
			this.ControlAutoShowing?.Invoke(this, e);
		}

		protected virtual void RaiseAnimationStarting(AnimationStartingEventArgs e)
		{
			this.AnimationStarting?.Invoke(this, e);
		}

		protected virtual void RaiseViewChanged(EventArgs e)
		{
			this.ViewChanged?.Invoke(this, e);
		}

	}
}
