/*
 * Hosts a progress bar inside a ribbon element by wrapping a single ProgressBarElement child and
 * forwarding Minimum, Maximum, Value and bar size to it. Styling comes from one of two paths.
 * ApplyStyleSet sizes the outer element by host, records whether it sits in the status bar and
 * assigns the three named styles. UpdateStyle then fills those dynamic styles with brushes chosen
 * by host and enabled state. ApplyTheme instead picks theme styles, using their Disabled variants
 * when the element is disabled, so OnStateChanged reapplies the theme whenever the enabled state
 * flips.
 */
using System;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
    internal class XRibbonProgressBar : XRibbonElement
    {
        /// <summary>
        /// Created in Initialize, so it is null before that; OnStateChanged checks for null because
        /// state changes can arrive earlier.
        /// </summary>
        private ProgressBarElement _progressBar;

        internal XRibbonProgressBar(IRibbonItem ribbonItem) : base(ribbonItem) { }

        protected override void Initialize()
        {
            base.Initialize();
            // The inner bar is created, marked hit-testable and added as this element's child, so
            // hit tests and layout of this element include it.
            _progressBar = new ProgressBarElement();
            _progressBar.HitTestable = true; // B161645
            this.Children.Add(_progressBar);
        }

        internal override bool SupportsFontProperty()
        {
            return false;
        }
        protected override AccessibleRole AccRole
        {
            get { return AccessibleRole.ProgressBar; }
        }
        protected override string AccValue
        {
            get
            {
                // Reports the current Value as a plain decimal string; the empty setter means
                // accessibility clients cannot change the progress.
                return Value.ToString();
            }
            set
            {
            }
        }
        #region Public properties
        /// <summary>
        /// Range and value forward straight to the inner element, so any clamping or ordering rules
        /// between them are those of ProgressBarElement.
        /// </summary>
        public int Minimum
        {
            get { return _progressBar.Minimum; }
            set { _progressBar.Minimum = value; }
        }
        public int Maximum
        {
            get { return _progressBar.Maximum; }
            set { _progressBar.Maximum = value; }
        }
        public int Value
        {
            get { return _progressBar.Value; }
            set { _progressBar.Value = value; }
        }
        #endregion

        /// <summary>
        /// Sizes the inner bar only; the outer element's Height is set separately in ApplyStyleSet
        /// and ApplyTheme.
        /// </summary>
        internal int BarHeight
        {
            get { return _progressBar.Height; }
            set { _progressBar.Height = value; }
        }
        internal int BarWidth
        {
            get { return _progressBar.Width; }
            set { _progressBar.Width = value; }
        }

        /// <summary>
        /// Fills a dynamic style by name and returns true only for the two names it handles; any
        /// other name returns false and leaves the style untouched. For example, a disabled status
        /// bar item gets StatusProgressDisabledBorder on "ProgressBarInner" and
        /// StatusDisabledProgress on "ProgressBarProgress".
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element te)
        {
            RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;
            StyleColorSet cs = rs.ColorSet;
            switch (ds.Name)
            {
                case "ProgressBarInner":
                    ds.Border = Util.ThickScale(1);
                    // Status bar items only get a border brush here; only the ribbon branch also
                    // sets a background brush provider.
                    if (IsStatusBarItem)
                    {
                        if (!IsEnabled)
                        {
                            ds.BorderBrush = cs.GetBrush(StyleColor.StatusProgressDisabledBorder);
                        }
                        else
                        { 
                            ds.BorderBrush = cs.GetBrush(StyleColor.StatusProgressBorder);
                        }
                    }
                    else
                    {
                        if (!IsEnabled)
                        {
                            ds.BorderBrush = cs.GetBrush(StyleColor.RibbonProgressDisabledBorder);
                            ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxDisabledBackground);
                        }
                        else
                        {
                            ds.BorderBrush = cs.GetBrush(StyleColor.RibbonProgressBorder);
                            ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxBackground);
                        }
                    }
                    break;
                // The progress fill brush comes from the brush set rather than the color set,
                // again chosen by host and enabled state.
                case "ProgressBarProgress":
                    if (IsStatusBarItem)
                    {
                        if (!IsEnabled)
                        {
                            ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.StatusDisabledProgress);
                        }
                        else
                        {
                            ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.StatusProgress);
                        }
                    }
                    else
                    {
                        if (!IsEnabled)
                        {
                            ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.RibbonDisabledProgress);
                        }
                        else
                        {
                            ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.RibbonProgress);
                        }
                    }
                    break;
                default:
                    return false;
            }
            return true;
        }

        internal override void ApplyStyleSet(XStyleSet xss)
        {
            RibbonStyle rs = xss.RibbonStyle;
            // IsStatusBarItem is recorded here and is the flag UpdateStyle reads when choosing
            // brushes.
            if (IsHostedInStatusBar)
            {
                Height = rs.ConstSet[StyleConst.StatusBarHeight];
                IsStatusBarItem = true;
            }
            else
            {
                // Outside the status bar, a top-bar host gets the small item height and every
                // other host gets the box height.
                Height = rs.ConstSet[IsHostedInTopBar ? StyleConst.InnerOuterSmallItemHeight : StyleConst.InnerOuterBoxHeight];
                IsStatusBarItem = false;
            }
            // The outer style goes on this element, the inner and progress styles on the child
            // bar; their names match the cases handled in UpdateStyle.
            Style = xss[XElementStyles.ProgressBarOuter];
            _progressBar.Style = xss[XElementStyles.ProgressBarInner];
            _progressBar.ProgressStyle = xss[XElementStyles.ProgressBarProgress];
        }

        internal override void ApplyTheme(RibbonTheme theme)
        {
            Height = -1;
            Style = theme[ProgressBarStyles.Element];
            Style backPanelStyle = theme[ProgressBarStyles.ProgressBar];
            Style progressStyle = theme[ProgressBarStyles.Progress];
            // Themes provide separate Disabled styles, so the enabled state is fixed at the moment
            // the theme is applied; that is why OnStateChanged calls ApplyTheme again when it
            // changes.
            if (IsEnabled)
            {
                _progressBar.Style = backPanelStyle;
                _progressBar.ProgressStyle = progressStyle;
            }
            else
            {
                _progressBar.Style = backPanelStyle.Disabled;
                _progressBar.ProgressStyle = progressStyle.Disabled;
            }
        }

        protected override void OnStateChanged(ElementFlags oldFlags)
        {
            if (_progressBar != null)
            {
                // The XOR is true only when the current hot state differs from the Hot bit in the
                // old flags.
                if (IsHot ^ ((oldFlags & ElementFlags.Hot) == ElementFlags.Hot))
                    OnHotChanged();

                // Enabled is compared with the old Disabled flag: they are equal only when the
                // enabled state flipped. The theme is reapplied only when the
                // control has no custom style.
                if (Enabled == ((oldFlags & ElementFlags.Disabled) == ElementFlags.Disabled))
                {
                    // The theme is taken from the owning ribbon control; with no control, nothing
                    // is reapplied.
                    IRibbonControl control = this.RibbonItem.RibbonControl;
                    if (control != null && !control.CustomStyle)
                        this.ApplyTheme(control.Theme);
                }
            }
        }
    }
}
