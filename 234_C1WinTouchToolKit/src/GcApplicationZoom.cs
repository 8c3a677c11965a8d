/*
 * Watches the application's open forms on a shared half-second timer and gives each eligible
 * top-level or MDI-child form its own C1Zoom, configured from this component's property values.
 * Every C1ApplicationZoom created outside design mode joins a static instance list. The timer
 * starts with the first such instance and stops when Dispose empties the list. On each tick,
 * untracked forms are filtered, the last registered instance builds a new zoom, and the Attaching
 * handlers of all instances may cancel it. Cancelled forms are remembered as blocked until they
 * close, and accepted ones get their Target set and raise Attached. All bookkeeping lives in
 * static dictionaries keyed by form, so every instance shares it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Design;

using C1.Win;
using C1.Win.TouchToolKit;
using C1.Win.TouchToolKit.Design;
using C1.Win.TouchToolKit.Localization;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Component that enables all forms of any application to have zoom (optional scroll) capability.
    /// </summary>
    [ToolboxItem(true)]
    [DefaultEvent("OnC1ZoomAttaching")]
    [ToolboxBitmap(typeof(C1ApplicationZoom), "ApplicationZoom.png")]
    [Designer(typeof(GcApplicationZoomDesigner))]
    [ToolboxItemFilter("System.Windows.Forms.UserControl", ToolboxItemFilterType.Prevent)]
    [C1Description("C1ApplicationZoom", "Adds zoom gesture to all forms of an application.")]
    [LicenseProvider(typeof(LicenseProvider))]
    public class C1ApplicationZoom : Component
    {
        #region static
        /// <summary>
        /// Form-to-zoom lookup that only AddGcZoom fills and that GetC1Zoom and HasGcZoom read. The
        /// tick skips any form found here, and RemoveGcZoom or blocked_FormClosed drop entries.
        /// </summary>
        private static Dictionary<Form, C1Zoom> _gobleCache = null;
        /// <summary>
        /// Used as a set, since every value added is null. It holds forms whose attach was
        /// cancelled, so later ticks never offer them again until FormClosed removes them.
        /// </summary>
        private static Dictionary<Form, object> _blockedForms = null;
        /// <summary>
        /// Forms whose zoom had Target set. It keeps the zoom so that attached_FormClosed can clear
        /// Target and RemoveGcZoom can raise Detached with it.
        /// </summary>
        private static Dictionary<Form, C1Zoom> _attachedCache = null;
        /// <summary>
        /// Holds a form only while AttachGcZoom runs, between creating its zoom and either blocking
        /// or attaching it. This keeps a tick that fires meanwhile from starting a second attach
        /// for the same form.
        /// </summary>
        private static Dictionary<Form, C1Zoom> _attachingCache = null;
        /// <summary>
        /// One timer shared by all instances. It exists only while at least one registered instance
        /// is alive.
        /// </summary>
        private static Timer _timer = null;
        /// <summary>
        /// Every live instance created outside design mode, in creation order. Its count decides
        /// when the timer stops, and its last entry is the one that builds new zooms.
        /// </summary>
        private static List<C1ApplicationZoom> _referenceCounter = new List<C1ApplicationZoom>();

        /// <summary>
        /// This and the accessors below create their dictionary on first use, so callers never see
        /// null, even after the fields are cleared.
        /// </summary>
        private static Dictionary<Form, C1Zoom> GobleCache
        {
            get
            {
                if (_gobleCache == null)
                {
                    _gobleCache = new Dictionary<Form, C1Zoom>();
                }
                return _gobleCache;
            }
        }

        private static Dictionary<Form, object> BlockedForms
        {
            get
            {
                if (_blockedForms == null)
                {
                    _blockedForms = new Dictionary<Form, object>();
                }
                return _blockedForms;
            }
        }

        private static Dictionary<Form, C1Zoom> AttachedCache
        {
            get
            {
                if (_attachedCache == null)
                {
                    _attachedCache = new Dictionary<Form, C1Zoom>();
                }
                return _attachedCache;
            }
        }

        private static Dictionary<Form, C1Zoom> AttachingCache
        {
            get
            {
                if (_attachingCache == null)
                {
                    _attachingCache = new Dictionary<Form, C1Zoom>();
                }
                return _attachingCache;
            }
        }

        /// <summary>
        /// The field is already initialised at declaration, but the getter still recreates the list
        /// if the field is ever null.
        /// </summary>
        private static List<C1ApplicationZoom> ReferenceCounter
        {
            get
            {
                if (_referenceCounter == null)
                {
                    _referenceCounter = new List<C1ApplicationZoom>();
                }
                return _referenceCounter;
            }
        }

        /// <summary>
        /// Does nothing if a timer already exists, so repeated calls never add a second Tick
        /// handler. A Windows Forms timer raises Tick on the UI thread's message loop, here every
        /// 500 ms.
        /// </summary>
        private static void StartTimer()
        {
            if (_timer == null)
            {
                _timer = new Timer();
                _timer.Interval = 500;
                _timer.Tick += new EventHandler(Timer_Tick);
                _timer.Start();
            }
        }

        /// <summary>
        /// Unhooks and disposes the timer, then nulls the field so that a later constructor call
        /// can start a fresh one.
        /// </summary>
        private static void StopTimer()
        {
            if (_timer != null)
            {
                _timer.Tick -= new EventHandler(Timer_Tick);
                _timer.Dispose();
                _timer = null;
            }
        }

        /// <summary>
        /// Polls Application.OpenForms rather than reacting to form creation, so a new form gets
        /// its zoom at most about one interval after it opens.
        /// </summary>
        private static void Timer_Tick(object sender, EventArgs e)
        {
            // If any registered instance reports DesignMode, the whole tick is skipped for every
            // instance.
            for (int i = 0; i < ReferenceCounter.Count; i++)
            {
                if (ReferenceCounter[i].DesignMode)
                {
                    return;
                }
            }
            // With no registered instances there is nobody to build a zoom or receive events.
            if (ReferenceCounter.Count > 0)
            {
                FormCollection forms = Application.OpenForms;
                // Attaching creates the zoom's own forms (scroll indicators), which join OpenForms,
                // so the loop runs over a copy.
                foreach (Form form in new System.Collections.ArrayList(forms))
                {
                    // Skips forms already blocked, in the lookup map or mid-attach. AttachedCache
                    // is not consulted here.
                    if (form != null && !BlockedForms.ContainsKey(form) && !GobleCache.ContainsKey(form) && !AttachingCache.ContainsKey(form))
                    {
                        // Only forms without a parent control, or MDI children, are considered.
                        // Forms embedded as child controls are left alone.
                        if (form.Parent == null || form.IsMdiChild)
                        {
                            // Excludes the property grid's drop-down holder, the toolkit's own
                            // ScrollIndicator, ControlBarForm and PanWindow windows, and any form
                            // that HasType reports as containing a C1ZoomPanel.
                            if (form.GetType().FullName != "System.Windows.Forms.PropertyGridInternal.PropertyGridView+DropDownHolder" &&
                                form.GetType() != typeof(ScrollIndicator) &&
                                form.GetType() != typeof(ControlBarForm) &&
                                form.GetType() != typeof(PanWindow) &&
                                !C1.Win.TouchToolKit.Common.CheckControlHelper.HasType(form, typeof(C1ZoomPanel)))
                            {
                                // Marking a form here does not skip it. The flag becomes the
                                // initial Cancel of the attaching event args, so a handler can
                                // still set Cancel back to false and let the zoom attach.
                                bool isCancle = false;
                                // Compared by prefix with case ignored. An assembly named
                                // "abc.win.grid" would match a listed entry "Abc.Win".
                                string assemblyName = form.GetType().Assembly.GetName().Name;
                                string[] blockList = new string[] {
                                        "FarPoint.Win",
                                        "GrapeCity.Win.PlusPak",
                                        "GrapeCity.Win.MultiRow",
                                        "GrapeCity.Win.Editors",
                                        "C1.Win.C1",
                                        "ActiveReports",
                                        "GrapeCity.Win.BaseGrid",
                                        "Leadtools.WinForms"
                                    };
                                foreach (string name in blockList)
                                {
                                    if (assemblyName.StartsWith(name, StringComparison.OrdinalIgnoreCase))
                                    {
                                        isCancle = true;
                                        break;
                                    }
                                }
                                // The name checks run only when the assembly prefix test has not
                                // already marked the form.
                                if (!isCancle)
                                {
                                    // ns1 is the form type's namespace and ns2 is its base type's
                                    // namespace. Either can be null for a type in the global
                                    // namespace, hence the IsNullOrEmpty guards. A form is marked
                                    // if ns2 starts with the listed prefix, or if the type name,
                                    // base type name or either namespace contains "License".
                                    string ns1 = form.GetType().Namespace;
                                    string ns2 = form.GetType().BaseType.Namespace;
                                    if ((!String.IsNullOrEmpty(ns2) && ns2.StartsWith("GrapeCity.Framework", StringComparison.OrdinalIgnoreCase))
                                        || form.GetType().Name.Contains("License") || form.GetType().BaseType.Name.Contains("License")
                                        || (!String.IsNullOrEmpty(ns1) && ns1.Contains("License")) || (!String.IsNullOrEmpty(ns2) && ns2.Contains("License")))
                                    {
                                        isCancle = true;
                                    }
                                }
                                // The most recently registered instance builds and configures the
                                // zoom, so its property values apply. Events are still raised on
                                // all instances.
                                ReferenceCounter[ReferenceCounter.Count - 1].AttachGcZoom(form, isCancle);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When called off the form's thread, re-enters itself through a blocking Invoke on the
        /// form's thread and then returns, so the real work always runs on the thread that owns the
        /// form.
        /// </summary>
        private void AttachGcZoom(Form form, bool cancel)
        {
            if (form.InvokeRequired)
            {
                form.Invoke((Action<Form>)delegate (Form o)
                {
                    AttachGcZoom(o, cancel);
                }, new object[] { form });
                return;
            }

            // The zoom is fully configured from this instance's settings before any handler sees
            // it, so handlers can inspect or adjust it through the event args.
            C1Zoom gcZoom = new C1Zoom();
            this.InitGcZoom(gcZoom);

            C1ZoomAttachingEventArgs e = new C1ZoomAttachingEventArgs(gcZoom, form);
            e.Cancel = cancel;

            // The form is added before the handlers run. A timer tick that fires while a handler
            // pumps messages, for example by showing a dialog, therefore skips this form.
            AttachingCache.Add(form, gcZoom);
            // All instances share one args object, in registration order. The check after each
            // instance stops at the first one whose handlers leave Cancel true. With a pre-marked
            // form and no handler resetting it, the very first instance already ends in blocking.
            for (int i = 0; i < ReferenceCounter.Count; i++)
            {
                ReferenceCounter[i].OnC1ZoomAttaching(e);
                if (e.Cancel)
                {
                    // Cancel: the form moves from the attaching map to the blocked set, and a
                    // FormClosed hook is added so the block is forgotten when the form closes.
                    AttachingCache.Remove(form);
                    BlockedForms.Add(form, null);
                    form.FormClosed += new FormClosedEventHandler(blocked_FormClosed);
                    return;
                }
            }
            // The attaching entry is removed before Target is set, so a tick triggered during
            // attachment still sees the form as untracked only if it is also absent from the other
            // maps.
            AttachingCache.Remove(form);
            gcZoom.Target = form;
            C1ZoomAttachedEventArgs ea = new C1ZoomAttachedEventArgs(gcZoom, form);
            // Attached goes to every instance and cannot be cancelled. The zoom is recorded in
            // AttachedCache only after all handlers have returned.
            for (int i = 0; i < ReferenceCounter.Count; i++)
            {
                ReferenceCounter[i].OnC1ZoomAttached(ea);
            }
            AttachedCache.Add(form, gcZoom);
            // The hook belongs to this instance, and the handler unhooks itself on first close.
            form.FormClosed += new FormClosedEventHandler(attached_FormClosed);
        }

        /// <summary>
        /// Unhooks itself first so it runs once per form. It then drops the form from the blocked
        /// set and the lookup map, so closed forms are no longer held as keys.
        /// </summary>
        private void blocked_FormClosed(object sender, FormClosedEventArgs e)
        {
            Form form = sender as Form;
            form.FormClosed -= new FormClosedEventHandler(blocked_FormClosed);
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
        /// Leaves the AttachedCache entry in place and only queues clearing of the zoom's Target
        /// with BeginInvoke. The detach therefore runs after the current FormClosed dispatch has
        /// finished rather than inside it.
        /// </summary>
        private void attached_FormClosed(object sender, FormClosedEventArgs e)
        {
            Form form = sender as Form;
            form.FormClosed -= new FormClosedEventHandler(attached_FormClosed);

            C1Zoom gcZoom;
            if (AttachedCache.TryGetValue(form, out gcZoom))
            {
                form.BeginInvoke((Action<object>)delegate (object o)
                {
                    gcZoom.Target = null;
                }, new object[] { form });
            }
        }

        /// <summary>
        /// Copies this instance's settings into a new zoom at attach time. Changing a property
        /// later affects only zooms built afterwards, never forms already attached.
        /// </summary>
        private void InitGcZoom(C1Zoom gcZoom)
        {
            gcZoom.AllowPinchZoom = this._allowPinchZoom;

            gcZoom.MaxZoomFactor = this._maxZoomFactor;

            // The zoom's own snap points are cleared first, so the result is exactly this
            // instance's list rather than a merge.
            gcZoom.ZoomSnapPoints.Clear();
            gcZoom.ZoomSnapPoints.AddRange(this._zoomSnapPoints);

            // Each control bar is cloned, so every form's zoom owns separate bar objects.
            foreach (ControlBar o in this._controlBars)
            {
                gcZoom.ControlBars.Add(o.Clone());
            }

            // Appended without clearing, and the same policy objects are added to each zoom, so
            // all attached forms share them.
            gcZoom.ZoomPolicies.AddRange(this._zoomPolicies);

            // Only the Enabled flag of each default policy is carried over, matched by index. This
            // relies on the zoom's DefaultZoomPolicies having at least as many entries as
            // _defaultStorege.
            for (int i = 0; i < this._defaultStorege.Count; i++)
            {
                gcZoom.DefaultZoomPolicies[i].Enabled = this._defaultStorege[i].Enabled;
            }

            gcZoom.ZoomSnapDistance = this._zoomSnapDistance;

            gcZoom.AllowDoubleTapZoom = this._allowDoubleTapZoom;

            gcZoom.AllowMouseWheelZoom = this._allowMouseWheelZoom;

            gcZoom.AllowMouseWheelScroll = this._allowMouseWheelScroll;

            gcZoom.ZoomPreviewMode = this._zoomPreviewMode;

            // Copied member by member, so the zoom keeps its own settings object while taking
            // these three values.
            gcZoom.AlternativeContentSettings.Font = this._alternativeContentSettings.Font;
            gcZoom.AlternativeContentSettings.ForeColor = this._alternativeContentSettings.ForeColor;
            gcZoom.AlternativeContentSettings.Format = this._alternativeContentSettings.Format;

            gcZoom.BoundaryFeedbackMode = this._boundaryFeedbackMode;

            gcZoom.AllowPanScroll = this._allowPanScroll;

            gcZoom.ScrollIndicatorMode = this._scrollIndicatorMode;

            gcZoom.IsHorizontalRailEnabled = this._isHorizontalRailEnabled;
            gcZoom.IsVerticalRailEnabled = this._isVerticalRailEnabled;

            gcZoom.AutoShowControl = this._autoShowControl;

            gcZoom.KeepAspectRatio = this._keepAspectRatio;

            gcZoom.FullScreenMode = this._fullScreenMode;

            gcZoom.BackColor = this._backColor;
            // The image reference itself is assigned, so every zoom built by this instance uses
            // the same Image object.
            gcZoom.BackgroundImage = this._backgroundImage;
            gcZoom.BackgroundImageLayout = this._backgroundImageLayout;

            gcZoom.InnerPanelLayoutMode = this._innerPanelLayoutMode;

            gcZoom.AllowResizeByZoom = this._allowResizeByZoom;
            gcZoom.AllowZoomByResize = this._allowZoomByResize;
        }

        /// <summary>
        /// Checks only the lookup map. Blocked, attaching and attached forms that were never added
        /// through AddGcZoom report false.
        /// </summary>
        internal static bool HasGcZoom(Form form)
        {
            return GobleCache.ContainsKey(form);
        }

        /// <summary>
        /// A form may hold one lookup entry. A second add for the same form throws
        /// InvalidOperationException instead of replacing the entry.
        /// </summary>
        internal static void AddGcZoom(Form form, C1Zoom gcZoom)
        {
            if (GobleCache.ContainsKey(form))
            {
                throw new InvalidOperationException("");
            }
            GobleCache.Add(form, gcZoom);
        }

        /// <summary>
        /// Drops the form from all four maps, and each removal is guarded. Detached is raised only
        /// for a form present in AttachedCache, on every instance, with its zoom, before that entry
        /// is removed.
        /// </summary>
        internal static void RemoveGcZoom(Form form)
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
                C1ZoomDetachedEventArgs e = new C1ZoomDetachedEventArgs(AttachedCache[form], form);
                for (int i = 0; i < ReferenceCounter.Count; i++)
                {
                    ReferenceCounter[i].OnC1ZoomDetached(e);
                }
                AttachedCache.Remove(form);
            }
        }

        /// <summary>
        /// Gets the C1Zoom component from the specified form.
        /// </summary>
        /// <param name="form"> Specified the form to get C1Zoom component from. </param>
        /// <returns>
        /// Return null if the form isn't attached by GcApplicationZoom component.
        /// </returns>
        public static C1Zoom GetC1Zoom(Form form)
        {
            // Reads only the lookup map filled by AddGcZoom, so a form in AttachedCache alone
            // returns null here.
            C1Zoom gcZoom;
            if (GobleCache.TryGetValue(form, out gcZoom))
            {
                return gcZoom;
            }
            return null;
        }

        /// <summary>
        /// Internal alias that returns the same result as GetC1Zoom.
        /// </summary>
        internal static C1Zoom GetGcZoom(Form form)
        {
            return GetC1Zoom(form);
        }

        #endregion

        /// <summary>
        /// Like the settings fields below, this is only read by InitGcZoom when a form is attached.
        /// </summary>
        private bool _allowPinchZoom = true;
        /// <summary>
        /// Indicates whether the form can perform gesture zoom. defaultvalue: true.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1ApplicationZoom.AllowPinchZoom", "Indicates whether the form can perform gesture zoom.")]
        [DefaultValue(true)]
        public bool AllowPinchZoom
        {
            get
            {
                return this._allowPinchZoom;
            }
            set
            {
                this._allowPinchZoom = value;
            }
        }

        private float _maxZoomFactor = 4f;
        /// <summary>
        /// Specifies the maximum zoom factor of the form. defaultvalue:4.0
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1ApplicationZoom.MaxZoomFactor", "Specifies the maximum zoom factor of the form.")]
        [DefaultValue(4.0f)]
        [TypeConverter(typeof(ZoomFactorConvertor))]
        public float MaxZoomFactor
        {
            get
            {
                return this._maxZoomFactor;
            }
            set
            {
                // Accepts the closed range 1 to 4. For example, 1 and 4 are stored, while 0.5 or
                // 4.5 throw before the field changes.
                if (value > 4 || value < 1)
                {
                    throw ExceptionHelper.CreateExceptionForArgumentOutOfRange<float>("MaxZoomFactor", value, 1.0f, 4.0f, true);
                }
                this._maxZoomFactor = value;
            }
        }

        /// <summary>
        /// Exposed as a mutable list with no setter. Edits made before a form attaches are copied
        /// into that form's zoom.
        /// </summary>
        private List<float> _zoomSnapPoints = new List<float>();
        /// <summary>
        /// When zoom ending, the result zoom factor will try to snap to a value in this property.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1ApplicationZoom.ZoomSnapPoints", "When zoom ending, the result zoom factor will try to snap to a value in this property.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [MergableProperty(false)]
        [Editor("System.ComponentModel.Design.CollectionEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        public List<float> ZoomSnapPoints
        {
            get
            {
                return this._zoomSnapPoints;
            }
        }

        private float _zoomSnapDistance = 0.05f;
        /// <summary>
        /// Specifies the minimum distance that can cause current zoom factor snap to a zoom factor in ZoomSnapPoints.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1ApplicationZoom.ZoomSnapDistance", "Specifies the minimum distance that can cause current zoom factor snap to a zoom factor in ZoomSnapPoints.")]
        [TypeConverter(typeof(ZoomSnapDistanceConvertor))]
        [DefaultValue(0.05f)]
        public float ZoomSnapDistance
        {
            get
            {
                return this._zoomSnapDistance;
            }
            set
            {
                // Must be strictly positive. A value of 0 or any negative number throws, and the
                // default is 0.05.
                if (value <= 0)
                {
                    throw ExceptionHelper.CreateExceptionForArgumentOutOfRange<float>("ZoomSnapDistance", value, NumberCondition.GreaterThan, 0);
                }
                this._zoomSnapDistance = value;
            }
        }

        private bool _allowDoubleTapZoom = false;
        /// <summary>
        /// Indicates whether allow double tap to zoom. 
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1ApplicationZoom.AllowDoubleTapZoom", "Indicates whether allow double tap to zoom.")]
        [DefaultValue(false)]
        public bool AllowDoubleTapZoom
        {
            get
            {
                return this._allowDoubleTapZoom;
            }
            set
            {
                this._allowDoubleTapZoom = value;
            }
        }

        private bool _allowMouseWheelZoom = false;
        /// <summary>
        /// Indicates whether allow user to zoom by mouse wheel.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1ApplicationZoom.AllowMouseWheelZoom", "Indicates whether allow user to zoom by mouse wheel.")]
        [DefaultValue(false)]
        public bool AllowMouseWheelZoom
        {
            get
            {
                return this._allowMouseWheelZoom;
            }
            set
            {
                this._allowMouseWheelZoom = value;
            }
        }

        /// <summary>
        /// Flags value. By default the plain wheel scrolls vertically and Shift with the wheel
        /// scrolls horizontally.
        /// </summary>
        private MouseWheelScrollMode _allowMouseWheelScroll = MouseWheelScrollMode.HorizontalScrollByShiftWheel | MouseWheelScrollMode.VerticalScrollByWheel;
        /// <summary>
        /// Indicates whether allow user to scroll by mouse wheel.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1ApplicationZoom.AllowMouseWheelScroll", "Indicates whether allow user to scroll by mouse wheel.")]
        [DefaultValue(MouseWheelScrollMode.VerticalScrollByWheel | MouseWheelScrollMode.HorizontalScrollByShiftWheel)]
        public MouseWheelScrollMode AllowMouseWheelScroll
        {
            get
            {
                return this._allowMouseWheelScroll;
            }
            set
            {
                this._allowMouseWheelScroll = value;
            }
        }

        private ZoomPreviewMode _zoomPreviewMode = ZoomPreviewMode.Bitmap;
        /// <summary>
        /// Identifies the mode that determines how to preview the form when gesture zooming.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1ApplicationZoom.ZoomPreviewMode", "Identifies the mode that determines how to preview the form when gesture zooming.")]
        [DefaultValue(ZoomPreviewMode.Bitmap)]
        public ZoomPreviewMode ZoomPreviewMode
        {
            get
            {
                return this._zoomPreviewMode;
            }
            set
            {
                this._zoomPreviewMode = value;
            }
        }

        /// <summary>
        /// Get-only and edited in place. InitGcZoom copies its Font, ForeColor and Format into each
        /// new zoom.
        /// </summary>
        private AlternativeContentSettings _alternativeContentSettings = new AlternativeContentSettings();
        /// <summary>
        /// Indicates how to display zoom factor when gesture zooming.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1ApplicationZoom.AlternativeContentSettings", "Indicates how to display zoom factor when gesture zooming.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AlternativeContentSettings AlternativeContentSettings
        {
            get
            {
                return this._alternativeContentSettings;
            }
        }

        private BoundaryFeedbackMode _boundaryFeedbackMode = BoundaryFeedbackMode.Split;
        /// <summary>
        /// Specifies how to show visual feedback when scroll reach end point.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1ApplicationZoom.BoundaryFeedbackMode", "Specifies how to show visual feedback when scroll reach end point.")]
        [DefaultValue(BoundaryFeedbackMode.Split)]
        public BoundaryFeedbackMode BoundaryFeedbackMode
        {
            get
            {
                return this._boundaryFeedbackMode;
            }
            set
            {
                this._boundaryFeedbackMode = value;
            }
        }

        private bool _allowPanScroll = true;
        /// <summary>
        /// Indicates whether the form can perform pan gesture.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1ApplicationZoom.AllowPanScroll", "Indicates whether the form can perform pan gesture.")]
        [DefaultValue(true)]
        public bool AllowPanScroll
        {
            get
            {
                return this._allowPanScroll;
            }
            set
            {
                this._allowPanScroll = value;
            }
        }

        private bool _allowZoomByResize = true;
        /// <summary>
        /// Indicates whether zoom form when resizing form.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1ApplicationZoom.AllowZoomByResize", "Indicates whether zoom form when resizing form.")]
        [DefaultValue(true)]
        public bool AllowZoomByResize
        {
            get
            {
                return this._allowZoomByResize;
            }
            set
            {
                this._allowZoomByResize = value;
            }
        }

        private bool _allowResizeByZoom = false;
        /// <summary>
        /// Indicates whether resize form when zooming form.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1ApplicationZoom.AllowResizeByZoom", "Indicates whether resize form when zooming form.")]
        [DefaultValue(false)]
        public bool AllowResizeByZoom
        { 
            get
            {
                return this._allowResizeByZoom;
            }
            set
            {
                this._allowResizeByZoom = value;
            }
        }

        private ScrollIndicatorMode _scrollIndicatorMode = ScrollIndicatorMode.ScrollIndicator;
        /// <summary>
        /// Specifies which mode to indicate current scroll location.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1ApplicationZoom.ScrollIndicatorMode", "Specifies which mode to indicate current scroll location.")]
        [DefaultValue(ScrollIndicatorMode.ScrollIndicator)]
        public ScrollIndicatorMode ScrollIndicatorMode
        {
            get
            {
                return this._scrollIndicatorMode;
            }
            set
            {
                this._scrollIndicatorMode = value;
            }
        }

        private bool _isHorizontalRailEnabled = true;
        /// <summary>
        /// Specifies whether the scroll rail is enabled for the horizontal axis.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1ApplicationZoom.IsHorizontalRailEnabled", "Specifies whether the scroll rail is enabled for the horizontal axis.")]
        [DefaultValue(true)]
        public bool IsHorizontalRailEnabled
        {
            get
            {
                return this._isHorizontalRailEnabled;
            }
            set
            {
                this._isHorizontalRailEnabled = value;
            }
        }

        private bool _isVerticalRailEnabled = true;
        /// <summary>
        /// Specifies whether the scroll rail is enabled for the vertical axis. 
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1ApplicationZoom.IsVerticalRailEnabled", "Specifies whether the scroll rail is enabled for the vertical axis.")]
        [DefaultValue(true)]
        public bool IsVerticalRailEnabled
        {
            get
            {
                return this._isVerticalRailEnabled;
            }
            set
            {
                this._isVerticalRailEnabled = value;
            }
        }

        private bool _autoShowControl = false;
        /// <summary>
        /// Indicates whether the form can auto show current control when touch keyboard show or control get focus.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1ApplicationZoom.AutoShowControl", "Indicates whether the form can auto show current control when touch keyboard show or control get focus.")]
        [DefaultValue(false)]
        public bool AutoShowControl
        {
            get
            {
                return this._autoShowControl;
            }
            set
            {
                this._autoShowControl = value;
            }
        }

        private bool _keepAspectRatio = false;
        /// <summary>
        /// Indicates whether to keep aspect ratio when resize the form.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1ApplicationZoom.KeepAspectRatio", "Indicates whether to keep aspect ratio when resize the form.")]
        [DefaultValue(false)]
        public bool KeepAspectRatio
        {
            get
            {
                return this._keepAspectRatio;
            }
            set
            {
                this._keepAspectRatio = value;
            }
        }

        private FullScreenMode _fullScreenMode = FullScreenMode.None;
        /// <summary>
        /// Specifies which full screen mode used by owner form.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1ApplicationZoom.FullScreenMode", "Specifies which full screen mode used by owner form.")]
        [DefaultValue(FullScreenMode.None)]
        public FullScreenMode FullScreenMode
        {
            get
            {
                return this._fullScreenMode;
            }
            set
            {
                this._fullScreenMode = value;
            }
        }

        /// <summary>
        /// Color.Empty is the default, and it is passed to each zoom unchanged.
        /// </summary>
        private Color _backColor = Color.Empty;
        /// <summary>
        /// The background color of blank areas in Form when to zoom and scroll.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1ApplicationZoom.BackColor", "The background color of blank areas in Form when to zoom and scroll.")]
        [DefaultValue(typeof(Color), "")]
        public Color BackColor
        {
            get
            {
                return this._backColor;
            }
            set
            {
                this._backColor = value;
            }
        }

        private Image _backgroundImage = null;
        /// <summary>
        /// The background image used for blank areas in Form when to zoom and scroll.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1ApplicationZoom.BackgroundImage", "The background image used for blank areas in Form when to zoom and scroll.")]
        [DefaultValue(null)]
        public Image BackgroundImage
        {
            get
            {
                return this._backgroundImage;
            }
            set
            {
                this._backgroundImage = value;
            }
        }

        private ImageLayout _backgroundImageLayout = System.Windows.Forms.ImageLayout.Tile;
        /// <summary>
        /// The background image layout used for blank areas in Form when to zoom and scroll.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1ApplicationZoom.BackgroundImageLayout", "The background image layout used for blank areas in Form when to zoom and scroll.")]
        [DefaultValue(ImageLayout.Tile)]
        public ImageLayout BackgroundImageLayout
        {
            get
            {
                return this._backgroundImageLayout;
            }
            set
            {
                this._backgroundImageLayout = value;
            }
        }

        /// <summary>
        /// Serialised as content. Each attached zoom receives clones, so later edits here do not
        /// reach zooms already built.
        /// </summary>
        private List<ControlBar> _controlBars = new List<ControlBar>();
        /// <summary>
        /// Indicates the collection of ControlBars contained within the GcZoom.
        /// </summary>
        [C1Category("Misc")]
        [C1Description("C1ApplicationZoom.ControlBars", "Indicates the collection of ControlBars contained within the GcZoom.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<ControlBar> ControlBars
        {
            get
            {
                return this._controlBars;
            }
        }

        /// <summary>
        /// The policy objects in this list are shared by reference with every zoom built from it.
        /// </summary>
        private List<ZoomPolicy> _zoomPolicies = new List<ZoomPolicy>();
        /// <summary>
        /// Indicates the custom zoom policies for GcZoom.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1ApplicationZoom.ZoomPolicies", "Indicates the custom zoom policies for GcZoom.")]
        [Editor("C1.Win.TouchToolKit.Design.GcZoomPolicyCollectionEditor,C1.Win.C1TouchToolKit.4.5.2, Version=4.8.20223.584, Culture=neutral, PublicKeyToken=5e531fc0479701e7", typeof(UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [MergableProperty(false)]
        public List<ZoomPolicy> ZoomPolicies
        {
            get
            {
                return this._zoomPolicies;
            }
        }

        /// <summary>
        /// Only the Enabled state of these entries reaches a zoom, copied by index in InitGcZoom.
        /// The list is exposed through a read-only wrapper, so entries cannot be added or removed
        /// from outside.
        /// </summary>
        private DefaultZoomPolicyStorege _defaultStorege = new DefaultZoomPolicyStorege();
        /// <summary>
        /// Indicates the default zoom policies for GcZoom.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReadOnlyCollection<ZoomPolicy> DefaultZoomPolicies
        {
            get
            {
                return this._defaultStorege.AsReadOnly();
            }
        }

        private InnerPanelLayoutMode _innerPanelLayoutMode = InnerPanelLayoutMode.None;
        /// <summary>
        /// Specifies the layout of InnerPanel after enlarge form.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1ApplicationZoom.InnerPanelLayoutMode", "Specifies the layout of InnerPanel after enlarge form.")]
        [DefaultValue(InnerPanelLayoutMode.None)]
        public InnerPanelLayoutMode InnerPanelLayoutMode
        {
            get
            {
                return this._innerPanelLayoutMode;
            }
            set
            {
                this._innerPanelLayoutMode = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the C1ApplicationZoom class
        /// </summary>
        public C1ApplicationZoom()
        {
            // License validation runs first for both constructors, before the instance registers
            // or starts the timer.
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1ApplicationZoom), this);

            // Instances created in design mode never register, so they neither start the timer nor
            // take part in attaching.
            if (!C1.Win.Design.DesignUtil.IsInDesignMode())
            {
                ReferenceCounter.Add(this);
                // StartTimer checks for null itself as well, so this outer check only avoids the
                // call.
                if (_timer == null)
                {
                    StartTimer();
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the C1ApplicationZoom class
        /// </summary>
        public C1ApplicationZoom(IContainer container)
            : this()
        {
            // The container is added after this() has run, so the instance is already registered
            // before the container owns it.
            container.Add(this);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the Component and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Clears the shared attaching map for all instances, not only entries this instance
            // created.
            if (_attachingCache != null)
            {
                _attachingCache.Clear();
            }

            // The timer stops only when the last registered instance is disposed. Attached zooms,
            // blocked forms and the lookup map are left untouched.
            if (ReferenceCounter.Contains(this))
            {
                ReferenceCounter.Remove(this);
            }

            if (ReferenceCounter.Count == 0)
            {
                StopTimer();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Displays AboutBox for the component
        /// </summary>
        public void AboutBox()
        {
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
        }

        #region events
        /// <summary>
        /// Occurs when the GcZoom component is preparing attach to a form.
        /// </summary>
        [C1Description("C1ApplicationZoom.C1ZoomAttaching", "Occurs when the GcZoom component is preparing attach to a form.")]
        public event EventHandler<C1ZoomAttachingEventArgs> C1ZoomAttaching;

        /// <summary>
        /// Raised when attaching.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnC1ZoomAttaching(C1ZoomAttachingEventArgs e)
        {
            // Called from AttachGcZoom for each registered instance in turn. An override sees the
            // same args object as the handlers, including its current Cancel value.
            if (C1ZoomAttaching != null)
            {
                C1ZoomAttaching(this, e);
            }
        }

        /// <summary>
        /// Occurs when the GcZoom component has attached to a form.
        /// </summary>
        [C1Description("C1ApplicationZoom.C1ZoomAttached", "Occurs when the GcZoom component has attached to a form.")]
        public event EventHandler<C1ZoomAttachedEventArgs> C1ZoomAttached;

        /// <summary>
        /// Raised when attached.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnC1ZoomAttached(C1ZoomAttachedEventArgs e)
        {
            // Raised after the zoom's Target has been set to the form and before the form is
            // recorded in AttachedCache.
            if (C1ZoomAttached != null)
            {
                C1ZoomAttached(this, e);
            }
        }

        /// <summary>
        /// Occurs when the GcZoom component has detached from a form.
        /// </summary>
        [C1Description("C1ApplicationZoom.C1ZoomDetached", "Occurs when the GcZoom component has detached from a form.")]
        public event EventHandler<C1ZoomDetachedEventArgs> C1ZoomDetached;

        /// <summary>
        /// Raised when detached.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnC1ZoomDetached(C1ZoomDetachedEventArgs e)
        {
            // Raised from RemoveGcZoom while the form is still in AttachedCache.
            if (C1ZoomDetached != null)
            {
                C1ZoomDetached(this, e);
            }
        }
        #endregion
    }

    #region add-in classes
    /// <summary>
    /// Provides data for the GcApplicationZoom.C1ZoomAttaching event.
    /// </summary>
    public class C1ZoomAttachingEventArgs : EventArgs
    {
        /// <summary>
        /// The zoom has already been configured by InitGcZoom when these args are created.
        /// </summary>
        private C1Zoom _gcZoom;
        private Form _form;
        /// <summary>
        /// Overwritten right after construction with the result of the timer's assembly and name
        /// checks. True when the event is raised means the form was pre-marked, and false means it
        /// was not.
        /// </summary>
        private bool _cancel;

        /// <summary>
        /// Provides data for the GcApplicationZoom.C1ZoomAttaching event.
        /// </summary>
        /// <param name="gcZoom"></param>
        /// <param name="form"></param>
        public C1ZoomAttachingEventArgs(C1Zoom gcZoom, Form form)
        {
            _gcZoom = gcZoom;
            _form = form;
        }

        /// <summary>
        /// A C1Zoom component that be attaching to the Form.
        /// </summary>
        public C1Zoom GcZoom
        {
            get { return this._gcZoom; }
        }

        /// <summary>
        /// A Form that be attaching.
        /// </summary>
        public Form Form
        {
            get { return this._form; }
        }

        /// <summary>
        /// Cancel attach C1Zoom to the Form.
        /// </summary>
        public bool Cancel
        {
            get { return this._cancel; }
            set { this._cancel = value; }
        }
    }

    /// <summary>
    /// Provides data for the GcApplicationZoom.C1ZoomAttached event.
    /// </summary>
    public class C1ZoomAttachedEventArgs : EventArgs
    {
        /// <summary>
        /// Created once per attach and passed to every instance's C1ZoomAttached handlers.
        /// </summary>
        private C1Zoom _gcZoom;
        private Form _form;

        /// <summary>
        /// Provides data for the GcApplicationZoom.C1ZoomAttached event.
        /// </summary>
        /// <param name="gcZoom"></param>
        /// <param name="form"></param>
        public C1ZoomAttachedEventArgs(C1Zoom gcZoom, Form form)
        {
            _gcZoom = gcZoom;
            _form = form;
        }

        /// <summary>
        /// A C1Zoom component that be attaching to the Form.
        /// </summary>
        public C1Zoom GcZoom
        {
            get { return this._gcZoom; }
        }

        /// <summary>
        /// A Form that be attaching.
        /// </summary>
        public Form Form
        {
            get { return this._form; }
        }
    }

    /// <summary>
    /// Provides data for the GcApplicationZoom.C1ZoomDetached event.
    /// </summary>
    public class C1ZoomDetachedEventArgs : EventArgs
    {
        /// <summary>
        /// Carries the zoom taken from AttachedCache at the moment RemoveGcZoom runs.
        /// </summary>
        private C1Zoom _gcZoom;
        private Form _form;

        /// <summary>
        /// Provides data for the GcApplicationZoom.C1ZoomDetached event.
        /// </summary>
        /// <param name="gcZoom"></param>
        /// <param name="form"></param>
        public C1ZoomDetachedEventArgs(C1Zoom gcZoom, Form form)
        {
            _gcZoom = gcZoom;
            _form = form;
        }

        /// <summary>
        /// A C1Zoom component that be attaching to the Form.
        /// </summary>
        public C1Zoom GcZoom
        {
            get { return this._gcZoom; }
        }

        /// <summary>
        /// A Form that be attaching.
        /// </summary>
        public Form Form
        {
            get { return this._form; }
        }
    }
    #endregion
}
