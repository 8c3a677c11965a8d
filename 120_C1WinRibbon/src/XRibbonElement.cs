/*
 * Provides the abstract base for ribbon visual elements: a horizontal stack panel bound to one
 * IRibbonItem that supplies tooltip and accessibility data, infers where it is hosted by walking
 * the item's owner chain and its visual parents, and triggers layout, theme and group-sizing
 * refreshes on its ribbon control. A static hover tracker keeps at most one hot element per UI
 * thread, recorded by OnHotChanged when an element becomes hot inside a menu, combo box or
 * application menu. A thread-pool timer checks it every 100 ms. After the pointer has rested 0.4
 * s, the timer posts back to that thread's synchronization context to close deeper popups and open
 * the element's dropdown. Shared static state is read and written only under
 * RibbonUtil.RibbonLock. The rest covers right-click context menus, key tip text and placement,
 * design-mode hit testing and moving focus away from embedded text boxes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Threading;
using C1.Framework;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;

namespace C1.Win.Ribbon
{
    abstract class XRibbonElement : StackPanel, IRibbonElement, IToolTipElement, IRibbonAccessibleElement
    {
        /// <summary>
        /// Set together with Visible = false by EnableAutoHidden and cleared by DisableAutoHidden
        /// or by hiding through ElementVisible; ElementVisible still reports an auto-hidden element
        /// as visible.
        /// </summary>
        internal bool AutoHidden
        {
            get;
            set;
        }

        internal bool HasFocus
        {
            get;
            set;
        }

        internal bool InGotFocus
        {
            get;
            set;
        }

        internal bool InternalTextChange
        {
            get;
            set;
        }

        internal bool IsAppMenuItem
        {
            get;
            set;
        }

        internal bool IsAppSubMenuItem
        {
            get;
            set;
        }

        internal bool IsMenuItem
        {
            get;
            set;
        }

        internal bool IsStatusBarItem
        {
            get;
            set;
        }

        internal bool JustFocused
        {
            get;
            set;
        }

        internal bool LabelInToolTip
        {
            get;
            set;
        }

        internal bool NeedWrapText
        {
            get;
            set;
        }


        internal bool TextChanged
        {
            get;
            set;
        }

        internal bool TextUpdating
        {
            get;
            set;
        }

        /// <summary>
        /// True only while FocusIfAvailable is inside its textBox.Focus() call, so code that runs
        /// during that focus change can tell it was started here.
        /// </summary>
        internal bool InFocusIfAvailable
        {
            get;
            set;
        }


        internal bool FlipImageRtl
        {
            get;
            set;
        }

        internal bool AllowImageScaling
        {
            get;
            set;
        }

        /// <summary>
        /// Combined with AllowShowInMore and IsShowInSimplified in IsSupportMorePanel; on its own
        /// it has no effect here.
        /// </summary>
        internal bool ShowInMore
        {
            get;
            set;
        }

        #region HotState support
        /// <summary>
        /// Per-thread hover record: the thread's id and SynchronizationContext (used to post back
        /// to it), the element currently hot there, and the UTC tick count at which the pointer
        /// last came to rest on it. A StayMoment of 0 means the timer has already acted on it, or
        /// that nothing is pending.
        /// </summary>
        private class HotItem
        {
            internal int ThreadID;
            internal SynchronizationContext SyncContext;
            internal XRibbonElement HotElement;
            internal long StayMoment;
        }

        /// <summary>
        /// Shared by all threads and touched only under RibbonUtil.RibbonLock. It holds at most one
        /// entry per managed thread id, because SetHotElement reuses the thread's existing entry
        /// and adds one only when none exists.
        /// </summary>
        static List<HotItem> _hotItems = new List<HotItem>();
        /// <summary>
        /// Created in the static constructor; the static field keeps the timer reachable so it
        /// keeps firing.
        /// </summary>
        static System.Threading.Timer _menuTimer;

        /// <summary>
        /// Runs on a thread-pool thread every 100 ms. For each entry whose pending StayMoment is
        /// more than 4,000,000 ticks (0.4 s at 100 ns per tick) old, it acts once, then marshals
        /// the UI work to the thread that owns the element.
        /// </summary>
        static void TimerElapsed(object state)
        {
            // Sampled once, before taking the lock, so every entry in this pass is compared
            // against the same instant.
            long now = DateTime.UtcNow.Ticks;
            RibbonUtil.B(9);
            lock (RibbonUtil.RibbonLock)
            {
                RibbonUtil.E(9);
                for (int i = 0; i < _hotItems.Count; i++)
                {
                    HotItem hi = _hotItems[i];
                    // Example: the pointer settles at tick T. A pass at T + 3,000,000 sees 0.3 s
                    // and waits. The pass at T + 4,100,000 sees 0.41 s and fires. Math.Abs also
                    // fires if the clock has stepped backwards by more than 0.4 s.
                    if (hi.StayMoment != 0 && Math.Abs(now - hi.StayMoment) > 4000000)
                    {
                        // Zeroed before posting so later passes skip this entry until
                        // SetHotElement or UpdateHotElementStateMoment stamps it again; each rest
                        // therefore triggers at most one post.
                        hi.StayMoment = 0;
                        // Post runs asynchronously on the owning UI thread. The element is passed
                        // as the state argument, so the callback acts on the element that was hot
                        // when the post was queued, even if the entry's HotElement has changed
                        // since.
                        hi.SyncContext.Post(o =>
                            {
                                var e = (XRibbonElement)o;
                                Control c = e.HostControl;

                                // The callback runs some time after the check, so it confirms that
                                // the host control still exists, is not disposed and is visible,
                                // and that the element itself is still visible, before touching
                                // popups.
                                if (c != null && !c.IsDisposed && c.Visible && e.IsVisible)
                                {
                                    // A split button opens its dropdown only if it is not already
                                    // open, all popups above its own host form were closed, and
                                    // its main button has not recorded a mouse press.
                                    XRibbonSplitButton splitButton = o as XRibbonSplitButton;
                                    if (splitButton != null)
                                    {
                                        if (!splitButton.IsDroppedDown && CloseBranches(e) && !splitButton.MainButton.MouseDownOccurred)
                                            splitButton.ClickDropDown();
                                    }
                                    else if (o is XRibbonMenu || o is XRibbonGallery)
                                    {
                                        // Menus and galleries open the same way. Any other hot
                                        // element only closes the popups stacked above its own
                                        // form, so resting on a plain item collapses a sibling's
                                        // open submenu.
                                        XRibbonDropDownBase xdd = (XRibbonDropDownBase)o;
                                        if (!xdd.IsDroppedDown && CloseBranches(e))
                                            xdd.ClickDropDown();
                                    }
                                    else
                                        CloseBranches(e);
                                }
                            }, hi.HotElement);
                    }
                }
            }
            RibbonUtil.A(9);
        }

        /// <summary>
        /// Closes the topmost popup repeatedly until the top is the element's own host form, or no
        /// popup is left, and then returns true. It stops with false, leaving the popup open, when
        /// the top is a combo box or context menu popup. The loop ends only by those returns, so
        /// each ClosePopup must change TopForm. Example: an element in submenu S with popup D open
        /// above it closes D, sees S on top and returns true.
        /// </summary>
        static bool CloseBranches(XRibbonElement e)
        {
            BasePopupForm hf = e.HostDropDownForm;
            while (true)
            {
                BasePopupForm f = BasePopupForm.TopForm;
                if (f == null || f == hf)
                    return true;
                if (f is ComboBoxPopupForm || f is ContextMenuPopupForm)
                    return false;
                f.ClosePopup();
            }
        }

        /// <summary>
        /// When false, OnHotChanged trusts IsHot instead of RibbonUtil.IsElementHot. It also skips
        /// registering or clearing the hover entry and raising mouse enter and leave on the item.
        /// </summary>
        static bool _checkHoveredElement = true;

        /// <summary>
        /// Turns off the hover check only around the IsHot assignment. Any OnHotChanged that the
        /// assignment triggers takes the unchecked path. The saved value is restored afterwards, so
        /// nested calls do not turn the check back on early.
        /// </summary>
        internal static void SetHotWithoutCheck(Element e, bool hot)
        {
            bool b = _checkHoveredElement;
            _checkHoveredElement = false;
            e.IsHot = hot;
            _checkHoveredElement = b;
        }

        /// <summary>
        /// Removes the calling thread's hover entry only when its element has no host control or
        /// its host is oldHost. An entry whose element lives on a different host is left alone.
        /// Entries of other threads are never touched.
        /// </summary>
        internal static void ClearHost(XView oldHost)
        {
            int id = Thread.CurrentThread.ManagedThreadId;
            RibbonUtil.B(10);
            lock (RibbonUtil.RibbonLock)
            {
                RibbonUtil.E(10);
                int removeIndex = -1;
                for (int i = 0; i < _hotItems.Count; i++)
                {
                    HotItem hi = _hotItems[i];
                    // The list holds at most one entry per thread, so the search stops at the
                    // first match whether or not it is removed.
                    if (hi.ThreadID == id)
                    {
                        var c = hi.HotElement.HostControl;
                        if (c != null && c != oldHost)
                            break;
                        removeIndex = i;
                        break;
                    }
                }
                if (removeIndex >= 0)
                    _hotItems.RemoveAt(removeIndex);
            }
            RibbonUtil.A(10);
        }

        /// <summary>
        /// Removes the calling thread's entry only if it still tracks e. If another element became
        /// hot in between, that newer entry is kept.
        /// </summary>
        static void ClearHotElement(XRibbonElement e)
        {
            int id = Thread.CurrentThread.ManagedThreadId;
            RibbonUtil.B(11);
            lock (RibbonUtil.RibbonLock)
            {
                RibbonUtil.E(11);
                int removeIndex = -1;
                for (int i = 0; i < _hotItems.Count; i++)
                {
                    HotItem hi = _hotItems[i];
                    if (hi.ThreadID == id)
                    {
                        if (hi.HotElement != e)
                            break;
                        removeIndex = i;
                        break;
                    }
                }
                if (removeIndex >= 0)
                    _hotItems.RemoveAt(removeIndex);
            }
            RibbonUtil.A(11);
        }

        /// <summary>
        /// Makes e the calling thread's hot element and restarts its 0.4 s countdown. A thread
        /// without a SynchronizationContext gets no entry, because the timer could never post back
        /// to it.
        /// </summary>
        static void SetHotElement(XRibbonElement e)
        {
            int id = Thread.CurrentThread.ManagedThreadId;
            RibbonUtil.B(12);
            lock (RibbonUtil.RibbonLock)
            {
                RibbonUtil.E(12);
                HotItem found = null;
                for (int i = 0; i < _hotItems.Count; i++)
                {
                    HotItem hi = _hotItems[i];
                    if (hi.ThreadID == id)
                    {
                        found = hi;
                        break;
                    }
                }
                if (found == null)
                {
                    SynchronizationContext c = SynchronizationContext.Current;
                    if (c == null)
                        return;
                    found = new HotItem();
                    found.ThreadID = id;
                    found.SyncContext = c;
                    _hotItems.Add(found);
                }
                // Stamping the current time restarts the countdown that TimerElapsed measures, and
                // makes a previously zeroed entry pending again.
                found.StayMoment = DateTime.UtcNow.Ticks;
                found.HotElement = e;
            }
            RibbonUtil.A(12);
        }

        /// <summary>
        /// Restarts the countdown only if the calling thread is still tracking e. It never creates
        /// an entry, so an element that was cleared stays untracked.
        /// </summary>
        static void UpdateHotElementStateMoment(XRibbonElement e)
        {
            int id = Thread.CurrentThread.ManagedThreadId;
            RibbonUtil.B(13);
            lock (RibbonUtil.RibbonLock)
            {
                RibbonUtil.E(13);
                for (int i = 0; i < _hotItems.Count; i++)
                {
                    HotItem hi = _hotItems[i];
                    if (hi.ThreadID == id && hi.HotElement == e)
                    {
                        hi.StayMoment = DateTime.UtcNow.Ticks;
                        break;
                    }
                }
            }
            RibbonUtil.A(13);
        }
        #endregion

        /// <summary>
        /// The first callback comes 100 ms after the type is first used, and then every 100 ms.
        /// </summary>
        static XRibbonElement()
        {
            _menuTimer = new System.Threading.Timer(TimerElapsed, null, 100, 100);
        }

        /// <summary>
        /// Off by default. PerformRightClick uses it to decide whether to show the ribbon's own
        /// context menu, which receives the element's QAT placement.
        /// </summary>
        internal virtual bool CanBeAddedToQat
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Off by default; part of the IsSupportMorePanel test.
        /// </summary>
        internal virtual bool AllowShowInMore
        {
            get
            {
                return false;
            }
        }

        internal virtual bool IsDraggable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// HitTest looks at children only in design mode, and only when an override returns true;
        /// otherwise the element itself is the hit target.
        /// </summary>
        internal virtual bool CheckChildrenForHitTest()
        {
            return false;
        }

        internal virtual bool SupportsImageProperty()
        {
            return false;
        }

        internal virtual bool SupportsLargeImage()
        {
            return false;
        }

        internal virtual bool SupportsMediumImage()
        {
            return false;
        }

        /// <summary>
        /// ElementClicked is raised by ClickElement (reached through DoClick). HotChanged is raised
        /// by RaiseHotChanged, which OnHotChanged calls only on a real change of hover state.
        /// </summary>
        internal event EventHandler ElementClicked;
        internal event EventHandler HotChanged;

        /// <summary>
        /// Starts as an empty string so AccName can scan it without a null check. AccName reads
        /// this field directly, not the virtual ToolTip.
        /// </summary>
        private string _toolTip = string.Empty;

        internal string Description
        {
            get;
            set;
        } = string.Empty;

        /// <summary>
        /// RibbonItem is assigned before Initialize runs. Because Initialize is virtual and called
        /// from this constructor, a derived override runs before the derived constructor's body,
        /// and at that point only RibbonItem is set.
        /// </summary>
        internal XRibbonElement(IRibbonItem ribbonItem)
        {
            RibbonItem = ribbonItem;
            Initialize();
        }

        /// <summary>
        /// Default presentation: children stacked horizontally, not focusable, no focus rectangle,
        /// hit-testable, and images allowed to scale. Overrides can change these after calling the
        /// base.
        /// </summary>
        protected virtual void Initialize()
        {
            Orientation = Orientation.Horizontal;
            Focusable = false;
            ShowFocusRectangle = false;
            HitTestable = true;
            AllowImageScaling = true;
        }

        internal virtual void Dispose()
        {
        }

        #region IToolTipElement
        /// <summary>
        /// Goes through the virtual ToolTip, so subclasses that override it change the displayed
        /// tooltip text.
        /// </summary>
        string IToolTipElement.ToolTipText
        {
            get
            {
                return ToolTip;
            }
        }
        #endregion

        #region IRibbonAccessibleElement

        /// <summary>
        /// The explicit interface members below forward to protected virtual Acc* members, which
        /// subclasses override to describe themselves.
        /// </summary>
        Element IRibbonAccessibleElement.Element
        {
            get
            {
                return this;
            }
        }

        AccessibleObject IRibbonAccessibleElement.AccessibleObject
        {
            get
            {
                return AccObject;
            }
        }

        AccessibleRole IRibbonAccessibleElement.Role
        {
            get
            {
                return AccRole;
            }
        }

        string IRibbonAccessibleElement.Name
        {
            get
            {
                // The item's Name wins unless the item is the C1Ribbon itself or the name is
                // empty. In those cases the tooltip-derived AccName is used.
                string name = RibbonItem is C1Ribbon ? null : RibbonItem.Name;
                return string.IsNullOrEmpty(name) ? AccName : name;
            }
        }

        string IRibbonAccessibleElement.Value
        {
            get
            {
                return AccValue;
            }
            set
            {
                AccValue = value;
            }
        }

        AccessibleStates IRibbonAccessibleElement.State
        {
            get
            {
                return AccState;
            }
        }

        ArrayList IRibbonAccessibleElement.Children
        {
            get
            {
                return AccChildren;
            }
        }

        string IRibbonAccessibleElement.DefaultAction
        {
            get
            {
                return AccDefaultAction;
            }
        }

        void IRibbonAccessibleElement.DoDefaultAction()
        {
            DoAccDefaultAction();
        }

        void IRibbonAccessibleElement.Focus()
        {
        }

        /// <summary>
        /// Created on first access to AccObject and then reused, so every query returns the same
        /// accessible object.
        /// </summary>
        ElementAccessibleObject _accObject;

        protected virtual AccessibleObject AccObject
        {
            get
            {
                if (_accObject == null)
                    _accObject = new ElementAccessibleObject(this);
                return _accObject;
            }
        }

        protected virtual AccessibleRole AccRole
        {
            get
            {
                return (AccessibleRole)(-1);
            }
        }

        /// <summary>
        /// Uses the tooltip as the accessible name only if it has at least one letter or digit and
        /// no symbol, control or punctuation character; spaces count as neither. Examples: "Save
        /// As" is kept. "Copy (Ctrl+C)" becomes empty, because '(' is punctuation and ends the scan
        /// with hasLetter false. Empty or all-space text also becomes empty.
        /// </summary>
        protected virtual string AccName
        {
            get
            {
                string s = _toolTip;
                bool hasLetter = false;
                for (int i = 0; i < s.Length; i++)
                {
                    char ch = s[i];
                    if (Char.IsLetterOrDigit(ch))
                        hasLetter = true;
                    else if (Char.IsSymbol(ch) || Char.IsControl(ch) || Char.IsPunctuation(ch))
                    {
                        hasLetter = false;
                        break;
                    }
                }
                if (!hasLetter)
                    s = string.Empty;
                return s;
            }
        }

        protected virtual string AccValue
        {
            get
            {
                return string.Empty;
            }
            set
            {
            }
        }

        /// <summary>
        /// Reports only Unavailable, taken from IsEnabled; for QAT copies that value follows the
        /// element's synchronized copies elsewhere.
        /// </summary>
        protected virtual AccessibleStates AccState
        {
            get
            {
                AccessibleStates state = 0;
                if (!IsEnabled)
                    state |= AccessibleStates.Unavailable;
                return state;
            }
        }

        protected virtual ArrayList AccChildren
        {
            get
            {
                return null;
            }
        }

        protected virtual string AccDefaultAction
        {
            get
            {
                return string.Empty;
            }
        }

        protected virtual void DoAccDefaultAction()
        {
        }
        #endregion

        public IRibbonItem RibbonItem { get; }

        /// <summary>
        /// Null when the item is not attached to a ribbon control.
        /// </summary>
        internal RibbonStyle RibbonStyle
        {
            get
            {
                IRibbonControl c = RibbonItem.RibbonControl;
                if (c == null)
                    return null;
                return c.RibbonStyle;
            }
        }

        internal BasePopupForm HostDropDownForm
        {
            get;
            set;
        }

        /// <summary>
        /// False when the item is not attached to a ribbon control.
        /// </summary>
        internal bool Rtl
        {
            get
            {
                IRibbonControl c = RibbonItem.RibbonControl;
                return (c != null && c.Rtl);
            }
        }

        /// <summary>
        /// Determines whether this control instance is in the design mode
        /// (the parent of this control is sited and it is in design mode).
        /// </summary>
        /// <returns>true if the control instance is in design mode; otherwise, false.</returns>
        internal bool IsDesignMode()
        {
            // Prefers the owning control's DesignMode. Without a control, it falls back to the
            // item's own site when the item is a Component, and otherwise reports false.
            IRibbonControl c = RibbonItem.RibbonControl;
            if (c != null)
                return c.DesignMode;
            Component com = RibbonItem as Component;
            return (com != null && com.Site != null && com.Site.DesignMode);
        }

        internal XRibbon XRibbon
        {
            get
            {
                // Only a C1Ribbon host has an XRibbon; any other IRibbonControl yields null.
                C1Ribbon c = RibbonItem.RibbonControl as C1Ribbon;
                if (c != null)
                    return c.XRibbon;
                return null;
            }
        }

        internal XRibbonTab XRibbonTab
        {
            get
            {
                XRibbonGroup g = XRibbonGroup;
                if (g != null)
                    return g.XRibbonTab;
                return null;
            }
        }

        /// <summary>
        /// Looks for a group among the visual ancestors first. An element inside a popup has none,
        /// so the lookup continues through the dropdown that opened the popup, recursing through
        /// nested popups up to the group that owns the outermost dropdown.
        /// </summary>
        internal XRibbonGroup XRibbonGroup
        {
            get
            {
                XRibbonGroup g = (XRibbonGroup)GetParentOfType(typeof(XRibbonGroup));
                if (g != null)
                    return g;
                if (HostDropDownForm != null)
                    return HostDropDownForm.OwnerDropDown.XRibbonGroup;
                return null;
            }
        }

        internal virtual Element ContentElement
        {
            get
            {
                return this;
            }
        }

        internal virtual Element ToolTippedElement
        {
            get
            {
                return ContentElement;
            }
        }

        internal virtual string ToolTip
        {
            get
            {
                return _toolTip;
            }
            set
            {
                _toolTip = value;
            }
        }

        internal object Tag
        {
            get;
            set;
        }

        /// <summary>
        /// Reading counts an auto-hidden element as visible. Showing an element that is auto-hidden
        /// changes nothing, because only DisableAutoHidden brings it back. Hiding an element that
        /// is auto-hidden just clears the flag, since it is already invisible. Layout is refreshed
        /// only when Visible actually flips.
        /// </summary>
        internal bool ElementVisible
        {
            get
            {
                return Visible || AutoHidden;
            }
            set
            {
                bool shouldInvokeLayout = false;
                if (value)
                {
                    // show
                    if (!Visible && !AutoHidden)
                    {
                        Visible = true;
                        shouldInvokeLayout = true;
                    }
                }
                else
                {
                    // hide
                    if (AutoHidden)
                    {
                        AutoHidden = false;
                    }
                    else if (Visible)
                    {
                        Visible = false;
                        shouldInvokeLayout = true;
                    }
                }
                if (shouldInvokeLayout)
                {
                    // Calls the inner method directly because the element may have just become
                    // invisible, and UpdateControlLayout would skip an invisible element.
                    UpdateControlLayoutInner();
                }
            }
        }

        bool _showInSimplified = false;
        internal bool IsShowInSimplified
        {
            get
            {
                return _showInSimplified;
            }
        }

        /// <summary>
        /// Acts only when the value changes. A relayout happens only if update is true and the
        /// element is really visible; ElementVisible &amp;&amp; Visible reduces to Visible, so an
        /// auto-hidden element is not laid out again.
        /// </summary>
        internal void SetShowInSimplified(bool value, bool update = false)
        {
            if (_showInSimplified != value)
            {
                _showInSimplified = value;
                if ((ElementVisible && Visible) & update)
                {
                    UpdateControlLayoutInner();
                }
            }
        }

        /// <summary>
        /// Armed by PrepareRightClick and consumed once by PerformRightClick. UpdateRightClick
        /// clears it when the element stops being hot or the pointer leaves its bounds.
        /// </summary>
        bool _readyForRightClick;
        /// <summary>
        /// The last hover state OnHotChanged acted on, so HotChanged and the mouse enter and leave
        /// events fire only on transitions.
        /// </summary>
        bool _prevHot;

        /// <summary>
        /// Only a currently visible element is auto-hidden. The return value reports whether
        /// visibility changed, so callers know whether a relayout is needed.
        /// </summary>
        internal bool EnableAutoHidden()
        {
            bool visibilityChanged = false;
            if (Visible)
            {
                AutoHidden = true;
                Visible = false;
                visibilityChanged = true;
            }
            return visibilityChanged;
        }

        internal virtual bool DisableAutoHidden()
        {
            bool visibilityChanged = false;
            if (AutoHidden)
            {
                AutoHidden = false;
                Visible = true;
                visibilityChanged = true;
            }
            return visibilityChanged;
        }

        /// <summary>
        /// Only concrete RibbonItem instances carry a SharedItem; other IRibbonItem
        /// implementations, or items without a shared item, give null.
        /// </summary>
        internal IconSet GetIconSet()
        {
            SharedItem si = null;
            if (RibbonItem is RibbonItem)
                si = ((RibbonItem)RibbonItem).SharedItem;
            if (si != null)
                return si.IconSet;
            return null;
        }

        internal virtual TextImageRelation TextImageRelation
        {
            get
            {
                return TextImageRelation.Automatic;
            }
            set
            {
            }
        }

        internal virtual bool VerticalLayout
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Full when the element is not inside a group, so standalone elements always get their
        /// full-size layout.
        /// </summary>
        internal GroupSizing GroupSizing
        {
            get
            {
                XRibbonGroup group = (XRibbonGroup)GetParentOfType(typeof(XRibbonGroup));
                if (group == null)
                    return GroupSizing.Full;
                return group.Sizing;
            }
        }

        SupportedGroupSizing _supportedGroupSizing;

        /// <summary>
        /// On a change, the override recomputes sizing for the group's current GroupSizing, and the
        /// layout is refreshed only when it reports that something changed. Outside a group only
        /// the field is stored.
        /// </summary>
        internal SupportedGroupSizing SupportedGroupSizing
        {
            get
            {
                return _supportedGroupSizing;
            }
            set
            {
                if (_supportedGroupSizing != value)
                {
                    _supportedGroupSizing = value;
                    if (IsHostedInGroup)
                    {
                        if (UpdateGroupSizing(GroupSizing))
                            UpdateControlLayout();
                    }
                }
            }
        }

        internal virtual void SwitchToSmallImage()
        {
        }

        /// <summary>
        /// Base elements do not react to group sizing. This overload is reached through
        /// UpdateGroupSizing(sizing), which holds RibbonUtil.RibbonLock while calling it.
        /// </summary>
        internal virtual bool UpdateGroupSizing(GroupSizing sizing, XStyleSet xss)
        {
            return false;
        }

        internal virtual bool UpdateSmallImage()
        {
            return true;
        }

        internal virtual bool UpdateMediumImage()
        {
            return true;
        }

        internal virtual bool UpdateLargeImage()
        {
            return true;
        }

        internal virtual Image GetActualImage()
        {
            return null;
        }

        /// <summary>
        /// Compares the ribbon's selected tab with this element's tab. For an element with no tab
        /// the right side is null, so the result is true only when no tab is selected either.
        /// </summary>
        internal bool IsHotedInSelectedTab
        {
            get
            {
                C1Ribbon c1r = RibbonItem.RibbonControl as C1Ribbon;
                if (c1r != null)
                    return c1r.SelectedTab == XRibbonTab?.RibbonTab;
                return false;
            }
        }

        internal bool IsHostedInQatItemsHolder
        {
            get
            {
                // True for items owned directly by the ribbon, except the application menu.
                return RibbonItem.Owner is C1Ribbon && !(RibbonItem is RibbonApplicationMenu);
            }
        }

        internal bool IsHostedInSimplifiedView
        {
            get
            {
                // Elements shown in the simplified ribbon, excluding those in the More popup pane
                // and those in groups placed on the QAT.
                return XRibbon != null && XRibbon.IsSimplified && !IsHostedInMoreSimplifiedPanel && (!IsHostedInGroup || !XRibbonGroup.IsHostedInQAT);
            }
        }

        internal bool IsHostedInMoreSimplifiedPanel
        {
            get
            {
                return GetParentOfType(typeof(XRibbonMorePopupPane)) != null;
            }
        }

        internal bool IsHostedInAppMenu
        {
            get
            {
                // Counts only the application menu's main Items list; the ExtraItems list is
                // checked by IsInAppMenuBottomPane.
                return (RibbonItem.Owner is RibbonApplicationMenu && RibbonItem.Owner.GetItems(ItemListType.Items).GetInnerList().Contains(RibbonItem));
            }
        }

        internal bool IsHostedInBackstageView
        {
            get
            {
                var o = RibbonItem.Owner;
                return o is C1BackstageView && (o.GetItems(ItemListType.Items).GetInnerList().Contains(RibbonItem) ||
                    o.GetItems(ItemListType.ExtraItems).GetInnerList().Contains(RibbonItem));
            }
        }

        internal bool IsInAppMenuBottomPane
        {
            get
            {
                return (RibbonItem.Owner is RibbonApplicationMenu && RibbonItem.Owner.GetItems(ItemListType.ExtraItems).GetInnerList().Contains(RibbonItem));
            }
        }

        internal bool IsHostedInListItem
        {
            get
            {
                return (RibbonItem.Owner is RibbonListItem);
            }
        }

        /// <summary>
        /// Steps past a toggle group to the real parent. It is true when that parent is a dropdown
        /// with large items (LargeItemDropDownWidth of at least 100, or PreferredItemSize Large).
        /// It is also true when that parent is a direct item of the application menu. Example: a
        /// parent with a width of 120 returns true wherever it sits.
        /// </summary>
        internal bool IsHostedInAppSubMenu
        {
            get
            {
                IRibbonItem ri = RibbonItem.Owner;
                RibbonToggleGroup rtg = ri as RibbonToggleGroup;
                if (rtg != null)
                    ri = ri.Owner;
                ILargeDropDownItems ldd = ri as ILargeDropDownItems;
                if (ldd != null)
                {
                    if (ldd.LargeItemDropDownWidth >= 100 || ldd.PreferredItemSize == ItemSize.Large)
                        return true;
                    if (ri.Owner is RibbonApplicationMenu)
                        return ri.Owner.GetItems(ItemListType.Items).GetInnerList().Contains(ri);
                }
                return false;
            }
        }

        internal bool IsHostedInStatusBar
        {
            get
            {
                // Decides by the visual tree: only a root whose first child is an XStatusBar
                // counts.
                C1.Framework.ElementList es = Root.Children;
                return (es != null && es.Count > 0) && (es[0] is XStatusBar);
            }
        }

        /// <summary>
        /// True when the owner is a group, or a toggle group inside a group. Being in the More
        /// simplified pane overrides both to false.
        /// </summary>
        internal bool IsHostedInGroup
        {
            get
            {
                bool b = false;
                IRibbonItem ri = RibbonItem.Owner;
                if (ri is RibbonGroup)
                    b = true;
                if (ri is RibbonToggleGroup)
                    b = ri.Owner is RibbonGroup;
                if (IsHostedInMoreSimplifiedPanel)
                    b = false;
                return b;
            }
        }

        internal bool IsHostedInShevron
        {
            get
            {
                return HostDropDownForm is QatShevronPopupForm;
            }
        }

        internal bool IsHostedInQatOrConfig
        {
            get
            {
                IRibbonItem ri = RibbonItem.Owner;
                return ri is RibbonQat || ri is RibbonConfigToolBar || ri is RibbonTopToolBar || ri is RibbonBottomToolBar;
            }
        }

        /// <summary>
        /// Being shown in a menu popup form is enough. Otherwise it checks the owner, stepping past
        /// a toggle group: a menu or split button always counts, while a combo box or gallery
        /// counts only when the item sits in its ExtraItems rather than its main Items.
        /// </summary>
        internal bool IsHostedInMenu
        {
            get
            {
                if (HostDropDownForm is MenuPopupForm)
                    return true;
                IRibbonItem ri = RibbonItem, rio = RibbonItem.Owner;
                if (rio is RibbonToggleGroup)
                {
                    ri = rio;
                    rio = rio.Owner;
                }
                return rio is RibbonMenu ||
                    rio is RibbonSplitButton ||
                    ((rio is RibbonComboBox || rio is RibbonGallery) &&
                    rio.GetItems(ItemListType.ExtraItems).GetInnerList().Contains(ri));
            }
        }

        /// <summary>
        /// Unlike IsHostedInMenu, this counts only the combo box's main Items list.
        /// </summary>
        internal bool IsHostedInComboBox
        {
            get
            {
                RibbonComboBox rcb = RibbonItem.Owner as RibbonComboBox;
                return (rcb != null && rcb.GetItems(ItemListType.Items).GetInnerList().Contains(RibbonItem));
            }
        }

        internal bool IsHostedInConfigBar
        {
            get
            {
                IRibbonItem ri = RibbonItem.Owner;
                RibbonToggleGroup rtg = ri as RibbonToggleGroup;
                if (rtg != null)
                    ri = ri.Owner;
                return ri is RibbonConfigToolBar;
            }
        }

        internal bool IsHostedInTopBottomBar
        {
            get
            {
                return RibbonItem.Owner is RibbonTopToolBar || RibbonItem.Owner is RibbonBottomToolBar;
            }
        }

        internal bool IsHostedInTopBar
        {
            get
            {
                // For a non-QAT owner the conditional access yields null, and null == false is
                // false, so only a top toolbar or a QAT that is not below the ribbon counts.
                return (RibbonItem.Owner is RibbonTopToolBar || (RibbonItem.Owner as RibbonQat)?.BelowRibbon == false);
            }
        }

        internal bool IsHostedInToolConfigBar
        {
            get
            {
                IRibbonItem ri = RibbonItem.Owner;
                RibbonToggleGroup rtg = ri as RibbonToggleGroup;
                if (rtg != null)
                    ri = ri.Owner;
                return ri is RibbonToolBar || ri is RibbonConfigToolBar;
            }
        }

        internal bool IsHostedInToolBar
        {
            get
            {
                if (RibbonItem.Owner is RibbonToolBar)
                    return true;
                RibbonToggleGroup group = RibbonItem.Owner as RibbonToggleGroup;
                if (group == null)
                    return false;
                return group.Owner is RibbonToolBar;
            }
        }

        /// <summary>
        /// A QAT owner or a QAT chevron popup counts directly. The config, top and bottom bars also
        /// count when reached through a toggle group.
        /// </summary>
        internal bool IsHostedInOuterBar
        {
            get
            {
                IRibbonItem ri = RibbonItem.Owner;
                if (ri is RibbonQat || HostDropDownForm is QatShevronPopupForm)
                    return true;
                RibbonToggleGroup rtg = ri as RibbonToggleGroup;
                if (rtg != null)
                    ri = ri.Owner;
                return ri is RibbonConfigToolBar || ri is RibbonTopToolBar || ri is RibbonBottomToolBar;
            }
        }

        internal bool IsHostedInQAT
        {
            get
            {
                return (RibbonItem.Owner is RibbonQat);
            }
        }

        internal bool IsHostedInQatDropDown
        {
            get
            {

                // Only menu popups opened by the QAT dropdown or the context menu holder count.
                if (HostDropDownForm is MenuPopupForm)
                {
                    var dd = HostDropDownForm.OwnerDropDown;
                    return (dd is XRibbonQatDropDown || dd is XRibbonContextMenuHolder);
                }
                return false;
            }
        }

        bool IsHostedInWindowButtons
        {
            get
            {
                // Checks only the direct visual parent.
                Element e = Parent;
                return (e is XRibbonWindowButtons || e is XRibbonChildButtons);
            }
        }

        internal bool IsSupportMorePanel
        {
            get
            {
                return AllowShowInMore && ShowInMore && IsShowInSimplified;
            }
        }

        /// <summary>
        /// Disarms a pending right-click when the element is no longer hot, unless it is disabled
        /// and has a hot ancestor, in which case it stays armed. It also disarms when the pointer,
        /// in host-control coordinates, is outside the element's bounds.
        /// </summary>
        void UpdateRightClick(MouseEventArgs e)
        {
            if (_readyForRightClick)
            {
                if (!IsHot && (IsEnabled || !RibbonUtil.HasHotParent(this)))
                    _readyForRightClick = false;
                else if (!HostControl.GetBounds(this).Contains(e.Location))
                    _readyForRightClick = false;
            }
        }

        internal void PrepareRightClick(MouseEventArgs e)
        {
            _readyForRightClick = true;
            UpdateRightClick(e);
        }

        /// <summary>
        /// Rechecks the arm state with the release position and consumes it once. Items in list
        /// items, the QAT dropdown, window buttons and top or bottom bars get no menu. With context
        /// menus allowed, the application menu, group buttons and QAT-capable items get the
        /// ribbon's own menu. Every other case falls through to OnShowContextMenu.
        /// </summary>
        internal void PerformRightClick(MouseEventArgs e)
        {
            UpdateRightClick(e);
            if (_readyForRightClick)
            {
                _readyForRightClick = false;
                C1Ribbon r = RibbonItem.RibbonControl as C1Ribbon;
                if (r != null)
                {
                    if (!IsHostedInListItem && !IsHostedInQatDropDown && !IsHostedInWindowButtons &&
                        !IsHostedInTopBottomBar)
                    {
                        if (r.AllowContextMenu)
                        {
                            if (this is XRibbonAppMenu)
                            {
                                r.XRibbon.ContextMenuHolder.ShowRibbonContextMenu(RibbonItem, false,
                                    true, HostControl.PointToScreen(e.Location), HostControl);
                                return;
                            }
                            else if (this is XRibbonGroupButton)
                            {
                                // A group button opens the context menu of its group's item, not
                                // of the button.
                                XRibbonGroup g = ((XRibbonGroupButton)this).Group;
                                r.XRibbon.ContextMenuHolder.ShowRibbonContextMenu(g.RibbonItem, false,
                                    false, HostControl.PointToScreen(e.Location), HostControl);
                                return;
                            }
                            else if (CanBeAddedToQat || RibbonItem is RibbonQatGroupButton)
                            {
                                r.XRibbon.ContextMenuHolder.ShowRibbonContextMenu(RibbonItem, IsHostedInQAT,
                                    false, HostControl.PointToScreen(e.Location), null);
                                return;
                            }
                        }
                        // OnShowContextMenu receives screen coordinates, while the original event
                        // carries coordinates relative to the host control.
                        Point p = HostControl.PointToScreen(e.Location);
                        OnShowContextMenu(new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta));
                    }
                }
            }
        }

        internal virtual void OnShowContextMenu(MouseEventArgs e)
        {
            // do nothing by default
        }

        internal virtual void OnDpiChanged()
        {
        }

        internal virtual string GetItemKeyTip()
        {
            return string.Empty;
        }

        internal virtual string GetItemKeyLabel()
        {
            return string.Empty;
        }

        /// <summary>
        /// Recurses only into direct children that are ribbon elements. Non-ribbon children, and
        /// anything below them, are not restyled by this method.
        /// </summary>
        internal virtual void ApplyStyleSet(XStyleSet xss)
        {
            foreach (object o in Children)
            {
                XRibbonElement xre = o as XRibbonElement;
                if (xre != null)
                {
                    xre.ApplyStyleSet(xss);
                }
            }
        }

        internal virtual void UpdateBackground(bool invalidate)
        {
        }

        internal virtual void UpdateCultureInfo()
        {
        }

        internal virtual bool CanAcceptDrop(XRibbonElement xElement)
        {
            return false;
        }

        internal virtual void HandleMouseDown()
        {
        }

        internal virtual void DoClick()
        {
            ClickElement();
        }

        internal virtual void ClickElement()
        {
            ElementClicked?.Invoke(this, EventArgs.Empty);
        }

        internal virtual void DoubleClickElement()
        {
        }

        internal virtual void RaiseHotChanged()
        {
            HotChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Compares IsHot with the actual hover test. Becoming hot while really hovered: marks
        /// _prevHot, registers the element for hover-open if it sits in a menu, combo box or
        /// application menu, raises HotChanged, then mouse enter. No longer hot and not hovered
        /// after being hot: unregisters, raises HotChanged, then mouse leave. A hot element that is
        /// not really hovered silently resets _prevHot. A hovered element that is not hot silently
        /// sets _prevHot, so no later enter events fire for it.
        /// </summary>
        internal virtual void OnHotChanged()
        {
            bool isHot = _checkHoveredElement ? RibbonUtil.IsElementHot(this) : IsHot;
            if (IsHot)
            {
                if (isHot)
                {
                    if (!_prevHot)
                    {
                        _prevHot = true;
                        if (_checkHoveredElement)
                        {
                            if (IsHostedInMenu || IsHostedInComboBox ||
                                IsHostedInAppMenu || IsInAppMenuBottomPane)
                                SetHotElement(this);
                        }
                        RaiseHotChanged();
                        if (_checkHoveredElement)
                            RaiseMouseEnter();
                    }
                }
                else
                    _prevHot = false;
            }
            else if (!isHot)
            {
                if (_prevHot)
                {
                    _prevHot = false;
                    if (_checkHoveredElement)
                        ClearHotElement(this);
                    RaiseHotChanged();
                    if (_checkHoveredElement)
                        RaiseMouseLeave();
                }
            }
            else
                _prevHot = true;
        }

        internal virtual Rectangle GetLabelRect(XView xView)
        {
            return Rectangle.Empty;
        }

        internal virtual Rectangle GetTextRect(XView xView)
        {
            return Rectangle.Empty;
        }

        internal virtual Font GetLabelFont()
        {
            return RibbonUtil.GetFont(RibbonItem);
        }

        internal virtual Font GetTextFont()
        {
            return RibbonUtil.GetFont(RibbonItem);
        }

        /// <summary>
        /// A QAT copy follows the shared item's other synchronized elements that have an owner and
        /// are not in the QAT. It is enabled as soon as one of them is enabled and its tab, if any,
        /// is enabled. If at least one qualifies and none pass, the result is false. Example: a QAT
        /// copy of a button whose ribbon copy sits in a disabled tab reports disabled. With no
        /// qualifying copy, the base value stands.
        /// </summary>
        public override bool IsEnabled
        {
            get
            {
                bool b = base.IsEnabled;
                if (b && IsHostedInQAT)
                {
                    SharedItem si = null;
                    RibbonItem ri = RibbonItem as RibbonItem;
                    if (ri != null)
                        si = ri.SharedItem;
                    if (si != null)
                    {
                        foreach (XRibbonElement re in si.SyncElements)
                        {
                            if (re.RibbonItem.Owner != null && !re.IsHostedInQAT)
                            {
                                b = re.IsEnabled;
                                if (b)
                                {
                                    XRibbonTab xrt = re.XRibbonTab;
                                    if (xrt != null)
                                        b = ((RibbonTab)xrt.RibbonItem).Enabled;
                                }
                                if (b)
                                    break;
                            }
                        }
                    }
                }
                return b;
            }
        }

        /// <summary>
        /// Outside design mode the base hit test is used. In design mode only visible elements
        /// containing the point take part. Ribbon-element children, when enabled by
        /// CheckChildrenForHitTest, are tested from last to first. The element then tests itself
        /// against its bounds shrunk by its RTL-aware margins.
        /// </summary>
        public override Element HitTest(Point pt)
        {
            if (!IsDesignMode())
            {
                return base.HitTest(pt);
            }

            if (!Visible || !Bounds.Contains(pt))
            {
                return null;
            }

            // do hit test on childs first.
            if (HasChildren && CheckChildrenForHitTest())
            {
                // NOTE: Root.HitTest use absolute coord while XControl.MouseMove recieve coord in
                // XControl local coordinate.
                pt.Offset(-Bounds.X, -Bounds.Y);

                // pt is a struct copy, so shifting it into local coordinates for the children does
                // not affect the caller. It is shifted back before the self test because Bounds is
                // absolute.
                for (int i = Children.Count - 1; i >= 0; i--)
                {
                    Element e = Children[i];
                    if (e is XRibbonElement)
                    {
                        Element ce = e.HitTest(pt); // do hit test on each child (if it is visible).
                        if (ce != null)
                            return ce;
                    }
                }

                pt.Offset(Bounds.X, Bounds.Y);
            }

            // skip element that cannot hittest
            if (!HitTestable)
            {
                return null;
            }

            // calculate rc. take margins(inside rc) into account.
            Rectangle rc = RenderStyle.MarginsRtl.Deflate(Bounds);

            // now hit test self.
            if (!rc.Contains(pt))
            {
                return null;
            }
            else
            {
                return this;
            }
        }

        internal void RaiseMouseEnter()
        {
            var ri = RibbonItem as RibbonItem;
            if (ri != null)
                ri.RaiseMouseEnter();
        }

        internal void RaiseMouseLeave()
        {
            var ri = RibbonItem as RibbonItem;
            if (ri != null)
                ri.RaiseMouseLeave();
        }

        /// <summary>
        /// Invisible elements get no key tip. QAT items take theirs from
        /// RibbonUtil.GetQatItemKeyTip. Other elements use their explicit key tip, and if it is
        /// empty, a tip derived from the mnemonic in their label.
        /// </summary>
        internal virtual string GetFinalKeyTip()
        {
            string s = string.Empty;
            if (IsVisible)
            {
                if (RibbonItem.Owner is RibbonQat)
                {
                    s = RibbonUtil.GetQatItemKeyTip(RibbonItem);
                }
                else
                {
                    s = GetItemKeyTip();

                    if (s.Length == 0)
                    {
                        s = RibbonUtil.GetKeyTipFromMnemonic(GetItemKeyLabel());
                    }
                }
            }
            return s;
        }

        /// <summary>
        /// Places the key tip relative to the element's rectangle, with integer division. Example:
        /// in a group with rc = (100, 50, 60, 30), size = (14, 16) and left-to-right: x = 110 and y
        /// = 30*2/3+50 = 70. With a vertical layout: x = (60-14)/2+100 = 123 and y = 80-8-1 = 71.
        /// In right-to-left horizontal: x = 160-14-10 = 136. List items shift it up and outward, to
        /// X-9 and Y minus a third of the height.
        /// </summary>
        internal virtual Point GetKeyTipLocation(Size size, Rectangle rc)
        {
            int keyTipX, keyTipY;
            bool rtl = Rtl;

            if (IsHostedInGroup || IsHostedInToolBar)
            {
                if (VerticalLayout)
                {
                    keyTipX = (rc.Width - size.Width) / 2 + rc.X;
                    keyTipY = rc.Bottom - size.Height / 2 - 1;
                }
                else
                {
                    keyTipX = rtl ? rc.Right - size.Width - 10 : rc.X + 10;
                    keyTipY = rc.Height * 2 / 3 + rc.Y;
                }
            }
            else if (IsHostedInAppMenu || IsHostedInAppSubMenu)
            {
                keyTipX = rtl ? rc.Right - size.Width - 12 : rc.X + 12;
                keyTipY = rc.Y + (rc.Height / 3);
            }
            else if (IsHostedInMenu)
            {
                keyTipX = rtl ? rc.Right - size.Width - 9 : rc.X + 9;
                keyTipY = rc.Y + (rc.Height / 3);
            }
            else if (IsHostedInListItem)
            {
                keyTipX = rtl ? rc.Right - size.Width + 9 : rc.X - 9;
                keyTipY = rc.Y - (rc.Height / 3);
            }
            else
            {
                keyTipX = (rc.Width - size.Width) / 2 + rc.X;
                keyTipY = rc.Height * 2 / 3 + rc.Y;
            }

            return new Point(keyTipX, keyTipY);
        }

        /// <summary>
        /// Moves focus away from a focused text box, but only when it is not inside a visible
        /// popup. It first tries to restore the cached last-focused control, then focuses the
        /// ribbon control if it is selectable. Otherwise it takes the next control in tab order on
        /// the form (or parent), skipping ribbon controls and their direct children. It tries
        /// forward first, then backward, and falls back to the ribbon control itself. If there is
        /// no form or parent, focus stays where it is.
        /// </summary>
        internal void Deselect(TextBox tb)
        {
            IRibbonControl c = RibbonItem.RibbonControl;
            if (tb.Focused && c != null)
            {
                if (HostDropDownForm == null || !HostDropDownForm.Visible)
                {
                    // Restore cached last focused control if available.
                    if (Util.RestoreFocus(c))
                        return;

                    Control cc = (Control)c;
                    if (c.Selectable)
                        cc.Focus();
                    else
                    {
                        Control fc = cc.FindForm() ?? cc.Parent;
                        if (fc != null)
                        {
                            cc = fc.GetNextControl(cc, true);
                            while (cc != null && (cc is IRibbonControl || cc.Parent is IRibbonControl))
                                cc = fc.GetNextControl(cc, true);
                            if (cc == null)
                            {
                                cc = fc.GetNextControl((Control)c, false);
                                while (cc != null && (cc is IRibbonControl || cc.Parent is IRibbonControl))
                                    cc = fc.GetNextControl(cc, false);
                            }
                            if (cc == null)
                                cc = (Control)c;
                            cc.Focus();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An already focused box counts as success without calling Focus again. A box that cannot
        /// take focus returns false. Otherwise the result of Focus() is returned.
        /// </summary>
        internal bool FocusIfAvailable(TextBox textBox)
        {
            bool b = false;
            if (textBox.Focused)
                b = true;
            else if (textBox.CanFocus)
            {
                InFocusIfAvailable = true;
                b = textBox.Focus();
                InFocusIfAvailable = false;
            }
            return b;
        }

        /// <summary>
        /// Returns false without doing anything while the item is initializing, the control is not
        /// a C1Ribbon, or its ribbon element has not been created yet. Otherwise the virtual
        /// overload runs under RibbonUtil.RibbonLock.
        /// </summary>
        internal bool UpdateGroupSizing(GroupSizing sizing)
        {
            bool b = false;
            if (!RibbonItem.Initializing)
            {
                var rc = RibbonItem.RibbonControl;
                C1Ribbon cr = rc as C1Ribbon;
                if (cr != null && cr.IsRibbonElementCreated())
                {
                    RibbonUtil.B(7);
                    lock (RibbonUtil.RibbonLock)
                    {
                        RibbonUtil.E(7);
                        b = UpdateGroupSizing(sizing, rc.XStyleSet);
                    }
                    RibbonUtil.A(7);
                }
            }
            return b;
        }

        /// <summary>
        /// Restarts the hover-open countdown only while the left mouse button is held, and only if
        /// this element is still the thread's tracked hot element.
        /// </summary>
        internal void UpdateStayMoment()
        {
            if ((Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left)
            {
                UpdateHotElementStateMoment(this);
            }
        }

        /// <summary>
        /// While the control has updating suppressed, it asks the control for an update instead of
        /// restyling. Otherwise it applies the current style set under RibbonUtil.RibbonLock, then
        /// refreshes the layout.
        /// </summary>
        internal void ReapplyTheme()
        {
            IRibbonControl rc = RibbonItem.RibbonControl;
            if (rc != null)
            {
                if (rc.UpdatingSuppressed)
                {
                    rc.Update(true, true);
                }
                else
                {
                    RibbonUtil.B(8);
                    lock (RibbonUtil.RibbonLock)
                    {
                        RibbonUtil.E(8);
                        ApplyStyleSet(rc.XStyleSet);
                    }
                    RibbonUtil.A(8);

                    UpdateControlLayout();
                }
            }
        }

        /// <summary>
        /// Skips elements that are not visible; ElementVisible and SetShowInSimplified call the
        /// inner method directly.
        /// </summary>
        internal void UpdateControlLayout()
        {
            if (IsVisible)
            {
                UpdateControlLayoutInner();
            }
        }

        /// <summary>
        /// Only owned elements outside popups and the More pane trigger a refresh. Suppressed
        /// updates and status-bar elements update the control at once. In a C1Ribbon, it climbs
        /// past a toggle group and then a toolbar to reach a group. A visible group first drops its
        /// cached width information, then the control updates. The config, top and bottom bars also
        /// update. Any other owner, such as the QAT itself, triggers nothing here.
        /// </summary>
        internal void UpdateControlLayoutInner()
        {
            IRibbonItem rio = RibbonItem.Owner;
            if (rio != null && HostDropDownForm == null && !IsHostedInMoreSimplifiedPanel)
            {
                IRibbonControl c = rio.RibbonControl;
                if (c != null)
                {
                    // OuterBar does not need to calc its child's layout
                    if (c.UpdatingSuppressed || IsHostedInStatusBar)
                    {
                        c.Update(false, true);
                    }
                    else if (c is C1Ribbon)
                    {
                        if (rio is RibbonToggleGroup)
                            rio = rio.Owner;

                        if (rio is RibbonToolBar)
                            rio = rio.Owner;

                        RibbonGroup rg = rio as RibbonGroup;
                        if (rg != null)
                        {
                            if (rg.Visible)
                                rg.XRibbonGroup?.ClearCacheWidthInfo();
                            c.Update(false, true);
                        }

                        if (rio is RibbonConfigToolBar || rio is RibbonTopToolBar || rio is RibbonBottomToolBar)
                        {
                            c.Update(false, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks at the nearest visible sibling on each side, skipping hidden ones. Example:
        /// children [A, hidden B, this, C], where C is a color picker item. Before: B is skipped
        /// and A is found. After: C is found, so the result is true.
        /// </summary>
        internal bool IsBesideColorPickerItem
        {
            get
            {
                Element pe = Parent;
                if (pe != null)
                {
                    ElementList es = pe.Children;
                    int bIndex, aIndex = bIndex = es.IndexOf(this);
                    do
                    {
                        bIndex--;
                    }
                    while (bIndex >= 0 && !es[bIndex].Visible);
                    do
                    {
                        aIndex++;
                    }
                    while (aIndex < es.Count && !es[aIndex].Visible);

                    if ((bIndex >= 0 && es[bIndex] is XRibbonColorPickerItem) ||
                        (aIndex < es.Count && es[aIndex] is XRibbonColorPickerItem))
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Reports whether a visible neighbor lies before and after the item. Inside a toggle
        /// group, any visible sibling counts, including separators. The search then moves up, and
        /// the toggle group's own neighbors in the outer list fill only the sides still false. In
        /// the outer list a visible separator does not count. Example: outer list [Button, hidden
        /// Label, this, Separator] gives before true and after false.
        /// </summary>
        internal void CheckItemPlace(out bool isItemBefore, out bool isItemAfter)
        {
            IRibbonItem ri = RibbonItem, rio = RibbonItem.Owner;
            isItemBefore = false;
            isItemAfter = false;
            int index, ti;
            ArrayList items;
            if (rio is RibbonToggleGroup)
            {
                items = rio.GetItems(ItemListType.Items).GetInnerList();
                index = items.IndexOf(ri);
                ti = index - 1;
                while (ti >= 0 && !((RibbonItem)items[ti]).Visible)
                    ti--;
                if (ti >= 0)
                    isItemBefore = true;
                ti = index + 1;
                while (ti < items.Count && !((RibbonItem)items[ti]).Visible)
                    ti++;
                if (ti < items.Count)
                    isItemAfter = true;
                ri = rio;
                rio = rio.Owner;
            }
            items = rio.GetItems(ItemListType.Items).GetInnerList();
            index = items.IndexOf(ri);
            // If the item (or its toggle group) is not in the owner's Items list, the method
            // returns with only the toggle-group results set.
            if (index < 0)
                return;
            if (!isItemBefore)
            {
                ti = index - 1;
                while (ti >= 0 && !((RibbonItem)items[ti]).Visible)
                    ti--;
                if (ti >= 0 && !(items[ti] is RibbonSeparator))
                    isItemBefore = true;
            }
            if (!isItemAfter)
            {
                ti = index + 1;
                while (ti < items.Count && !((RibbonItem)items[ti]).Visible)
                    ti++;
                if (ti < items.Count && !(items[ti] is RibbonSeparator))
                    isItemAfter = true;
            }
        }
    }
}
