/*
 * Adds zoom, pan and scroll behaviour to every form the application opens. A static 500 ms
 * WinForms timer starts when the first non-design-mode instance is built and is destroyed when the
 * last live instance is disposed. On each tick it scans Application.OpenForms and skips forms that
 * are blocked, already registered, mid-attach, hosted inside other controls, or of excluded types.
 * For each remaining form, the most recently created instance builds a C1Zoom, copies its own
 * settings into it, and raises C1ZoomAttaching on every live instance; any handler can cancel.
 * Static dictionaries keyed by form hold attaching, attached, blocked and registered state, and
 * they are shared by all instances.
 */
using C1.Util.Licensing;
using C1.Win.TouchToolKit.Common;
using C1.Win.TouchToolKit.Localization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Collections.ObjectModel;
namespace C1.Win.TouchToolKit
{
	/// <summary>
	/// Component holding zoom settings that are copied into a new C1Zoom for each newly found form;
	/// live instances share the static per-form caches and the single observer timer.
	/// </summary>
	[C1Description("C1ApplicationZoom", "Adds zoom gesture to all forms of an application.")]
	[ToolboxItem(true)]
	[DefaultEvent("OnC1ZoomAttaching")]
	[ToolboxItemFilter("System.Windows.Forms.UserControl", ToolboxItemFilterType.Prevent)]
	[Designer("C1.Win.Design.C1ComponentDesigner, C1.Win.Design.6, Version=6.0.20223.584")]
	[ToolboxBitmap(typeof(C1ApplicationZoom), "ApplicationZoom.png")]
	public class C1ApplicationZoom : Component
	{
		/// <summary>
		/// 创建 C1ApplicationZoom 实例。
		/// </summary>
		public C1ApplicationZoom()
		{
			ProviderInfo.Validate(typeof(C1ApplicationZoom), this);
			// In design mode the instance is neither counted nor allowed to start the timer, so a
			// designer surface never attaches zooms to its own forms.
			if (!C1.Win.Design.DesignUtil.IsInDesignMode())
			{
				// Registration comes before TryCreate, so the first tick already sees at least one
				// instance; with none, the tick returns early.
				ReferenceCounter.Add(this);
				if (FormObserver == null)
				{
					TryCreate();
				}
			}
		}

		/// <summary>
		/// 通过指定容器创建 C1ApplicationZoom 实例。
		/// </summary>
		/// <param name="container">指定容器。</param>
		public C1ApplicationZoom(IContainer container)
			: this()
		{
			// this() runs first, so an instance is counted and the timer may already be running
			// before the container owns it.
			container.Add(this);
		}

		/// <summary>
		/// Forms whose C1Zoom was registered through RegisterZoom; the observer skips them, and
		/// GetC1Zoom reads from here.
		/// </summary>
		private static Dictionary<Form, C1Zoom> gobleCache;
		/// <summary>
		/// Forms whose attach was cancelled; only the key matters, and the value is always null. An
		/// entry stays until the form closes or DetachForm runs, so the tick does not offer such a
		/// form again.
		/// </summary>
		private static Dictionary<Form, object> blockedForms;
		/// <summary>
		/// Forms whose zoom finished attaching; DetachForm uses an entry here to raise
		/// C1ZoomDetached with the matching zoom.
		/// </summary>
		private static Dictionary<Form, C1Zoom> attachedCache;
		/// <summary>
		/// Forms whose zoom is being created while attaching handlers run; the tick skips them so
		/// one form cannot get a second zoom in the meantime.
		/// </summary>
		private static Dictionary<Form, C1Zoom> attachingCache;

		/// <summary>
		/// Each cache getter creates its dictionary on first use, so callers never see a null
		/// dictionary.
		/// </summary>
		private static Dictionary<Form, C1Zoom> GobleCache
		{
			get
			{
				if (gobleCache == null)
				{
					gobleCache = new Dictionary<Form, C1Zoom>();
				}
				return gobleCache;
			}
		}

		private static Dictionary<Form, object> BlockedForms
		{
			get
			{
				if (blockedForms == null)
				{
					blockedForms = new Dictionary<Form, object>();
				}
				return blockedForms;
			}
		}

		private static Dictionary<Form, C1Zoom> AttachedCache
		{
			get
			{
				if (attachedCache == null)
				{
					attachedCache = new Dictionary<Form, C1Zoom>();
				}
				return attachedCache;
			}
		}

		private static Dictionary<Form, C1Zoom> AttachingCache
		{
			get
			{
				if (attachingCache == null)
				{
					attachingCache = new Dictionary<Form, C1Zoom>();
				}
				return attachingCache;
			}
		}

		/// <summary>
		/// Live non-design-mode instances in construction order. Every instance receives the attach
		/// and detach events, but only the last one decides the settings of new zooms.
		/// </summary>
		private static List<C1ApplicationZoom> ReferenceCounter
		{
			get
			{
				if (referenceCounter == null)
				{
					referenceCounter = new List<C1ApplicationZoom>();
				}
				return referenceCounter;
			}
		}

		private bool allowPinchZoom = true;
		/// <summary>
		/// 指定窗体是否可以进行手势缩放。
		/// </summary>
		[DefaultValue(true)]
		[C1Category("Behavior")]
		[C1Description("C1ApplicationZoom.AllowPinchZoom", "Indicates whether the form can perform gesture zoom.")]
		public bool AllowPinchZoom
		{
			get
			{
				return this.allowPinchZoom;
			}
			set
			{
				this.allowPinchZoom = value;
			}
		}
		private float maxZoomFactor = 4f;
		/// <summary>
		/// 指定窗体最大缩放倍数。
		/// </summary>
		[TypeConverter(typeof(DefaultScaleProvider))]
		[C1Description("C1ApplicationZoom.MaxZoomFactor", "Specifies the maximum zoom factor of the form.")]
		[C1Category("Layout")]
		[DefaultValue(4f)]
		public float MaxZoomFactor
		{
			get
			{
				return this.maxZoomFactor;
			}
			set
			{
				// Inclusive range 1 to 4: for example 4 and 1 are accepted, while 4.5 or 0.9
				// throws and keeps the previous value.
				if ((value > 4f) || (value < 1f))
				{
					throw ExceptionHelper.CreateExceptionForArgumentOutOfRange<float>("MaxZoomFactor", value, 1f, 4f, true);
				}
				this.maxZoomFactor = value;
			}
		}
		private bool allowDoubleTapZoom = false;
		/// <summary>
		/// 指定是否允许双击缩放。
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Behavior")]
		[C1Description("C1ApplicationZoom.AllowDoubleTapZoom", "Indicates whether allow double tap to zoom.")]
		public bool AllowDoubleTapZoom
		{
			get
			{
				return this.allowDoubleTapZoom;
			}
			set
			{
				this.allowDoubleTapZoom = value;
			}
		}

		private bool allowMouseWheelZoom = false;
		/// <summary>
		/// 指定是否允许鼠标滚轮缩放。
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Behavior")]
		[C1Description("C1ApplicationZoom.AllowMouseWheelZoom", "Indicates whether allow user to zoom by mouse wheel.")]
		public bool AllowMouseWheelZoom
		{
			get
			{
				return this.allowMouseWheelZoom;
			}
			set
			{
				this.allowMouseWheelZoom = value;
			}
		}

		/// <summary>
		/// Default combines two flags: the plain wheel scrolls vertically and Shift plus wheel
		/// scrolls horizontally.
		/// </summary>
		private MouseWheelScrollMode allowMouseWheelScroll = MouseWheelScrollMode.VerticalScrollByWheel | MouseWheelScrollMode.HorizontalScrollByShiftWheel;
		/// <summary>
		/// 指定是否允许通过鼠标滚轮滚动。
		/// </summary>
		[DefaultValue(MouseWheelScrollMode.VerticalScrollByWheel | MouseWheelScrollMode.HorizontalScrollByShiftWheel)]
		[C1Description("C1ApplicationZoom.AllowMouseWheelScroll", "Indicates whether allow user to scroll by mouse wheel.")]
		[C1Category("Behavior")]
		public MouseWheelScrollMode AllowMouseWheelScroll
		{
			get
			{
				return this.allowMouseWheelScroll;
			}
			set
			{
				this.allowMouseWheelScroll = value;
			}
		}

		private ZoomPreviewMode zoomPreviewMode = ZoomPreviewMode.Bitmap;
		/// <summary>
		/// 指定缩放时预览窗体的模式。
		/// </summary>
		[DefaultValue(ZoomPreviewMode.Bitmap)]
		[C1Category("Appearance")]
		[C1Description("C1ApplicationZoom.ZoomPreviewMode", "Identifies the mode that determines how to preview the form when gesture zooming.")]
		public ZoomPreviewMode ZoomPreviewMode
		{
			get
			{
				return this.zoomPreviewMode;
			}
			set
			{
				this.zoomPreviewMode = value;
			}
		}
		/// <summary>
		/// Get-only; designers serialize its contents, and SetDefaultValueToC1Zoom copies three of
		/// its values into each zoom.
		/// </summary>
		private AlternativeContentSettings alternativeContentSettings = new AlternativeContentSettings();
		/// <summary>
		/// 指定窗体缩放时显示缩放倍数的方式。
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Appearance")]
		[C1Description("C1ApplicationZoom.AlternativeContentSettings", "Indicates how to display zoom factor when gesture zooming.")]
		public AlternativeContentSettings AlternativeContentSettings
		{
			get
			{
				return this.alternativeContentSettings;
			}
		}

		private BoundaryFeedbackMode boundaryFeedbackMode = BoundaryFeedbackMode.Split;
		/// <summary>
		/// 指定滚动到内容边界时的视觉反馈模式。
		/// </summary>
		[DefaultValue(BoundaryFeedbackMode.Split)]
		[C1Category("Behavior")]
		[C1Description("C1ApplicationZoom.BoundaryFeedbackMode", "Specifies how to show visual feedback when scroll reach end point.")]
		public BoundaryFeedbackMode BoundaryFeedbackMode
		{
			get
			{
				return this.boundaryFeedbackMode;
			}
			set
			{
				this.boundaryFeedbackMode = value;
			}
		}

		private bool allowPanScroll = true;
		/// <summary>
		/// 指定窗体是否可以进行手势滚动。
		/// </summary>
		[C1Description("C1ApplicationZoom.AllowPanScroll", "Indicates whether the form can perform pan gesture.")]
		[C1Category("Behavior")]
		[DefaultValue(true)]
		public bool AllowPanScroll
		{
			get
			{
				return this.allowPanScroll;
			}
			set
			{
				this.allowPanScroll = value;
			}
		}

		private bool allowZoomByResize = true;
		/// <summary>
		/// 指定窗体调整大小会不会携带缩放。
		/// </summary>
		[C1Description("C1ApplicationZoom.AllowZoomByResize", "Indicates whether zoom form when resizing form.")]
		[C1Category("Behavior")]
		[DefaultValue(true)]
		public bool AllowZoomByResize
		{
			get
			{
				return this.allowZoomByResize;
			}
			set
			{
				this.allowZoomByResize = value;
			}
		}


		private bool allowResizeByZoom = false;
		/// <summary>
		/// 指定窗体缩放后会不会携带大小。
		/// </summary>
		[C1Description("C1ApplicationZoom.AllowResizeByZoom", "Indicates whether resize form when zooming form.")]
		[C1Category("Behavior")]
		[DefaultValue(false)]
		public bool AllowResizeByZoom
		{
			get
			{
				return this.allowResizeByZoom;
			}
			set
			{
				this.allowResizeByZoom = value;
			}
		}

		private ScrollIndicatorMode scrollIndicatorMode = ScrollIndicatorMode.ScrollIndicator;
		/// <summary>
		/// 指定指示当前滚动位置的模式。
		/// </summary>
		[C1Description("C1ApplicationZoom.ScrollIndicatorMode", "Specifies which mode to indicate current scroll location.")]
		[C1Category("Layout")]
		[DefaultValue(ScrollIndicatorMode.ScrollIndicator)]
		public ScrollIndicatorMode ScrollIndicatorMode
		{
			get
			{
				return this.scrollIndicatorMode;
			}
			set
			{
				this.scrollIndicatorMode = value;
			}
		}

		private bool isHorizontalRailEnabled = true;
		/// <summary>
		/// 指定是否启用水平方向的滚动导轨。
		/// </summary>
		[C1Description("C1ApplicationZoom.IsHorizontalRailEnabled", "Specifies whether the scroll rail is enabled for the horizontal axis.")]
		[DefaultValue(true)]
		[C1Category("Behavior")]
		public bool IsHorizontalRailEnabled
		{
			get
			{
				return this.isHorizontalRailEnabled;
			}
			set
			{
				this.isHorizontalRailEnabled = value;
			}
		}
		private bool isVerticalRailEnabled = true;
		/// <summary>
		/// 指定是否启用垂直方向的滚动导轨。
		/// </summary>
		[C1Description("C1ApplicationZoom.IsVerticalRailEnabled", "Specifies whether the scroll rail is enabled for the vertical axis.")]
		[DefaultValue(true)]
		[C1Category("Behavior")]
		public bool IsVerticalRailEnabled
		{
			get
			{
				return this.isVerticalRailEnabled;
			}
			set
			{
				this.isVerticalRailEnabled = value;
			}
		}

		private bool autoShowControl = false;
		/// <summary>
		/// 指定是否在软键盘弹出或控件获取焦点时自动滚动到响应的控件。
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1ApplicationZoom.AutoShowControl", "Indicates whether the form can auto show current control when touch keyboard show or control get focus.")]
		[DefaultValue(false)]
		public bool AutoShowControl
		{
			get
			{
				return this.autoShowControl;
			}
			set
			{
				this.autoShowControl = value;
			}
		}
		private bool keepAspectRatio = false;
		/// <summary>
		/// 指定调整窗体大小时是否维持窗体宽高比。
		/// </summary>
		[C1Description("C1ApplicationZoom.KeepAspectRatio", "Indicates whether to keep aspect ratio when resize the form.")]
		[DefaultValue(false)]
		[C1Category("Layout")]
		public bool KeepAspectRatio
		{
			get
			{
				return this.keepAspectRatio;
			}
			set
			{
				this.keepAspectRatio = value;
			}
		}
		private FullScreenMode fullScreenMode = FullScreenMode.None;
		/// <summary>
		/// 指定窗体是否可以进入全屏模式。
		/// </summary>
		[DefaultValue(FullScreenMode.None)]
		[C1Category("Layout")]
		[C1Description("C1ApplicationZoom.FullScreenMode", "Specifies which full screen mode used by owner form.")]
		public FullScreenMode FullScreenMode
		{
			get
			{
				return this.fullScreenMode;
			}
			set
			{
				this.fullScreenMode = value;
			}
		}
		/// <summary>
		/// Color.Empty is the default and is passed as is to each new zoom.
		/// </summary>
		private Color backColor = Color.Empty;
		/// <summary>
		/// 指定窗体小于视图时剩下空白的区域显示的背景色。
		/// </summary>
		[DefaultValue(typeof(Color), "")]
		[C1Description("C1ApplicationZoom.BackColor", "The background color of blank areas in Form when to zoom and scroll.")]
		[C1Category("Appearance")]
		public Color BackColor
		{
			get
			{
				return this.backColor;
			}
			set
			{
				this.backColor = value;
			}
		}
		private Image backgroundImage = null;
		/// <summary>
		/// 指定窗体小于视图时剩下空白的区域显示的背景图。
		/// </summary>
		[DefaultValue(null)]
		[C1Description("C1ApplicationZoom.BackgroundImage", "The background image used for blank areas in Form when to zoom and scroll.")]
		[C1Category("Appearance")]
		public Image BackgroundImage
		{
			get
			{
				return this.backgroundImage;
			}
			set
			{
				this.backgroundImage = value;
			}
		}
		private ImageLayout backgroundImageLayout = ImageLayout.Tile;
		/// <summary>
		/// 指定窗体背景图的布局方式.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1ApplicationZoom.BackgroundImageLayout", "The background image layout used for blank areas in Form when to zoom and scroll.")]
		[DefaultValue(ImageLayout.Tile)]
		public ImageLayout BackgroundImageLayout
		{
			get
			{
				return this.backgroundImageLayout;
			}
			set
			{
				this.backgroundImageLayout = value;
			}
		}


		/// <summary>
		/// Each entry is cloned into every new zoom, so later edits here do not reach zooms that
		/// are already attached.
		/// </summary>
		private List<ControlBar> controlBars = new List<ControlBar>();
		/// <summary>
		/// 获取添加到缩放窗体上的用于固定某个控件的对象。
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Misc")]
		[C1Description("C1ApplicationZoom.ControlBars", "Indicates the collection of ControlBars contained within the GcZoom.")]
		public List<ControlBar> ControlBars
		{
			get
			{
				return this.controlBars;
			}
		}
		/// <summary>
		/// Only registered forms count; a form that is merely attached or attaching returns false.
		/// </summary>
		internal static bool HasZoom(System.Windows.Forms.Form form)
		{
			return GobleCache.ContainsKey(form);
		}
		internal static void RegisterZoom(System.Windows.Forms.Form form, C1Zoom zoom)
		{
			// A form can be registered once; a second call for the same form throws and leaves the
			// first zoom in place.
			if (GobleCache.ContainsKey(form))
			{
				throw new InvalidOperationException("");
			}
			GobleCache.Add(form, zoom);
		}
		/// <summary>
		/// Clears every cache entry for the form. Only a form in AttachedCache raises
		/// C1ZoomDetached, on every live instance, before its entry is removed, so handlers can
		/// still look the zoom up through the event arguments.
		/// </summary>
		internal static void DetachForm(System.Windows.Forms.Form form)
		{
			if (BlockedForms.ContainsKey(form))
			{
				BlockedForms.Remove(form);
			}
			if (GobleCache.ContainsKey(form))
			{
				GobleCache.Remove(form);
			}
			if (AttachingCache.ContainsKey(form))
			{
				AttachingCache.Remove(form);
			}
			if (AttachedCache.ContainsKey(form))
			{
				var args = new C1ZoomDetachedEventArgs(AttachedCache[form], form);
				for (int i = 0; i < ReferenceCounter.Count; i++)
				{
					ReferenceCounter[i].OnC1ZoomDetached(args);
				}
				AttachedCache.Remove(form);
			}
		}

		/// <summary>
		/// 获取窗体对应的C1Zoom。
		/// </summary>
		/// <param name="form">指定窗体。</param>
		/// <returns>获取窗体对应的C1Zoom属性。</returns>
		public static C1Zoom GetC1Zoom(Form form)
		{
			C1Zoom zoom;
			// Returns null for any form that was never registered, including forms that are
			// attached but not registered.
			if (GobleCache.TryGetValue(form, out zoom))
			{
				return zoom;
			}
			return null;
		}

		internal static C1Zoom GetZoom(Form form)
		{
			return GetC1Zoom(form);
		}

		/// <summary>
		/// 清理所有资源。
		/// </summary>
		/// <param name="disposing">是否释放托管资源。</param>
		protected override void Dispose(bool disposing)
		{
			// The attaching cache is static, so disposing any instance empties it for all
			// instances.
			if (attachingCache != null)
			{
				attachingCache.Clear();
			}
			if (ReferenceCounter.Contains(this))
			{
				ReferenceCounter.Remove(this);
			}
			// The timer is stopped only after the last counted instance is gone; disposing one of
			// several instances leaves observation running.
			if (ReferenceCounter.Count == 0)
			{
				Destroy();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// 创建并显示 C1.Win.C1TouchToolKit.4.5.2 的 “关于” 对话框。
		/// </summary>
		public void AboutBox()
		{
			ProviderInfo.ShowAboutBox(this);
		}

		/// <summary>
		/// Backing list handed out by ZoomSnapPoints; its contents are copied into each new zoom.
		/// </summary>
		System.Collections.Generic.List<System.Single> ZoomSnapPointsList = new System.Collections.Generic.List<System.Single>();
		/// <summary>
		/// Default snap distance of 0.05; for example, a pinch that ends at 1.96 with a snap point
		/// at 2 is within that distance.
		/// </summary>
		System.Single ZoomSnapDistanceValue = 0.05f;
		/// <summary>
		/// 指定视图缩放倍数，当缩放结束时视图缩放倍数会尝试自动设置为指定的值。
		/// </summary>
		[C1Description("C1ApplicationZoom.ZoomSnapPoints", "When zoom ending, the result zoom factor will try to snap to a value in this property.")]
		[C1Category("Behavior")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("System.ComponentModel.Design.CollectionEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
		[MergableProperty(false)]
		public System.Collections.Generic.List<System.Single> ZoomSnapPoints
		{
			get
			{
				return this.ZoomSnapPointsList;
			}
		}
		/// <summary>
		/// 指定视图缩放倍数与指定缩放倍数最小的距离，这个距离可以使当前视图缩放倍数自动设置为指定的缩放倍数。
		/// </summary>
		[TypeConverter(typeof(NearOneScaleProvider))]
		[C1Category("Behavior")]
		[DefaultValue(0.05f)]
		[C1Description("C1ApplicationZoom.ZoomSnapDistance", "Specifies the minimum distance that can cause current zoom factor snap to a zoom factor in ZoomSnapPoints.")]
		public System.Single ZoomSnapDistance
		{
			get
			{
				return this.ZoomSnapDistanceValue;
			}
			set
			{
				// Only strictly positive values are stored; 0 or a negative value throws and keeps
				// the old distance.
				if (value <= ((System.Single)(0)))
				{
					throw ExceptionHelper.CreateExceptionForArgumentOutOfRange<float>("ZoomSnapDistance", value, ZoomLimits.MinSnapDistance, ((System.Single)(0)));
				}
				this.ZoomSnapDistanceValue = value;
			}
		}

		/// <summary>
		/// Policy objects are added by reference to every new zoom, so all zooms created from this
		/// instance share the same policy objects.
		/// </summary>
		private List<ZoomPolicy> zoomPolicies = new List<ZoomPolicy>();
		/// <summary>
		/// 缩放时使用的策略集合。
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1ApplicationZoom.ZoomPolicies", "Indicates the custom zoom policies for GcZoom.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("C1.Win.TouchToolKit.Design.GcZoomPolicyCollectionEditor,C1.Win.C1TouchToolKit.4.5.2, Version=6.0.20223.584, Culture=neutral, PublicKeyToken=5e531fc0479701e7", typeof(UITypeEditor))]
		[MergableProperty(false)]
		public List<ZoomPolicy> ZoomPolicies
		{
			get
			{
				return this.zoomPolicies;
			}
		}

		/// <summary>
		/// Read-only view of default policies; only their Enabled flags are copied into each zoom,
		/// matched by index.
		/// </summary>
		private DefaultZoomPolicyList defaultZoomPolicies = new DefaultZoomPolicyList();
		/// <summary>
		/// 默认缩放时使用的策略集合。
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ReadOnlyCollection<ZoomPolicy> DefaultZoomPolicies
		{
			get
			{
				return this.defaultZoomPolicies.AsReadOnly();
			}
		}

		/// <summary>
		/// One timer for the whole process; as a WinForms timer it raises Tick on the UI thread
		/// that created it.
		/// </summary>
		private static System.Windows.Forms.Timer FormObserver;
		private static List<C1ApplicationZoom> referenceCounter;

		/// <summary>
		/// Fills referenceCounter before any constructor runs, so the list exists even before the
		/// property getter is first used.
		/// </summary>
		static C1ApplicationZoom()
		{
			referenceCounter = new List<C1ApplicationZoom>();
		}

		/// <summary>
		/// 创建一个application controller observer。
		/// </summary>
		private static void TryCreate()
		{
			// Guarded so repeated construction never adds a second timer or handler.
			if (FormObserver == null)
			{
				FormObserver = new System.Windows.Forms.Timer();
				// Half-second polling: a newly shown form gets its zoom on the next tick, up to
				// 500 ms later.
				FormObserver.Interval = 500;
				FormObserver.Tick += new EventHandler(FormObserver_Tick);
				FormObserver.Start();
			}
		}

		/// <summary>
		/// 摧毁一个application controller observer。
		/// </summary>
		private static void Destroy()
		{
			if (FormObserver != null)
			{
				// The handler is unhooked before disposal and the field is cleared, so a later
				// TryCreate builds a fresh timer.
				FormObserver.Tick -= new EventHandler(FormObserver_Tick);
				FormObserver.Dispose();
				FormObserver = null;
			}
		}

		/// <summary>
		/// Polls open forms and hands each eligible one to the newest instance for attaching.
		/// </summary>
		static void FormObserver_Tick(object sender, EventArgs e)
		{
			// Any instance in design mode stops the whole tick, so no form is attached while a
			// designer is active.
			for (int i = 0; i < ReferenceCounter.Count; i++)
			{
				if (ReferenceCounter[i].DesignMode)
				{
					return;
				}
			}
			// With no live instance there is no one to create controllers or receive events.
			if (ReferenceCounter.Count <= 0)
			{
				return;
			}
			// Attaching creates the zoom's own forms (scroll indicators), which join OpenForms, so the loop
			// runs over a copy.
			foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
			{
				// Only top-level forms or MDI children are eligible; a form that is blocked,
				// registered or mid-attach is skipped, so each form is offered once.
				if (form != null && !BlockedForms.ContainsKey(form) && !GobleCache.ContainsKey(form) && !AttachingCache.ContainsKey(form) && (form.Parent == null || form.IsMdiChild))
				{
					// Excludes the property grid drop-down holder, the zoom's own helper forms,
					// and forms that CommonHelpers.IsControlInChain reports for C1ZoomPanel, so
					// zooms are not layered onto zoom internals.
					if (form.GetType().FullName != "System.Windows.Forms.PropertyGridInternal.PropertyGridView+DropDownHolder" && form.GetType() != typeof(NonActivatingBorderForm) && form.GetType() != typeof(ControlBarHostForm) && form.GetType() != typeof(OverviewForm) && !Common.CommonHelpers.IsControlInChain(form, typeof(C1ZoomPanel)))
					{
						// Marks forms for which the attach starts out cancelled; the flag becomes
						// the initial Cancel value, not a hard skip.
						bool Thirdparty = false;
						string AssemblyName = form.GetType().Assembly.GetName().Name;
						// Case-insensitive prefix match of the form's assembly name against a
						// fixed list; the first match sets the flag and ends the search.
						foreach (string prefix in new string[] { "FarPoint.Win", "GrapeCity.Win.PlusPak", "GrapeCity.Win.MultiRow", "GrapeCity.Win.Editors", "C1.Win.C1", "ActiveReports", "GrapeCity.Win.BaseGrid", "Leadtools.WinForms" })//新增第三方过滤器
						{
							if (AssemblyName.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
							{
								Thirdparty = true;
								break;
							}
						}
						if (!Thirdparty)
						{
							// Also flagged: a base type whose namespace starts with a fixed prefix
							// while both namespaces are non-empty, or any form type, base type or
							// namespace whose name contains "License".
							var nameSpace = form.GetType().Namespace;
							var baseNameSpace = form.GetType().BaseType.Namespace;
							if ((!string.IsNullOrEmpty(nameSpace) && !string.IsNullOrEmpty(baseNameSpace) && baseNameSpace.StartsWith("GrapeCity.Framework", StringComparison.OrdinalIgnoreCase))
								|| (form.GetType().Name.Contains("License") ||
								 form.GetType().BaseType.Name.Contains("License") ||
								 (!string.IsNullOrEmpty(nameSpace) && nameSpace.Contains("License")) ||
								  !string.IsNullOrEmpty(baseNameSpace) && baseNameSpace.Contains("License")))
							{
								Thirdparty = true;
							}
						}


						// Only the most recently constructed instance creates the controller and
						// supplies its settings.
						ReferenceCounter[ReferenceCounter.Count - 1].CreateControllerForAForm(form, Thirdparty);
					}
				}
			}
		}

		/// <summary>
		/// Builds and attaches one zoom for a form, or blocks the form if an attaching handler
		/// cancels.
		/// </summary>
		void CreateControllerForAForm(Form form,bool Thirdparty)
		{
			// Marshals to the form's own thread and returns, so the zoom and caches are touched on
			// that thread only.
			if (form.InvokeRequired)
			{
				form.Invoke(new Action<Form>(
					(p) =>
					{
						CreateControllerForAForm(p,Thirdparty);
					}), form);
				return;
			}


			C1Zoom zoom = new C1Zoom();
			// Settings are copied before any event is raised, so attaching handlers see and can
			// change a fully configured zoom.
			SetDefaultValueToC1Zoom(zoom);


			C1ZoomAttachingEventArgs attachingArg = new C1ZoomAttachingEventArgs(zoom, form);
			// A flagged form starts as cancelled; handlers may set Cancel to false to let it
			// attach.
			attachingArg.Cancel = Thirdparty;
			// Registering the form as attaching first keeps it out of later ticks while handlers
			// run.
			AttachingCache.Add(form, zoom);

			// Cancel is checked after each instance's handler. For example, if the first handler
			// sets Cancel to true, later instances never see the event; the form is blocked and
			// left alone until it closes.
			for (int i = 0; i < ReferenceCounter.Count; i++)
			{
				ReferenceCounter[i].OnC1ZoomAttaching(attachingArg);
				if (attachingArg.Cancel)
				{
					AttachingCache.Remove(form);
					BlockedForms.Add(form, null);
					// Hooks closing so a blocked form's cache entries are removed and its
					// reference is not held.
					form.FormClosed += new FormClosedEventHandler(CancelFormClosed);
					return;
				}
			}

			// Removed from attaching before Target is set, so from here on the form is tracked
			// only as attached.
			AttachingCache.Remove(form);
			zoom.Target = form;
			C1ZoomAttachedEventArgs attachedArg = new C1ZoomAttachedEventArgs(zoom, form);
			for (int i = 0; i < ReferenceCounter.Count; i++)
			{
				ReferenceCounter[i].OnC1ZoomAttached(attachedArg);
			}
			// Recorded as attached only after every handler has seen C1ZoomAttached, which enables
			// the detached event in DetachForm.
			AttachedCache.Add(form, zoom);
			// Hooks closing so the zoom is released from the form once it is closed.
			form.FormClosed += new FormClosedEventHandler(ApplicationZoomController_FormClosed);
		}

		/// <summary>
		/// Runs once per blocked form: it unhooks itself and clears the blocked and registered
		/// entries.
		/// </summary>
		void CancelFormClosed(object sender, FormClosedEventArgs e)
		{
			Form form = sender as Form;
			form.FormClosed -= new FormClosedEventHandler(CancelFormClosed);
			if (BlockedForms.ContainsKey(form))
			{
				BlockedForms.Remove(form);
			}
			if (GobleCache.ContainsKey(form))
			{
				GobleCache.Remove(form);
			}
		}

		/// <summary>
		/// Unhooks itself, then queues the Target reset with BeginInvoke so it runs after the
		/// FormClosed handling has finished. A form that is not in AttachedCache is left alone.
		/// </summary>
		void ApplicationZoomController_FormClosed(object sender, FormClosedEventArgs e)
		{
			Form form = sender as Form;
			form.FormClosed -= new FormClosedEventHandler(ApplicationZoomController_FormClosed);
			C1Zoom zoom;
			if (!AttachedCache.TryGetValue(form, out zoom))
			{
				return;
			}
			((Control)form).BeginInvoke(new Action<object>((p) =>
			{
				zoom.Target = null;
			}), form);
		}

		/// <summary>
		/// Copies this instance's settings into a new zoom; it is called before the zoom has a
		/// target.
		/// </summary>
		void SetDefaultValueToC1Zoom(C1Zoom zoom)
		{
			zoom.AllowPinchZoom = this.AllowPinchZoom;
			zoom.MaxZoomFactor = this.maxZoomFactor;
			// Cleared before copying so the zoom ends with exactly this instance's snap points.
			zoom.ZoomSnapPoints.Clear();
			zoom.ZoomSnapPoints.AddRange(ZoomSnapPointsList);
			foreach (var controlbar in this.controlBars)
			{
				// Each control bar is cloned, giving every form its own bar objects.
				zoom.ControlBars.Add(controlbar.Clone());
			}
			zoom.ZoomPolicies.AddRange(this.ZoomPolicies);
			// Index matching requires the zoom's DefaultZoomPolicies to hold at least as many
			// entries, in the same order, as this instance's list.
			for (int i = 0; i < this.defaultZoomPolicies.Count; i++)
			{
				zoom.DefaultZoomPolicies[i].Enabled = this.defaultZoomPolicies[i].Enabled;
			}
			zoom.ZoomSnapDistance = this.ZoomSnapDistance;
			zoom.AllowDoubleTapZoom = this.allowDoubleTapZoom;
			zoom.AllowMouseWheelZoom = this.allowMouseWheelZoom;
			zoom.AllowMouseWheelScroll = this.allowMouseWheelScroll;
			zoom.ZoomPreviewMode = this.zoomPreviewMode;
			// Copies three values into the zoom's own settings object, because
			// AlternativeContentSettings is get-only here.
			zoom.AlternativeContentSettings.Font = this.alternativeContentSettings.Font;
			zoom.AlternativeContentSettings.ForeColor = this.alternativeContentSettings.ForeColor;
			zoom.AlternativeContentSettings.Format = this.alternativeContentSettings.Format;
			zoom.BoundaryFeedbackMode = this.boundaryFeedbackMode;
			zoom.AllowPanScroll = this.allowPanScroll;
			zoom.ScrollIndicatorMode = this.scrollIndicatorMode;
			zoom.IsHorizontalRailEnabled = this.isHorizontalRailEnabled;
			zoom.IsVerticalRailEnabled = this.isVerticalRailEnabled;
			zoom.AutoShowControl = this.autoShowControl;
			zoom.KeepAspectRatio = this.keepAspectRatio;
			zoom.FullScreenMode = this.fullScreenMode;
			zoom.BackColor = this.backColor;
			zoom.BackgroundImage = this.backgroundImage;
			zoom.BackgroundImageLayout = this.backgroundImageLayout;
			zoom.InnerPanelLayoutMode = this.innerPanelLayoutMode;
			zoom.AllowResizeByZoom = this.allowResizeByZoom;
			zoom.AllowZoomByResize = this.allowZoomByResize;
		}

		private InnerPanelLayoutMode innerPanelLayoutMode = InnerPanelLayoutMode.None;
		/// <summary>
		/// 设置内部面板布局方式。
		/// </summary>
		[DefaultValue(InnerPanelLayoutMode.None)]
		[C1Category("Layout")]
		[C1Description("C1ApplicationZoom.InnerPanelLayoutMode", "Specifies the layout of InnerPanel after enlarge form.")]
		public InnerPanelLayoutMode InnerPanelLayoutMode
		{
			get
			{
				return this.innerPanelLayoutMode;
			}
			set
			{
				this.innerPanelLayoutMode = value;
			}
		}
		// ＃Events region
		/// <summary>
		/// 窗体即将附加C1Zoom。
		/// </summary>
		[C1Description("C1ApplicationZoom.C1ZoomAttaching", "Occurs when the GcZoom component is preparing attach to a form.")]
		public event EventHandler<C1ZoomAttachingEventArgs> C1ZoomAttaching;
		/// <summary>
		/// 窗体即将附加C1Zoom。
		/// </summary>
		protected virtual void OnC1ZoomAttaching(C1ZoomAttachingEventArgs e)
		{
			// Each raise method checks for subscribers first, so an instance without handlers
			// leaves the event arguments unchanged; for example, Cancel keeps its initial value.
			if (C1ZoomAttaching != null)
			{
				C1ZoomAttaching(this, e);
			}
		}

		/// <summary>
		/// 窗体成功附加C1Zoom。
		/// </summary>
		[C1Description("C1ApplicationZoom.C1ZoomAttached", "Occurs when the GcZoom component has attached to a form.")]
		public event EventHandler<C1ZoomAttachedEventArgs> C1ZoomAttached;
		/// <summary>
		/// 窗体成功附加C1Zoom。
		/// </summary>
		protected virtual void OnC1ZoomAttached(C1ZoomAttachedEventArgs e)
		{
			if (C1ZoomAttached != null)
			{
				C1ZoomAttached(this, e);
			}
		}

		/// <summary>
		/// 窗体已解除附加C1Zoom。
		/// </summary>
		[C1Description("C1ApplicationZoom.C1ZoomDetached", "Occurs when the GcZoom component has detached from a form.")]
		public event EventHandler<C1ZoomDetachedEventArgs> C1ZoomDetached;
		/// <summary>
		/// 窗体已解除附加C1Zoom。
		/// </summary>
		protected virtual void OnC1ZoomDetached(C1ZoomDetachedEventArgs e)
		{
			if (C1ZoomDetached != null)
			{
				C1ZoomDetached(this, e);
			}
		}

	}
}
