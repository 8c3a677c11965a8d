#region Using directives

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using C1.Framework;
using System.Threading;
using System.ComponentModel;

#endregion

namespace C1.Win.C1Ribbon
{
    #region XRibbonElement

    internal abstract partial class XRibbonElement : StackPanel, IRibbonElement, IToolTipElement, IRibbonAccessibleElement
    {
        #region XRibbonElement data

        /// <summary>
        /// Holds the FLAG_ states; every bit starts cleared, so each of these properties reads
        /// false until something sets it.
        /// </summary>
        BitVector32	_xeFlags;
        /// <summary>
        /// Holds the FLAG2_ states; Initialize sets AllowImageScaling here, and every other bit
        /// starts false.
        /// </summary>
        BitVector32	_xeFlags2;

        /// <summary>
        /// Each property is a view over one bit: BitVector32's int indexer reads true only when
        /// every bit of the mask is set, so each mask must stay a single distinct bit or two
        /// properties would share state.
        /// </summary>
        internal bool AllowAllButtonsUp
        {
            get { return _xeFlags[FLAG_AllowAllButtonsUp]; }
            set { _xeFlags[FLAG_AllowAllButtonsUp] = value; }
        }
        internal bool AutoSearching
        {
            get { return _xeFlags[FLAG_AutoSearching]; }
            set { _xeFlags[FLAG_AutoSearching] = value; }
        }
        internal bool AutoHidden
        {
            get { return _xeFlags[FLAG_AutoHidden]; }
            set { _xeFlags[FLAG_AutoHidden] = value; }
        }
        internal bool BelowRibbon
        {
            get { return _xeFlags[FLAG_BelowRibbon]; }
            set { _xeFlags[FLAG_BelowRibbon] = value; }
        }
        internal bool Editable
        {
            get { return _xeFlags[FLAG_Editable]; }
            set { _xeFlags[FLAG_Editable] = value; }
        }
        internal bool FromKeyboard
        {
            get { return _xeFlags[FLAG_FromKeyboard]; }
            set { _xeFlags[FLAG_FromKeyboard] = value; }
        }
        internal bool GripHandleVisible
        {
            get { return _xeFlags[FLAG_GripHandleVisible]; }
            set { _xeFlags[FLAG_GripHandleVisible] = value; }
        }
        internal bool HasFocus
        {
            get { return _xeFlags[FLAG_HasFocus]; }
            set { _xeFlags[FLAG_HasFocus] = value; }
        }
        internal bool HasImageBand
        {
            get { return _xeFlags[FLAG_HasImageBand]; }
            set { _xeFlags[FLAG_HasImageBand] = value; }
        }
        internal bool HiddenMode
        {
            get { return _xeFlags[FLAG_HiddenMode]; }
            set { _xeFlags[FLAG_HiddenMode] = value; }
        }
        internal bool InGotFocus
        {
            get { return _xeFlags[FLAG_InGotFocus]; }
            set { _xeFlags[FLAG_InGotFocus] = value; }
        }
        internal bool InRefreshItems
        {
            get { return _xeFlags[FLAG_InRefreshItems]; }
            set { _xeFlags[FLAG_InRefreshItems] = value; }
        }
        internal bool InternalTextChange
        {
            get { return _xeFlags[FLAG_InternalTextChange]; }
            set { _xeFlags[FLAG_InternalTextChange] = value; }
        }
        internal bool IsAppMenuItem
        {
            get { return _xeFlags[FLAG_IsAppMenuItem]; }
            set { _xeFlags[FLAG_IsAppMenuItem] = value; }
        }
        internal bool IsAppSubMenuItem
        {
            get { return _xeFlags[FLAG_IsAppSubMenuItem]; }
            set { _xeFlags[FLAG_IsAppSubMenuItem] = value; }
        }
        internal bool IsComboBoxOption
        {
            get { return _xeFlags[FLAG_IsComboBoxOption]; }
            set { _xeFlags[FLAG_IsComboBoxOption] = value; }
        }
        internal bool IsMenuItem
        {
            get { return _xeFlags[FLAG_IsMenuItem]; }
            set { _xeFlags[FLAG_IsMenuItem] = value; }
        }
        internal bool IsStatusBarItem
        {
            get { return _xeFlags[FLAG_IsStatusBarItem]; }
            set { _xeFlags[FLAG_IsStatusBarItem] = value; }
        }
        internal bool ItemsRefreshed
        {
            get { return _xeFlags[FLAG_ItemsRefreshed]; }
            set { _xeFlags[FLAG_ItemsRefreshed] = value; }
        }
        internal bool JustFocused
        {
            get { return _xeFlags[FLAG_JustFocused]; }
            set { _xeFlags[FLAG_JustFocused] = value; }
        }
        internal bool LabelInToolTip
        {
            get { return _xeFlags[FLAG_LabelInToolTip]; }
            set { _xeFlags[FLAG_LabelInToolTip] = value; }
        }
        internal bool NeedWrapText
        {
            get { return _xeFlags[FLAG_NeedWrapText]; }
            set { _xeFlags[FLAG_NeedWrapText] = value; }
        }
        internal bool OwnerDraw
        {
            get { return _xeFlags[FLAG_OwnerDraw]; }
            set { _xeFlags[FLAG_OwnerDraw] = value; }
        }
        /// <summary>
        /// The last hover state OnHotChanged acted on; comparing the new state with it makes
        /// HotChanged, MouseEnter and MouseLeave fire once per transition.
        /// </summary>
        private bool PrevHot
        {
            get { return _xeFlags[FLAG_PrevHot]; }
            set { _xeFlags[FLAG_PrevHot] = value; }
        }
        /// <summary>
        /// Armed by PrepareRightClick on press and cleared by UpdateRightClick when the pointer
        /// leaves or the element stops being hot; PerformRightClick shows a menu only while it is
        /// still set.
        /// </summary>
        private bool ReadyForRightClick
        {
            get { return _xeFlags[FLAG_ReadyForRightClick]; }
            set { _xeFlags[FLAG_ReadyForRightClick] = value; }
        }
        internal bool SuperImageMode
        {
            get { return _xeFlags[FLAG_SuperImageMode]; }
            set { _xeFlags[FLAG_SuperImageMode] = value; }
        }
        internal bool TextChanged
        {
            get { return _xeFlags[FLAG_TextChanged]; }
            set { _xeFlags[FLAG_TextChanged] = value; }
        }
        internal bool TextUpdated
        {
            get { return _xeFlags[FLAG_TextUpdated]; }
            set { _xeFlags[FLAG_TextUpdated] = value; }
        }
        internal bool TextUpdating
        {
            get { return _xeFlags[FLAG_TextUpdating]; }
            set { _xeFlags[FLAG_TextUpdating] = value; }
        }
        internal bool ValueChanged
        {
            get { return _xeFlags[FLAG_ValueChanged]; }
            set { _xeFlags[FLAG_ValueChanged] = value; }
        }
        internal bool ValueIsEmpty
        {
            get { return _xeFlags2[FLAG2_ValueIsEmpty]; }
            set { _xeFlags2[FLAG2_ValueIsEmpty] = value; }
        }
        internal bool MouseDownOccured
        {
            get { return _xeFlags2[FLAG2_MouseDownOccured]; }
            set { _xeFlags2[FLAG2_MouseDownOccured] = value; }
        }
        internal bool DoubleClicked
        {
            get { return _xeFlags2[FLAG2_DoubleClicked]; }
            set { _xeFlags2[FLAG2_DoubleClicked] = value; }
        }
        /// <summary>
        /// True only for the duration of the TextBox.Focus call made by FocusIfAvailable, so code
        /// reached during that call can tell where it started.
        /// </summary>
        internal bool InFocusIfAvailable
        {
            get { return _xeFlags2[FLAG2_InFocusIfAvailable]; }
            set { _xeFlags2[FLAG2_InFocusIfAvailable] = value; }
        }
        internal bool DisposeLargePressedImage
        {
            get { return _xeFlags2[FLAG2_DisposeLargePressedImage]; }
            set { _xeFlags2[FLAG2_DisposeLargePressedImage] = value; }
        }
        internal bool DisposeSmallPressedImage
        {
            get { return _xeFlags2[FLAG2_DisposeSmallPressedImage]; }
            set { _xeFlags2[FLAG2_DisposeSmallPressedImage] = value; }
        }
        internal bool SuperLargePressedImage
        {
            get { return _xeFlags2[FLAG2_SuperLargePressedImage]; }
            set { _xeFlags2[FLAG2_SuperLargePressedImage] = value; }
        }
        /// <summary>
        /// Set by GetSourceLargeImage and GetSourceGalleryItemImage when the image they returned is
        /// a temporary the caller owns; both share this one flag, so it describes whichever of them
        /// ran last.
        /// </summary>
        internal bool DisposeLargeImage
        {
            get { return _xeFlags2[FLAG2_DisposeLargeImage]; }
            set { _xeFlags2[FLAG2_DisposeLargeImage] = value; }
        }
        /// <summary>
        /// Set by GetSourceSmallImage when the returned image came from Monochrome or ResizeImage
        /// and must be disposed by whoever holds it.
        /// </summary>
        internal bool DisposeSmallImage
        {
            get { return _xeFlags2[FLAG2_DisposeSmallImage]; }
            set { _xeFlags2[FLAG2_DisposeSmallImage] = value; }
        }
        /// <summary>
        /// Reset at the start of GetSourceLargeImage and set there when the image is taller than
        /// 0.34 inch and is kept near its own size instead of being fitted to the 32-pixel box.
        /// </summary>
        internal bool SuperLargeImage
        {
            get { return _xeFlags2[FLAG2_SuperLargeImage]; }
            set { _xeFlags2[FLAG2_SuperLargeImage] = value; }
        }
        internal bool ToggleOnClick
        {
            get { return _xeFlags2[FLAG2_ToggleOnClick]; }
            set { _xeFlags2[FLAG2_ToggleOnClick] = value; }
        }
        internal bool CustomMode
        {
            get { return _xeFlags2[FLAG2_CustomMode]; }
            set { _xeFlags2[FLAG2_CustomMode] = value; }
        }
        internal bool HasBorders
        {
            get { return _xeFlags2[FLAG2_HasBorders]; }
            set { _xeFlags2[FLAG2_HasBorders] = value; }
        }
        internal bool FlipImageRtl
        {
            get { return _xeFlags2[FLAG2_FlipImageRtl]; }
            set { _xeFlags2[FLAG2_FlipImageRtl] = value; }
        }
        internal bool AllowImageScaling
        {
            get { return _xeFlags2[FLAG2_AllowImageScaling]; }
            set { _xeFlags2[FLAG2_AllowImageScaling] = value; }
        }
        internal bool SuggestActive
        {
            get { return _xeFlags2[FLAG2_SuggestActive]; }
            set { _xeFlags2[FLAG2_SuggestActive] = value; }
        }
        internal bool SuggestEnabled
        {
            get { return _xeFlags2[FLAG2_SuggestEnabled]; }
            set { _xeFlags2[FLAG2_SuggestEnabled] = value; }
        }
        internal bool SuggestPaused
        {
            get { return _xeFlags2[FLAG2_SuggestPaused]; }
            set { _xeFlags2[FLAG2_SuggestPaused] = value; }
        }
        /// <summary>
        /// The item this element displays; set once by the constructor and dereferenced without
        /// null checks by most members, so it must not be null.
        /// </summary>
        private IRibbonItem _ribbonItem;

        /// <summary>
        /// Created on the first read of AccObject and reused after that.
        /// </summary>
        private ElementAccessibleObject _accObject;

        /// <summary>
        /// The popup form that shows this element, or null when the element sits on the ribbon
        /// itself; hosting tests, XRibbonGroup, the focus helpers and UpdateControlLayoutInner all
        /// branch on it.
        /// </summary>
        private BasePopupForm _hostDropDownForm;

        /// <summary>
        /// Compared on set, so group sizing is re-evaluated only when the value really changes.
        /// </summary>
        private SupportedGroupSizing _supportedGroupSizing;
        
        // update flags.
        private const int FLAG_AllowAllButtonsUp 		= 0x00000001;
        private const int FLAG_AutoHidden				= 0x00000002;
        private const int FLAG_AutoSearching			= 0x00000004;
        private const int FLAG_BelowRibbon				= 0x00000008;
        private const int FLAG_Editable                 = 0x00000020;
        private const int FLAG_FromKeyboard             = 0x00000040;
        private const int FLAG_GripHandleVisible        = 0x00000080;
        private const int FLAG_HasFocus                 = 0x00000100;
        private const int FLAG_HasImageBand             = 0x00000200;
        private const int FLAG_HiddenMode               = 0x00000400;
        private const int FLAG_InGotFocus               = 0x00000800;
        private const int FLAG_InRefreshItems           = 0x00001000;
        private const int FLAG_InternalTextChange       = 0x00002000;
        private const int FLAG_IsAppMenuItem            = 0x00004000;
        private const int FLAG_IsAppSubMenuItem         = 0x00008000;
        private const int FLAG_IsComboBoxOption	        = 0x00010000;
        private const int FLAG_IsMenuItem               = 0x00020000;
        private const int FLAG_IsStatusBarItem          = 0x00040000;
        private const int FLAG_ItemsRefreshed           = 0x00080000;
        private const int FLAG_JustFocused              = 0x00100000;
        private const int FLAG_LabelInToolTip			= 0x00200000;
        private const int FLAG_NeedWrapText             = 0x00400000;
        private const int FLAG_OwnerDraw                = 0x00800000;
        private const int FLAG_PrevHot                  = 0x01000000;
        private const int FLAG_ReadyForRightClick       = 0x02000000;
        private const int FLAG_SuperImageMode           = 0x04000000;
        private const int FLAG_TextChanged              = 0x08000000;
        private const int FLAG_TextUpdated              = 0x10000000;
        private const int FLAG_TextUpdating             = 0x20000000;
        private const int FLAG_ValueChanged             = 0x40000000;
		
        // update flags 2.
        private const int FLAG2_ValueIsEmpty			= 0x00000001;
        private const int FLAG2_MouseDownOccured		= 0x00000002;
        private const int FLAG2_DoubleClicked			= 0x00000004;
        private const int FLAG2_InFocusIfAvailable		= 0x00000008;
        private const int FLAG2_DisposeLargeImage		= 0x00000010;
        private const int FLAG2_DisposeSmallImage		= 0x00000020;
        private const int FLAG2_SuperLargeImage			= 0x00000040;
        private const int FLAG2_ToggleOnClick			= 0x00000080;
        private const int FLAG2_CustomMode				= 0x00000100;
        private const int FLAG2_HasBorders				= 0x00000200;
        private const int FLAG2_FlipImageRtl			= 0x00000400;
        private const int FLAG2_AllowImageScaling		= 0x00001000;
        private const int FLAG2_SuggestActive			= 0x00002000;
        private const int FLAG2_SuggestEnabled			= 0x00004000;
        private const int FLAG2_SuggestPaused			= 0x00008000;
        private const int FLAG2_DisposeLargePressedImage= 0x00010000;
        private const int FLAG2_DisposeSmallPressedImage= 0x00020000;
        private const int FLAG2_SuperLargePressedImage	= 0x00040000;
        #endregion

        #region  XRibbonElement Events

        /// <summary>
        /// Raised by ClickElement with empty arguments; DoClick reaches it through the virtual
        /// ClickElement.
        /// </summary>
        internal event EventHandler ElementClicked;

        /// <summary>
        /// Raised by RaiseHotChanged, which OnHotChanged calls once per hot transition.
        /// </summary>
        internal event EventHandler HotChanged;
        #endregion

        #region Static Methods and Properties
        /// <summary>
        /// One entry per UI thread that has a hot menu element; SetHotElement reuses a thread's
        /// entry, so each thread has at most one and every lookup can stop at the first match.
        /// </summary>
        class HotItem
        {
            internal int ThreadID;
            /// <summary>
            /// Captured when the entry is created so the timer, which runs on a pool thread, can
            /// post work back to the thread that owns the element.
            /// </summary>
            internal SynchronizationContext SyncContext;
            internal XRibbonElement HotElement;
            /// <summary>
            /// UTC ticks when the hover began or was last refreshed; zero means the timer has
            /// already acted on this hover and will not act again until SetHotElement or
            /// UpdateHotElementStateMoment stores a new time.
            /// </summary>
            internal long StayMoment;
        }

        /// <summary>
        /// Shared by all threads; every read and change of it happens inside lock
        /// (RibbonUtil.RibbonLock).
        /// </summary>
        private static List<HotItem> _hotItems;
        /// <summary>
        /// Created once in the static constructor and kept alive by this reference; it runs
        /// TimerElapsed on a thread-pool thread.
        /// </summary>
        private static System.Threading.Timer _menuTimer;
        /// <summary>
        /// When false, OnHotChanged trusts IsHot instead of asking RibbonUtil.IsElementHot, and it
        /// skips hot-item bookkeeping and the mouse enter and leave events; SetHotWithoutCheck
        /// clears it only around a single IsHot assignment.
        /// </summary>
        private static bool _checkHoveredElement;


        /// <summary>
        /// Runs once, the first time the type is used: it creates the hot list and starts the timer
        /// with a 100 ms first delay and a 100 ms period.
        /// </summary>
        static XRibbonElement()
        {
            _hotItems = new List<HotItem>();

            // set timer
            _checkHoveredElement = true;
            _menuTimer = new System.Threading.Timer(TimerElapsed, null, 100, 100);
        }


        /// <summary>
        /// Runs on a pool thread every 100 ms. For each entry whose hover has lasted more than
        /// 4,000,000 ticks (DateTime ticks are 100 ns), it zeroes StayMoment so the action fires
        /// once per hover, then posts the action to the element's own thread, since WinForms
        /// controls and popups may only be touched there. Example: a hover stored at tick T is
        /// acted on by the first run after T + 4,000,000, so between 400 and 500 ms later. The
        /// posted delegate runs later, outside the lock.
        /// </summary>
        private static void TimerElapsed(object state)
        {
            long now = DateTime.UtcNow.Ticks;

            RibbonUtil.BeforeLock(9);
            lock (RibbonUtil.RibbonLock)
            {
                RibbonUtil.LockEntered(9);
                for (int i = 0; i < _hotItems.Count; i++)
                {
                    HotItem hotItem = _hotItems[i];
                    // Math.Abs makes the check fire also when the clock has moved backward by more
                    // than the interval.
                    if (hotItem.StayMoment != 0
                        && Math.Abs(now - hotItem.StayMoment) > 4000000) // 400ms
                    {
                        hotItem.StayMoment = 0;
                        hotItem.SyncContext.Post(delegate(object obj)
                        {
                            XRibbonElement e = (XRibbonElement)obj;
                            Control c = e.HostControl;
                            // The element may have been hidden, or its host disposed, between
                            // posting and running, so the action goes ahead only for a live,
                            // visible host and a visible element.
                            if (c != null && !c.IsDisposed
                                && c.Visible && e.IsVisible)
                            {
                                XRibbonSplitButton splitButton = obj as XRibbonSplitButton;
                                if (splitButton != null)
                                {
                                    // && short-circuits in this order: an open split button is
                                    // left alone without closing anything, CloseBranches runs
                                    // next, and the drop-down opens only if the other popups
                                    // closed and the main part is not being pressed.
                                    if (!splitButton.IsDroppedDown
                                        && CloseBranches(e)
                                        && !splitButton.MainButton.MouseDownOccurred)
                                    {
                                        splitButton.ClickDropDown();
                                    }
                                }
                                else if (obj is XRibbonMenu || obj is XRibbonGallery)
                                {
                                    // Menus and galleries open their drop-down once the popups
                                    // above their own form are closed; any other element only
                                    // closes those popups.
                                    XRibbonDropDownBase dd = (XRibbonDropDownBase)obj;
                                    if (!dd.IsDroppedDown && CloseBranches(e))
                                    {
                                        dd.ClickDropDown();
                                    }
                                }
                                else
                                {
                                    CloseBranches((XRibbonElement)obj);
                                }
                            }
                        }, hotItem.HotElement);
                    }
                }
            }
            RibbonUtil.AfterLock(9);
        }


        /// <summary>
        /// Closes popups from the top of the popup stack down until the element's own host form, or
        /// no popup, is on top, and then returns true. It stops and returns false without closing
        /// when a combo-box list or a context menu is on top, so hovering never dismisses those.
        /// For an element on the ribbon itself hostDropDownForm is null, so popups are closed until
        /// TopForm is null.
        /// </summary>
        private static bool CloseBranches(XRibbonElement e)
        {
            BasePopupForm hostDropDownForm = e.HostDropDownForm;

            while (true)
            {
                BasePopupForm topForm = BasePopupForm.TopForm;
                if (topForm == null || topForm == hostDropDownForm)
                {
                    return true;
                }
                else if (topForm is ComboBoxPopupForm || topForm is ContextMenuPopupForm)
                {
                    return false;
                }

                topForm.ClosePopup();
            }
        }


        /// <summary>
        /// Drops the current thread's hot entry when its element belongs to oldHost or no longer
        /// has a host control; an entry for an element on another host is kept. Only the first
        /// entry for the thread is examined, which covers it because SetHotElement keeps one per
        /// thread.
        /// </summary>
        internal static void ClearHost(XView oldHost)
        {
            int threadID = System.Threading.Thread.CurrentThread.ManagedThreadId;

            RibbonUtil.BeforeLock(10);
            lock (RibbonUtil.RibbonLock)
            {
                RibbonUtil.LockEntered(10);
                int index = -1;
                for (int i = 0; i < _hotItems.Count; i++)
                {
                    HotItem hotItem = _hotItems[i];
                    if (hotItem.ThreadID == threadID)
                    {
                        Control c = hotItem.HotElement.HostControl;
                        if (c != null && c != oldHost)
                        {
                            break;
                        }

                        index = i;
                        break;
                    }
                }

                if (index >= 0)
                {
                    _hotItems.RemoveAt(index);
                }
            }
            RibbonUtil.AfterLock(10);
        }

        /// <summary>
        /// Removes the current thread's entry only if it still points at e, so leaving e cannot
        /// remove an entry that another element has since claimed.
        /// </summary>
        private static void ClearHotElement(XRibbonElement e)
        {
            int threadID = System.Threading.Thread.CurrentThread.ManagedThreadId;

            RibbonUtil.BeforeLock(11);
            lock (RibbonUtil.RibbonLock)
            {
                RibbonUtil.LockEntered(11);
                int index = -1;
                for (int i = 0; i < _hotItems.Count; i++)
                {
                    HotItem hotItem = _hotItems[i];
                    if (hotItem.ThreadID == threadID)
                    {
                        if (hotItem.HotElement != e)
                        {
                            break;
                        }

                        index = i;
                        break;
                    }
                }

                if (index >= 0)
                {
                    _hotItems.RemoveAt(index);
                }
            }
            RibbonUtil.AfterLock(11);
        }

        /// <summary>
        /// Makes e the current thread's hot element and starts its hover clock; the thread's entry
        /// is reused, so a new hot element replaces the old one and restarts timing. A thread
        /// without a SynchronizationContext gets no entry, because the timer could not post back to
        /// it, and e is then simply not tracked.
        /// </summary>
        private static void SetHotElement(XRibbonElement e)
        {
            int threadID = System.Threading.Thread.CurrentThread.ManagedThreadId;

            RibbonUtil.BeforeLock(12);
            lock (RibbonUtil.RibbonLock)
            {
                RibbonUtil.LockEntered(12);
                HotItem hotItem = null;
                for (int i = 0; i < _hotItems.Count; i++)
                {
                    HotItem item = _hotItems[i];
                    if (item.ThreadID == threadID)
                    {
                        hotItem = item;
                        break;
                    }
                }

                if (hotItem == null)
                {
                    SynchronizationContext sync = SynchronizationContext.Current;
                    if (sync == null)
                    {
                        return;
                    }

                    hotItem = new HotItem();
                    hotItem.ThreadID = threadID;
                    hotItem.SyncContext = sync;
                    _hotItems.Add(hotItem);
                }

                hotItem.StayMoment = DateTime.UtcNow.Ticks;
                hotItem.HotElement = e;
            }
            RibbonUtil.AfterLock(12);
        }

        /// <summary>
        /// Restarts the hover clock only when e is still the current thread's hot element; if the
        /// timer had already fired and zeroed StayMoment, this arms it again.
        /// </summary>
        private static void UpdateHotElementStateMoment(XRibbonElement e)
        {
            int threadID = System.Threading.Thread.CurrentThread.ManagedThreadId;

            RibbonUtil.BeforeLock(13);
            lock (RibbonUtil.RibbonLock)
            {
                RibbonUtil.LockEntered(13);
                for (int i = 0; i < _hotItems.Count; i++)
                {
                    HotItem item = _hotItems[i];
                    if (item.ThreadID == threadID && item.HotElement == e)
                    {
                        item.StayMoment = DateTime.UtcNow.Ticks;
                        break;
                    }
                }
            }
            RibbonUtil.AfterLock(13);
        }

        /// <summary>
        /// Sets IsHot with _checkHoveredElement off and then restores the earlier value, so any
        /// OnHotChanged call made during the assignment takes IsHot as the hover state, raises no
        /// mouse enter or leave and touches no hot entry.
        /// </summary>
        internal static void SetHotWithoutCheck(Element e, bool hot)
        {
            bool flag = _checkHoveredElement;
            _checkHoveredElement = false;
            e.IsHot = hot;
            _checkHoveredElement = flag;
        }


        #endregion

        #region Virtual Properties
        /// <summary>
        /// Base answers: not addable to the QAT, which also keeps PerformRightClick from showing
        /// the QAT context menu for it, and draggable.
        /// </summary>
        internal virtual bool CanBeAddedToQat
        {
            get { return false; }
        }

        internal virtual bool IsDraggable
        {
            get { return true; }
        }
        #endregion

        #region Virtual Methods
        /// <summary>
        /// False by default, so design-mode HitTest returns the element itself and never descends
        /// into its children.
        /// </summary>
        internal virtual bool CheckChildrenForHitTest()
        {
            return false;
        }

        internal virtual bool SupportsFontProperty()
        {
            return true;
        }

        internal virtual bool SupportsImageProperty()
        {
            return false;
        }

        internal virtual bool SupportsLargeImage()
        {
            return false;
        }
        #endregion

        #region Construction/Destruction
        /// <summary>
        /// Stores the item before calling Initialize so overrides can read RibbonItem; because
        /// Initialize is virtual and called here, an override runs before the derived constructor's
        /// body and cannot rely on fields that body sets.
        /// </summary>
        internal XRibbonElement(IRibbonItem ribbonItem)
        {
            _ribbonItem = ribbonItem;

            Initialize();
        }
        
        /// <summary>
        /// Base setup: horizontal stacking, not focusable, no focus rectangle, hit-testable and
        /// image scaling on; an override that skips base.Initialize loses these defaults.
        /// </summary>
        protected virtual void Initialize()
        {
            Orientation = Orientation.Horizontal;
            Focusable = false;
            ShowFocusRectangle = false;

            HitTestable = true;

            // 97329
            AllowImageScaling = true;
        }

        internal virtual void Dispose()
        {
        }
        #endregion

        #region Implementation of IToolTipElement
        /// <summary>
        /// Reads the virtual ToolTip property, so overrides of ToolTip are honored for tooltips.
        /// </summary>
        string IToolTipElement.ToolTipText
        {
            get { return ToolTip; }
        }
        #endregion

        #region Implementation of IRibbonAccessibleElement
        Element IRibbonAccessibleElement.Element
        {
            get { return this; }
        }

        AccessibleObject IRibbonAccessibleElement.AccessibleObject
        {
            get { return AccObject; }
        }

        AccessibleRole IRibbonAccessibleElement.Role
        {
            get { return AccRole; }
        }

        /// <summary>
        /// The C1Ribbon item itself never reports its Name; for it, and for any item whose Name is
        /// null or empty, the label built by AccName is used.
        /// </summary>
        string IRibbonAccessibleElement.Name
        {
            get
            {
                string name = (_ribbonItem is C1Ribbon) ? null : _ribbonItem.Name;
                return (string.IsNullOrEmpty(name) ? AccName : name);
            }
        }

        string IRibbonAccessibleElement.Value
        {
            get { return AccValue; }
            set { AccValue = value; }
        }

        AccessibleStates IRibbonAccessibleElement.State
        {
            get { return AccState; }
        }

        ArrayList IRibbonAccessibleElement.Children
        {
            get { return AccChildren; }
        }

        string IRibbonAccessibleElement.DefaultAction
        {
            get { return AccDefaultAction; }
        }

        void IRibbonAccessibleElement.DoDefaultAction()
        {
            DoAccDefaultAction();
        }

        void IRibbonAccessibleElement.Focus()
        {
        }
        #endregion

        #region Implementation of Accessibility Interfaces
        /// <summary>
        /// Created lazily and cached, so the accessibility tree gets the same object for this
        /// element on every request.
        /// </summary>
        protected virtual AccessibleObject AccObject
        {
            get
            {
                if (_accObject == null)
                {
                    _accObject = new ElementAccessibleObject(this);
                }
                return _accObject;
            }
        }

        protected virtual AccessibleRole AccRole
        {
            get { return AccessibleRole.Default; }
        }

        /// <summary>
        /// Uses the stored tooltip as the accessible name only when it has at least one letter or
        /// digit and no symbol, control or punctuation character; spaces are ignored. Examples:
        /// "Bold" and "Save As" are kept, while "Save..." and "+" give an empty name, as does an
        /// empty tooltip. It reads the _toolTip field, not the virtual ToolTip, so tooltip
        /// overrides do not change the name.
        /// </summary>
        protected virtual string AccName
        {
            get
            {
                string name = _toolTip;

                bool hasLetter = false;
                for (int i = 0; i < name.Length; i++)
                {
                    char c = name[i];

                    if (Char.IsLetterOrDigit(c))
                    {
                        hasLetter = true;
                    }
                    else if (Char.IsSymbol(c) || Char.IsControl(c) || Char.IsPunctuation(c))
                    {
                        // One disqualifying character ends the scan, so a later letter cannot turn
                        // the result back to true.
                        hasLetter = false;
                        break;
                    }
                }
                if (!hasLetter)
                {
                    name = string.Empty;
                }

                return name;
            }
        }

        protected virtual string AccValue
        {
            get { return string.Empty; }
            set { }
        }

        /// <summary>
        /// Uses the overridden IsEnabled, so QAT copies report the enabled state worked out from
        /// their linked elements.
        /// </summary>
        protected virtual AccessibleStates AccState
        {
            get
            {
                AccessibleStates s = AccessibleStates.None;

                if (!IsEnabled)
                {
                    s |= AccessibleStates.Unavailable;
                }
                return s;
            }
        }

        protected virtual ArrayList AccChildren
        {
            get { return null; }
        }

        protected virtual string AccDefaultAction
        {
            get { return string.Empty; }
        }

        protected virtual void DoAccDefaultAction()
        {
        }
        #endregion

        #region Management of RibbonItems
        public IRibbonItem RibbonItem
        {
            get { return _ribbonItem; }
        }
        #endregion

        #region Applying Style

        /// <summary>
        /// False while the item has no control; otherwise the control's CustomStyle setting.
        /// </summary>
        internal bool CustomStyle
        {
            get
            {
                IRibbonControl ctrl = _ribbonItem.RibbonControl;
                return (ctrl != null && ctrl.CustomStyle);
            }
        }

		/// <summary>
		/// Null while the item has no control; passing that null to the image getters skips
		/// recoloring.
		/// </summary>
		internal RibbonStyle RibbonStyle
		{
			get
			{
                IRibbonControl ctrl = _ribbonItem.RibbonControl;
                return (ctrl == null ? null : ctrl.RibbonStyle);
			}
		}
        #endregion

        #region Misc
        internal BasePopupForm HostDropDownForm
        {
            get { return _hostDropDownForm; }
            set { _hostDropDownForm = value; }
        }

        /// <summary>
        /// False while the item has no control; GetKeyTipLocation mirrors its offsets when this is
        /// true.
        /// </summary>
        internal bool Rtl
        {
            get
            {
                IRibbonControl ctrl = _ribbonItem.RibbonControl;
                return (ctrl != null && ctrl.Rtl);
            }
        }

        internal bool IsDesignMode()
        {
            IRibbonControl ctrl = _ribbonItem.RibbonControl;
            return (ctrl != null && ctrl.DesignMode);
        }

        #endregion

        #region Layouting

        /// <summary>
        /// True only for a C1Ribbon whose element tree exists, and then copied from the application
        /// menu element, so every element follows the menu's look.
        /// </summary>
        internal virtual bool ActualWin7Look
        {
            get
            {
                var c1r = _ribbonItem.RibbonControl as C1Ribbon;
                return (c1r != null && c1r.IsRibbonElementCreated() && c1r.ApplicationMenu.XRibbonAppMenu.ActualWin7Look);
            }
        }

        /// <summary>
        /// Null unless the item belongs to a C1Ribbon.
        /// </summary>
        internal XRibbon XRibbon
		{
			get
			{
                C1Ribbon c1r = _ribbonItem.RibbonControl as C1Ribbon;
                return (c1r == null ? null : c1r.XRibbon);
			}
		}

		
        /// <summary>
        /// Goes through XRibbonGroup, so an element with no group, directly or through its
        /// drop-down, has no tab.
        /// </summary>
        internal XRibbonTab XRibbonTab
		{
			get
			{
				XRibbonGroup xrg = XRibbonGroup;
                return (xrg == null ? null : xrg.XRibbonTab);
			}
		}

		
        /// <summary>
        /// Looks first for the nearest group ancestor in the element tree; an element inside a
        /// popup has no such ancestor, so it takes the group of the drop-down that owns its form.
        /// Null when neither applies.
        /// </summary>
        internal XRibbonGroup XRibbonGroup
		{
			get
			{
				XRibbonGroup loGroup = (XRibbonGroup)GetParentOfType(typeof(XRibbonGroup));
				if (loGroup != null)
				{
					return loGroup;
				}

				// Check if element has a drop-down form
                if (_hostDropDownForm != null)
                {
                    // OwnerDropDown is dereferenced directly, so any host form reaching here must
                    // have an owner drop-down.
                    return _hostDropDownForm.OwnerDropDown.XRibbonGroup;
                }

                return null;
			}
		}


        #endregion

        #region Description

		
        internal string Description
		{
			get
			{
				return _description;
			}
			set
			{
				_description = value;
			}
		}
        
		private string _description = string.Empty;
        #endregion

        #region ToolTip

        /// <summary>
        /// The element that holds the visible content; derived elements can point it at an inner
        /// part, and ToolTippedElement follows it unless overridden.
        /// </summary>
        internal virtual Element ContentElement
        {
            get { return this; }
        }

        internal virtual Element ToolTippedElement
        {
            get { return ContentElement; }
        }

        internal virtual string ToolTip
        {
            get { return _toolTip; }
            set { _toolTip = value; }
        }
        /// <summary>
        /// Starts empty rather than null; AccName walks this string directly.
        /// </summary>
        private string _toolTip = string.Empty;
        #endregion

        #region Tag
		
        internal object Tag
		{
			get
			{
				return _tag;
			}
			set
			{
				_tag = value;
			}
		}
        
		private object _tag;

        #endregion Tag

        #region Misc

        /// <summary>
        /// An auto-hidden element counts as visible, since DisableAutoHidden will show it again.
        /// </summary>
        internal bool ElementVisible
        {
            get { return (Visible || AutoHidden); }
            set
            {
                bool invalidate = false;

                // Setting true shows an element that is neither visible nor auto-hidden; an
                // auto-hidden one stays hidden until DisableAutoHidden.
                if (value)
                {
                    // Setting to visible
                    if (!Visible && !AutoHidden)
                    {
                        Visible = true;
                        invalidate = true;
                    }
                }
                else
                {
                    // Setting to hidden
                    if (AutoHidden)
                    {
                        // Setting false on an auto-hidden element only drops the flag so
                        // DisableAutoHidden will not bring it back; it is already hidden, so no
                        // relayout is needed.
                        AutoHidden = false;
                    }
                    else if (Visible)
                    {
                        Visible = false;
                        invalidate = true;
                    }
                }

                if (invalidate)
                {
                    // Calls the inner method directly, bypassing the IsVisible check in
                    // UpdateControlLayout, so layout is refreshed also when the element has just
                    // been hidden.
                    UpdateControlLayoutInner();
                }
            }
        }

		
        /// <summary>
        /// Hides a visible element and remembers it was hidden automatically; an element already
        /// hidden is left as it is and gives false. Neither this nor DisableAutoHidden updates the
        /// layout.
        /// </summary>
        internal bool EnableAutoHidden()
		{
			bool wasAutoHidden = false;

			if (Visible)
			{
                AutoHidden = true;
				Visible = false;
				wasAutoHidden = true;
			}

			return wasAutoHidden;
		}

		
        /// <summary>
        /// Undoes EnableAutoHidden: only an element hidden that way is shown again, and the result
        /// tells whether that happened.
        /// </summary>
        internal virtual bool DisableAutoHidden()
		{
			bool wasAutoHidden = false;
			if (AutoHidden)
			{
				AutoHidden = false;
				Visible = true;
				wasAutoHidden = true;
			}

			return wasAutoHidden;
		}
        #endregion Misc
        #region Style
		
        internal bool HasFontPadding
		{
			get
			{
				return RibbonUtil.GetFontPadding(_ribbonItem);
			}
		}


		
        /// <summary>
        /// The Customize methods hand the style and this element's item to RibbonUtil; the inner,
        /// outer and bold variants differ only in the boolean arguments they pass.
        /// </summary>
        internal Style CustomizeInnerStyle(Style s)
		{
			return RibbonUtil.CustomizeStyle(s, _ribbonItem, false, false, false);
		}


		
        internal Style CustomizeOuterStyle(Style s)
		{
			return RibbonUtil.CustomizeStyle(s, _ribbonItem, false, true, false);
		}

		
        internal Style CustomizeInnerBoldStyle(Style s)
		{
			return RibbonUtil.CustomizeStyle(s, _ribbonItem, true, false, false);
		}

		
        internal Style CustomizeTextBoxStyle(Style s)
		{
			return RibbonUtil.CustomizeTextBoxStyle(s, _ribbonItem);
		}


		
        /// <summary>
        /// Menu styles go through a separate RibbonUtil method, whose last argument tells the bold
        /// variant apart.
        /// </summary>
        internal Style CustomizeMenuStyle(Style s)
		{
			return RibbonUtil.CustomizeMenuStyle(s, _ribbonItem, false);
		}


		
        internal Style CustomizeMenuBoldStyle(Style s)
		{
			return RibbonUtil.CustomizeMenuStyle(s, _ribbonItem, true);
		}
        #endregion Style

        #region Image
		
        /// <summary>
        /// Returns a new bitmap of dstW by dstH that the caller owns. With AllowImageScaling on,
        /// the image is stretched to that size; otherwise it is drawn at its own size and centred,
        /// with srcW and srcH used only for placement, so they must match the image. Example: a
        /// 16x16 image in a 24x24 target is drawn at (4, 4) with a 4-pixel empty border, while a
        /// 40x40 image in a 32x32 target is drawn at (-4, -4) and cropped.
        /// </summary>
        internal Image ResizeImage(Image img, int srcW, int srcH, int dstW, int dstH)
		{
            //961264
            if (AllowImageScaling)
			{
				return new Bitmap(img, new Size(dstW, dstH));
			}
			else
			{   
				Bitmap newImage = new Bitmap(dstW, dstH);
				float oldResX = newImage.HorizontalResolution;
				float oldResY = newImage.VerticalResolution;
				// DrawImage at a point scales by the ratio of image and target resolutions, so the
				// target takes the image's resolution while drawing to copy it pixel for pixel,
				// and gets its own resolution back afterwards.
				newImage.SetResolution(img.HorizontalResolution, img.VerticalResolution);

				// put image in center of new image
				using (Graphics g = Graphics.FromImage(newImage))
				{
					g.DrawImage(img, (dstW - srcW) / 2, (dstH - srcH) / 2);
				}

				newImage.SetResolution(oldResX, oldResY);
				return newImage;
			}
		}

		
        /// <summary>
        /// Uses the control's current style; the item must belong to a control, since RibbonControl
        /// is dereferenced directly.
        /// </summary>
        internal Image GetSourceSmallImage() => GetSourceSmallImage(RibbonItem.RibbonControl.RibbonStyle);

        /// <summary>
        /// Finds the small image, recolors it with the style and fits it into a square of
        /// Util.Scale(16) pixels. An image key wins over an index, an index outside the list is
        /// ignored, and SharedItem.SmallImage is the fallback. DisposeSmallImage tells the caller
        /// whether the result is a temporary to dispose; null comes back when the item is not a
        /// RibbonItem or no image is found.
        /// </summary>
        internal Image GetSourceSmallImage(RibbonStyle rs, StyleImagePalette pal = StyleImagePalette.RibbonItem)
		{
			Image retImg = null;
			SharedItem si = null;

			if (_ribbonItem is RibbonItem)
			{
				si = ((RibbonItem)_ribbonItem).SharedItem;
			}

            if (si != null)
			{
				int smallImageIndex = si.SmallImageIndex;
				string smallImageKey = si.SmallImageKey;

				if (smallImageIndex >= 0 || smallImageKey.Length > 0)
				{
					ImageList il = null;

                    IRibbonControl ctrl = _ribbonItem.RibbonControl;
                    if (ctrl != null)
					{
                        il = ctrl.SmallImageList;
					}

					if (il != null)
					{
						// ImageList returns null for an unknown key, which leads to the SmallImage
						// fallback below.
						if (smallImageKey.Length > 0)
						{
							retImg = il.Images[smallImageKey];
						}
						else if (smallImageIndex >= 0 && smallImageIndex < il.Images.Count)
						{
							retImg = il.Images[smallImageIndex];
						}
					}
				}

				if (retImg == null)
				{
					retImg = si.SmallImage;
				}

				if (retImg != null)
				{
					int height = retImg.Height;
					int width = retImg.Width;

					// Monochrome can replace retImg through ref; its return value is stored as
					// DisposeSmallImage.
					if (rs != null)
					{
						DisposeSmallImage = rs.Monochrome(ref retImg, pal, width, height);
					}

					// Any image that is not exactly this square is redrawn through ResizeImage.
					// Example: with a scaled size of 16, a 32x32 image becomes a new 16x16 bitmap,
					// while a 16x16 one is returned as found.
					int newSize = Util.Scale(16);
					if (width != newSize || height != newSize)
					{
						Image oldImg = retImg;
						retImg = ResizeImage(retImg, width, height, newSize, newSize);

						// Only a temporary from Monochrome is disposed here; an image owned by the
						// image list or SharedItem must stay alive.
						if (DisposeSmallImage)
						{
							oldImg.Dispose();
						}

						// temp image is used which must be disposed.
						DisposeSmallImage = true;
					}
				}
			}

			return retImg;
		}

		
        /// <summary>
        /// Same lookup as GetSourceSmallImage over the large list and LargeImage. Images taller
        /// than 0.34 inch keep their physical size, converted to 96-dpi pixels and scaled, and set
        /// SuperLargeImage; all others, and every image when only32 is true, are fitted to a square
        /// of Util.Scale(32). DisposeLargeImage tells whether the result must be disposed.
        /// </summary>
        internal Image GetSourceLargeImage(RibbonStyle rs, StyleImagePalette pal = StyleImagePalette.RibbonItem, bool only32 = false)
		{
			Image retImg = null;
			SharedItem si = null;
			if (_ribbonItem is RibbonItem)
			{
				si = ((RibbonItem)_ribbonItem).SharedItem;
			}

			// Cleared first so a value from an earlier call cannot survive when no image is found.
			SuperLargeImage = false;

            if (si != null)
			{
				int largeImageIndex = si.LargeImageIndex;
				string largeImageKey = si.LargeImageKey;

				if (largeImageIndex >= 0 || largeImageKey.Length > 0)
				{
					ImageList il = null;

                    IRibbonControl ctrl = _ribbonItem.RibbonControl;
                    if (ctrl != null)
					{
                        il = ctrl.LargeImageList;
					}

					if (il != null)
					{
						if (largeImageKey.Length > 0)
						{
							retImg = il.Images[largeImageKey];
						}
						else if (largeImageIndex >= 0 && largeImageIndex < il.Images.Count)
						{
							retImg = il.Images[largeImageIndex];
						}
					}
				}

				if (retImg == null)
				{
					retImg = si.LargeImage;
				}

				if (retImg != null)
				{
					int height = retImg.Height;
					int width = retImg.Width;
                    // The average of the two DPI values, used to measure the image in inches.
                    float res = (retImg.HorizontalResolution + retImg.VerticalResolution) * 0.5f;

                    // A bitmap below 96 dpi is set to 96 in place, so it is treated as 96 dpi and
                    // the conversion below keeps its pixel size; this changes the source bitmap's
                    // resolution.
                    if (res < 95.99f && retImg is Bitmap)
                    {
                        ((Bitmap)retImg).SetResolution(96, 96);
                        res = 96.0f;
                    }

                    if (rs != null)
					{
						DisposeLargeImage = rs.Monochrome(ref retImg, pal, width, height);
					}

					// Captured after Monochrome, so the dispose below can only reach the recolored
					// temporary, never the source image.
					Image oldImg = retImg;
                    // Example at 96 dpi: a 32-pixel-high image gives 0.333 and goes to the
                    // 32-pixel box, a 48-pixel one gives 0.5 and keeps Util.Scale(48) pixels, and
                    // a 96x96 image at 192 dpi also gives 0.5 and becomes Util.Scale(48) square.
                    if (height / res > 0.34 && !only32)
					{
						SuperLargeImage = true;

                        int newWidth = Util.Scale(96 * width / res);
                        int newHeight = Util.Scale(96 * height / res);
						if (width != newWidth || height != newHeight)
						{
							retImg = ResizeImage(retImg, width, height, newWidth, newHeight);

							if (DisposeLargeImage)
							{
								oldImg.Dispose();
							}

							// temp image is used which must be disposed.
							DisposeLargeImage = true;
						}
					}
					else
					{
						int newSize = Util.Scale(32);
						if (width != newSize || height != newSize)
						{
							retImg = ResizeImage(retImg, width, height, newSize, newSize);

							if (DisposeLargeImage)
							{
								oldImg.Dispose();
							}

							// temp image is used which must be disposed.
							DisposeLargeImage = true;
						}
					}
				}
			}

			return retImg;
		}

		
        /// <summary>
        /// Gallery version of GetSourceLargeImage: it uses the gallery palette and always keeps the
        /// image's physical size, converted to 96-dpi pixels and scaled, with no 32-pixel box and
        /// no change to SuperLargeImage. It shares DisposeLargeImage with GetSourceLargeImage.
        /// </summary>
        internal Image GetSourceGalleryItemImage(RibbonStyle rs)
		{
			Image retImg = null;
			SharedItem si = null;
			if (_ribbonItem is RibbonItem)
			{
				si = ((RibbonItem)_ribbonItem).SharedItem;
			}

            if (si != null)
			{
				int largeImageIndex = si.LargeImageIndex;
				string largeImageKey = si.LargeImageKey;
				if (largeImageIndex >= 0 || largeImageKey.Length > 0)
				{
					ImageList il = null;

                    IRibbonControl ctrl = _ribbonItem.RibbonControl;
                    if (ctrl != null)
					{
                        il = ctrl.LargeImageList;
					}

					if (il != null)
					{
						if (largeImageKey.Length > 0)
						{
							retImg = il.Images[largeImageKey];
						}
						else if (largeImageIndex >= 0 && largeImageIndex < il.Images.Count)
						{
							retImg = il.Images[largeImageIndex];
						}
					}
				}

				if (retImg == null)
				{
					retImg = si.LargeImage;
				}

				if (retImg != null)
				{
					int height = retImg.Height;
					int width = retImg.Width;
                    float res = (retImg.HorizontalResolution + retImg.VerticalResolution) * 0.5f;

                    if (res < 95.99f && retImg is Bitmap)
                    {
                        ((Bitmap)retImg).SetResolution(96, 96);
                        res = 96.0f;
                    }

                    if (rs != null)
                    {
                        DisposeLargeImage = rs.Monochrome(ref retImg, StyleImagePalette.GalleryItem, width, height);
                    }

                    // Example: a 64x48 bitmap at 192 dpi becomes Util.Scale(32) by Util.Scale(24);
                    // at 96 dpi it is resized only if Util.Scale changes 64 or 48.
                    int newWidth = Util.Scale(96 * width / res);
                    int newHeight = Util.Scale(96 * height / res);
                    if (width != newWidth || height != newHeight)
                    {
                        Image oldImg = retImg;
                        retImg = ResizeImage(retImg, width, height, newWidth, newHeight);

                        if (DisposeLargeImage)
                        {
                            oldImg.Dispose();
                        }

                        // temp image is used which must be disposed.
                        DisposeLargeImage = true;
                    }
				}
			}

			return retImg;
		}
        #endregion Image

        #region Text Image Relation
        
        /// <summary>
        /// The base reports Automatic and ignores sets; elements with both text and image override
        /// this pair.
        /// </summary>
        internal virtual TextImageRelation TextImageRelation
		{
			get { return TextImageRelation.Automatic; }
			set { }
		}

		
        /// <summary>
        /// False here, so GetKeyTipLocation uses the horizontal placement for base elements.
        /// </summary>
        internal virtual bool VerticalLayout
		{
			get { return false; }
			set { }
		}
        #endregion Text Image Relation

        #region Group Sizing

		
        /// <summary>
        /// Full when no group element encloses this one; otherwise the group's current sizing.
        /// </summary>
        internal GroupSizing GroupSizing
		{
			get
			{
				XRibbonGroup group = (XRibbonGroup)GetParentOfType(typeof(XRibbonGroup));
				if (group == null)
				{
					return GroupSizing.Full;
				}

				return group.Sizing;
			}
		}

		
        internal SupportedGroupSizing SupportedGroupSizing
		{
			get { return _supportedGroupSizing; }
			// Re-evaluates sizing only on a real change and only for items owned by a group,
			// directly or through a toggle group, and relays out when the element reports its
			// layout changed.
			set
			{
				if (_supportedGroupSizing != value)
				{
					_supportedGroupSizing = value;
					if (IsHostedInGroup)
					{
						if (UpdateGroupSizing(GroupSizing))
						{
							UpdateControlLayout();
						}
					}
				}
			}
		}

        internal virtual void SwitchToSmallImage()
		{
		}

        /// <summary>
        /// The base overloads report no layout change; UpdateGroupSizing(GroupSizing) picks between
        /// them by CustomStyle.
        /// </summary>
        internal virtual bool UpdateGroupSizing(GroupSizing sizing, XStyleSet xss)
		{
			return false;
		}

        internal virtual bool UpdateGroupSizing(GroupSizing sizing, RibbonTheme theme)
		{
			return false;
		}

        /// <summary>
        /// The base image updates report success without doing anything.
        /// </summary>
        internal virtual bool UpdateSmallImage()
		{
			return true;
		}

        internal virtual bool UpdateLargeImage()
		{
			return true;
		}
        #endregion Group Sizing

        #region IsHostedIn

        /// <summary>
        /// Compares the ribbon's selected tab with this element's tab; for an element outside any
        /// tab the comparison is with null, so it is true only when no tab is selected.
        /// </summary>
        internal bool IsHotedInSelectedTab
		{
			get
			{
                C1Ribbon c1r = _ribbonItem.RibbonControl as C1Ribbon;
				if (c1r != null)
				{
					return c1r.SelectedTab == XRibbonTab?.RibbonTab;
				}

				return false;
			}
		}

		
        /// <summary>
        /// Items owned directly by the C1Ribbon, except the application menu itself.
        /// </summary>
        internal bool IsHostedInQatItemsHolder
		{
			get
			{
                return (_ribbonItem.Owner is C1Ribbon && !(_ribbonItem is RibbonApplicationMenu));
			}
		}

		
        /// <summary>
        /// Only entries in the application menu's main Items list count; its ExtraItems are covered
        /// by IsInAppMenuBottomPane.
        /// </summary>
        internal bool IsHostedInAppMenu
		{
			get
			{
                return (_ribbonItem.Owner is RibbonApplicationMenu 
                     && _ribbonItem.Owner.GetItems(ItemListType.Items).GetInnerList().Contains(_ribbonItem));
			}
		}


		
        /// <summary>
        /// As IsHostedInAppMenu, further limited to an application menu whose Appearance is
        /// WholeForm.
        /// </summary>
        internal bool IsHostedInAppMenuWholeForm
		{
			get 
			{ 
                return (_ribbonItem.Owner is RibbonApplicationMenu
                    && _ribbonItem.Owner.GetItems(ItemListType.Items).GetInnerList().Contains(_ribbonItem)
                    && ((RibbonApplicationMenu)_ribbonItem.Owner).Appearance == AppMenuAppearance.WholeForm);
			}
		}

		
        internal bool IsInAppMenuBottomPane
		{
			get
			{
                return (_ribbonItem.Owner is RibbonApplicationMenu 
                    && _ribbonItem.Owner.GetItems(ItemListType.ExtraItems).GetInnerList().Contains(_ribbonItem));
			}
		}


        internal bool IsHostedInListItem
		{
			get
			{
                return _ribbonItem.Owner is RibbonListItem;
			}
		}


		
        /// <summary>
        /// Looks past a toggle group to the menu or split button that owns the item. A drop-down
        /// width of 100 or more counts anywhere; a narrower one counts only when that menu or
        /// button is itself in the application menu's Items. Example: an item in a width-80 menu
        /// placed in a group gives false, and the same menu inside the application menu gives true.
        /// </summary>
        internal bool IsHostedInAppSubMenu
		{
			get
			{
                IRibbonItem owner = _ribbonItem.Owner;
                if (owner is RibbonToggleGroup)
                {
                    owner = owner.Owner;
                }

                if (owner is RibbonMenu)
                {
                    if (((RibbonMenu)owner).LargeItemDropDownWidth >= 100)
                    {
                        return true;
                    }
                    else if (owner.Owner is RibbonApplicationMenu)
                    {
                        return owner.Owner.GetItems(ItemListType.Items).GetInnerList().Contains(owner);
                    }
                }
                if (owner is RibbonSplitButton)
                {
                    if (((RibbonSplitButton)owner).LargeItemDropDownWidth >= 100)
                    {
                        return true;
                    }
                    else if (owner.Owner is RibbonApplicationMenu)
                    {
                        return owner.Owner.GetItems(ItemListType.Items).GetInnerList().Contains(owner);
                    }
                }

                return false;
			}
		}

        /// <summary>
        /// The status bar is the root of its view's element tree (C1StatusBar's Element), or the
        /// root's first child. An empty root gives false.
        /// </summary>
        internal bool IsHostedInStatusBar
        {
            get 
            {
                ElementList rootChildren = Root.Children;

                return Root is XStatusBar || (rootChildren != null && rootChildren.Count > 0 && rootChildren[0] is XStatusBar);
            }
        }

		
        /// <summary>
        /// Direct group ownership, or a toggle group that a group owns; a toggle group inside a
        /// toolbar does not count.
        /// </summary>
        internal bool IsHostedInGroup
		{
			get
			{
                IRibbonItem owner = _ribbonItem.Owner;
                if (owner is RibbonGroup)
                {
                    return true;
                }

                if (owner is RibbonToggleGroup && owner.Owner is RibbonGroup)
                {
                    return true;
                }

                return false;
			}
		}

		
        internal bool IsHostedInShevron
		{
			get { return (_hostDropDownForm is QatShevronPopupForm); }
		}

        internal bool IsHostedInQatOrConfig
        {
            get
            {
                IRibbonItem owner = _ribbonItem.Owner;
                return (owner is RibbonQat || owner is RibbonConfigToolBar || owner is RibbonTopToolBar || owner is RibbonBottomToolBar);
            }
        }

        /// <summary>
        /// Any element shown on a menu popup form counts. Otherwise the owner decides, looking past
        /// a toggle group: menus and split buttons always count, while combo boxes and galleries
        /// count only for items, or their toggle group, in ExtraItems; a combo box's main Items are
        /// covered by IsHostedInComboBox.
        /// </summary>
        internal bool IsHostedInMenu
		{
			get
			{
				if (_hostDropDownForm is MenuPopupForm)
				{
					return true;
				}

				IRibbonItem current = _ribbonItem;
				IRibbonItem owner = current.Owner;
				if (owner is RibbonToggleGroup)
				{
					current = owner;
					owner = owner.Owner;
				}
                if (owner is RibbonMenu || owner is RibbonSplitButton)
                {
                    return true;
                }

				return (owner is RibbonComboBox || owner is RibbonGallery)
					&& owner.GetItems(ItemListType.ExtraItems).GetInnerList().Contains(current);
			}
		}


		
        /// <summary>
        /// Only the combo box's main Items; its extra items count as menu items in IsHostedInMenu.
        /// </summary>
        internal bool IsHostedInComboBox
		{
			get
			{
                RibbonComboBox cb = _ribbonItem.Owner as RibbonComboBox;
                return (cb != null && cb.GetItems(ItemListType.Items).GetInnerList().Contains(_ribbonItem));
			}
		}

		
        internal bool IsHostedInConfigBar
		{
			get
			{
                IRibbonItem owner = _ribbonItem.Owner;
                if (owner is RibbonToggleGroup)
                {
                    owner = owner.Owner;
                }

                return (owner is RibbonConfigToolBar);
			}
		}

        internal bool IsHostedInTopBar
        {
            get
            {
                IRibbonItem owner = _ribbonItem.Owner;

                return (owner is RibbonTopToolBar || owner is RibbonBottomToolBar);
            }
        }

        internal bool IsHostedInToolConfigBar
        {
            get
            {
                IRibbonItem owner = _ribbonItem.Owner;
                if (owner is RibbonToggleGroup)
                {
                    owner = owner.Owner;
                }

                return (owner is RibbonToolBar || owner is RibbonConfigToolBar);
            }
        }

        /// <summary>
        /// Unlike IsHostedInToolConfigBar, config toolbars do not count here.
        /// </summary>
        internal bool IsHostedInToolBar
        {
            get
            {
                if (_ribbonItem.Owner is RibbonToolBar)
                {
                    return true;
                }

                // Toggle group?
                if (_ribbonItem.Owner is RibbonToggleGroup && _ribbonItem.Owner.Owner is RibbonToolBar)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Looks past a toggle group; false when the owner is not a toolbar.
        /// </summary>
        internal bool IsOnNonBorderedToolBar
        {
            get
            {
                IRibbonItem owner = _ribbonItem.Owner;

                if (owner is RibbonToggleGroup)
                {
                    owner = owner.Owner;
                }

                RibbonToolBar tb = owner as RibbonToolBar;

                return (tb != null && !tb.HasBorders);

            }
        }

		
        /// <summary>
        /// QAT membership, including items shown in the QAT chevron popup, is checked before
        /// looking past a toggle group; the config, top and bottom toolbars are checked after it.
        /// </summary>
        internal bool IsHostedInOuterBar
		{
			get
			{
                IRibbonItem owner = _ribbonItem.Owner;
                if (owner is RibbonQat || _hostDropDownForm is QatShevronPopupForm)
                {
                    return true;
                }

                if (owner is RibbonToggleGroup)
                {
                    owner = owner.Owner;
                }

                return (owner is RibbonConfigToolBar || owner is RibbonTopToolBar || owner is RibbonBottomToolBar);
			}
		}

        internal bool IsOnAeroTopBar
        {
            get
            {
                if (_ribbonItem.Owner is RibbonTopToolBar)
                {
                    C1Ribbon c1r = _ribbonItem.RibbonControl as C1Ribbon;
                    if (c1r != null && c1r.HasGlassEffect)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Needs a config toolbar owner, past a toggle group, plus a 2010 visual style and the
        /// glass effect on a C1Ribbon.
        /// </summary>
        internal bool IsOnAeroConfig
        {
            get
            {
                IRibbonItem owner = _ribbonItem.Owner;
                if (owner is RibbonToggleGroup)
                {
                    owner = owner.Owner;
                }

                if (owner is RibbonConfigToolBar)
                {
                    C1Ribbon c1r = _ribbonItem.RibbonControl as C1Ribbon;
                    if (c1r != null && RibbonUtil.Is2010Style(c1r.VisualStyle) && c1r.HasGlassEffect)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        internal bool IsHostedInQAT
        {
            get
            {
                return (_ribbonItem.Owner is RibbonQat); 
            }
        }

        /// <summary>
        /// Only a visible QAT placed above the ribbon on a C1Ribbon with the glass effect; a QAT
        /// below the ribbon gives false.
        /// </summary>
        internal bool IsOnAeroQAT
        {
            get
            {
                RibbonQat qat = _ribbonItem.Owner as RibbonQat;
                if (qat != null && qat.Visible && !qat.BelowRibbon)
                {
                    C1Ribbon c1r = _ribbonItem.RibbonControl as C1Ribbon;
                    if (c1r != null && c1r.HasGlassEffect)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// True for menu popups owned by the QAT drop-down or the context-menu holder;
        /// PerformRightClick offers no context menu inside those.
        /// </summary>
        internal bool IsHostedInQatDropDown
        {
            get
            {
                if (_hostDropDownForm is MenuPopupForm)
                {
                    XRibbonDropDownBase owner = _hostDropDownForm.OwnerDropDown;
                    if (owner is XRibbonQatDropDown || owner is XRibbonContextMenuHolder)
                    {
                        return true;
                    }                    
                }

                return false;
            }
        }

        /// <summary>
        /// Judged by the element's parent in the element tree, not by the item's owner.
        /// </summary>
        private bool IsHostedInWindowButtons
        {
            get
            {
                Element p = Parent;
                return (p is XRibbonWindowButtons || p is XRibbonChildButtons);
            }
        }

        #endregion

        #region Mouse Handling
        /// <summary>
        /// Disarms a pending right click once the pointer is outside the element's bounds in the
        /// host view, or once the element is no longer hot. A disabled element that is not hot
        /// stays armed while a parent is hot, so disabled items under a hot parent can still get a
        /// context menu. HostControl must be an XView here.
        /// </summary>
        private void UpdateRightClick(MouseEventArgs e)
        {
            if (ReadyForRightClick)
            {
                if ((!IsHot && (IsEnabled || !RibbonUtil.HasHotParent(this)))
                    || !((XView)HostControl).GetBounds(this).Contains(e.Location))
                {
                    ReadyForRightClick = false;
                }
            }
        }

        /// <summary>
        /// Called on press: arms the right click and checks it against the press position at once.
        /// </summary>
        internal void PrepareRightClick(MouseEventArgs e)
        {
            ReadyForRightClick = true;
            UpdateRightClick(e);
        }
        
        /// <summary>
        /// Called on release: rechecks the position and consumes the armed state, so one press
        /// gives at most one menu. Only elements of a C1Ribbon outside list items, QAT drop-downs,
        /// window buttons and top bars get a menu. With AllowContextMenu, the application menu
        /// button, group buttons and QAT-capable items show the ribbon's own context menu;
        /// everything else, and every element when AllowContextMenu is off, goes to
        /// OnShowContextMenu.
        /// </summary>
        internal void PerformRightClick(MouseEventArgs e)
        {
            UpdateRightClick(e);
            if (ReadyForRightClick)
            {
                ReadyForRightClick = false;

                C1Ribbon c1r = _ribbonItem.RibbonControl as C1Ribbon;
                if (c1r != null && !IsHostedInListItem && !IsHostedInQatDropDown && !IsHostedInWindowButtons && !IsHostedInTopBar)
                {
                    Point mouseAbsPos;
                    if (c1r.AllowContextMenu)
                    {
                        // for main menu
                        if (this is XRibbonAppMenu)
                        {
                            c1r.XRibbon.ContextMenuHolder.ShowRibbonContextMenu(_ribbonItem, false, true,
                                HostControl.PointToScreen(e.Location), HostControl);

                            return;
                        }
                        else if (this is XRibbonGroupButton)
                        {
                            // A group button shows the menu for its group's item rather than for
                            // its own.
                            XRibbonGroup xrGroup = ((XRibbonGroupButton)this).Group;
                            c1r.XRibbon.ContextMenuHolder.ShowRibbonContextMenu(xrGroup.RibbonItem, false, false,
                                HostControl.PointToScreen(e.Location), HostControl);

                            return;
                        }
                        else if (CanBeAddedToQat || _ribbonItem is RibbonQatGroupButton)
                        {
                            // The QAT menu is told whether the item already sits in the QAT, and
                            // is given no control.
                            c1r.XRibbon.ContextMenuHolder.ShowRibbonContextMenu(_ribbonItem, IsHostedInQAT, false,
                                HostControl.PointToScreen(e.Location), null);
                            return;
                        }
                    }
                    // The new arguments carry screen coordinates instead of host-control
                    // coordinates.
                    mouseAbsPos = HostControl.PointToScreen(e.Location);
                    OnShowContextMenu(new MouseEventArgs(e.Button, e.Clicks,
                                                         mouseAbsPos.X, mouseAbsPos.Y, e.Delta));
                }
            }
        }

        /// <summary>
        /// Does nothing here; derived elements override it to show their own menus.
        /// </summary>
        internal virtual void OnShowContextMenu(MouseEventArgs e)
        {
        }
        #endregion

        #region Keyboard
		
        /// <summary>
        /// Empty by default, which makes GetFinalKeyTip fall back to the label's mnemonic.
        /// </summary>
        internal virtual string GetItemKeyTip()
		{
			return string.Empty;
		}

		
        internal virtual string GetItemKeyLabel()
		{
			return string.Empty;
		}

        #endregion

        #region Public
        /// <summary>
        /// Walks the child elements and recurses into each XRibbonElement; a child of another type
        /// is skipped together with its whole subtree.
        /// </summary>
        internal virtual void ApplyStyleSet(XStyleSet xss)
        {
            foreach (object obj in Children)
            {
                XRibbonElement xe = obj as XRibbonElement;
                if (xe != null)
                {
                    xe.ApplyStyleSet(xss);
                }
            }
        }

        /// <summary>
        /// Same walk as ApplyStyleSet, for built-in themes.
        /// </summary>
        internal virtual void ApplyTheme(RibbonTheme theme)
        {
            foreach (object obj in Children)
            {
                XRibbonElement xe = obj as XRibbonElement;
                if (xe != null)
                {
                    xe.ApplyTheme(theme);
                }
            }
        }

		
        internal virtual void UpdateBackground(bool invalidate)
		{
		}

        internal virtual void UpdateCultureInfo()
        {
        }

		
        /// <summary>
        /// Base elements accept no drops.
        /// </summary>
        internal virtual bool CanAcceptDrop(XRibbonElement xElement)
		{
			return false;
		}
        #endregion

        #region Misc
		
        internal virtual void HandleMouseDown()
		{
		}


		
        /// <summary>
        /// DoClick goes through the virtual ClickElement, so overriding either one changes what a
        /// click does.
        /// </summary>
        internal virtual void DoClick()
		{
			ClickElement();
		}

		
        internal virtual void ClickElement()
		{
			if (ElementClicked != null)
			{
                ElementClicked(this, EventArgs.Empty);
			}
		}

		
        internal virtual void DoubleClickElement()
		{
		}

		
        internal virtual void RaiseHotChanged()
		{
			if (HotChanged != null)
			{
                HotChanged(this, EventArgs.Empty);
			}
		}

		
        /// <summary>
        /// Turns IsHot changes into single enter and leave transitions using PrevHot; hovered is
        /// the pointer test from RibbonUtil.IsElementHot, or IsHot itself while checks are off. A
        /// hot, hovered element that was not hot before registers as the thread's hot element when
        /// it sits in a menu, combo box or application menu, which starts the drop-down timer, and
        /// then raises HotChanged and MouseEnter. A non-hot, non-hovered element that was hot
        /// clears its entry and raises HotChanged and MouseLeave. The two mixed cases only record
        /// PrevHot.
        /// </summary>
        internal virtual void OnHotChanged()
		{
			bool hovered = (_checkHoveredElement ? RibbonUtil.IsElementHot(this) : IsHot);

			if (IsHot)
			{
                if (hovered)
                {
                    if (!PrevHot)
                    {
                        PrevHot = true;
                        if (_checkHoveredElement)
                        {
                            if (IsHostedInMenu || IsHostedInComboBox
                                || IsHostedInAppMenu || IsInAppMenuBottomPane)
                            {
                                SetHotElement(this);
                            }
                        }
                        RaiseHotChanged();
                        if (_checkHoveredElement)
                        {
                            RaiseMouseEnter();
                        }
                    }
                }
                else
                {
                    // Reset without events, so the next hot-and-hovered call counts as a fresh
                    // enter.
                    PrevHot = false;
                }
			}
			else
			{
                if (!hovered)
                {
                    if (PrevHot)
                    {
                        PrevHot = false;
                        if (_checkHoveredElement)
                        {
                            ClearHotElement(this);
                        }
                        RaiseHotChanged();
                        if (_checkHoveredElement)
                        {
                            RaiseMouseLeave();
                        }
                    }
                }
                else
                {
                    // Kept set without events, so the later real leave still raises the leave
                    // events.
                    PrevHot = true;
                }
			}
		}

		
        /// <summary>
        /// Empty rectangles by default; elements with a label or text override these.
        /// </summary>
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
			return RibbonUtil.GetFont(_ribbonItem);
		}

		
        internal virtual Font GetTextFont()
		{
			return RibbonUtil.GetFont(_ribbonItem);
		}

		
        /// <summary>
        /// For an item in the QAT, the enabled state follows the other elements of the same shared
        /// item that are attached outside the QAT: the first of them that is enabled, and whose
        /// tab, if any, is enabled, makes this one enabled. If all of them are disabled the result
        /// is false; if none exist the base value stands. Example: a QAT copy of a button whose
        /// ribbon copy sits on a disabled tab reports disabled.
        /// </summary>
        public override bool IsEnabled
		{
			get
			{
				bool enabled = base.IsEnabled;

                if (enabled && IsHostedInQAT)
				{
					SharedItem si = null;
                    RibbonItem ri = _ribbonItem as RibbonItem;
                    if (ri != null)
					{
                        si = ri.SharedItem;
					}

				    if (si != null)
					{
						foreach (XRibbonElement xe in si.SyncElements)
						{
                            if (xe.RibbonItem.Owner != null 
                                && !xe.IsHostedInQAT)
							{
								// TestCase_HWA08
								enabled = xe.IsEnabled;
								if (enabled)
								{
									XRibbonTab xrTab = xe.XRibbonTab;
									if (xrTab != null)
									{
										enabled = ((RibbonTab)xrTab.RibbonItem).Enabled;
									}
								}

								if (enabled)
								{
									break;
								}
							}
						}
					}
				}

				return enabled;
			}
		}

		
        /// <summary>
        /// Outside design mode the base hit test is used unchanged. In design mode only a visible
        /// element containing pt can be hit; its XRibbonElement children are searched last to first
        /// when CheckChildrenForHitTest allows it. Failing that, the element itself is hit when it
        /// is hit-testable and pt lies inside its bounds minus the right-to-left-aware margins.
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

			Rectangle marginRc;
			if (HasChildren && CheckChildrenForHitTest())
			{
				// find in client area
				pt.Offset(-Bounds.X, -Bounds.Y);
				// pt has just been moved into this element's space to match child bounds; it is
				// shifted back after the loop so the tests below use the parent's space again.
				for (int i = Children.Count - 1; i >= 0; i--)
				{
					Element e = Children[i];
					if (e is C1.Win.C1Ribbon.XRibbonElement)
					{
						Element et = (e).HitTest(pt);
						if (et != null)
						{
							return et;
						}
					}
				}
				pt.Offset(Bounds.X, Bounds.Y);
			}

            if (!HitTestable)
            {
                return null;
            }

			// see if its not in the margin area
            marginRc = RenderStyle.MarginsRtl.Deflate(Bounds);
			if (!marginRc.Contains(pt))
			{
				return null;
			}

			// return the current element
			return this;
		}

		/// <summary>
		/// Forwards only to a RibbonItem; other IRibbonItem implementations raise nothing.
		/// </summary>
		internal void RaiseMouseEnter()
		{
			RibbonItem rib = _ribbonItem as RibbonItem;
			if (rib != null)
			{
				rib.RaiseMouseEnter();
			}
		}

		internal void RaiseMouseLeave()
		{
			RibbonItem rib = _ribbonItem as RibbonItem;
			if (rib != null)
			{
				rib.RaiseMouseLeave();
			}
		}

        /// <summary>
        /// Hidden elements get no key tip. QAT items get a generated one from RibbonUtil; others
        /// use their explicit key tip and fall back to the mnemonic in their label when that is
        /// empty.
        /// </summary>
        internal virtual string GetFinalKeyTip()
        {
            string key = string.Empty;

			if (IsVisible)
			{
                if (RibbonItem.Owner is RibbonQat)
                {
                    key = RibbonUtil.GetQatItemKeyTip(RibbonItem);
                }
                else
                {
                    key = GetItemKeyTip();

                    if (key.Length == 0)
                    {
                        key = RibbonUtil.GetKeyTipFromMnemonic(GetItemKeyLabel());
                    }
                }
			}

            return key;
        }

        /// <summary>
        /// Places a key tip of the given size relative to the element's rectangle rc, mirroring the
        /// offsets for right-to-left. Example for a horizontal item in a group with rc = (100, 10,
        /// 60, 30) and a 12x14 tip: x is 110, or 160 - 12 - 10 = 138 in right-to-left, and y is 30
        /// * 2 / 3 + 10 = 30. Vertical items centre the tip and hang it half over the bottom edge;
        /// list items push it 9 pixels outward past the left edge (right edge in right-to-left) and
        /// up by a third of the height.
        /// </summary>
        internal virtual Point GetKeyTipLocation(Size size, Rectangle rc)
        {
            int x;
            int y;
            bool rtl = Rtl;

            if (IsHostedInGroup || IsHostedInToolBar)
            {
                if (VerticalLayout)
                {
                    x = ((rc.Width - size.Width) / 2 + rc.X);
                    y = rc.Bottom - size.Height / 2 - 1;
                }
                else
                {
                    x = (rtl ? rc.Right - size.Width - 10 : rc.X + 10);
                    y = rc.Height * 2 / 3 + rc.Y;
                }
            }
            else if (IsHostedInAppMenu || IsHostedInAppSubMenu)
            {
                x = (rtl ? rc.Right - size.Width - 12 : rc.X + 12);
                y = rc.Y + rc.Height / 3;
            }
            else if (IsHostedInMenu)
            {
                x = (rtl ? rc.Right - size.Width - 9 : rc.X + 9);
                y = rc.Y + rc.Height / 3;
            }
            else if (IsHostedInListItem)
            {
                x = (rtl ? rc.Right - size.Width + 9 : rc.X - 9);
                y = rc.Y - rc.Height / 3;
            }
            else
            {
                x = ((rc.Width - size.Width) / 2 + rc.X);
                y = rc.Height * 2 / 3 + rc.Y;
            }

            return new Point(x, y);
        }

        #endregion

        #region Focus

		
        /// <summary>
        /// Moves focus off an embedded text box that has it, unless the element's popup form is
        /// showing. Util.RestoreFocus gets the first try; failing that, a selectable ribbon control
        /// takes focus itself, and otherwise focus goes to the next control in tab order on the
        /// form, or the parent, that is neither a ribbon control nor a direct child of one,
        /// searching forward, then backward, then falling back to the ribbon control.
        /// </summary>
        internal void Deselect(TextBox tb)
		{
            IRibbonControl ribbonCtrl = _ribbonItem.RibbonControl;
            if (tb.Focused && ribbonCtrl != null)
			{
				// 83208
                if (_hostDropDownForm == null || !_hostDropDownForm.Visible)
				{
                    if (Util.RestoreFocus(ribbonCtrl))
                    {
                        return;
                    }

                    Control c = (Control)ribbonCtrl;
					if (ribbonCtrl.Selectable)
					{
						c.Focus();
					}
					else
					{
						// try to find other control to focus
						Control f = c.FindForm();
						if (f == null)
						{
							f = c.Parent;
						}
						if (f != null)
						{
							c = f.GetNextControl(c, true);
							while (c != null && (c is IRibbonControl || c.Parent is IRibbonControl))
							{
								c = f.GetNextControl(c, true);
							}

							if (c == null)
							{
								c = f.GetNextControl((Control)ribbonCtrl, false);
								while (c != null && (c is IRibbonControl || c.Parent is IRibbonControl))
								{
									c = f.GetNextControl(c, false);
								}
							}

							if (c == null)
							{
								c = (Control)ribbonCtrl;
							}

							c.Focus();
						}
					}
				}
			}
		}


		
        /// <summary>
        /// Runs only when no popup is open or BasePopupForm.InContextMenu is false, and this
        /// element's popup is not showing. If the focused window is a text box whose Tag is an
        /// Element outside this element's subtree, focus returns to the ribbon through
        /// Util.RestoreFocus or, failing that, Focus; text boxes without an Element tag, and any
        /// other focused window, are left alone.
        /// </summary>
        internal void CheckFocus()
		{
            IRibbonControl ribbonCtrl = _ribbonItem.RibbonControl;
            if (ribbonCtrl != null)
            {
                if (BasePopupForm.TopForm == null || !BasePopupForm.InContextMenu)
                {
                    // Don't deselect if this ribbon has a dropdown up
                    if (_hostDropDownForm == null || !_hostDropDownForm.Visible)
                    {
                        IntPtr fc = C1.Util.Win.Win32.GetFocus();

                        if (fc != IntPtr.Zero)
                        {
                            TextBox txt = Control.FromHandle(fc) as TextBox;
                            if (txt != null)
                            {
                                object obj = txt.Tag;
                                Element e = obj as Element;
                                if (e != null)
                                {
                                    // Walks up the tag element's parents; reaching this element
                                    // means the focused box belongs here, so focus is left as is.
                                    while (e != null && e != this)
                                    {
                                        e = e.Parent;
                                    }

                                    if (e == null && !Util.RestoreFocus(ribbonCtrl))
                                    {
                                        ((Control)ribbonCtrl).Focus();
                                    }
                                }
                            }
                        }
                    }
                }
            }
		}


		
        /// <summary>
        /// True when the box already has focus or Focus succeeds; a box that cannot take focus
        /// gives false without a try.
        /// </summary>
        internal bool FocusIfAvailable(TextBox textBox)
		{
			bool success = false;

			if (textBox.Focused)
			{
				success = true;
			}
			else if (textBox.CanFocus)
			{
				InFocusIfAvailable = true;
				success = textBox.Focus();
				InFocusIfAvailable = false;
			}

			return success;
		}
        #endregion

        #region Implementation

		
        /// <summary>
        /// Skipped, returning false, while the item is initializing or before the C1Ribbon's
        /// element tree exists. Otherwise it picks the style-set or theme overload by CustomStyle
        /// under the ribbon lock and returns whether layout changed, which SupportedGroupSizing
        /// uses to decide on UpdateControlLayout.
        /// </summary>
        internal bool UpdateGroupSizing(GroupSizing sizing)
		{
			bool layoutChanged = false;

            if (!_ribbonItem.Initializing)
			{
                IRibbonControl ctrl = _ribbonItem.RibbonControl;
                C1Ribbon isRibbon = ctrl as C1Ribbon;

                // Take Form activated and resize situation
                if (isRibbon != null && isRibbon.IsRibbonElementCreated())
                {
                    RibbonUtil.BeforeLock(7);
                    lock (RibbonUtil.RibbonLock)
                    {
                        RibbonUtil.LockEntered(7);
                        if (ctrl.CustomStyle)
                        {
                            layoutChanged = UpdateGroupSizing(sizing, ctrl.XStyleSet);
                        }
                        else
                        {
                            layoutChanged = UpdateGroupSizing(sizing, ctrl.Theme);
                        }
                    }
                    RibbonUtil.AfterLock(7);
                }
			}

			return layoutChanged;
		}

        /// <summary>
        /// Each call made while the left button is down pushes the automatic drop-down back by
        /// another 400 ms; without the button it has no effect.
        /// </summary>
        internal void UpdateStayMoment()
        {
            if ((Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left)
            {
                UpdateHotElementStateMoment(this);
            }
        }

        /// <summary>
        /// With updates suppressed it only asks the control for a full update and returns;
        /// otherwise it applies the style set or theme to this element's subtree under the ribbon
        /// lock, then updates layout outside the lock.
        /// </summary>
        internal void ReapplyTheme()
        {
            IRibbonControl ctrl = _ribbonItem.RibbonControl;
            if (ctrl != null)
            {
                if (ctrl.UpdatingSuppressed)
                {
                    ctrl.Update(true, true);
                    return;
                }

                RibbonUtil.BeforeLock(8);
                lock (RibbonUtil.RibbonLock)
                {
                    RibbonUtil.LockEntered(8);
                    if (ctrl.CustomStyle)
                    {
                        ApplyStyleSet(ctrl.XStyleSet);
                    }
                    else
                    {
                        ApplyTheme(ctrl.Theme);
                    }
                }
                RibbonUtil.AfterLock(8);

                UpdateControlLayout();
            }
        }

        internal void UpdateControlLayout()
        {
			// TestCase_GSA02
			if (IsVisible)
			{
				UpdateControlLayoutInner();
			}
        }

        /// <summary>
        /// Asks the control that owns the item's owner for an update; elements shown in a popup
        /// form, and items without an owner, do nothing. Suppressed updates and status-bar elements
        /// always get Update(false, true). On a C1Ribbon the owner is followed past a toggle group
        /// and then a toolbar, and only groups and the config, top and bottom toolbars trigger the
        /// update, so a QAT item, for example, causes none.
        /// </summary>
        internal void UpdateControlLayoutInner()
        {
            IRibbonItem ribbonItem = _ribbonItem.Owner;

            if (ribbonItem != null && _hostDropDownForm == null)
            {
                IRibbonControl ri = ribbonItem.RibbonControl;

                if (ri != null)
                {
                    if (ri.UpdatingSuppressed || IsHostedInStatusBar)
                    {
                        ri.Update(false, true);
                        return;
                    }

                    if (ri is C1Ribbon)
                    {
                        if (ribbonItem is RibbonToggleGroup)
                        {
                            ribbonItem = ribbonItem.Owner;
                        }

                        if (ribbonItem is RibbonToolBar)
                        {
                            ribbonItem = ribbonItem.Owner;
                        }

                        // Take Form activated and resize situation
                        if (ribbonItem is RibbonGroup
                            || ribbonItem is RibbonConfigToolBar
                            || ribbonItem is RibbonTopToolBar
                            || ribbonItem is RibbonBottomToolBar)
                        {
                            ri.Update(false, true);
                        }
                    }
                }
            }
        }
        #endregion

        #region Item Place
        /// <summary>
        /// Checks the nearest visible sibling on each side in the parent's element list, skipping
        /// hidden ones. Example: for children [color picker, hidden element, this] the hidden one
        /// is skipped and the result is true. An element without a parent gives false.
        /// </summary>
        internal bool IsBesideColorPickerItem
        {
            get
            {
                Element p = Parent;
                if (p != null)
                {
                    ElementList el = p.Children;

                    // Both indexes start at this element's position; each do-while steps once
                    // before testing visibility.
                    int k, itemCount = k = el.IndexOf(this);

                    do
                    {
                        itemCount--;
                    } while (itemCount >= 0 && !(el[itemCount].Visible));

                    do
                    {
                        k++;
                    } while (k < el.Count && !(el[k].Visible));

                    if ((itemCount >= 0 && el[itemCount] is XRibbonColorPickerItem) ||
                        (k < el.Count && el[k] is XRibbonColorPickerItem))
                    {
                        return true;
                    }

                }

                return false;
            }
        }

        /// <summary>
        /// Reports whether a visible neighbour item stands before and after this item. Inside a
        /// toggle group, visible siblings in the group set the flags first, separators included;
        /// then, for any side still unset, the toggle group's own position in its owner is checked.
        /// The owner must not be null and every list entry must be a RibbonItem; an item missing
        /// from the owner's list keeps only the toggle-group results.
        /// </summary>
        internal void CheckItemPlace(out bool isItemBefore, out bool isItemAfter)
        {
            IRibbonItem ri = _ribbonItem;
            IRibbonItem owner = _ribbonItem.Owner;

            isItemBefore = false;
            isItemAfter = false;

            if (owner is RibbonToggleGroup)
            {
                ArrayList al = owner.GetItems(ItemListType.Items).GetInnerList();
                int k, itemCount = k = al.IndexOf(ri);

                do
                {
                    itemCount--;
                } while (itemCount >= 0 && !((RibbonItem)al[itemCount]).Visible);

                if (itemCount >= 0)
                {
                    isItemBefore = true;
                }

                do
                {
                    k++;
                } while (k < al.Count && !((RibbonItem)al[k]).Visible);

                if (k < al.Count)
                {
                    isItemAfter = true;
                }

                // From here on the toggle group stands in for the item, so its neighbours in the
                // outer list are examined.
                ri = owner;
                owner = owner.Owner;
            }

            ArrayList list = owner.GetItems(ItemListType.Items).GetInnerList();
            int index = list.IndexOf(ri);

            if (index < 0)
            {
                return;
            }

            if (!isItemBefore)
            {
                int itemCount = index;

                do
                {
                    itemCount--;
                } while (itemCount >= 0 && !((RibbonItem)list[itemCount]).Visible);

                if (itemCount >= 0)
                {
                    // Only the nearest visible neighbour decides: a separator there leaves the
                    // flag false even when a normal item lies beyond it.
                    if(!(list[itemCount] is RibbonSeparator))
                        isItemBefore = true;
                }
            }

            if (!isItemAfter)
            {
                int itemCount = index;

                do
                {
                    itemCount++;
                } while (itemCount < list.Count && !((RibbonItem)list[itemCount]).Visible);

                if (itemCount < list.Count)
                {
                    if(!(list[itemCount] is RibbonSeparator))
                        isItemAfter = true;
                }
            }
        }
        #endregion
    }

    #endregion
}
