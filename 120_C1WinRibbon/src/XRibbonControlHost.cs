/*
 * A ribbon element that hosts a Windows Forms control through a private ControlHostElement child
 * created in Initialize. It sizes that child from the control or from a requested height,
 * deferring non-forced changes to the next Layout. It puts its tooltip on the hosting view's
 * tooltip and moves it when the control's parent changes. In simplified view inside a group, it
 * shrinks to medium-item height minus padding and, when not shown there, hides itself by zero
 * width. A later style pass restores the saved sizes. Dispose unsubscribes the control's events,
 * detaches and disposes it, and drops any gallery host panel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Ribbon
{
    internal class XRibbonControlHost : XRibbonElement
    {
        private RibbonControlHostElement _controlHostElement;
        private XView _toolTipHolder;
        /// <summary>
        /// Together with _newHeight, holds a size request from a non-forced UpdateSize that Layout
        /// applies later.
        /// </summary>
        private bool _needUpdateSize;
        private int _newHeight;
        /// <summary>
        /// Height from before the simplified-view shrink; -1 means nothing is saved.
        /// </summary>
        private int _defaultHeight = -1;
        /// <summary>
        /// Width from before hiding in simplified view; -1 when the element was auto-width.
        /// </summary>
        private int _savedWidth = -1;
        /// <summary>
        /// Set once the width has been zeroed for simplified view, so each later style pass writes
        /// the saved width back.
        /// </summary>
        private bool _isNeedRestoreWidth;

        internal XRibbonControlHost(IRibbonItem ribbonItem) : base(ribbonItem)
        {
            ShowInMore = true;
            SetShowInSimplified(true, false);
        }

        protected override void Initialize()
        {
            base.Initialize();
            _controlHostElement = new RibbonControlHostElement(this);
            Children.Add(_controlHostElement);
        }

        /// <summary>
        /// Unsubscribing and setting Control to null, which also unhooks ParentChanged, happen
        /// before the parent is cleared. This way clearing the parent does not run the tooltip
        /// handler during teardown.
        /// </summary>
        internal override void Dispose()
        {
            Control control = Control;
            if (control != null)
            {
                RibbonControlHost.RaiseOnUnsubscribeControlEvents(control);
                Control = null;
                control.Parent = null;
                control.Dispose();
                _controlHostElement.ClearHostPanel();
            }
            base.Dispose();
        }

        internal override bool IsDraggable { get { return false; } }
        internal override bool AllowShowInMore { get { return true; } }

        protected override AccessibleObject AccObject { get { return _controlHostElement.Control.AccessibilityObject; } }
        internal ControlHostElement ControlHostElement { get { return _controlHostElement; } }
        /// <summary>
        /// The setter moves the ParentChanged subscription from the old control to the new one, so
        /// only the current control is tracked.
        /// </summary>
        internal Control Control
        {
            get { return _controlHostElement.Control; }
            set
            {
                Control control = _controlHostElement.Control;
                if (control != null)
                    control.ParentChanged -= new EventHandler(Control_ParentChanged);
                _controlHostElement.Control = value;
                if (value != null)
                    value.ParentChanged += new EventHandler(Control_ParentChanged);
            }
        }

        /// <summary>
        /// On a change, the tooltip is removed from a previous holder view that is no longer the
        /// host. It is then set on the current host view. The holder is remembered only for
        /// non-empty text, so it can be cleared later.
        /// </summary>
        internal override string ToolTip
        {
            get { return base.ToolTip; }
            set
            {
                if (base.ToolTip != value)
                {
                    base.ToolTip = value;

                    var parent = HostControl as XView;
                    if (parent != _toolTipHolder && _toolTipHolder != null)
                    {
                        _toolTipHolder.EffectiveTooltip.SetToolTipInt(Control, null);
                        _toolTipHolder = null;
                    }
                    if (parent != null)
                    {
                        parent.EffectiveTooltip.SetToolTipInt(Control, value);
                        if (!string.IsNullOrEmpty(value))
                            _toolTipHolder = parent;
                        else _toolTipHolder = null;
                    }
                }
            }
        }
        public override void Layout(Graphics g)
        {
            if (_needUpdateSize)
            {
                UpdateSize(_newHeight, true);
                _needUpdateSize = false;
            }

            base.Layout(g);
        }

        /// <summary>
        /// When forced, an auto-sized child first takes the control's size along its auto axes; a
        /// height other than -1 then overrides the height. When not forced, the height is stored,
        /// flagged and the element invalidated, so the next Layout calls UpdateSize(height, true).
        /// For example, UpdateSize(40) leads to UpdateSize(40, true) on layout.
        /// </summary>
        internal void UpdateSize(int height = -1, bool force = false)
        {
            if (force)
            {
                if (_controlHostElement.AutoSize)
                {
                    Rectangle contentBounds = _controlHostElement.ContentBounds;
                    contentBounds.Size = Control.Size;

                    if (_controlHostElement.AutoHeight)
                        _controlHostElement.SetHeight(contentBounds.Height);
                    if (_controlHostElement.AutoWidth)
                        _controlHostElement.SetWidth(contentBounds.Width);
                }
                if (height != -1)
                {
                    if (_controlHostElement.AutoHeight)
                        _controlHostElement.SetHeight(height);
                    else
                        _controlHostElement.Height = height;
                }
                _needUpdateSize = false;
            }
            else
            {
                _needUpdateSize = true;
                _newHeight = height;
                Invalidate();
            }
        }

        internal override void ApplyStyleSet(XStyleSet xss)
        {
            var rs = xss.RibbonStyle;
            Style = xss[XCommonStyles.SpreadContents];
            Height = -1;

            // Writes back a width that an earlier simplified-view pass zeroed.
            if (_isNeedRestoreWidth)
                Width = _savedWidth;

            if (IsHostedInGroup || IsHostedInToolConfigBar)
            {
                // The shrink applies only inside a group or tool config bar, not the config bar,
                // and only in simplified view.
                if (!IsHostedInConfigBar && IsHostedInSimplifiedView)
                {
                    // The original height is recorded once: from the child when it is auto-height,
                    // otherwise from the control.
                    if (_defaultHeight == -1)
                        _defaultHeight = _controlHostElement.AutoHeight ? _controlHostElement.Height : Control.Size.Height;

                    // For example, a medium item height of 24 and padding of 2 in device units
                    // give 24-2*2=20.
                    Height = RibbonItem.LogicalToDeviceUnits(rs.ConstSet[StyleConst.MediumItemHeight]) -
                             2 * RibbonItem.LogicalToDeviceUnits(rs.ConstSet[StyleConst.SimplifiedEditPadding]);

                    if (!IsShowInSimplified)
                    {
                        _isNeedRestoreWidth = true;
                        // An auto-width element saves -1, so restoring sets Width back to -1.
                        _savedWidth = AutoWidth ? -1 : Width;
                        Width = 0;
                    }
                    UpdateSize(force: true);
                    return;
                }
            }
            // Outside simplified view, a saved height is reapplied and then cleared, so the next
            // simplified pass records it again.
            if (_defaultHeight != -1)
                UpdateSize(_defaultHeight, true);
            _defaultHeight = -1;
        }

        /// <summary>
        /// Only positive logical sizes on the item are rescaled to device units for the new DPI;
        /// zero or negative values leave the child's size alone.
        /// </summary>
        protected override void RescaleConstantsForDpi(int deviceDpiOld, int deviceDpiNew)
        {
            base.RescaleConstantsForDpi(deviceDpiOld, deviceDpiNew);
            RibbonControlHost ribbonControlHost = RibbonItem as RibbonControlHost;
            if (ribbonControlHost != null && ControlHostElement != null)
            {
                if (ribbonControlHost.Width > 0)
                    ControlHostElement.Width = RibbonItem.LogicalToDeviceUnits(ribbonControlHost.Width);
                if (ribbonControlHost.Height > 0)
                    ControlHostElement.Height = RibbonItem.LogicalToDeviceUnits(ribbonControlHost.Height);
            }
        }

        /// <summary>
        /// Focus is forwarded to the hosted control before base handling.
        /// </summary>
        public override void OnGotFocus(EventArgs e)
        {
            Control.Focus();
            base.OnGotFocus(e);
        }

        /// <summary>
        /// After the control moves, a non-empty tooltip is removed from the previous view and set
        /// on the new host view.
        /// </summary>
        private void Control_ParentChanged(object sender, EventArgs e)
        {
            if (ToolTip.Length > 0)
            {
                if (_toolTipHolder != null)
                {
                    _toolTipHolder.EffectiveTooltip.SetToolTipInt(Control, null);
                    _toolTipHolder = null;
                }

                var parent = HostControl as XView;
                if (parent != null)
                {
                    parent.EffectiveTooltip.SetToolTipInt(Control, ToolTip);
                    _toolTipHolder = parent;
                }
            }
        }

        private RibbonControlHost RibbonControlHost
        {
            get { return (RibbonControlHost)RibbonItem; }
        }

        /// <summary>
        /// On each style application it sets the hosted control's Enabled to the element's enabled
        /// state. It supplies a panel host only when the item belongs to a gallery.
        /// </summary>
        private class RibbonControlHostElement : ControlHostElement
        {
            private readonly XRibbonControlHost _owner;
            private Control _hostPanel;

            public RibbonControlHostElement(XRibbonControlHost owner)
            {
                _owner = owner;
            }

            public override void ApplyStyle()
            {
                if (Control != null)
                    Control.Enabled = IsEnabled;
            }

            public void ClearHostPanel()
            {
                if (_hostPanel != null)
                {
                    _hostPanel.Parent = null;
                    _hostPanel.Dispose();
                }
            }

            protected override Control HostPanel
            {
                get
                {
                    // Created once on first request for a gallery owner; for any other owner it
                    // stays null.
                    if (_owner.RibbonItem.Owner is RibbonGallery && _hostPanel == null)
                        _hostPanel = new Panel() { Tag = this, Margin = Padding.Empty };
                    return _hostPanel;
                }
            }
        }
    }
}
