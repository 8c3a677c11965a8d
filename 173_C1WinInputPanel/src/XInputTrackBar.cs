/*
 * Implements a track bar element: a dock panel holding a minus repeat button, a plus repeat button
 * and a slider panel that contains a draggable thumb. The integer Value is kept within
 * Minimum..Maximum. Slider clicks and drags, the buttons, the arrow, page, Home and End keys and
 * the mouse wheel all change it through the Value setter, which raises ValueChanged, and then
 * raise Scroll. Render places the thumb by setting the slider style's left or top padding from
 * Value, then paints tick marks over the slider. Initialize must run before the style, orientation
 * and press-timing members, because they use the child elements it creates.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.InputPanel.Localization;

namespace C1.Win.InputPanel
{
	#region XInputTrackBar

	internal class XInputTrackBar : XInputElement
	{
		#region Group Elements

		internal class ThumbButtonElement : ButtonElement
		{
			private XInputTrackBar _trackBar;
			/// <summary>
			/// True from a left press on the slider panel until its left release. While it is set,
			/// OnMouseEnterHover skips the base hover handling.
			/// </summary>
			private bool _sliderClicked = false;

			internal ThumbButtonElement(XInputTrackBar trackBar)
			{
				_trackBar = trackBar;
			}

			internal void SetSliderClicked(bool value)
			{
				_sliderClicked = value;
			}

			public override void OnMouseEnterHover(EventArgs e)
			{
				if (!_sliderClicked)
					base.OnMouseEnterHover(e);
			}

			public override void OnMouseDown(MouseEventArgs e)
			{
				base.OnMouseDown(e);

				if (e.Button == MouseButtons.Left)
				{
					// Focuses the track bar so that the focus check in OnMouseMove lets the drag
					// through.
					_trackBar.FocusIfAvailable(true);
					base.IsPressed = true;
				}
			}

			public override void OnMouseUp(MouseEventArgs e)
			{
				base.OnMouseUp(e);

				if (e.Button == MouseButtons.Left)
					base.IsPressed = false;
			}

			public override void OnMouseMove(MouseEventArgs e)
			{
				base.OnMouseMove(e);

				if (e.Button == MouseButtons.Left)
				{
					// A drag moves the value only if the track bar doesn't take tab focus or
					// already has it. UpdateValue ignores points that fall outside the slider.
					if (!_trackBar.TabStop || _trackBar.Focused)
						_trackBar.Slider.UpdateValue(e.X, e.Y);
				}
			}

			public override void OnMouseEnter(EventArgs e)
			{
				base.IsHot = true;
			}

			public override void OnMouseLeave(EventArgs e)
			{
				// A focused track bar keeps its thumb hot (see OnGotFocus), so leaving with the
				// mouse clears the hot state only when the bar is unfocused.
				if (!_trackBar.Focused)
					base.IsHot = false;
			}
		}

		internal class SliderPanel : RowPanel
		{
			private XInputTrackBar _trackBar;

			internal SliderPanel(XInputTrackBar trackBar)
			{
				_trackBar = trackBar;
				base.HitTestable = true;
			}

			public override void OnMouseDown(MouseEventArgs e)
			{
				base.OnMouseDown(e);

				if (e.Button == MouseButtons.Left)
				{
					// A left press jumps the value to the pressed point and marks the thumb as
					// slider-clicked. This happens only if the bar doesn't take tab focus or
					// focusing it succeeds.
					if (!_trackBar.TabStop || _trackBar.FocusIfAvailable(true))
					{
						_trackBar.Thumb.SetSliderClicked(true);
						UpdateValue(e.X, e.Y);
					}
				}
			}

			public override void OnMouseUp(MouseEventArgs e)
			{
				if (e.Button == MouseButtons.Left)
					_trackBar.Thumb.SetSliderClicked(false);
				base.OnMouseUp(e);
			}

			protected override void OnStateChanged(Element.ElementFlags oldFlags)
			{
				// Mirrors changes of the slider's hot state onto the thumb, unless focus is
				// already keeping the thumb hot.
				if (base.IsHot != ((oldFlags & ElementFlags.Hot) == ElementFlags.Hot) && (!_trackBar.Focused))
					_trackBar.Thumb.IsHot = base.IsHot;
			}

			protected override void LayoutChildren(Graphics g)
			{
				// Saves the stretch flag for the bar's cross axis, clears it while the base lays
				// out the children, then restores it afterwards. The cross axis is vertical for a
				// horizontal bar.
				bool isVertical = _trackBar.Orientation == Orientation.Vertical;
				bool isStretchVertical;
				if (!isVertical)
				{
					isStretchVertical = base.GetFlags(ElementFlags.StretchVertical);
					base.SetFlags(ElementFlags.StretchVertical, false);
				}
				else
				{
					isStretchVertical = base.GetFlags(ElementFlags.StretchHorizontal);
					base.SetFlags(ElementFlags.StretchHorizontal, false);
				}

				base.LayoutChildren(g);
				if (!isVertical)
					base.SetFlags(ElementFlags.StretchVertical, isStretchVertical);
				else
					base.SetFlags(ElementFlags.StretchHorizontal, isStretchVertical);
			}

			internal void UpdateValue(int x, int y)
			{
				// Nothing happens when there is no panel, when the panel is read-only, or when the
				// point lies outside the slider's bounds.
				GaldaZoPanel panel = _trackBar.InputComponent.InputPanel;
				if (panel != null && !panel.ReadOnly)
				{
					Rectangle bounds = panel.GetBounds(this);
					if (bounds.Contains(x, y))
					{
						Rectangle thumbBounds = panel.GetBounds(_trackBar.Thumb);
						int width;
						double ratio;
						if (_trackBar.Orientation == Orientation.Horizontal)
						{
							width = thumbBounds.Width / 2;
							// The usable track is the slider minus half a thumb at each end, so
							// the thumb centre maps 0..1 onto Minimum..Maximum. Example: slider
							// X=0 and Width=110 with a thumb width of 10 gives width 5; x=55 gives
							// (55-5)/100 = 0.5, so with a range of 0..10 the value is 5.
							// Right-to-left mirrors the ratio.
							ratio = (double)(x - bounds.X - width) / (bounds.Width - width - width);
							if (base.RightToLeft)
								ratio = 1 - ratio;
						}
						else
						{
							width = thumbBounds.Height / 2;
							ratio = (double)(y - bounds.Y - width) / (bounds.Height - width - width);
							// Vertical bars are inverted so that the top end is Maximum, matching
							// Render and the plus button docked on top.
							ratio = 1 - ratio;
						}

						int value = (int)Math.Round(ratio * (_trackBar.Maximum - _trackBar.Minimum));
						value += _trackBar.Minimum;
						// Points inside the half-thumb margins give ratios below 0 or above 1, so
						// the result is clamped to the range.
						if (value < _trackBar.Minimum)
							value = _trackBar.Minimum;
						if (value > _trackBar.Maximum)
							value = _trackBar.Maximum;

						if (_trackBar.Value != value)
						{
							_trackBar.Value = value;
							_trackBar.InputTrackBar.RaiseScroll();
						}
					}
				}
			}
		}

		#endregion Group Elements

		#region Group Fields

		private C1.Framework.DockPanel _dockPanel;
		private InputRepeatButtonElement _minusButton;
		private InputRepeatButtonElement _plusButton;
		private SliderPanel _slider;
		private ThumbButtonElement _thumb;
		private int _maximum = InputConst.TrackBar_DefaultMaximum;
		private int _minimum = InputConst.TrackBar_DefaultMinimum;
		private int _stepFrequency = InputConst.TrackBar_DefaultStepFrequency;
		private int _tickFrequency = InputConst.TrackBar_DefaultTickFrequency;
		private int _value = InputConst.TrackBar_DefaultValue;

		#endregion Group Fields

		#region Constructor

		internal XInputTrackBar(InputTrackBar inputTrackBar) : base(inputTrackBar)
		{
		}

		#endregion Constructor

		#region Group Initialization

		/// <summary>
		/// The dock panel is filled later by Recompose according to orientation, while the thumb is
		/// a fixed child of the slider. Both repeat buttons get the same delay and interval, and
		/// ButtonPressDelay and ButtonPressInterval keep them equal.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();

			// create child elements...
			_dockPanel = new C1.Framework.DockPanel();

			_minusButton = new InputRepeatButtonElement();
			_minusButton.Click += new EventHandler(MinusButton_Click);
			_minusButton.Delay = InputConst.TrackBar_DefaultPressDelay;
			_minusButton.Interval = InputConst.TrackBar_DefaultPressInterval;

			_plusButton = new InputRepeatButtonElement();
			_plusButton.Click += new EventHandler(PlusButton_Click);
			_plusButton.Delay = InputConst.TrackBar_DefaultPressDelay;
			_plusButton.Interval = InputConst.TrackBar_DefaultPressInterval;

			_slider = new SliderPanel(this);
			_thumb = new ThumbButtonElement(this);

			// add child elements...
			this.Children.Add(_dockPanel);
			_slider.Children.Add(_thumb);

			this.Recompose();
		}

		#endregion Group Initialization

		#region Group Properties

		internal ThumbButtonElement Thumb
		{
			get { return _thumb; }
		}

		internal SliderPanel Slider
		{
			get { return _slider; }
		}

		/// <summary>
		/// Read-only state comes from the host panel; without a panel the bar counts as editable.
		/// </summary>
		internal bool ReadOnly
		{
			get 
			{ 
				GaldaZoPanel panel = this.InputComponent.InputPanel;
				return panel == null ? false : panel.ReadOnly;
			}
		}

		internal Orientation BarOrientation
		{
			get { return base.Orientation; }
			set
			{
				if (base.Orientation != value)
				{
					GaldaZoPanel panel = this.InputComponent.InputPanel;
					// With no panel, with updates suppressed, or outside design mode, only the
					// orientation changes. In design mode the alignments, element size and overall
					// size are swapped as well, so a bar 120 wide and 22 high becomes 22 wide and
					// 120 high.
					if (panel == null || panel.UpdatingSuppressed || !panel.InDesignMode)
						base.Orientation = value;
					else
					{
						CustomStyle style = this.InputTrackBar.Style;
						InputContentAlignment horAlign = style.HorizontalAlign;
						InputContentAlignment vertAlign = style.VerticalAlign;
						int elementWidth = ElementWidth;
						int elementHeigth = ElementHeight;
						int width = base.Width;
						int height = base.Height;

						base.Orientation = value;
						style.HorizontalAlign = vertAlign;
						style.VerticalAlign = horAlign;
						ElementWidth = elementHeigth;
						ElementHeight = elementWidth;
						base.Width = height;
						base.Height = width;
					}

					// Recompose redocks the children for the new orientation. ApplyStyleSet is
					// where the orientation-specific styles and the thumb size are chosen.
					this.Recompose();
					this.ReapplyTheme();
				}
			}
		}

		internal int ButtonPressDelay
		{
			// The getter reads only the plus button; the setter keeps both buttons equal.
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

		internal int Value
		{
			get { return _value; }
			set
			{
				// Assigning the current value does nothing and raises no event. Values outside
				// Minimum..Maximum are passed to the InputUtil constraint checks before being
				// stored. Then SetDirty runs and ValueChanged is raised.
				if (_value != value)
				{
					if (value < _minimum)
						InputUtil.ConstraintGE(value, _minimum, "InputTrackBar.Value");
					if (value > _maximum)
						InputUtil.ConstraintLE(value, _maximum, "InputTrackBar.Value");

					_value = value;
					base.SetDirty();

					this.InputTrackBar.RaiseValueChanged();
				}
			}
		}

		internal int Minimum
		{
			get { return _minimum; }
			set
			{
				// Raising Minimum pulls Maximum and Value up with it; lowering it leaves them
				// alone. Value moves through its setter so that ValueChanged fires. Example: range
				// 0..10 with Value 3 and Minimum=15 gives Maximum 15 and Value 15.
				if (_minimum != value)
				{
					_minimum = value;
					if (_maximum < value)
						_maximum = value;
					if (_value < value)
						this.Value = value;
					else
						base.SetDirty();
				}
			}
		}

		internal int Maximum
		{
			get { return _maximum; }
			set
			{
				// This mirrors Minimum. Lowering Maximum pulls Minimum and Value down. _minimum is
				// changed before Value is set, so the setter checks against the new bounds.
				if (_maximum != value)
				{
					_maximum = value;
					if (_minimum > value)
						_minimum = value;
					if (_value > value)
						this.Value = value;
					else
						base.SetDirty();
				}
			}
		}

		internal int StepFrequency
		{
			get { return _stepFrequency; }
			set
			{
				if (_stepFrequency != value)
				{
					// StepFrequency is the divisor in every step method, so non-positive values go
					// to InputUtil.ConstraintPositive.
					if (value <= 0)
						InputUtil.ConstraintPositive("InputTrackBar.StepFrequency");

					_stepFrequency = value;
				}
			}
		}

		internal int TickFrequency
		{
			get { return _tickFrequency; }
			set
			{
				if (_tickFrequency != value)
				{
					// Zero is accepted and turns tick drawing off in Render; negative values go to
					// ConstraintGE.
					if (value < 0)
						InputUtil.ConstraintGE(value, 0, "InputTrackBar.TickFrequency");

					_tickFrequency = value;
					base.SetDirty();
				}
			}
		}

		internal override int ElementWidth
		{
			// -1 reports that the dock panel sizes itself automatically.
			get { return _dockPanel.AutoWidth ? -1 : _dockPanel.Width; }
			set { _dockPanel.Width = value; }
		}

		internal override int ElementHeight
		{
			get { return _dockPanel.AutoHeight ? -1 : _dockPanel.Height; }
			set { _dockPanel.Height = value; }
		}

		internal override C1.Framework.Element ContentElement
		{
			get { return _thumb; }
		}

		internal override C1.Framework.Element ToolTippedElement
		{
			get { return _slider; }
		}
		#endregion Group Properties

		#region Group Drawing

		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			// Returns true for the four track bar styles it fills in, and false for any other
			// style name.
			XStyleSet xss = (XStyleSet)ds.Owner;
			InputStyle istyle = xss.InputStyle;

			StyleColor styleColor;
			switch (ds.Name)
			{
				case nameof(XElementStyles.TrackBarButton):
					// Glyph colour priority is disabled, then pressed, then hot, then normal. te
					// picks the minus or the plus glyph.
					styleColor = !te.IsEnabled ? StyleColor.TrackBarGlyphDisabled :
						te.IsPressed ? StyleColor.TrackBarGlyphPressed :
						te.IsHot ? StyleColor.TrackBarGlyphHot :
						StyleColor.TrackBarGlyph;

					ds.BackImage = istyle.GlyphSet.GetColored(
						te == _minusButton ? StyleGlyph.MinusButton : StyleGlyph.PlusButton,
						istyle.ColorSet[styleColor], ds.RightToLeft);
					return true;

				case nameof(XElementStyles.TrackBarSliderHorizontal):
				{
					int height = _slider.Height;
					int thickness = xss.Zoom(1);
					// The border leaves only a band of xss.Zoom(1) pixels centred in the slider,
					// and the back brush takes the slider colour. Example: height 22 with
					// thickness 1 gives offset 10, a top border of 10 and a bottom border of 11.
					int offset = (height - thickness) >> 1;
					ds.Border = new Thickness(0, offset, 0, height - offset - thickness);

					styleColor = _slider.IsEnabled ? StyleColor.TrackBarSlider :
						StyleColor.TrackBarSliderDisabled;

					ds.BackBrushProvider = istyle.ColorSet.GetBrushProvider(styleColor);
					return true;
				}

				case nameof(XElementStyles.TrackBarSliderVertical):
				{
					int width = _slider.Width;
					int thickness = xss.Zoom(1);
					int offset = (width - thickness) >> 1;
					ds.Border = new Thickness(offset, 0, width - offset - thickness, 0);

					styleColor = _slider.IsEnabled ? StyleColor.TrackBarSlider :
						StyleColor.TrackBarSliderDisabled;

					ds.BackBrushProvider = istyle.ColorSet.GetBrushProvider(styleColor);
					return true;
				}

				case nameof(XElementStyles.TrackBarThumb):
				{
					// Unlike the buttons, the thumb's disabled colour follows the whole bar's
					// IsEnabled rather than te's.
					styleColor = !this.IsEnabled ? StyleColor.TrackBarGlyphDisabled :
						te.IsPressed ? StyleColor.TrackBarGlyphPressed :
						te.IsHot ? StyleColor.TrackBarGlyphHot :
						StyleColor.TrackBarGlyph;

					ds.BackBrushProvider = istyle.ColorSet.GetBrushProvider(styleColor);
					return true;
				}
			}
			return false;
		}

		internal override void ApplyStyleSet(XStyleSet xss)
		{
			this.UpdateHW();

			InputStyle istyle = xss.InputStyle;
			CustomStyle style = this.InputComponent.Style;

			_minusButton.Style = xss[XElementStyles.TrackBarButton];
			Size buttonSize = xss.ZoomSize(
				istyle.GlyphSet.GetSize(StyleGlyph.MinusButton));
			_minusButton.Size = _minusButton.Style.Inflate(buttonSize);

			_plusButton.Style = xss[XElementStyles.TrackBarButton];
			buttonSize = xss.ZoomSize(
				istyle.GlyphSet.GetSize(StyleGlyph.PlusButton));
			_plusButton.Size = _plusButton.Style.Inflate(buttonSize);

			Size thumbSize;
			if (base.Orientation == Orientation.Horizontal)
			{
				base.Style = style.GetElementStyle(this, xss[XElementStyles.TrackBarHorizontal]);
				_dockPanel.Style = xss[XElementStyles.TrackBarDockHorizontal];

				// The slider style is cloned because Render writes its Padding to place the thumb.
				_slider.Style = xss[XElementStyles.TrackBarSliderHorizontal].Clone();
				_slider.SetFlags(ElementFlags.StretchHorizontal, true);

				// The two thumb size constants are swapped for a vertical bar, so the thumb turns
				// with it.
				thumbSize = xss.ZoomSize(
					istyle.ConstSet[StyleConst.TrackBarThumbWidth],
					istyle.ConstSet[StyleConst.TrackBarThumbHeight]);
			}
			else
			{
				base.Style = style.GetElementStyle(this, xss[XElementStyles.TrackBarVertical]);
				_dockPanel.Style = xss[XElementStyles.TrackBarDockVertical];

				_slider.Style = xss[XElementStyles.TrackBarSliderVertical].Clone();
				_slider.SetFlags(ElementFlags.StretchVertical, true);

				thumbSize = xss.ZoomSize(
					istyle.ConstSet[StyleConst.TrackBarThumbHeight],
					istyle.ConstSet[StyleConst.TrackBarThumbWidth]);
			}

			_thumb.Style = xss[XElementStyles.TrackBarThumb];
			_thumb.Size = thumbSize;
		}

		public override void Render(Graphics g, Rectangle r)
		{
			GaldaZoPanel panel = this.InputComponent.InputPanel;
			if (panel == null)	
				return;

			// range is 0 when Minimum equals Maximum, so the thumb padding below is then left at
			// zero instead of dividing by it.
			double range = _maximum - _minimum;
			int width;
			double length;
			Thickness margin;
			if (base.Orientation == Orientation.Horizontal)
			{
				width = _thumb.Width;
				// length is the travel left after margins, both buttons and one thumb. Example: a
				// dock width of 200 with no margins, buttons of 20 each and a thumb of 10 gives
				// 150. With a range of 0..10 and Value 4, the left padding is 60.
				length = _dockPanel.Width - _dockPanel.Style.Margins.Width -
					_minusButton.Width - _plusButton.Width - width;

				width = range > 0 ? (int)((_value - _minimum) * length / range) : 0;
				margin = new Thickness(width, 0, 0, 0);
			}
			else
			{
				width = _thumb.Height;
				length = _dockPanel.Height - _dockPanel.Style.Margins.Height -
					_minusButton.Height - _plusButton.Height - width;

				// Vertical bars measure from Maximum, so the thumb sits at the top when Value is
				// Maximum.
				width = range > 0 ? (int)((_maximum - _value) * length / range) : 0;
				margin = new Thickness(0, width, 0, 0);
			}

			// When the padding changes, the whole element tree is laid out from its root before
			// base.Render draws. This puts the thumb in its new place in the same pass.
			if (_slider.Style != null && _slider.Style.Padding != margin)
			{
				_slider.Style.Padding = margin;
				base.SetDirty();
				Element root = this;
				while (root.Parent != null)
					root = root.Parent;
				root.Layout(g);
			}

			base.Render(g, r);

			// No ticks are drawn when TickFrequency is zero or when it reaches the whole range,
			// for example a range of 10 with a TickFrequency of 10.
			if (_tickFrequency <= 0 || _tickFrequency >= range)
				return;

			bool rtl = this.Rtl;
			Rectangle trackBarBounds = panel.GetBounds(_slider);
			Rectangle thumbBounds = panel.GetBounds(_thumb);
			double curValue = 0;
			int offset, pos, hSize, vSize;
			if (base.Orientation == Orientation.Horizontal)
			{
				offset = thumbBounds.Width / 2;
				pos = thumbBounds.Height / 2 + thumbBounds.Y;
				// length is now pixels per unit of value, over the slider minus half a thumb at
				// each end, which matches UpdateValue's mapping. width is reused as the tick's top
				// Y, centred across the slider.
				length = (trackBarBounds.Width - offset - offset) / range;

				InputStyle istyle = this.InputStyle;
				hSize = panel.Zoom(istyle.ConstSet[StyleConst.TrackBarTickWidth]);
				vSize = panel.Zoom(istyle.ConstSet[StyleConst.TrackBarTickHeight]);
				width = (trackBarBounds.Height - vSize) / 2 + trackBarBounds.Y;
				// Ticks are drawn only if they would be farther apart than one tick is wide. They
				// go at 0, TickFrequency, 2×TickFrequency and so on up to the range; a range of 10
				// with frequency 3 gives 0, 3, 6 and 9.
				if ((int)(_tickFrequency * length) > hSize)
				{
					while ((int)(range - curValue) >= 0)
					{
						int tickPos = offset + (int)(length * curValue);
						// In right-to-left layout positions are mirrored from the slider's right
						// edge. The tick is then centred on its position.
						tickPos = rtl ? trackBarBounds.Right - tickPos : trackBarBounds.X + tickPos;
						tickPos -= hSize >> 1;
						// Ticks with either end inside the thumb, checked on the thumb's centre
						// line, are skipped so that they aren't painted over it.
						if (!thumbBounds.Contains(tickPos, pos) &&
							!thumbBounds.Contains(tickPos + hSize - 1, pos))
						{
							StyleColor styleColor = _slider.IsEnabled ? StyleColor.TrackBarSlider :
								StyleColor.TrackBarSliderDisabled;

							g.FillRectangle(istyle.ColorSet.GetBrush(styleColor), tickPos, width, hSize, vSize);
						}
						curValue += _tickFrequency;
					}
				}
			}
			else
			{
				offset = thumbBounds.Height / 2;
				pos = thumbBounds.Width / 2 + thumbBounds.X;
				length = (trackBarBounds.Height - offset - offset) / range;

				InputStyle istyle = this.InputStyle;
				hSize = panel.Zoom(istyle.ConstSet[StyleConst.TrackBarTickHeight]);
				vSize = panel.Zoom(istyle.ConstSet[StyleConst.TrackBarTickWidth]);
				// The tick size constants swap roles so that the ticks turn with the bar. height
				// holds the tick's left X, and there is no right-to-left mirroring here.
				int height = (trackBarBounds.Width - hSize) / 2 + trackBarBounds.X;
				if ((int)(_tickFrequency * length) > vSize)
				{
					while ((int)(range - curValue) >= 0)
					{
						int tickPos = offset + (int)(length * curValue);
						tickPos = trackBarBounds.Y + tickPos;
						tickPos -= vSize >> 1;
						if (!thumbBounds.Contains(pos, tickPos) &&
							!thumbBounds.Contains(pos, tickPos + vSize - 1))
						{
							StyleColor styleColor = _slider.IsEnabled ? StyleColor.TrackBarSlider :
								StyleColor.TrackBarSliderDisabled;

							g.FillRectangle(istyle.ColorSet.GetBrush(styleColor), height, tickPos, hSize, vSize);
						}
						curValue += _tickFrequency;
					}
				}
			}
		}

		internal override void DrawFocusRectangle(Graphics g, GaldaZoPanel panel)
		{
			InputStyle istyle = panel.InputStyle;
			Color color = istyle.ColorSet[StyleColor.Text];

			Color backColor = istyle.BrushSet.GetBrushProvider(
				StyleBrush.Panel).GetBrushColor();

			Rectangle bounds = panel.GetBounds(_dockPanel);
			// The focus rectangle lies 2 pixels outside the dock panel; OnLostFocus invalidates
			// the same inflated area.
			bounds.Inflate(2, 2);

			ControlPaint.DrawFocusRectangle(g, bounds, color, backColor);
		}

		#endregion Group Drawing

		#region Group Overrides

		/// <summary>
		/// Claiming these keys as input keys means they reach OnKeyDown instead of being used for
		/// dialog navigation.
		/// </summary>
		public override bool IsInputKey(Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Left:
				case Keys.Right:
				case Keys.Up:
				case Keys.Down:
				case Keys.Home:
				case Keys.End:
				case Keys.PageUp:
				case Keys.PageDown:
					return true;
				default:
					return base.IsInputKey(keyData);
			}
		}

		public override void OnGotFocus(EventArgs e)
		{
			// Focus keeps the thumb hot, and ThumbButtonElement.OnMouseLeave and
			// SliderPanel.OnStateChanged respect that.
			_thumb.IsHot = true;
			base.OnGotFocus(e);

			GaldaZoPanel panel = base.HostControl as GaldaZoPanel;
			// GotFocus is not raised on the component while the hosting panel reports
			// PendingFocus.
			if (panel == null || !panel.PendingFocus)
				this.InputComponent.RaiseGotFocus();
		}

		public override void OnLostFocus(EventArgs e)
		{
			_thumb.IsHot = false;

			GaldaZoPanel panel = this.InputComponent.InputPanel;
			if (panel != null)
			{
				Rectangle bounds = panel.GetBounds(_dockPanel);
				bounds.Inflate(2, 2);
				panel.Invalidate(bounds);
			}
			this.InputComponent.RaiseLostFocus();
		}

		public override void OnKeyDown(KeyEventArgs e)
		{
			// The component's KeyDown handlers run first; setting Handled there skips the built-in
			// key handling.
			this.InputComponent.RaiseKeyDown(e);
			if (!e.Handled)
			{
				switch (e.KeyData)
				{
					case Keys.Left:
					case Keys.Down:
						this.StepBackward();
						e.Handled = true;
						break;
					case Keys.Up:
					case Keys.Right:
						this.StepForward();
						e.Handled = true;
						break;
					case Keys.PageDown:
						this.BigStepBackward();
						e.Handled = true;
						break;
					case Keys.PageUp:
						this.BigStepForward();
						e.Handled = true;
						break;
					case Keys.Home:
						this.GoHome();
						e.Handled = true;
						break;
					case Keys.End:
						this.GoEnd();
						e.Handled = true;
						break;
				}
			}
		}

		public override void OnKeyUp(KeyEventArgs e)
		{
			this.InputComponent.RaiseKeyUp(e);
		}

		public override void OnKeyPress(KeyPressEventArgs e)
		{
			this.InputComponent.RaiseKeyPress(e);
		}

		internal override bool HandleMouseWheel(MouseEventArgs e)
		{
			// A wheel notch is a big step only when Ctrl is the sole modifier; Ctrl+Shift gives a
			// normal step. A zero delta is not processed, and a read-only bar returns false.
			if (e.Delta < 0)
			{
				if (Control.ModifierKeys != Keys.Control)
					return this.StepBackward();

				return this.BigStepBackward();
			}

			if (e.Delta > 0)
			{
				if (Control.ModifierKeys != Keys.Control)
					return this.StepForward();
						
				return this.BigStepForward();
			}
			return false;
		}

		#endregion Group Overrides

		#region Group Helpers

		internal InputTrackBar InputTrackBar
		{
			get { return (InputTrackBar)this.InputComponent; }
		}

		private void Recompose()
		{
			// Vertical bars put the plus button on top and the minus button at the bottom,
			// matching a value that grows upwards.
			_dockPanel.Children.Clear();
			if (base.Orientation == Orientation.Horizontal)
			{
				_dockPanel.AddChild(_minusButton, DockStyle.Left);
				_dockPanel.AddChild(_plusButton, DockStyle.Right);
				_dockPanel.AddChild(_slider, DockStyle.Fill);
			}
			else
			{
				_dockPanel.AddChild(_minusButton, DockStyle.Bottom);
				_dockPanel.AddChild(_plusButton, DockStyle.Top);
				_dockPanel.AddChild(_slider, DockStyle.Fill);
			}
		}

		#endregion Group Helpers

		#region Group Handlers

		private void PlusButton_Click(object sender, EventArgs e)
		{
			// A button click steps only if the bar doesn't take tab focus or focusing it succeeds.
			if (!this.TabStop || this.FocusIfAvailable(false))
				this.StepForward();
		}

		private void MinusButton_Click(object sender, EventArgs e)
		{
			if (!this.TabStop || this.FocusIfAvailable(false))
				this.StepBackward();
		}

		private bool StepForward()
		{
			bool processed = false;
			if (!this.ReadOnly)
			{
				// Moves to the next multiple of StepFrequency above Value, counted from Minimum
				// and capped at Maximum. Example: with Minimum 0 and step 5, 7 becomes 10 and 10
				// becomes 15.
				int value = ((_value - _minimum) / _stepFrequency + 1) * _stepFrequency + _minimum;
				if (value > _maximum)
					value = _maximum;
				if (this.Value != value)
				{
					this.Value = value;
					this.InputTrackBar.RaiseScroll();
				}
				processed = true;
			}
			return processed;
		}

		private bool StepBackward()
		{
			bool processed = false;
			if (!this.ReadOnly)
			{
				// An off-grid value drops to the grid point below it, and an on-grid value goes
				// one step lower. With step 5, 7 becomes 5 and 10 becomes 5. If the result is
				// below Minimum nothing changes, but the method still returns true.
				int value = (_value - _minimum) / _stepFrequency;
				if (value * _stepFrequency + _minimum == _value)
					value--;
				value = value * _stepFrequency + _minimum;
				if (value >= _minimum && this.Value != value)
				{
					this.Value = value;
					this.InputTrackBar.RaiseScroll();
				}
				processed = true;
			}
			return processed;
		}

		private bool BigStepForward()
		{
			bool processed = false;
			if (!this.ReadOnly)
			{
				// Same as StepForward but five steps. With Minimum 0, step 5 and Value 7 the
				// result is 30, then capped at Maximum.
				int value = ((_value - _minimum) / _stepFrequency + 5) * _stepFrequency + _minimum;
				if (value > _maximum)
					value = _maximum;
				if (this.Value != value)
				{
					this.Value = value;
					this.InputTrackBar.RaiseScroll();
				}
				processed = true;
			}
			return processed;
		}

		private bool BigStepBackward()
		{
			bool processed = false;
			if (!this.ReadOnly)
			{
				// Takes the grid point below, or one step lower if already on the grid, then four
				// more steps, clamped to Minimum. With step 5, 30 becomes 5 and 7 becomes -15,
				// which is clamped to 0.
				int value = (_value - _minimum) / _stepFrequency;
				if (value * _stepFrequency + _minimum == _value)
					value--;
				value -= 4;
				value = value * _stepFrequency + _minimum;
				if (value < _minimum)
					value = _minimum;
				if (this.Value != value)
				{
					this.Value = value;
					this.InputTrackBar.RaiseScroll();
				}
				processed = true;
			}
			return processed;
		}

		private void GoHome()
		{
			// Scroll is raised only when the value actually moves.
			if (!this.ReadOnly && this.Value != _minimum)
			{
				this.Value = _minimum;
				this.InputTrackBar.RaiseScroll();
			}
		}

		private void GoEnd()
		{
			if (!this.ReadOnly && this.Value != _maximum)
			{
				this.Value = _maximum;
				this.InputTrackBar.RaiseScroll();
			}
		}

		#endregion Group Handlers
	}

	#endregion XInputTrackBar
}
