using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.SuperTooltip;

namespace C1.Win.InputPanel
{
    /// <summary>
    /// Base class that implements drop-down popup and some drop-down support methods.
    /// </summary>
    internal abstract class XInputDropDown : XInputElement
    {
        #region Fields

        // the drop-down element
        private InputDropDownElement _dropDownElement;

        // the drop-down pane
        private XInputDropDownPane _dropDownPane;

        // the popup to show the drop-down pane
        private BasePopupForm _popupForm;

        // last close up time that is in BCL ticks
        // (DateTime.UtcNow.Ticks). 
        private long _closeUpTick;

        // is dropping down now
        private bool _droppingDown;

        // stay hot when popup closeup
        private bool _stayHotOnCloseUp;

        // the state of the tool tip activation flag
        private bool _prevToolTipActive;

        private bool _closingUp;

        #endregion

        #region CreatePopupForm, CreateDropDownPane

        /// <summary>
        /// Creates a drop-down pane. This is a method that is
        /// suitable for overriding to provide non-standard behavior.
        /// </summary>
        /// <returns></returns>
        internal abstract XInputDropDownPane CreateDropDownPane();

        /// <summary>
        /// Creates a popup form. This is a method that is
        /// suitable for overriding to provide non-standard behavior.
        /// </summary>
        /// <returns></returns>
        internal abstract BasePopupForm CreatePopupForm();
        #endregion

        #region Initialization and Disposal

        /// <summary>
        /// Initializes a new instance of the <see cref="XInputDropDown"/>.
        /// </summary>
        internal XInputDropDown(InputDropDown inputDropDown)
            : base(inputDropDown)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            _dropDownElement = CreateDropDownElement();
            _dropDownPane = CreateDropDownPane();
        }

        /// <summary>
        /// Disposes the object allocated resources.
        /// </summary>
        internal override void Dispose()
        {
            DestroyPopupForm();

            if (this._dropDownPane != null)
            {
                this._dropDownPane.Dispose();
                this._dropDownPane = null;
            }
        }

        /// <summary>
        /// Creates the drop-down element.
        /// </summary>
        internal virtual InputDropDownElement CreateDropDownElement()
        {
            return new InputDropDownElement(this);
        }

        #endregion

        #region Public

        /// <summary>
        /// Represents the drop-down element.
        /// </summary>
        internal InputDropDownElement DropDownElement
        {
            get { return _dropDownElement; }
        }

        /// <summary>
        /// Represents the drop-down pane that is linked with <see cref="DropDownElement"/>.
        /// </summary>
        internal XInputDropDownPane DropDownPane
        {
            get { return _dropDownPane; }
        }

        /// <summary>
        /// Represents the current popup form.
        /// </summary>
        internal BasePopupForm PopupForm
        {
            get { return _popupForm; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether stay hot when popup closeup.
        /// </summary>
        internal bool StayHotOnCloseUp
        {
            get { return _stayHotOnCloseUp; }
            set { _stayHotOnCloseUp = value; }
        }

        protected virtual void SwitchToMenuItemMode()
        {
        }

        #endregion

        #region Internal

        /// <summary>
        /// Gets whether it is inside of DroppingDown().
        /// </summary>
        internal bool DroppingDown
        {
            get { return _droppingDown; }
        }

        /// <summary>
        /// Gets popup flag that indicates closing-up.
        /// </summary>
        internal bool ClosingUp
        {
            get { return _closingUp; }
            set { _closingUp = value; }
        }

        /// <summary>
        /// Gets a value indicating whether the drop-down window is currently visible.
        /// </summary>
        /// <remarks>This property is set to true to display the drop-down window and set to false
        /// to hide it.</remarks>
        internal bool IsDroppedDown
        {
            get { return _popupForm != null && _popupForm.Visible; }
            set
            {
                // Setting the current state again is a no-op, so repeated opens or closes do not
                // re-raise DropDown events.
                if(value == this.IsDroppedDown)
                    return;

                if(value)
                {
                    XView view = this.HostControl as XView;
                    // A popup is never shown for a host that is missing, not an XView or hidden.
                    if (view == null || !view.Visible)
                        return;

                    if (view.ShowToolTips)
                        view.HideToolTip();

                    // The popup form is created lazily on first open and then reused; if
                    // CreatePopupForm returns null, the open quietly does nothing.
                    if (this._popupForm == null)
                    {
                        this._popupForm = this.CreatePopupForm();
                        if (this._popupForm == null)
                            return;
                    }

                    // A disposed popup is never recreated here; DestroyPopupForm clears the field
                    // so the next open builds a new one.
                    if (this.PopupForm.IsDisposed)
                        return;

                    // The DroppingDown flag is true only while OnDroppingDown and the open
                    // sequence run, so handlers can tell they are inside an open.
                    this._droppingDown = true;
                    this.OnDroppingDown();

                    // An empty pane still raises DropDown but shows nothing, and the element's
                    // pressed or hot state is left unchanged.
                    if (!DropDownIsEmpty)
                    {
                        // Tooltip settings and pane hookup must come before OpenPopup so pane
                        // elements see their host popup and styled tooltips from the first paint.
                        UpdateToolTipSettings();
                        HookupPaneElements();

                        // In menu-item mode an open drop-down looks hot; otherwise it looks
                        // pressed. OnCloseUp reverses the same choice.
                        if (!MenuItemMode)
                        {
                            this._dropDownElement.IsPressed = true;
                        }
                        else
                        {
                            this._dropDownElement.IsHot = true;
                        }

                        this._popupForm.ApplyTheme();
                        this._popupForm.OpenPopup();
                    }

                    this._droppingDown = false;
                }
                else if (this._popupForm != null && !this._popupForm.ClosingUp)
                {
                    this._popupForm.ClosePopup();
                }
            }
        }

        /// <summary>
        /// Changes the IsDroppedDown value.
        /// </summary>
        internal virtual void ClickDropDown()
        {
            if (this.IsDroppedDown)
                this.IsDroppedDown = false;
            else if (this.MenuItemMode)
            {
                this.IsDroppedDown = true;
            }
            else
            {
                // Time since the last close-up, in 100-nanosecond ticks; 200 ms is 2,000,000
                // ticks. A mouse-down that itself closed the popup arrives within that window and
                // must not reopen it at once.
                var elapsedTicks = DateTime.UtcNow.Ticks - this._closeUpTick;

                // reopen the popup only if it was not closed up just now
                if (elapsedTicks > System.TimeSpan.TicksPerMillisecond * 200)
                {
                    // The popup opens only if this element could take focus; if focus fails, the
                    // click does nothing.
                    if (this.FocusIfAvailable(false))
                    {
                        this.IsDroppedDown = true;
                    }
                }
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// Close the drop-down pane in the drop-down form.
        /// </summary>
        internal void DestroyPopupForm()
        {
            BasePopupForm popup = _popupForm;
            if (popup != null)
            {
                // The field is cleared before Close so that close-up code reading IsDroppedDown or
                // PopupForm during Close sees no popup.
                _popupForm = null;
                popup.Close();
                popup.Dispose();
            }
        }

        internal override int ElementHeight
        {
            get
            {
                // -1 reports an automatic size to the layout instead of a fixed height.
                return this.DropDownElement.AutoHeight ? -1 : this.DropDownElement.Height;
            }
            set
            {
                this.DropDownElement.Height = value;
            }
        }

        internal override int ElementWidth
        {
            get
            {
                return this.DropDownElement.AutoWidth ? -1 : this.DropDownElement.Width;
            }
            set
            {
                this.DropDownElement.Width = value;
            }
        }

        internal override Element ContentElement
        {
            get
            {
                return this.DropDownElement;
            }
        }

        #endregion

        #region Internal

        /// <summary>
        /// Gets a value indicating whether the drop-down pane has no elements.
        /// </summary>
        internal virtual bool DropDownIsEmpty
        {
            get
            {
                // Assumes the pane was created in Initialize; before that this throws.
                return _dropDownPane.GetElements().Count==0;
            }
        }

        /// <summary>
        /// Gets the value indicating whether the popup form should be shifted to fill the borders
        /// when it does not fit onto the screen and we show it not in the array of possible locations.
        /// </summary>
        internal virtual bool StickPopupToSideBorder
        {
            get { return false; }
        }

        /// <summary>
        /// Returns a control through which focus on this element could be managed.
        /// </summary>
        /// <returns></returns>
        internal virtual Control GetFocusableControl()
        {
            return null;
        }

        internal virtual void OnDroppingDown()
        {
            this.InputDropDown.RaiseDropDown();
        }

        internal virtual void OnDroppedDown()
        {
            XView view = this.HostControl as XView;
            if (view != null && view.ShowToolTips)
            {
                // The host tooltip is muted while the popup is open, and its previous Active state
                // is kept so OnCloseUp can restore it exactly.
                this._prevToolTipActive = view.EffectiveTooltip.Active;
                view.EffectiveTooltip.Active = false;
            }

            MenuPopupForm.UpdateDropDownTick();
        }

        internal virtual void OnCloseUp()
        {
            UnhookPaneElements();
            XView view = this.HostControl as XView;
            if (view != null && view.ShowToolTips)
            {
                view.EffectiveTooltip.Active = this._prevToolTipActive;
            }

            MenuPopupForm.UpdateDropDownTick();

            if (!MenuItemMode)
            {
                this._dropDownElement.IsPressed = false;
            }
            else if (!_stayHotOnCloseUp)
            {
                this._dropDownElement.IsHot = false;
            }
            this.InputDropDown.RaiseDropDownClosed();
            // Recorded last, after DropDownClosed, so the 200 ms reopen guard in ClickDropDown
            // counts from the very end of close-up.
            _closeUpTick = DateTime.UtcNow.Ticks;
        }

        internal virtual void OnPostChanges(Element clickedElement)
        {
        }

        internal virtual void OnCancelChanges()
        {
        }

        #endregion

        #region Private

        private InputDropDown InputDropDown
        {
            get { return (InputDropDown)InputComponent; }
        }

        private void UpdateToolTipSettings()
        {
            XView view = this.HostControl as XView;
            XView popupView = this._popupForm.XView;

            if (view != null && view.ShowToolTips)
            {
                // The popup tooltip mirrors the host's timing and look, so tips inside the popup
                // match those on the host; ShowAlways lets them appear even though the popup form
                // may not be active.
                popupView.ShowToolTips = true;

                C1SuperTooltipBase viewTooltip = view.EffectiveTooltip;
                C1SuperTooltipBase popupViewTooltip = popupView.EffectiveTooltip;

                popupViewTooltip.ShowAlways = true;
                popupViewTooltip.Active = viewTooltip.Active;
                popupViewTooltip.AutomaticDelay = viewTooltip.AutomaticDelay;
                popupViewTooltip.AutoPopDelay = viewTooltip.AutoPopDelay;
                popupViewTooltip.InitialDelay = viewTooltip.InitialDelay;
                popupViewTooltip.ReshowDelay = viewTooltip.ReshowDelay;
                popupViewTooltip.BackColor = viewTooltip.BackColor;
                popupViewTooltip.BackgroundGradient = viewTooltip.BackgroundGradient;
                popupViewTooltip.BackgroundImage = viewTooltip.BackgroundImage;
                popupViewTooltip.BackgroundImageLayout = viewTooltip.BackgroundImageLayout;
                popupViewTooltip.Border = viewTooltip.Border;
                popupViewTooltip.BorderColor = viewTooltip.BorderColor;
                popupViewTooltip.Font = viewTooltip.Font;
                popupViewTooltip.ForeColor = viewTooltip.ForeColor;
                popupViewTooltip.IsBalloon = viewTooltip.IsBalloon;
                popupViewTooltip.MaximumWidth = viewTooltip.MaximumWidth;
                popupViewTooltip.RoundedCorners = viewTooltip.RoundedCorners;
                popupViewTooltip.Shadow = viewTooltip.Shadow;
                popupViewTooltip.StripAmpersands = viewTooltip.StripAmpersands;
                popupViewTooltip.UseFading = viewTooltip.UseFading;
                popupViewTooltip.Opacity = viewTooltip.Opacity;
                // Images are cleared first so repeated opens do not add the host's images again.
                popupViewTooltip.Images.Clear();
                for (int i = 0; i < viewTooltip.Images.Count; ++i)
                {
                    popupViewTooltip.Images.Add(viewTooltip.Images[i]);
                }
            }
            else
            {
                popupView.ShowToolTips = false;
            }
        }

        /// <summary>
        /// Each pane element gets this popup as its host only while it is open; UnhookPaneElements
        /// clears it on close-up.
        /// </summary>
        private void HookupPaneElements()
        {
            ElementList elements = _dropDownPane.GetElements();
            for (int i = 0; i < elements.Count; ++i)
            {
                ((XInputElement)elements[i]).HostPopupForm = this._popupForm;
            }
        }

        private void UnhookPaneElements()
        {
            ElementList elements = _dropDownPane.GetElements();
            for (int i = 0; i < elements.Count; ++i)
            {
                ((XInputElement)elements[i]).HostPopupForm = null;
            }
        }

        #endregion
    }
}
