/*
 * Builds and runs a ribbon track bar from a dock panel that holds a minus repeat button on the
 * left, a plus repeat button on the right and a slider panel filling the middle, with the thumb as
 * the slider's only child. The value changes in three ways: button clicks step to a neighbouring
 * multiple of StepFrequency, a press on the slider or a left-button drag of the thumb maps the
 * pointer to a value through SliderPanel.UpdateValue, and the accessible Value setter parses text.
 * Render turns the current value into left padding on the slider's style and lays the tree out
 * again, so the thumb's position always follows Value, and then draws the ticks. Initialize must
 * run before the other members because it creates every child, and ApplyStyleSet or ApplyTheme
 * sets the styles that Render and UpdateStyle read. The thumb and the slider share a flag that
 * stops the thumb from taking hover while the slider is pressed.
 */
using System;
using System.Drawing;
using System.Collections;

using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
    internal class XRibbonTrackBar : XRibbonElement
    {
		#region Fields
        private DockPanel _dockPanel;
        private RibbonRepeatButtonElement _minusButton;
        private RibbonRepeatButtonElement _plusButton;
        private SliderPanel _slider;
        private ThumbElement _thumb;
		#endregion

		#region Constructors
        internal XRibbonTrackBar(IRibbonItem ownerControl) : base(ownerControl) { }
		#endregion

        #region Ribbon overrides
        /// <summary>
        /// Creates the children and wires the button events. Both buttons get the same repeat Delay
        /// and Interval, which ButtonPressDelay and ButtonPressInterval can later change together.
        /// The docking order matters: the buttons take the left and right edges first, and the
        /// slider fills what is left.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            _dockPanel = new DockPanel();

            _minusButton = new RibbonRepeatButtonElement(this, "Minus");
            _minusButton.Click += new EventHandler(MinusButton_Click);
            _minusButton.MouseUp += new MouseEventHandler(Button_MouseUp);
            _minusButton.Delay = 500;
            _minusButton.Interval = 150;

            _plusButton = new RibbonRepeatButtonElement(this, "Plus");
            _plusButton.Click += new EventHandler(PlusButton_Click);
            _plusButton.MouseUp += new MouseEventHandler(Button_MouseUp);
            _plusButton.Delay = 500;
            _plusButton.Interval = 150;

            _slider = new SliderPanel(this);
            _thumb = new ThumbElement(this);

            this.Children.Add(_dockPanel);

            _dockPanel.AddChild(_minusButton, DockStyle.Left);
            _dockPanel.AddChild(_plusButton, DockStyle.Right);
            _dockPanel.AddChild(_slider, DockStyle.Fill);

            // The thumb sits inside the slider, so the slider's left padding, set in Render,
            // decides where the thumb is placed.
            _slider.Children.Add(_thumb);
        }

        internal override bool SupportsFontProperty()
        {
            return false;
        }
        #endregion

        #region Accessibility
        protected override AccessibleRole AccRole
        {
            get { return AccessibleRole.Grouping; }
        }

        protected override String AccValue
        {
            get { return RibbonTrackBar.Value.ToString(); }
            // Writes are ignored unless the element is enabled and either visible or auto-hidden.
            // Text that does not parse as an integer is dropped without an error. Unlike the mouse
            // paths, this setter does not raise Scroll.
            set
            {
                if (IsEnabled)
                {
                    if (IsVisible || AutoHidden)
                    {
                        int val;

                        if (Int32.TryParse(value, out val))
                        {
                            RibbonTrackBar.Value = val;
                        }
                    }
                }
            }
        }

        protected override ArrayList AccChildren
        {
            // Returns a new list on each call, in visual order: minus, slider, plus. The thumb is
            // not listed.
            get
            {
                return new ArrayList(new object[] {
                    _minusButton,
                    _slider,
                    _plusButton
                } );
            }
        }
        #endregion

        #region Properties
        internal int ButtonPressDelay
        {
            // Reads only the plus button. The setter writes both buttons, so the two values stay
            // equal.
            get { return _plusButton.Delay; }
            set
            {
                _minusButton.Delay = value;
                _plusButton.Delay = value;
            }
        }

        internal int ButtonPressInterval
        {
            get { return _plusButton.Interval; }
            set
            {
                _minusButton.Interval = value;
                _plusButton.Interval = value;
            }
        }

        internal int BarWidth
        {
            get { return _dockPanel.Width; }
            // Reads and writes the dock panel's width. The setter then resets the button sizes for
            // the current style mode.
            set
            {
                _dockPanel.Width = value;

                // Without a custom style, both buttons get the scaled fixed size. With a custom
                // style, only their widths are reset to the glyph width inflated by the button
                // style, and only once that style has been assigned.
                if (!CustomStyle)
                {
                    _minusButton.Size = Util.SizeScale(RibbonConst.TrackBarButton_Size);
                    _plusButton.Size = Util.SizeScale(RibbonConst.TrackBarButton_Size);
                }
                else
                {
                    if (_minusButton.Style != null)
                    {
                        RibbonStyle rs = this.RibbonStyle;
                        Size size = rs.GlyphSet.GetSize(StyleGlyph.MinusButton);

                        _minusButton.Width = _minusButton.Style.InflateWidth(size.Width);  // init to min width
                        _minusButton.SetFlags(ElementFlags.Flag8, true);

                        size = rs.GlyphSet.GetSize(StyleGlyph.PlusButton);

                        _plusButton.Width = _plusButton.Style.InflateWidth(size.Width);  // init to min width
                        _plusButton.SetFlags(ElementFlags.Flag8, true);
                    }
                }		
            }
        }

        private SliderPanel Slider
        {
            get { return _slider; }
        }

        private ThumbElement Thumb
        {
            get { return _thumb; }
        }
        #endregion

        #region Styles
        /// <summary>
        /// Sets the per-state look for the parts of the track bar and returns true when it handled
        /// the element. For any other element it returns false. States are tested in the order
        /// disabled, pressed, hot, normal, so a pressed button that is also hot takes the pressed
        /// color. Status-bar items use the StatusTrackBar colors and other items use the
        /// RibbonTrackBar colors.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element te)
        {
            RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;
            StyleGlyph sg = StyleGlyph.None;

            if (te == _minusButton) sg = StyleGlyph.MinusButton;
            else if (te == _plusButton) sg = StyleGlyph.PlusButton;

            if (sg != StyleGlyph.None)
            {
                StyleColor color;

                if (IsStatusBarItem)
                {
                    if (!te.IsEnabled) color = StyleColor.StatusTrackBarDisabledGlyph;
                    else if (te.IsPressed) color = StyleColor.StatusTrackBarPressedGlyph;
                    else if (te.IsHot) color = StyleColor.StatusTrackBarHotGlyph;					
                    else color = StyleColor.StatusTrackBarGlyph;
                }
                else
                {
                    if (!te.IsEnabled) color = StyleColor.RibbonTrackBarDisabledGlyph;
                    else if (te.IsPressed) color = StyleColor.RibbonTrackBarPressedGlyph;
                    else if (te.IsHot) color = StyleColor.RibbonTrackBarHotGlyph;
                    else color = StyleColor.RibbonTrackBarGlyph;					
                }

                // Each button's glyph is tinted with the chosen color and, where needed, mirrored
                // for right-to-left, then used as the back image.
                ds.BackImage = rs.GlyphSet.GetColored(sg, rs.ColorSet[color], ds.RightToLeft);
                return true;
            }

            // The thumb is enabled or disabled with the whole track bar, not on its own. It counts
            // as hot when the slider is hot, so hovering anywhere on the slider highlights it.
            if (te == _thumb)
            {            
                StyleColor color;

                if (IsStatusBarItem)
                {
                    if (!IsEnabled) color = StyleColor.StatusTrackBarDisabledGlyph;
                    else if (_thumb.IsPressed) color = StyleColor.StatusTrackBarPressedGlyph;
                    else if (_slider.IsHot) color = StyleColor.StatusTrackBarHotGlyph;									
                    else color = StyleColor.StatusTrackBarGlyph;
                }
                else
                {
                    if (!IsEnabled) color = StyleColor.RibbonTrackBarDisabledGlyph;
                    else if (_thumb.IsPressed)  color = StyleColor.RibbonTrackBarPressedGlyph;
                    else if (_slider.IsHot) color = StyleColor.RibbonTrackBarHotGlyph;						
                    else color = StyleColor.RibbonTrackBarGlyph;
                }

                ds.BackBrushProvider = rs.ColorSet.GetBrushProvider(color);
                return true;
            }

            if (te == _slider)
            {
                int height = _slider.Height;
                // Top and bottom borders fill all of the slider's height except one row near the
                // middle, which the back brush then draws as the track line. For a height of 9
                // this gives top 4 and bottom 4; for a height of 10 it gives top 4 and bottom 5;
                // both leave one row.
                ds.Border = new Thickness(0, height - (height >> 1) - 1, 0, height >> 1);
            
                StyleColor color;

                if (IsStatusBarItem)
                {
                    if (!_slider.IsEnabled) color = StyleColor.StatusTrackBarDisabled;                
                    else color = StyleColor.StatusTrackBar;
                }
                else
                {
                    if (!_slider.IsEnabled) color = StyleColor.RibbonTrackBarDisabled;                    
                    else color = StyleColor.RibbonTrackBar;
                }

                ds.BackBrushProvider = rs.ColorSet.GetBrushProvider(color);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the height from the host: the status-bar constant, or the quick-access or
        /// application-menu bar constant. It also sets IsStatusBarItem, which UpdateStyle and
        /// Render use to choose colors and the tick layout.
        /// </summary>
        internal override void ApplyStyleSet(XStyleSet xss)
        {
            RibbonStyle rs = xss.RibbonStyle;

            if (IsHostedInStatusBar)
            {				
                this.Height = rs.ConstSet[StyleConst.StatusBarHeight];
                IsStatusBarItem = true;
            }
            else 
            {
                this.Height = rs.ConstSet[(IsHostedInTopBar ? StyleConst.QuickAccessBarHeight :
                    StyleConst.ApplicationMenuBarHeight)];
                IsStatusBarItem = false;
            }

            _minusButton.Style = xss[XElementStyles.TrackBarButton];

            Size size = rs.GlyphSet.GetSize(StyleGlyph.MinusButton);

            // Flag8 is set right after the width is assigned, as in BarWidth.
            _minusButton.Width = _minusButton.Style.InflateWidth(size.Width);  // init to min width
            _minusButton.SetFlags(ElementFlags.Flag8, true);

            _plusButton.Style = xss[XElementStyles.TrackBarButton];

            size = rs.GlyphSet.GetSize(StyleGlyph.PlusButton);

            _plusButton.Width = _plusButton.Style.InflateWidth(size.Width);  // init to min width
            _plusButton.SetFlags(ElementFlags.Flag8, true);

            this.Style = xss[XElementStyles.TrackBarOuter];
            _dockPanel.Style = xss[XElementStyles.TrackBarInner];

            // The slider gets a clone of the style because Render changes its Padding. Without the
            // clone, that change would reach every element that shares the style set entry.
            _slider.Style = xss[XElementStyles.TrackBarSlider].Clone();            
            _thumb.Style = xss[XElementStyles.TrackBarThumb];
            _thumb.Size = new Size(rs.ConstSet[StyleConst.TrackBarThumbWidth],
                rs.ConstSet[StyleConst.TrackBarThumbHeight]);
        }

        /// <summary>
        /// The theme path. Buttons take the scaled fixed size, and the thumb is sized from its
        /// style's back image, so the Thumb style must have a BackImage.
        /// </summary>
        internal override void ApplyTheme(RibbonTheme theme) 
        {	
            SetFlags(ElementFlags.Flag8, true);

            _minusButton.Style = theme[TrackBarStyles.Minus];
            _minusButton.Size = Util.SizeScale(RibbonConst.TrackBarButton_Size);
            _plusButton.Style = theme[TrackBarStyles.Plus];
            _plusButton.Size = Util.SizeScale(RibbonConst.TrackBarButton_Size);

            this.Style = theme[TrackBarStyles.TrackBar];
            _dockPanel.Style = theme[TrackBarStyles.DockPanel];

            _slider.Style = theme[TrackBarStyles.Slider].Clone();            
            _thumb.Style = theme[TrackBarStyles.Thumb];
            _thumb.Size = Util.SizeScale(_thumb.Style.BackImage.Size);
        }
        #endregion

        #region Render
        /// <summary>
        /// First moves the thumb by turning Value into left padding on the slider, then draws the
        /// base, then draws the ticks. The travel in pixels is the dock panel width minus its
        /// margins, both buttons and the thumb. For example, range 0..100, Value 25, width 200,
        /// margins 10, buttons 20 each and a thumb of 10 give a travel of 140 and a shift of
        /// 25*140/100 = 35.
        /// </summary>
        public override void Render(Graphics g, Rectangle r)
        {
            RibbonTrackBar trackbar = this.RibbonTrackBar;
            int width = trackbar.Maximum - trackbar.Minimum;
            double pixelTick = _dockPanel.Width - _dockPanel.Style.Margins.Width - _minusButton.Width -
                _plusButton.Width - _thumb.Width;
            int shift = (int)((trackbar.Value - trackbar.Minimum) * pixelTick / width);

            bool rtl = Rtl;

            Style style = _slider.Style;
            if (style != null)
            {
                // Layout is requested only when the shift has changed, so a redraw with an
                // unchanged value does not lay the tree out again. Layout starts at the root
                // element so that the whole tree is laid out again, not just this track bar.
                if (style.Padding.Left != shift)
                {
                    style.Padding = new Thickness(shift, 0, 0, 0);
                    
                    // make dirty: the slider, whose padding changed, so that it places the thumb again
                    _slider.SetDirty();

                    // request layout
                    Element fe = this;
                    while (fe.Parent != null) fe = fe.Parent;
                    fe.Layout(g);
                }
            }

            base.Render(g, r);

            // render ticks
            if (trackbar.TickFrequency > 0 && trackbar.TickFrequency < (trackbar.Maximum - trackbar.Minimum))
            {
                XView view = RibbonItem.RibbonControl as XView;
                // Without an XView host there are no bounds to measure, so the ticks are skipped
                // after the base has rendered.
                if (view == null) return;

                Rectangle thumbRect = view.GetBounds(_thumb);
                Rectangle sliderRect = view.GetBounds(_slider);

                int centerX = thumbRect.Width / 2;
                int centerY = (thumbRect.Height / 2) + thumbRect.Y;
                // Here pixelTick becomes pixels per value unit across the slider, minus half a
                // thumb at each end. Tick centres then line up with where the thumb centre sits
                // for that value.
                pixelTick = (sliderRect.Width - centerX - centerX) / (double)width;

                int value = 0;

                if (CustomStyle)
                {
                    // On the status bar the first and last ticks are left out. With range 100 and
                    // frequency 25, the loop draws 25, 50 and 75 instead of 0 through 100.
                    if (IsStatusBarItem)
                    {
                        value = trackbar.TickFrequency;
                        width -= trackbar.TickFrequency;
                    }

                    RibbonStyle rs = this.RibbonStyle;
                    int tickWidth = rs.ConstSet[StyleConst.TrackBarTickWidth];
                    int tickHeight = rs.ConstSet[StyleConst.TrackBarTickHeight];
                    int tickY = (sliderRect.Height - tickHeight) / 2 + sliderRect.Y;

                    // check whether we have enough space to place tick
                    if ((int)(pixelTick * trackbar.TickFrequency) > tickWidth)
                    {
                        while (width >= value)
                        {
                            int tickX = centerX + (int)(pixelTick * value);
                            // In right-to-left mode the offset is measured from the slider's right
                            // edge, so ticks mirror the thumb's travel. The next line centres the
                            // tick on that x.
                            tickX = rtl ? sliderRect.Right - tickX : sliderRect.X + tickX;							
                            tickX -= tickWidth >> 1;

                            // skip thumb
                            if (!thumbRect.Contains(tickX, centerY) && !thumbRect.Contains(tickX + tickWidth - 1, centerY))
                            {
                                StyleColor color;

                                if (IsStatusBarItem)
                                {
                                    if (!_slider.IsEnabled) color = StyleColor.StatusTrackBarDisabled;
                                    else color = StyleColor.StatusTrackBar;
                                }
                                else
                                {
                                    if (!_slider.IsEnabled) color = StyleColor.RibbonTrackBarDisabled;
                                    else color = StyleColor.RibbonTrackBar;
                                }

                                g.FillRectangle(rs.ColorSet.GetBrush(color), tickX, tickY, tickWidth, tickHeight);
                            }

                            value += trackbar.TickFrequency;
                        }
                    }
                }
                else
                {
                    // The theme path draws the theme's SliderTick image at its own size, starting
                    // from value 0 whether or not the item is on the status bar.
                    Image image = (RibbonItem.RibbonControl as IRibbonControl).Theme.SliderTick;
                    int tickWidth = image.Width;
                    int tickHeight = image.Height;
                    int tickY = (sliderRect.Height - tickHeight) / 2 + sliderRect.Y;

                    // check whether we have enough space image tick
                    if ((int)(pixelTick * trackbar.TickFrequency) > tickWidth)
                    {
                        while (width >= value)
                        {
                            int tickX = centerX + (int)(pixelTick * value);
                            tickX = rtl ? sliderRect.Right - tickX : sliderRect.X + tickX;
                            tickX -= tickWidth >> 1;

                            // skip thumb
                            if (!thumbRect.Contains(tickX, centerY) && !thumbRect.Contains(tickX + tickWidth - 1, centerY))
                            {
                                g.DrawImage(image, tickX, tickY, tickWidth, tickHeight);
                            }

                            value += trackbar.TickFrequency;
                        }
                    }
                }
            }
        }
        #endregion

		#region Input
        public override Element HitTest(Point pt)
        {
            // Outside design mode, an element that is not yet hot takes no hover while the
            // application lacks focus or while any mouse button is held. This stops drags from
            // other controls lighting it up. The element framework makes only the hovered part
            // hot, so the mouse is within the track bar when one of its parts is hot.
            if (!IsHot && !_slider.IsHot && !_thumb.IsHot && !_minusButton.IsHot && !_plusButton.IsHot && !IsDesignMode())
            {
                if (!Element.ApplicationHasFocus(false) ||
                    Control.MouseButtons != MouseButtons.None)
                    return null;
            }
            return base.HitTest(pt);
        }

        /// <summary>
        /// OnHotChanged runs only when IsHot differs from whether the old flags held Flag512.
        /// </summary>
        protected override void OnStateChanged(ElementFlags oldFlags)
        {
            base.OnStateChanged(oldFlags);

            if (IsHot ^ (oldFlags & ElementFlags.Flag512) == ElementFlags.Flag512)
            {
                OnHotChanged();
            }
        }
		#endregion

        #region Private methods
        internal RibbonTrackBar RibbonTrackBar
        {
            // Casts the owning item, so this element must belong to a RibbonTrackBar.
            get { return (RibbonTrackBar)RibbonItem; }
        }

        /// <summary>
        /// Mouse-up on either button is forwarded to the RibbonTrackBar.
        /// </summary>
        private void Button_MouseUp(object sender, MouseEventArgs e)
        {
            RibbonTrackBar.RaiseMouseUp(e);
        }

        /// <summary>
        /// When RaisePlusClick returns true, the default step is skipped. Otherwise the value moves
        /// to the next multiple of StepFrequency above it, counted from Minimum, and is clamped to
        /// Maximum. With Minimum 0 and step 10, the value 23 becomes 30 and 30 becomes 40. Scroll
        /// is raised only if the value actually changes.
        /// </summary>
        private void PlusButton_Click(object sender, EventArgs e)
        {
            RibbonTrackBar trackBar = RibbonTrackBar;

            if (trackBar.RaisePlusClick())
            {
                return;
            }

            int val = ((trackBar.Value - trackBar.Minimum) / trackBar.StepFrequency + 1) * trackBar.StepFrequency +
                trackBar.Minimum;

            if (val > trackBar.Maximum)
            {
                val = trackBar.Maximum;
            }

            if (trackBar.Value != val)
            {
                trackBar.Value = val;
                trackBar.RaiseScroll();
            }
        }

        /// <summary>
        /// When RaiseMinusClick returns true, the default step is skipped. Otherwise the value
        /// moves down to the previous multiple of StepFrequency above Minimum. With Minimum 0 and
        /// step 10, the value 23 rounds down to 20. The value 30 lies exactly on a step, so the
        /// step index drops by one and gives 20.
        /// </summary>
        private void MinusButton_Click(object sender, EventArgs e)
        {
            RibbonTrackBar trackBar = RibbonTrackBar;

            if (trackBar.RaiseMinusClick())
            {
                return;
            }

            int val = (trackBar.Value - trackBar.Minimum) / trackBar.StepFrequency;
            if (val * trackBar.StepFrequency + trackBar.Minimum == trackBar.Value)
            {
                val--;
            }
            val = val * trackBar.StepFrequency + trackBar.Minimum;

            // At Minimum the computed value is Minimum minus one step, which fails this check. The
            // value then stays the same and no Scroll is raised.
            if (val >= trackBar.Minimum && trackBar.Value != val)
            {
                trackBar.Value = val;
                trackBar.RaiseScroll();
            }
        }
        #endregion

		#region ThumbElement
        /// <summary>
        /// Represents thumb element.
        /// </summary>
		private class ThumbElement : Element
		{
			#region Event
			/// <summary>
			/// While the slider is held down, the thumb does not start hover, so a press on the
			/// track does not make it look hovered.
			/// </summary>
			public override void OnMouseEnterHover(EventArgs e)
			{
				if (!_sliderClicked)
					base.OnMouseEnterHover(e);
			}

			/// <summary>
			/// A left-button drag sends the pointer position to the slider's UpdateValue. Points
			/// outside the slider's bounds are ignored there, so dragging past an end leaves the
			/// last value in place.
			/// </summary>
			public override void OnMouseMove(MouseEventArgs e)
			{
				base.OnMouseMove(e);

                if (e.Button == MouseButtons.Left)
                {
                    _trackBar.Slider.UpdateValue(e.X, e.Y);
                }

			}

			public override void OnMouseUp(MouseEventArgs e)
			{
                base.OnMouseUp(e);

                if (e.Button == MouseButtons.Left)
                {
                    _trackBar.RibbonTrackBar.RaiseMouseUp(e);
                }
			}

			/// <summary>
			/// Hot state follows simple enter and leave. The slider also sets it from its own hot
			/// state.
			/// </summary>
			public override void OnMouseEnter(EventArgs e)
            {
                base.IsHot = true;
            }

            public override void OnMouseLeave(EventArgs e)
            {
                base.IsHot = false;
            }

			#endregion

			#region Internal methods
			/// <summary>
			/// Set and cleared by SliderPanel around a left press and on capture loss. Read by
			/// OnMouseEnterHover.
			/// </summary>
			internal void SetSliderClicked(bool value)
			{
				_sliderClicked = value;
			}
			#endregion

			#region Private members
			private XRibbonTrackBar _trackBar;			
			private bool _sliderClicked;
			#endregion

			#region Constructor
			internal ThumbElement(XRibbonTrackBar trackBar) : base()
			{
				_trackBar = trackBar;
                HitTestable = true;
			}
			#endregion
		}
		#endregion

		#region SliderPanel
        /// <summary>
        /// Represents a panel that contains thumb element and provides slider functionality.
        /// </summary>
		private class SliderPanel : RowPanel, IRibbonAccessibleElement
		{
			#region Input
			/// <summary>
			/// A left press takes focus, marks the slider as clicked so the thumb ignores hover,
			/// and jumps the value to the pressed point at once.
			/// </summary>
			public override void OnMouseDown(MouseEventArgs e)
			{
				base.OnMouseDown(e);

				if (e.Button == MouseButtons.Left)
				{ 
					_trackBar.CheckFocus();
                    _trackBar.Thumb.SetSliderClicked(true);
                    UpdateValue(e.X, e.Y);                    
				}
			}

			public override void OnMouseUp(MouseEventArgs e)
			{
                // The clicked flag is cleared before the base handler runs, so hover events raised
                // during release are no longer blocked.
                if (e.Button == MouseButtons.Left)
                {
                    _trackBar.Thumb.SetSliderClicked(false);
                }

                base.OnMouseUp(e);

				if (e.Button == MouseButtons.Left)
				{
                    _trackBar.RibbonTrackBar.RaiseMouseUp(e);                    
				}
			}

			/// <summary>
			/// Losing capture clears the flag too. Without this, the thumb could keep ignoring
			/// hover after an interrupted drag.
			/// </summary>
			public override void OnMouseLostCapture(MouseEventArgs e)
            {
                _trackBar.Thumb.SetSliderClicked(false);
                base.OnMouseLostCapture(e);
			}

			protected override void OnStateChanged(ElementFlags oldFlags)
			{				
				// Copies the slider's hot state onto the thumb whenever IsHot differs from whether
				// the old flags held Flag512. UpdateStyle reads the slider's hot state to color
				// the thumb.
				if (IsHot ^ (oldFlags & ElementFlags.Flag512) == ElementFlags.Flag512)
				{					
					_trackBar.Thumb.IsHot = IsHot;					
				}
			}
			#endregion

			#region Layout
			protected override void LayoutChildren(Graphics g)
			{
				// Flag4 is turned off only while the children are laid out and is then set back to
				// true.
				SetFlags(ElementFlags.Flag4, false);
				base.LayoutChildren (g);
				SetFlags(ElementFlags.Flag4, true);
			}
			#endregion

			#region Internal methods
			/// <summary>
			/// Maps a pointer position to a value in proportion to where it falls between the two
			/// half-thumb insets. For example, bounds starting at x 100 with width 110 and a thumb
			/// 10 wide give a usable width of 100. The point x 130 then gives (130-100-5)/100 =
			/// 0.25, which over the range 0..200 is 50. Right-to-left measures from the right edge
			/// instead.
			/// </summary>
			internal void UpdateValue(int x, int y)
			{
				XView view = _trackBar.RibbonItem.RibbonControl as XView;

				if (view != null)
				{
					Rectangle r = view.GetBounds(this);

					if (r.Contains(x, y))
					{
						Rectangle thumbRect = view.GetBounds(_trackBar.Thumb);
						int width2 = thumbRect.Width / 2;
						// pixelTick first holds the usable width and then, if that is positive,
						// the pointer's fraction along it. If the width is not positive, the value
						// it holds, after clamping with a positive range, gives Minimum.
						double pixelTick = r.Width - width2 - width2; 

						if (pixelTick > 0)
						{
							if (!_trackBar.Rtl)
								pixelTick = (x - r.X - width2) / pixelTick;
							else
								pixelTick = (r.Right - width2 - x) / pixelTick;
						}

						RibbonTrackBar trackBar = _trackBar.RibbonTrackBar;
						// Rounding to the nearest value lets a press near a step land on it
						// instead of always truncating. The result is then clamped, because points
						// within a half thumb of either end give fractions below 0 or above 1.
						int val = (int)Math.Round(pixelTick * (trackBar.Maximum - trackBar.Minimum));

						val += trackBar.Minimum;

						// check bounds
						if (val < trackBar.Minimum)	val = trackBar.Minimum;
						if (val > trackBar.Maximum)	val = trackBar.Maximum;
						
						// The value is set and Scroll is raised only on a real change, so repeated
						// moves over the same spot raise no events.
						if (trackBar.Value != val)
						{
							trackBar.Value = val;
                            trackBar.RaiseScroll();
						}
					}
				}
			}
			#endregion


            #region IRibbonAccessibleElement Members

            Element IRibbonAccessibleElement.Element
            {
                get { return this; }
            }

            /// <summary>
            /// The accessible object is created on first request and reused afterwards.
            /// </summary>
            AccessibleObject IRibbonAccessibleElement.AccessibleObject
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

            /// <summary>
            /// The slider reports itself as a Slider, while the outer track bar reports Grouping.
            /// Name, Value and State come from the owning track bar, so both report the same text.
            /// </summary>
            AccessibleRole IRibbonAccessibleElement.Role
            {
                get
                {
                    return AccessibleRole.Slider;
                }
            }

            string IRibbonAccessibleElement.Name
            {
                get
                {
                    return ((IRibbonAccessibleElement)_trackBar).Name;
                }
            }

            /// <summary>
            /// Writes go through the track bar's accessible Value setter, with its enabled and
            /// visible checks and its integer parsing.
            /// </summary>
            string IRibbonAccessibleElement.Value
            {
                get
                {
                    return ((IRibbonAccessibleElement)_trackBar).Value;
                }
                set
                {
                    ((IRibbonAccessibleElement)_trackBar).Value = value;
                }
            }

            AccessibleStates IRibbonAccessibleElement.State
            {
                get
                {
                    return ((IRibbonAccessibleElement)_trackBar).State;
                }
            }

            /// <summary>
            /// The thumb is not exposed as an accessible child. Default action and Focus do
            /// nothing.
            /// </summary>
            ArrayList IRibbonAccessibleElement.Children
            {
                get
                {
                    return null;
                }
            }

            string IRibbonAccessibleElement.DefaultAction
            {
                get
                {
                    return String.Empty;
                }
            }

            void IRibbonAccessibleElement.DoDefaultAction()
            {
            }

            void IRibbonAccessibleElement.Focus()
            {
            }

            #endregion
        
            #region Private members
            private XRibbonTrackBar _trackBar;
            private ElementAccessibleObject _accObject;
            #endregion

            #region Constructor
            /// <summary>
            /// HitTestable is set so the panel can receive the mouse events above. The thumb's
            /// constructor does the same.
            /// </summary>
            internal SliderPanel(XRibbonTrackBar trackBar) : base()
			{
				_trackBar = trackBar;
                HitTestable = true;
			}
			#endregion
		}
		#endregion
    }
}
