/*
 * Draws and drives a ribbon track bar: a dock panel holds a minus repeat button, a plus repeat
 * button and, between them, a slider panel whose child is the thumb. The owning RibbonTrackBar's
 * Value is changed by button steps of StepFrequency, by a left press or thumb drag mapped through
 * UpdateValue, and by accessible text. ApplyStyleSet sets styles, sizes and the IsStatusBarItem
 * flag read by UpdateStyle and Render. Render turns Value into the slider's left padding to place
 * the thumb, relayouts from the root when that padding changes, then paints ticks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Ribbon
{
	internal class XRibbonTrackBar : XRibbonElement
	{
		private int _barWidth = -1;
		private DockPanel _dockPanel;
		private RibbonRepeatButtonElement _minusButton;
		private RibbonRepeatButtonElement _plusButton;
		private SliderPanel _slider;
		private ThumbElement _thumb;
		/// <summary>
		/// Track area between the two buttons; it forwards its accessible name, value and state to
		/// the outer track bar and turns left-button presses into values.
		/// </summary>
		private class SliderPanel : RowPanel, IRibbonAccessibleElement
		{
			private XRibbonTrackBar _trackBar;
			private ElementAccessibleObject _accObject;

			internal SliderPanel(XRibbonTrackBar trackBar)
			{
				_trackBar = trackBar;
				this.HitTestable = true;
			}

			#region IRibbonAccessibleElement Members

			Element IRibbonAccessibleElement.Element => this;

			AccessibleObject IRibbonAccessibleElement.AccessibleObject
			{
				get
				{
					if ((object)_accObject == null)
					{
						_accObject = new ElementAccessibleObject(this);
					}

					return _accObject;
				}
			}

			AccessibleRole IRibbonAccessibleElement.Role => AccessibleRole.Slider;

			string IRibbonAccessibleElement.Name => ((IRibbonAccessibleElement)_trackBar).Name;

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

			AccessibleStates IRibbonAccessibleElement.State => ((IRibbonAccessibleElement)_trackBar).State;
			System.Collections.ArrayList IRibbonAccessibleElement.Children => null;

			string IRibbonAccessibleElement.DefaultAction => string.Empty;
			void IRibbonAccessibleElement.DoDefaultAction()
			{
			}
			void IRibbonAccessibleElement.Focus()
			{
			}
			#endregion
			#region IElement Members

			public override void OnMouseDown(MouseEventArgs e)
			{
				base.OnMouseDown(e);
				// A left press takes focus, stops the thumb from reacting to hover until release,
				// and jumps the value to the pressed point.
				if (e.Button == MouseButtons.Left)
				{
					_trackBar.CheckFocus();
					_trackBar.Thumb.SetSliderClicked(true);
					UpdateValue(e.X, e.Y);
				}
			}

			public override void OnMouseUp(MouseEventArgs e)
			{
				// Clears the flag set on press so the thumb responds to hover again; the owner's
				// MouseUp is raised only after the base handling.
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

			public override void OnMouseLostCapture(MouseEventArgs e)
			{
				// Losing capture ends the press just as a left-button release would.
				_trackBar.Thumb.SetSliderClicked(false);
				base.OnMouseLostCapture(e);
			}

			protected override void OnStateChanged(ElementFlags oldFlags)
			{
				// Copies the slider's hot state onto the thumb whenever it flips, so the thumb is
				// marked hot while the pointer is anywhere over the track.
				if (this.IsHot ^ (oldFlags & ElementFlags.Hot) != 0)
				{
					_trackBar.Thumb.IsHot = this.IsHot;
				}
			}

			protected override void LayoutChildren(Graphics g)
			{
				// The UseCachedRect flag is cleared only while the base layout runs and is set
				// again afterwards.
				this.SetFlags(XFlags.UseCachedRect, false);
				base.LayoutChildren(g);
				this.SetFlags(XFlags.UseCachedRect, true);
			}

			/// <summary>
			/// Maps a point inside the slider's bounds to a value, leaving half a thumb at each end
			/// so the thumb's centre reaches both edges. Example: panel X 100, width 200 and thumb
			/// width 10 give offset 5 and range 190; x 195 yields 90/190 ≈ 0.474, so Minimum 0 and
			/// Maximum 100 give 47, or 53 in right-to-left.
			/// </summary>
			internal void UpdateValue(int x, int y)
			{
				XView view = _trackBar.RibbonItem.RibbonControl as XView;
				if (view != null)
				{
					Rectangle rcPanel = view.GetBounds(this);
					if (rcPanel.Contains(x, y))
					{
						Rectangle rcThumb = view.GetBounds(_trackBar.Thumb);

						int offset = rcThumb.Width / 2;
						int range = rcPanel.Width - offset - offset;
						double relValue = range;

						// When the thumb is at least as wide as the panel, relValue stays at
						// range, zero or negative, so the clamp below yields Minimum.
						if (range > 0)
						{
							if (!_trackBar.Rtl)
							{
								relValue = (x - rcPanel.X - offset) / relValue;
							}
							else
							{
								relValue = (rcPanel.Right - offset - x) / relValue;
							}
						}

						RibbonTrackBar trackBar = _trackBar.RibbonTrackBar;
						int trackBarRange = (int)Math.Round(relValue * (trackBar.Maximum - trackBar.Minimum));
						trackBarRange += trackBar.Minimum;

						// value must be within range
						if (trackBarRange < trackBar.Minimum)
							trackBarRange = trackBar.Minimum;
						if (trackBarRange > trackBar.Maximum)
							trackBarRange = trackBar.Maximum;

						// Scroll is raised only when the value actually changes.
						if (trackBar.Value != trackBarRange)
						{
							trackBar.Value = trackBarRange;
							trackBar.RaiseScroll();
						}
					}
				}
			}
			#endregion
		}
		/// <summary>
		/// Thumb inside the slider; its position comes from the slider padding set in Render.
		/// </summary>
		private class ThumbElement : Element
		{
			XRibbonTrackBar _trackBar;
			private bool _sliderClicked;

			internal ThumbElement(XRibbonTrackBar trackBar)
			{
				_trackBar = trackBar;
				this.HitTestable = true;
			}

			internal void SetSliderClicked(bool value)
			{
				_sliderClicked = value;
			}

			public override void OnMouseEnterHover(EventArgs e)
			{
				// While the slider is held down, entering the thumb does not start hover handling.
				if (!_sliderClicked)
				{
					base.OnMouseEnterHover(e);
				}
			}

			public override void OnMouseMove(MouseEventArgs e)
			{
				base.OnMouseMove(e);
				// Dragging with the left button moves the value; UpdateValue tests these
				// coordinates against view.GetBounds rectangles.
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

			public override void OnMouseEnter(EventArgs e)
			{
				this.IsHot = true;
			}

			public override void OnMouseLeave(EventArgs e)
			{
				this.IsHot = false;
			}
		}

		internal XRibbonTrackBar(IRibbonItem ownerControl) : base(ownerControl)
		{
			this.ShowInMore = true;
			this.SetShowInSimplified(true, false);
		}

		protected override void Initialize()
		{
			base.Initialize();
			_dockPanel = new DockPanel();
			_minusButton = new RibbonRepeatButtonElement(this, "Minus");
			_minusButton.Click += MinusButton_Click;
			_minusButton.MouseUp += Button_MouseUp;
			// Both buttons start with the same delay and interval, which ButtonPressDelay and
			// ButtonPressInterval later change together.
			_minusButton.Delay = 500;
			_minusButton.Interval = 150;
			_plusButton = new RibbonRepeatButtonElement(this, "Plus");
			_plusButton.Click += PlusButton_Click;
			_plusButton.MouseUp += Button_MouseUp;
			_plusButton.Delay = 500;
			_plusButton.Interval = 150;
			_slider = new SliderPanel(this);
			_thumb = new ThumbElement(this);

			// The slider is docked last with Fill so it gets the width left between the two
			// buttons.
			this.Children.Add(_dockPanel);
			_dockPanel.AddChild(_minusButton, DockStyle.Left);
			_dockPanel.AddChild(_plusButton, DockStyle.Right);
			_dockPanel.AddChild(_slider, DockStyle.Fill);
			_slider.Children.Add(_thumb);
		}

		internal override bool AllowShowInMore
		{
			get
			{
				return true;
			}
		}

		protected override AccessibleRole AccRole => AccessibleRole.Grouping;

		protected override string AccValue
		{
			get
			{
				return this.RibbonTrackBar.Value.ToString();
			}
			set
			{
				// Text is applied only while the item is enabled and either visible or
				// auto-hidden; non-integer text is ignored, and no Scroll is raised here.
				if (this.IsEnabled)
				{
					if (this.IsVisible || this.AutoHidden)
					{
						int val;
						if (int.TryParse(value, out val))
						{
							this.RibbonTrackBar.Value = val;
						}
					}
				}
			}
		}

		/// <summary>
		/// A new list on each call, in on-screen order: minus, slider, plus.
		/// </summary>
		protected override System.Collections.ArrayList AccChildren => new System.Collections.ArrayList { _minusButton, _slider, _plusButton };

		internal int ButtonPressDelay
		{
			// The setter always updates both buttons together, so the plus button's value stands
			// for both.
			get => _plusButton.Delay;
			set
			{
				_minusButton.Delay = value;
				_plusButton.Delay = value;
			}
		}
		internal int ButtonPressInterval
		{
			get => _plusButton.Interval;
			set
			{
				_minusButton.Interval = value;
				_plusButton.Interval = value;
			}
		}

		internal int BarWidth { 
			get
			{
				// Returns device units from the dock panel, while the setter keeps the logical
				// width in _barWidth for DPI rescaling; -1 there means never set.
				return _dockPanel.Width;
			}
			set
			{
				_barWidth = value;
				_dockPanel.Width = RibbonItem.LogicalToDeviceUnits(value);

				// recalculate the size of the buttons
				if (_minusButton.Style != null)
				{
					RibbonStyle rs = RibbonStyle;
					Size sz = rs.GlyphSet.GetSize(StyleGlyph.MinusButton);
					_minusButton.Width = _minusButton.Style.InflateWidth(sz.Width);
					_minusButton.SetFlags(XFlags.AutoWidthElement, true);

					sz = rs.GlyphSet.GetSize(StyleGlyph.PlusButton);
					_plusButton.Width = _plusButton.Style.InflateWidth(sz.Width);
					_plusButton.SetFlags(XFlags.AutoWidthElement, true);
				}
			}
		}
		private SliderPanel Slider
		{
			get
			{
				return _slider;
			}
		}
		private ThumbElement Thumb
		{
			get
			{
				return _thumb;
			}
		}

		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;
			StyleGlyph glyph = StyleGlyph.None;
			// Button glyph colours go disabled, then pressed, then hot, then normal, using the
			// status-bar palette when IsStatusBarItem is set.
			if (te == _minusButton)
			{
				glyph = StyleGlyph.MinusButton;
			}
			else if (te == _plusButton)
			{
				glyph = StyleGlyph.PlusButton;
			}

			if (glyph != StyleGlyph.None)
			{
				StyleColor col;
				if (IsStatusBarItem)
				{
					if (!te.IsEnabled)
					{
						col = StyleColor.StatusTrackBarDisabledGlyph;
					}
					else if (te.IsPressed)
					{
						col = StyleColor.StatusTrackBarPressedGlyph;
					}
					else if (te.IsHot)
					{
						col = StyleColor.StatusTrackBarHotGlyph;
					}
					else
					{
						col = StyleColor.StatusTrackBarGlyph;
					}
				}
				else
				{
					if (!te.IsEnabled)
					{
						col = StyleColor.RibbonTrackBarDisabledGlyph;
					}
					else if (te.IsPressed)
					{
						col = StyleColor.RibbonTrackBarPressedGlyph;
					}
					else if (te.IsHot)
					{
						col = StyleColor.RibbonTrackBarHotGlyph;
					}
					else
					{
						col = StyleColor.RibbonTrackBarGlyph;
					}
				}
				ds.BackImage = rs.GlyphSet.GetColored(glyph, rs.ColorSet[col], ds.RightToLeft);
				return true;
			}

			if (te == _thumb)
			{
				// set back brush for thumb 
				StyleColor col;
				// Thumb colour uses the whole track bar's enabled state, the thumb's own pressed
				// state and the slider's hot state.
				if (IsStatusBarItem)
				{
					if (!this.IsEnabled)
					{
						col = StyleColor.StatusTrackBarDisabledGlyph;
					}
					else if (_thumb.IsPressed)
					{
						col = StyleColor.StatusTrackBarPressedGlyph;
					}
					else if (_slider.IsHot)
					{
						col = StyleColor.StatusTrackBarHotGlyph;
					}
					else
					{
						col = StyleColor.StatusTrackBarGlyph;
					}
				}
				else
				{
					if (!this.IsEnabled)
					{
						col = StyleColor.RibbonTrackBarDisabledGlyph;
					}
					else
					{
						if (_thumb.IsPressed)
						{
							col = StyleColor.RibbonTrackBarPressedGlyph;
						}
						else if (_slider.IsHot)
						{
							col = StyleColor.RibbonTrackBarHotGlyph;
						}
						else
						{
							col = StyleColor.RibbonTrackBarGlyph;
						}
					}
				}
				ds.BackBrushProvider = rs.ColorSet.GetBrushProvider(col);
				return true;
			}

			if (te == _slider)
			{
				// tick marks appear in the middle
				int h = _slider.Height;
				// The top and bottom borders always add up to height minus one, leaving a
				// one-pixel row; height 10 gives 4 on top and 5 below.
				ds.Border = new Thickness(0, h - (h >> 1) - 1, 0, h >> 1);

				StyleColor col;
				if (IsStatusBarItem)
				{
					if (!_slider.IsEnabled)
					{
						col = StyleColor.StatusTrackBarDisabled;
					}
					else
					{
						col = StyleColor.StatusTrackBar;
					}
				}
				else
				{
					if (!_slider.IsEnabled)
					{
						col = StyleColor.RibbonTrackBarDisabled;
					}
					else
					{
						col = StyleColor.RibbonTrackBar;
					}
				}

				ds.BackBrushProvider = rs.ColorSet.GetBrushProvider(col);
				return true;
			}
			// Other elements keep their static style.
			return false;
		}

		internal override void ApplyStyleSet(XStyleSet xss)
		{
			RibbonStyle rs = xss.RibbonStyle;

			this.AutoWidth = true;
			// A track bar hidden in simplified view collapses to zero width and skips the rest of
			// styling.
			if (this.IsHostedInSimplifiedView && !this.IsShowInSimplified)
			{
				this.Width = 0;
				return;
			}

			if (this.IsHostedInStatusBar)
			{
				this.Height = RibbonItem.LogicalToDeviceUnits(rs.ConstSet[StyleConst.StatusBarHeight]);
				// IsStatusBarItem picks the palette in UpdateStyle and the tick layout in Render.
				IsStatusBarItem = true;
			}
			else
			{
				this.Height = RibbonItem.LogicalToDeviceUnits(rs.ConstSet[this.IsHostedInTopBottomBar ? StyleConst.RibbonStripTrackBarHeight : StyleConst.RibbonTrackBarHeight]);
				IsStatusBarItem = false;
			}

			_minusButton.Style = xss[XElementStyles.TrackBarButton];
			Size sz = rs.GlyphSet.GetSize(StyleGlyph.MinusButton);
			_minusButton.Width = _minusButton.Style.InflateWidth(sz.Width);
			_minusButton.SetFlags(XFlags.AutoWidthElement, true);

			_plusButton.Style = xss[XElementStyles.TrackBarButton];
			sz = rs.GlyphSet.GetSize(StyleGlyph.PlusButton);
			_plusButton.Width = _plusButton.Style.InflateWidth(sz.Width);
			_plusButton.SetFlags(XFlags.AutoWidthElement, true);
			if (this.IsHostedInMoreSimplifiedPanel)
			{
				// Cloned so changing the alignment leaves the shared style untouched; the height
				// then grows by this style's padding and margins.
				this.Style = xss[XCommonStyles.MoreSpreadContents].Clone();
				this.Style.VerticalAlignment = Alignment.Center;
				this.Height += this.Style.Padding.Height + this.Style.Margins.Height;
			}
			else
			{
			    this.Style = xss[XElementStyles.TrackBarOuter];
			}

			_dockPanel.Style = xss[XElementStyles.TrackBarInner];
			// Cloned because Render rewrites this style's Padding to place the thumb, which would
			// otherwise alter the shared style.
			_slider.Style = xss[XElementStyles.TrackBarSlider].Clone();
			_thumb.Style = xss[XElementStyles.TrackBarThumb];
			_thumb.Size = RibbonItem.LogicalToDeviceUnits(new Size(rs.ConstSet[StyleConst.TrackBarThumbWidth], rs.ConstSet[StyleConst.TrackBarThumbHeight]));
		}

		public override void Render(Graphics g, Rectangle r)
		{
			// set slider value
			RibbonTrackBar trackBar = this.RibbonTrackBar;

			// Maps Value to a left padding over the width left after margins, buttons and thumb;
			// Minimum 0, Maximum 100, Value 50 and 180 free pixels give 90.
			int range = trackBar.Maximum - trackBar.Minimum;
			double width = _dockPanel.Width - _dockPanel.Style.Margins.Width - _minusButton.Width - _plusButton.Width - _thumb.Width;
			// relSliderValue is the left padding of the slider that positions the thumb
			int relSliderValue = (int)((trackBar.Value - trackBar.Minimum) * width / range);
			bool rtl = this.Rtl;

			Style style = _slider.Style;
			if (style != null)
			{
				// Only a changed padding marks the tree dirty and relayouts from the root, so the
				// thumb sits in place before base.Render paints.
				if (style.Padding.Left != relSliderValue)
				{
					style.Padding = new Thickness(relSliderValue, 0, 0, 0);
					this.SetDirty();
					Element root = this;
					while (root.Parent != null)
					{
						root = root.Parent;
					}
					root.Layout(g);
				}
			}

			base.Render(g, r);

			// draw ticks
			if (trackBar.TickFrequency > 0 && trackBar.TickFrequency < trackBar.Maximum - trackBar.Minimum)
			{
				XView view = RibbonItem.RibbonControl as XView;
				if (view == null)
					return;

				Rectangle rcThumb = view.GetBounds(_thumb);
				Rectangle rcSlider = view.GetBounds(_slider);

				int thumbOffset = rcThumb.Width / 2;
				int thumbMiddle = rcThumb.Height / 2 + rcThumb.Y;
				// Pixels per value unit along the thumb centre's travel; slider 200, thumb 10 and
				// range 100 give 1.9.
				width = (rcSlider.Width - thumbOffset - thumbOffset) / (double)range;

				// StatusBar track bar has tick for start - not for end
				int val = 0;
				// In the status bar the loop starts at TickFrequency and stops at range minus
				// TickFrequency; 0 to 100 with frequency 10 draws ticks 10 through 90 instead of 0
				// through 100.
				if (this.IsStatusBarItem)
				{
					val = trackBar.TickFrequency;
					range -= trackBar.TickFrequency;
				}

				RibbonStyle rs = RibbonStyle;
				int tickWidth = RibbonItem.LogicalToDeviceUnits(rs.ConstSet[StyleConst.TrackBarTickWidth]);
				int tickHeight = RibbonItem.LogicalToDeviceUnits(rs.ConstSet[StyleConst.TrackBarTickHeight]);
				int tickTop = (rcSlider.Height - tickHeight) / 2 + rcSlider.Y;
				// do not paint barticks if the size becomes less then ConstSet[StyleConst.TrackBarTickWidth]
				if ((int)(width * trackBar.TickFrequency) > tickWidth)
				{
					for (; val <= range; val += trackBar.TickFrequency)
					{
						int tickLeft = thumbOffset + (int)(width * val);
						// Positions are measured from the slider's left edge, or its right edge in
						// right-to-left, then shifted by half a tick to centre the tick on that
						// point.
						tickLeft = rtl ? rcSlider.Right - tickLeft : rcSlider.X + tickLeft;
						tickLeft -= tickWidth >> 1;

						// ticks are never drawn underneath the slider
						if (!rcThumb.Contains(tickLeft, thumbMiddle) && !rcThumb.Contains(tickLeft + tickWidth - 1, thumbMiddle))
						{
							StyleColor col;
							if (IsStatusBarItem)
							{
								if (!_slider.IsEnabled)
								{
									col = StyleColor.StatusTrackBarDisabled;
								}
								else
								{
									col = StyleColor.StatusTrackBar;
								}
							}
							else
							{
								if (!_slider.IsEnabled)
								{
									col = StyleColor.RibbonTrackBarDisabled;
								}
								else
								{
									col = StyleColor.RibbonTrackBar;
								}
							}
							g.FillRectangle(rs.ColorSet.GetBrush(col), tickLeft, tickTop, tickWidth, tickHeight);
						}
					}
				}
			}
		}

		public override Element HitTest(Point pt)
		{
			// When neither hot nor in design mode, the track bar takes hits only while the
			// application has focus and no mouse button is down, so a drag begun elsewhere does
			// not land on it.
			if (this.IsHot || this.IsDesignMode())
			{
				// drag slider even if mouse cursor is no longer over the ribbon but not past the end of the slider bar
				return base.HitTest(pt);
			}
			else if (Element.ApplicationHasFocus(false) && Control.MouseButtons == MouseButtons.None)
			{
				// help the Hot button the change Normal after the mouse drag outside the ribbon
				return base.HitTest(pt);
			}
			return null;
		}

		protected override void OnStateChanged(ElementFlags oldFlags)
		{
			base.OnStateChanged(oldFlags);

			// update Hot state
			if (this.IsHot ^ ((oldFlags & ElementFlags.Hot) == ElementFlags.Hot))
			{
				// in SimplifiedView, we hide the TrackBar in CheckBounds if there is not enought width.
				// However, CheckBounds is not called when the mouse cursor leaves the ribbon area.
				// Just repaint the ribbon when IsHot is changed.
				OnHotChanged();
			}
		}

		protected override void RescaleConstantsForDpi(int deviceDpiOld, int deviceDpiNew)
		{
			base.RescaleConstantsForDpi(deviceDpiOld, deviceDpiNew);
			// Only a width set through BarWidth is rescaled; otherwise the dock panel keeps its
			// own width.
			if (_barWidth > -1)
			{
				_dockPanel.Width = this.RibbonItem.LogicalToDeviceUnits(_barWidth);

				// recalculate the size of the buttons
				if (_minusButton.Style != null)
				{
					RibbonStyle rs = RibbonStyle;
					Size sz = rs.GlyphSet.GetSize(StyleGlyph.MinusButton);
					_minusButton.Width = _minusButton.Style.InflateWidth(sz.Width);
					_minusButton.SetFlags(XFlags.AutoWidthElement, true);

					sz = rs.GlyphSet.GetSize(StyleGlyph.PlusButton);
					_plusButton.Width = _plusButton.Style.InflateWidth(sz.Width);
					_plusButton.SetFlags(XFlags.AutoWidthElement, true);
				}
			}
		}

		#region Helpers
		internal RibbonTrackBar RibbonTrackBar
		{
			get
			{
				// The cast throws if the owning item is not a RibbonTrackBar.
				return (RibbonTrackBar)this.RibbonItem;
			}
		}
		private void Button_MouseUp(object sender, MouseEventArgs e)
		{
			this.RibbonTrackBar.RaiseMouseUp(e);
		}
		private void PlusButton_Click(object sender, EventArgs e)
		{
			RibbonTrackBar trackBar = this.RibbonTrackBar;
			// When RaisePlusClick returns true, the default step is skipped.
			if (trackBar.RaisePlusClick())
			{
				return;
			}
			// Moves to the next step boundary counted from Minimum: with Minimum 0 and step 10,
			// value 25 becomes 30, and 30 becomes 40, capped at Maximum.
			int val = ((trackBar.Value - trackBar.Minimum) / trackBar.StepFrequency + 1) * trackBar.StepFrequency + trackBar.Minimum;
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
		private void MinusButton_Click(object sender, EventArgs e)
		{
			RibbonTrackBar trackBar = this.RibbonTrackBar;
			if (trackBar.RaiseMinusClick())
			{
				return;
			}
			// Finds the step boundary below the value: 25 gives off 2 and value 20, while 30 lies
			// on a boundary, so off drops to 2 and the value also becomes 20.
			int off = (trackBar.Value - trackBar.Minimum) / trackBar.StepFrequency;
			if (off * trackBar.StepFrequency + trackBar.Minimum == trackBar.Value)
			{
				off--;
			}

			int val = off * trackBar.StepFrequency + trackBar.Minimum;

			// At Minimum the result falls below it and nothing changes; for example, value 0 gives
			// -10.
			if (val >= trackBar.Minimum && trackBar.Value != val)
			{
				trackBar.Value = val;
				trackBar.RaiseScroll();
			}
		}
		#endregion Helpers
	}
}
