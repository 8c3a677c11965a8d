/*
 * Keeps a range slider and two step buttons in sync with one chart axis, so the slider's thumbs
 * act as a movable window onto the axis. The constructor links itself to the axis and copies the
 * axis's actual range into the slider bounds. It then picks an orientation from the axis type,
 * lays itself along the plot rectangle and adds itself to the chart's Controls. When a thumb or a
 * button moves, rangeSlider_ValueChanged writes LowerValue and UpperValue into the axis Min and
 * Max. After every chart render, ParentChart_Rendered re-reads the data range, resets the bounds
 * when they differ, sets the enabled state and realigns the control. Remove clears the axis window
 * and drops the render subscription.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;

using C1.Chart;
using C1.Win.Chart.Localization;
using Orientation = System.Windows.Forms.Orientation;

namespace C1.Win.Chart.Interaction
{
	/// <summary>
	/// This class represents an axis scrollbar for FlexChart control with additional properties and visual styles.
	/// </summary>
	[ToolboxItem(false)]
	[C1Description("Interaction.AxisScrollbar", "Represents an axis scrollbar for FlexChart control with additional visual styles.")]
	[DefaultEvent("ValueChanged")]
	public class AxisScrollbar : UserControl, C1.Win.Themes.Shared.IC1ThemeControl
	{
 
		#region ** fields
 
		private Axis _parentAxis;
		private FlexChart _parentChart;
		private Orientation _orientation; 
		private bool _scrollButtonsVisible = true;
		/// <summary>
		/// Plot rectangle size saved by the last SetRangeSelectorSize that ran to the end. Starting
		/// as Empty means the first size check sees a cross-axis mismatch and lays the control out.
		/// </summary>
		private SizeF _oldSize = SizeF.Empty;

		#endregion

		#region ** object model

		/// <summary>
		/// Gets or sets the current lower magnitude of the range control.
		/// </summary>
		[DefaultValue(0)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		[C1Description("Interaction.AxisScrollbar.LowerValue", "Gets or sets the current lower magnitude of the range control.")]
		public double LowerValue
		{
			// These range properties hold no local state; each one reads or writes the inner
			// rangeSlider, so InitializeComponent must have run first.
			get { return rangeSlider.LowerValue; }
			set 
			{
				rangeSlider.LowerValue = value;
			}
		}

		/// <summary>
		/// Gets or sets the current upper magnitude of the range control.
		/// </summary>
		[DefaultValue(100)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		[C1Description("Interaction.AxisScrollbar.UpperValue", "Gets or sets the current upper magnitude of the range control.")]
		public double UpperValue
		{
			get { return rangeSlider.UpperValue; }
			set 
			{
				rangeSlider.UpperValue = value;
			}
		}

		/// <summary>
		/// Gets or sets the minimum possible value of the range element.
		/// </summary>
		[DefaultValue(0)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		[C1Description("Interaction.AxisScrollbar.Minimum", "Gets or sets the minimum possible value of the range element.")]
		public double Minimum
		{
			get { return rangeSlider.Minimum; }
			set 
			{
				rangeSlider.Minimum = value;
			}
		}

		/// <summary>
		/// Gets or sets the maximum possible value of the range element.
		/// </summary>
		[DefaultValue(100)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		[C1Description("Interaction.AxisScrollbar.Maximum", "Gets or sets the maximum possible value of the range element.")]
		public double Maximum
		{
			get { return rangeSlider.Maximum; }
			set 
			{
				rangeSlider.Maximum = value;
			}
		}

		/// <summary>
		/// Gets or sets the value to be added to or subtracted from the 
		/// <see cref="LowerValue" /> or <see cref="UpperValue" /> properties 
		/// when the lower value thumb or upper value thumb is moved a small distance.
		/// </summary>
		[DefaultValue(10)]
		[C1Description("Interaction.AxisScrollbar.SmallChange", "Gets or sets the value to be added to or subtracted from the LowerValue or UpperValue properties when the lower value thumb or upper value thumb is moved a small distance.")]
		public double SmallChange
		{
			get { return rangeSlider.SmallChange; }
			set
			{
				rangeSlider.SmallChange = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates whether scroll buttons should be displayed.
		/// </summary>
		[C1Category("Appearance")]
		[DefaultValue(true)]
		[C1Description("Interaction.AxisScrollbar.ScrollButtonsVisible", "Gets or sets a value that indicates whether scroll buttons should be displayed.")]
		public bool ScrollButtonsVisible
		{
			get { return _scrollButtonsVisible; }
			set
			{
				// Returning early on an unchanged value skips needless visibility changes on the
				// buttons.
				if (_scrollButtonsVisible == value)
					return;
				btnScrollLeft.Visible = value;
				btnScrollRight.Visible = value;
				_scrollButtonsVisible = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the horizontal or vertical 
		/// orientation of the C1RangeSlider.
		/// </summary>
		[DefaultValue(Orientation.Horizontal)]
		[C1Description("Interaction.AxisScrollbar.Orientation", "Gets or sets a value indicating the horizontal or vertical orientation of the C1RangeSlider.")]
		public Orientation Orientation
		{
			get { return _orientation; }
			set
			{
				// Horizontal is the enum default and the designer already docks the buttons left
				// and right. So setting Horizontal on a new control returns here and raises no
				// OrientationChanged.
				if (_orientation == value)
					return;

				if (value == Orientation.Horizontal)
				{
					btnScrollLeft.Dock = DockStyle.Left;
					btnScrollRight.Dock = DockStyle.Right;
					btnScrollLeft.Text = (char)51 + "";
					btnScrollRight.Text = (char)52 + "";
				}
				else
				{
					// btnScrollLeft lowers both values and btnScrollRight raises them, so in
					// vertical mode the lowering button docks at the bottom and the raising one at
					// the top.
					btnScrollLeft.Dock = DockStyle.Bottom;
					btnScrollRight.Dock = DockStyle.Top;
					btnScrollLeft.Text = (char)54 + "";
					btnScrollRight.Text = (char)53 + "";
				}

				// The slider and the field are updated before the event is raised, so handlers
				// read the new orientation.
				rangeSlider.Orientation = value;
				_orientation = value;
				OnOrientationChanged(EventArgs.Empty);
			}
		}
		#endregion

		#region ** events

		/// <summary>
		/// Fires when any of the properties: LowerValue or UpperValue changes.
		/// </summary>
		[C1Description("Interaction.AxisScrollbar.ValueChanged", "Fires when any of the properties: LowerValue or UpperValue changes.")]
		public event EventHandler ValueChanged;
		/// <summary>
		/// Raises the <see cref="ValueChanged"/> event.
		/// </summary>
		/// <param name="e">Arguments passed to event handler.</param>
		protected virtual void OnValueChanged(EventArgs e)
		{
			if (ValueChanged != null)
				ValueChanged(this, e);
		}

		/// <summary>
		/// Fires when the property changes.
		/// </summary>
		[C1Description("Interaction.AxisScrollbar.OrientationChanged", "Fires when the property changes.")]
		public event EventHandler OrientationChanged;
		/// <summary>
		/// Raises the <see cref="OrientationChanged"/> event.
		/// </summary>
		/// <param name="e">Arguments passed to event handler.</param>
		protected virtual void OnOrientationChanged(EventArgs e)
		{
			if (OrientationChanged != null)
				OrientationChanged(this, e);
		}
		#endregion
 	
		#region Ctors

		/// <summary>
		/// Instantiates a C1AxisScrollbar with the default settings.
		/// </summary>
		public AxisScrollbar(Axis axis)
		{
			// Both checks throw ArgumentNullException; the second also rejects an axis with a null
			// Chart, because a null fails the type test.
			if (axis == null)
				throw new ArgumentNullException();
			if (!(axis.Chart is FlexChart))
				throw new ArgumentNullException();
			// Must come before any property access, since the setters below forward to rangeSlider
			// and the buttons.
			InitializeComponent();

			_parentAxis = axis;
			_parentChart = (FlexChart)axis.Chart;	//parent control.			

			axis.Scrollbar = this;
			Size = new System.Drawing.Size(30, 30);  // Default size.

			// Only a real span (ActualMin below ActualMax) is copied. Otherwise the slider keeps
			// the designer's 0..100 and SetControlEnabled disables it.
			if (_parentAxis.ActualMin < _parentAxis.ActualMax)
			{
				// Each chained assignment sets the bound first and then moves the thumb onto it,
				// so the thumbs start at the full range.
				UpperValue = Maximum = _parentAxis.ActualMax;
				LowerValue = Minimum = _parentAxis.ActualMin;
			}

			SetControlEnabled();

			_parentChart.Rendered += new EventHandler<RenderEventArgs>(ParentChart_Rendered);            
			// Attached only after the initial copy, so those assignments cannot reach
			// rangeSlider_ValueChanged and overwrite the axis Min and Max.
			rangeSlider.ValueChanged += new EventHandler(rangeSlider_ValueChanged);

			// Axis types other than X and Y leave the orientation at Horizontal.
			if (axis.AxisType == AxisType.X)
			{
				Orientation = Orientation.Horizontal;
			}
			else if(axis.AxisType == AxisType.Y)
			{
				Orientation = Orientation.Vertical;
			}
			SetRangeSelectorSize();
			// Each button click then steps the window by 5 units unless SmallChange is set
			// afterwards.
			rangeSlider.SmallChange = 5;
			// This makes the chart the Parent, which Remove uses to detach the control.
			_parentChart.Controls.Add(this);
		}

		private void rangeSlider_ValueChanged(object sender, EventArgs e)
		{
			OnValueChanged(e);
			// LargeChange tracks the window width, e.g. thumbs at 20 and 50 give 30, so a large
			// step moves by one whole window. The axis then receives the same bounds and the chart
			// shows only that slice.
			rangeSlider.LargeChange = UpperValue - LowerValue;

			if (_parentAxis != null)
			{
				_parentAxis.Min = LowerValue;
				_parentAxis.Max = UpperValue;
			}
		}

		private void ParentChart_Rendered(object sender, EventArgs e)
		{
			double max = _parentAxis.DataMax;
			double min = _parentAxis.DataMin;

			// Runs after each render. When the data range has changed, the thumbs snap back to the
			// full new range, which discards the user's current window.
			if (Minimum != min || Maximum != max)
			{
				if (DataUtils.IsValid(min) && DataUtils.IsValid(max))
				{
					bool enabled = true;
					// A single data value gives no span, so it is widened by 0.5 each way, e.g. 7
					// becomes 6.5..7.5, and the controls stay disabled. The widened Minimum never
					// equals the raw min, so every later render takes this path again and keeps
					// them disabled.
					if (max == min)
					{
						max += 0.5;
						min -= 0.5;
						enabled = false;
					}

					UpperValue = Maximum = max;
					LowerValue = Minimum = min;

					rangeSlider.Enabled = enabled;
					btnScrollLeft.Enabled = enabled;
					btnScrollRight.Enabled = enabled;					
				}
				else
				{
					// A bound that fails DataUtils.IsValid leaves the current range in place but
					// disables all three controls.
					rangeSlider.Enabled = false;
					btnScrollLeft.Enabled = false;
					btnScrollRight.Enabled = false;
				}
			}
			else
			{
				// Bounds that already match the data re-enable everything.
				rangeSlider.Enabled = true;
				btnScrollLeft.Enabled = true;
				btnScrollRight.Enabled = true;
			}
			if (Orientation == Orientation.Horizontal)
			{
				// Layout is skipped when the length along the bar already matches the plot (width
				// truncated to int) and the cross size is unchanged. Otherwise
				// SetRangeSelectorSize runs, then SetControlEnabled.
				if (Width == (int)_parentChart.PlotRect.Width && _oldSize.Height == _parentChart.PlotRect.Height)
				{
					return;
				}
			}
			else if (Orientation == Orientation.Vertical)
			{
				if (Height == (int)_parentChart.PlotRect.Height && _oldSize.Width == _parentChart.PlotRect.Width)
				{
					return;
				}
			}
			
			SetRangeSelectorSize();
			SetControlEnabled();
		}

		private void SetControlEnabled()
		{
			// A NaN bound makes this comparison false, so undefined axis ranges also disable the
			// controls.
			if (_parentAxis.ActualMin < _parentAxis.ActualMax)
			{
				// Re-enabling happens only when all three controls are disabled. It also resets
				// the thumbs to the axis's actual range, so an enabled scrollbar keeps its current
				// window.
				if (!rangeSlider.Enabled && !btnScrollLeft.Enabled && !btnScrollRight.Enabled)
				{
					UpperValue = Maximum = _parentAxis.ActualMax;
					LowerValue = Minimum = _parentAxis.ActualMin;
					rangeSlider.Enabled = true;
					btnScrollLeft.Enabled = true;
					btnScrollRight.Enabled = true;
				}
			}
			else
			{
				rangeSlider.Enabled = false;
				btnScrollLeft.Enabled = false;
				btnScrollRight.Enabled = false;
			}
		}

		private void SetRangeSelectorSize()
		{
			if (Orientation == Orientation.Horizontal)
			{
				if (Width == _parentChart.PlotRect.Width && _oldSize.Height == _parentChart.PlotRect.Height)
					return;
				Left = (int)_parentChart.PlotRect.Left;
				// A horizontal bar spans the plot width from its left edge and sits at the chart's
				// top edge for a Top axis, otherwise flush with the bottom, using the current
				// Height.
				Top = (_parentAxis.Position == C1.Chart.Position.Top) ? 0 : (_parentChart.Height - Height);
				Width = (int)_parentChart.PlotRect.Width;
			}
			else
			{
				if (Height == _parentChart.PlotRect.Height && _oldSize.Width == _parentChart.PlotRect.Width)
					return;
				// A vertical bar spans the plot height and sits at the chart's right edge for a
				// Right axis, otherwise at x = 0.
				Left = (_parentAxis.Position == C1.Chart.Position.Right) ? (_parentChart.Width - Width) : 0;
				Top = (int)_parentChart.PlotRect.Top;
				Height = (int)_parentChart.PlotRect.Height;
			}

			_oldSize = _parentChart.PlotRect.Size;
		}

		/// <summary>
		/// Removes the scrollbar from its chart and resets the axis range.
		/// </summary>
		public virtual void Remove()
		{
			// NaN for both Min and Max clears the window that rangeSlider_ValueChanged imposed on
			// the axis.
			_parentAxis.Min = _parentAxis.Max = double.NaN;
			// Removing with a new delegate works because delegates compare equal by target and
			// method.
			_parentChart.Rendered -= new EventHandler<RenderEventArgs>(ParentChart_Rendered);
			if (Parent != null)
			{
				Parent.Controls.Remove(this);
			}
		}
		#endregion

		private void btnScrollLeft_Click(object sender, EventArgs e)
		{
			var initialLowerValue = LowerValue;

			// Upper moves by the distance Lower actually moved, not by SmallChange, so the window
			// keeps its width. E.g. if the slider limits Lower from 3 to 0 with Minimum 0, Upper
			// drops by 3 rather than 5.
			LowerValue -= rangeSlider.SmallChange;
			UpperValue -= (initialLowerValue - LowerValue);			
		}

		private void btnScrollRight_Click(object sender, EventArgs e)
		{
			var initialUpperValue = UpperValue;

			// Mirror of the left step: Lower follows Upper by the distance Upper really moved.
			UpperValue += rangeSlider.SmallChange;
			LowerValue += (UpperValue - initialUpperValue);			
		}

		#region Auto-generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
 
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnScrollLeft = new System.Windows.Forms.Button();
			this.btnScrollRight = new System.Windows.Forms.Button();
			this.rangeSlider = new C1.Win.Chart.Interaction.C1RangeSlider();
			this.SuspendLayout();
			// 
			// btnScrollLeft
			// 
			this.btnScrollLeft.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnScrollLeft.FlatAppearance.BorderColor = Color.Gray;
			this.btnScrollLeft.BackColor = Color.Transparent;
			this.btnScrollLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.btnScrollLeft.Location = new System.Drawing.Point(0, 0);
			this.btnScrollLeft.Margin = new System.Windows.Forms.Padding(0);
			this.btnScrollLeft.Padding = new System.Windows.Forms.Padding(0);
			this.btnScrollLeft.Name = "btnScrollLeft";
			this.btnScrollLeft.Size = new System.Drawing.Size(20, 20);
			this.btnScrollLeft.TabIndex = 0;
			this.btnScrollLeft.Text = '3'.ToString();
			this.btnScrollLeft.Font = new System.Drawing.Font("Webdings", 12f);
			this.btnScrollLeft.TextAlign = ContentAlignment.MiddleCenter;
			this.btnScrollLeft.UseVisualStyleBackColor = false;
			this.btnScrollLeft.UseCompatibleTextRendering = true;
			this.btnScrollLeft.Click += new System.EventHandler(this.btnScrollLeft_Click);
			// 
			// btnScrollRight
			// 
			this.btnScrollRight.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnScrollRight.FlatAppearance.BorderColor = Color.Gray;
			this.btnScrollRight.BackColor = Color.Transparent;
			this.btnScrollRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.btnScrollRight.Location = new System.Drawing.Point(504, 0);
			this.btnScrollRight.Margin = new System.Windows.Forms.Padding(0);
			this.btnScrollRight.Padding = new System.Windows.Forms.Padding(0);
			this.btnScrollRight.Name = "btnScrollRight";
			this.btnScrollRight.Size = new System.Drawing.Size(20, 20);
			this.btnScrollRight.TabIndex = 1;
			this.btnScrollRight.TextAlign = ContentAlignment.MiddleCenter;
			this.btnScrollRight.Text = '4'.ToString();
			this.btnScrollRight.Font = new System.Drawing.Font("Webdings", 12f);
			this.btnScrollRight.UseVisualStyleBackColor = false;
			this.btnScrollRight.UseCompatibleTextRendering = true;
			this.btnScrollRight.Click += new System.EventHandler(this.btnScrollRight_Click);
			// 
			// rangeSlider
			// 
			this.rangeSlider.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rangeSlider.Location = new System.Drawing.Point(20, 0);
			this.rangeSlider.LowerValue = 0;
			this.rangeSlider.Margin = new System.Windows.Forms.Padding(2);
			this.rangeSlider.Maximum = 100;
			this.rangeSlider.Minimum = 0;
			this.rangeSlider.Name = "rangeSlider";
			this.rangeSlider.Size = new System.Drawing.Size(484, 73);
			this.rangeSlider.Styles.BarStyle.SelectedAreaColor = SystemColors.ControlDark;
			this.rangeSlider.Styles.ThumbStyle.BorderColor = Color.Gray;
			this.rangeSlider.Styles.ThumbStyle.BackColor = Color.LightGray;
			this.rangeSlider.Styles.ThumbStyle.HotBorderColor = Color.Gray;
			this.rangeSlider.Styles.ThumbStyle.HotBackColor = Color.LightGray;
			this.rangeSlider.Styles.ThumbStyle.PressedBorderColor = Color.Gray;
			this.rangeSlider.Styles.ThumbStyle.PressedBackColor = Color.LightGray;
			this.rangeSlider.TabIndex = 2;
			this.rangeSlider.Text = "c1RangeSlider1";
			this.rangeSlider.UpperValue = 100;
			this.rangeSlider.IsRangeBarVisible = false;
			this.rangeSlider.Padding = new System.Windows.Forms.Padding(0);
			this.rangeSlider.ScrollBehavior = RangeSliderScrollBehavior.Range;
			this.rangeSlider.LargeChange = UpperValue - LowerValue;
			this.rangeSlider.IsDirectionReversed = false;
			// 
			// AxisScrollbar
			// 
			this.BackColor = SystemColors.Control;
			this.Controls.Add(this.rangeSlider);
			this.Controls.Add(this.btnScrollRight);
			this.Controls.Add(this.btnScrollLeft);
			this.Name = "AxisScrollbar";
			this.Size = new System.Drawing.Size(524, 73);
			this.ResumeLayout(false);
		}
		#endregion
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnScrollLeft;
		private System.Windows.Forms.Button btnScrollRight;
		private C1RangeSlider rangeSlider;
		#endregion

		#region IC1ThemeControl Members

		// apply theme:
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ThemeChanged(object theme)
		{
			// A non-null theme is applied to both buttons through the proxy, and null restores
			// their default look. The slider receives the theme in both cases, including null.
			if (theme != null)
			{
				C1.Win.Themes.Shared.C1ThemeProxy t = new C1.Win.Themes.Shared.C1ThemeProxy(theme);
				t.ApplyThemeToObject(btnScrollLeft);
				t.ApplyThemeToObject(btnScrollRight);
			}
			else
			{
				ResetTheme(btnScrollLeft);
				ResetTheme(btnScrollRight);
			}
			rangeSlider.ThemeChanged(theme);
		}

		void ResetTheme(ButtonBase bb)
		{
			// Returns the colours, background image, layout and flat-style border and hover
			// colours to their default values.
			bb.ResetForeColor();
			bb.ResetBackColor();
			bb.BackgroundImage = null;
			bb.BackgroundImageLayout = ImageLayout.Tile;
			bb.FlatAppearance.BorderColor = Color.Empty;
			bb.FlatAppearance.BorderSize = 1;
			bb.FlatAppearance.CheckedBackColor = Color.Empty;
			bb.FlatAppearance.MouseDownBackColor = Color.Empty;
			bb.FlatAppearance.MouseOverBackColor = Color.Empty;
		}
		#endregion

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			// Repaints the chart whenever the scrollbar is shown or hidden.
			if (_parentChart != null)
				_parentChart.Invalidate();
		}
	}
}
