/*
 * Hosts a progress bar element inside a ribbon item and sizes and styles it for wherever the item
 * sits: the status bar, a top or bottom bar, a ribbon group or the more-simplified panel.
 * Initialize creates the inner ProgressBarElement, and the Minimum, Maximum and Value properties
 * and the bar size setters all pass straight through to it, so they can only be used after
 * Initialize has run. ApplyStyleSet picks the outer height and style and records IsStatusBarItem,
 * which UpdateStyle later reads to choose status-bar or ribbon brushes for the inner border and
 * the filled part. Bar sizes are kept in logical units so RescaleConstantsForDpi can convert them
 * again when the DPI changes.
 */
using C1.Framework;

namespace C1.Win.Ribbon
{
    /// <summary>
    /// Represent the progress bar in C1Ribbon.
    /// </summary>
    internal class XRibbonProgressBar : XRibbonElement
    {
        /// <summary>
        /// Created in Initialize, so it is null before that; OnStateChanged checks for this.
        /// </summary>
        private C1.Framework.ProgressBarElement _progressBar;
        /// <summary>
        /// Logical width last given to BarWidth; -1 means no explicit width was set, and then the
        /// DPI rescale leaves the inner bar's width alone.
        /// </summary>
        private int _barWidth = -1;
        /// <summary>
        /// Logical height last given to BarHeight, with -1 meaning unset, used the same way as the
        /// width.
        /// </summary>
        private int _barHeight = -1;

        internal XRibbonProgressBar(IRibbonItem ribbonItem)
            : base(ribbonItem)
        {
            SetShowInSimplified(true, false);
        }

        protected override void Initialize()
        {
            base.Initialize();
            _progressBar = new ProgressBarElement();
            _progressBar.HitTestable = true;
            Children.Add(_progressBar);
        }

        #region Accessibility

        protected override System.Windows.Forms.AccessibleRole AccRole 
        { 
            get
            {
                return System.Windows.Forms.AccessibleRole.ProgressBar;
            }
        }

        protected override string AccValue
        {
            get
            {
                return Value.ToString();
            }
            set
            {
                // Text that does not parse as an integer is ignored and Value stays as it was; for
                // example "40" sets Value to 40, while "40%" changes nothing.
                int val;
                if (int.TryParse(value, out val))
                {
                    Value = val;
                }
            }
        }

        #endregion

        #region Handling Minimum-Maximum-Current value

        /// <summary>
        /// Reads and writes the inner element directly, with no range checks made here.
        /// </summary>
        public int Minimum
        {
            get
            {
                return _progressBar.Minimum;
            }
            set
            {
                _progressBar.Minimum = value;
            }
        }

        public int Maximum
        {
            get
            {
                return _progressBar.Maximum;
            }
            set
            {
                _progressBar.Maximum = value;
            }
        }

        public int Value
        {
            get
            {
                return _progressBar.Value;
            }
            set
            {
                _progressBar.Value = value;
            }
        }
        #endregion

        #region Height and width
        internal int BarHeight
        {
            get { return _barHeight; }
            // The inner bar gets the device-scaled size, while the field keeps the logical value
            // so the size can be converted again after a DPI change; for example 100 at 150% gives
            // a 150-pixel bar and stores 100.
            set 
            { 
                _progressBar.Height = RibbonItem.LogicalToDeviceUnits(value);
                _barHeight = value; 
            }
        }

        internal int BarWidth
        {
            get { return _barWidth; }
            set 
            { 
                _progressBar.Width = RibbonItem.LogicalToDeviceUnits(value);
                _barWidth = value;
            }
        }        
        #endregion

        #region UpdateStyle
        /// <summary>
        /// Returns true only for the inner and progress style names, after filling in their
        /// brushes; any other style name is left untouched and false is returned.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element te)
        {
            RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;
            StyleColorSet scSet = rs.ColorSet;

            switch (ds.Name)
            {
                case XElementStyles.ProgressBarInner:

                    // The border is one logical pixel, scaled to the current DPI.
                    ds.Border = RibbonItem.LogicalToDeviceUnits(1);

                    // Status bar bars get only a border brush and return early, so their
                    // background brush provider is not set here.
                    if (IsStatusBarItem)
                    {
                        if (!IsEnabled)
                        {
                            ds.BorderBrush = scSet.GetBrush(StyleColor.StatusProgressDisabledBorder);
                            return true;
                        }
                        else
                        {
                            ds.BorderBrush = scSet.GetBrush(StyleColor.StatusProgressBorder);
                            return true;
                        }
                    }
                    if (IsEnabled)
                    {
                        ds.BorderBrush = scSet.GetBrush(StyleColor.RibbonProgressBorder);
                        ds.BackBrushProvider = scSet.GetBrushProvider(StyleColor.BoxBackground);
                    }
                    else
                    {                       
                        ds.BorderBrush = scSet.GetBrush(StyleColor.RibbonProgressDisabledBorder);
                        ds.BackBrushProvider = scSet.GetBrushProvider(StyleColor.BoxDisabledBackground);
                    }
                    return true;

                case XElementStyles.ProgressBarProgress:

                    // The filled part uses status-bar brushes when the bar sits in the status bar,
                    // and ribbon brushes otherwise.
                    if (IsStatusBarItem)
                    {
                        if (IsEnabled)
                        {
                            ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.StatusProgress);
                        }
                        else
                        {
                            ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.StatusDisabledProgress);
                        }
                        return true;
                    }

                    if (IsEnabled)
                    {
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.RibbonProgress);
                    }
                    else
                    {
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.RibbonDisabledProgress);
                    }
                    return true;
            }
            return false;

        }
        #endregion

        #region ApplyStyleSet, HitTest and State
        internal override void ApplyStyleSet(XStyleSet xss)
        {
            RibbonStyle rs = xss.RibbonStyle;

            //Reset AutoWidth and Bounds. Only height should be determined by style.
            AutoWidth = true;
            // A bar that is hidden in simplified view gets zero width and returns before its
            // height or styles are assigned.
            if (IsHostedInSimplifiedView && !IsShowInSimplified)
            {
                Width = 0;
                return;
            }
            if (IsHostedInStatusBar)
            {
                // Uses the status bar height and sets IsStatusBarItem, which UpdateStyle reads to
                // pick the status-bar colours.
                Height = RibbonItem.LogicalToDeviceUnits(rs.ConstSet[StyleConst.StatusBarHeight]);
                IsStatusBarItem = true;
            }
            else
            {
                // A top or bottom bar uses the caption height; any other host uses the small item
                // height.
                int convert = IsHostedInTopBottomBar ? rs.ConstSet[StyleConst.FormIconCaptionHeight] : rs.ConstSet[StyleConst.SmallItemHeight];
                Height = RibbonItem.LogicalToDeviceUnits(convert);
                IsStatusBarItem = false;
            }

            if (IsHostedInMoreSimplifiedPanel)
            {
                // The alignment is changed on the Clone result, not on the entry held by the style
                // set.
                Style = xss[XCommonStyles.MoreSpreadContents].Clone();
                Style.VerticalAlignment = Alignment.Center;
                // The padding and margins are added so the content keeps its full height; for
                // example a 22-pixel height with 4 pixels of padding and 2 of margins gives 28.
                Height += (Style.Padding.Height + Style.Margins.Height);
            }
            else
                Style = xss[XElementStyles.ProgressBarOuter];
            // The inner and progress styles are the same in every host; only their brushes vary,
            // through UpdateStyle.
            _progressBar.Style = xss[XElementStyles.ProgressBarInner];
            _progressBar.ProgressStyle = xss[XElementStyles.ProgressBarProgress];
        }

        protected override void OnStateChanged(Element.ElementFlags oldFlags)
        {
            if (_progressBar != null)
            {
                // The == is evaluated before ^, so this is true only when the current hot state
                // differs from the one stored in oldFlags.
                if (IsHot ^ (oldFlags & ElementFlags.IsHot) == ElementFlags.IsHot)
                {
                    OnHotChanged();
                }
            }
        }

        #endregion

        #region DPI

        protected override void RescaleConstantsForDpi(int deviceDpiOld, int deviceDpiNew)
        {
            base.RescaleConstantsForDpi(deviceDpiOld, deviceDpiNew);
            // Only sizes that were set explicitly through BarHeight or BarWidth are converted
            // again from their stored logical values.
            if (_barHeight > -1)
            {
                _progressBar.Height = RibbonItem.LogicalToDeviceUnits(_barHeight);
            }
            if (_barWidth > -1)
            {
                _progressBar.Width = RibbonItem.LogicalToDeviceUnits(_barWidth);
            }
        }
        #endregion
    }
}
