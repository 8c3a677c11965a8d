/*
 * Ribbon slider item with minus and plus buttons, a value range, step and tick spacing, button
 * repeat timing and a width. The values and event handlers live in a SharedTrackBar, and the
 * public members forward to it. The setters keep Minimum ≤ Value ≤ Maximum. The item loads and
 * saves a "trackBar" XML element whose defaults match the DefaultValue attributes. Inherited
 * appearance members that a slider does not use are hidden and return fixed values. The Raise
 * methods skip disposed items and call handlers from the shared item with this item as sender.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml;

using C1.Framework;
using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Describes track bar item.
	/// </summary>
	public class RibbonTrackBar : RibbonItem
	{
		public RibbonTrackBar()
		{
		}

		#region ** element/shared item classes

		internal override void CreateElement()
		{
			_xElement = new XRibbonTrackBar(this);
		}

		internal override void CreateSharedItem()
		{
			// Passes the element built by CreateElement, so that element must exist first.
			_sharedItem = new SharedTrackBar(this.XRibbonTrackBar);
		}
		#endregion

		#region ** item type
		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.TrackBar;
		}
		#endregion

		#region ** saving/loading
		internal override void Load(XmlNode node, IRibbonControl rc)
		{
			// The order matters because Value is checked against the current range. For example,
			// loading minimum 10, maximum 200 and value 150 first raises Value to 10, then widens
			// the range to 200, and then accepts 150. Setting Value first, with Maximum still 100,
			// would fail the range check.
			LoadCommonProperties(node);
			Minimum = XmlUtil.Read(node, "minimum", 0);
			Maximum = XmlUtil.Read(node, "maximum", 100);
			Value = XmlUtil.Read(node, "value", 0);
			ButtonPressDelay = XmlUtil.Read(node, "buttonPressDelay", 500);
			ButtonPressInterval = XmlUtil.Read(node, "buttonPressInterval", 150);
			StepFrequency = XmlUtil.Read(node, "stepFrequency", 5);
			TickFrequency = XmlUtil.Read(node, "tickFrequency", 25);
			Width = XmlUtil.Read(node, "width", 120);

			// A non-empty "smallChange" attribute overrides the stepFrequency just read.
			// Int32.Parse throws FormatException if the text is not an integer.
			string oldSmallChange = XmlUtil.Read(node, "smallChange", string.Empty);
			if (oldSmallChange.Length > 0)
			{	// backwards compatibility
				StepFrequency = Int32.Parse(oldSmallChange);
			}
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("trackBar");

			SaveCommonProperties(writer);
			// These defaults match those in Load, so a value equal to its default loads back the
			// same.
			XmlUtil.Write(writer, "minimum", Minimum, 0);
			XmlUtil.Write(writer, "maximum", Maximum, 100);
			XmlUtil.Write(writer, "value", Value, 0);
			XmlUtil.Write(writer, "buttonPressDelay", ButtonPressDelay, 500);
			XmlUtil.Write(writer, "buttonPressInterval", ButtonPressInterval, 150);
			XmlUtil.Write(writer, "stepFrequency", StepFrequency, 5);
			XmlUtil.Write(writer, "tickFrequency", TickFrequency, 25);
			XmlUtil.Write(writer, "width", Width, 120);

			writer.WriteEndElement();
		}
		#endregion

		#region ** track bar properties
		[
		C1Category("Behavior"),
		C1Description("RibbonTrackBar.Minimum", "The minimum value of the track bar range."),
		DefaultValue(0),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public int Minimum
		{
			get { return SharedTrackBar.Minimum; }
			set
			{
				if (Minimum != value)
				{
					// Raising Minimum past the other values pulls them up with it. For example,
					// with Min 0, Max 100 and Value 50, setting Minimum to 120 sets Maximum to
					// 120, then Value to 120, which raises ValueChanged.
					SharedTrackBar.Minimum = value;
					if (Maximum < value)
						Maximum = value;
					if (Value < value)
						Value = value;
				}
			}
		}

		[
		C1Category("Behavior"),
		C1Description("RibbonTrackBar.Maximum", "The maximum value of the track bar range."),
		DefaultValue(100),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public int Maximum
		{
			get { return SharedTrackBar.Maximum; }
			set
			{
				if (Maximum != value)
				{
					// Lowering Maximum drags the other values down. For example, with Min 10, Max
					// 100 and Value 80, setting Maximum to 5 sets Minimum to 5, then Value to 5.
					// The nested setters find the range already consistent and stop there.
					SharedTrackBar.Maximum = value;
					if (Minimum > value)
						Minimum = value;
					if (Value > value)
						Value = value;
				}
			}
		}

		[
		C1Category("Behavior"),
		C1Description("RibbonTrackBar.Value", "Gets or sets the current value of the RibbonTrackBar."),
		DefaultValue(0)
		]
		public int Value
		{
			get { return SharedTrackBar.Value; }
			set
			{
				// ValueChanged is raised only on a real change, and only after the new value is
				// stored. Out-of-range values are reported through Util.ConstraintGE and
				// Util.ConstraintLE with the violated bound.
				if (Value != value)
				{
					if (value < Minimum)
						Util.ConstraintGE("RibbonTrackBar.Value", value, Minimum);
					if (value > Maximum)
						Util.ConstraintLE("RibbonTrackBar.Value", value, Maximum);
					SharedTrackBar.Value = value;
					RaiseValueChanged();
				}
			}
		}

		[
		C1Category("Behavior"),
		C1Description("RibbonTrackBar.StepFrequency", "Specifies the delta between thumb positions on the RibbonTrackBar."),
		DefaultValue(5)
		]
		public int StepFrequency
		{
			get { return SharedTrackBar.StepFrequency; }
			set
			{
				if (StepFrequency != value)
				{
					// Zero and negative steps are reported through ConstraintPositive.
					if (value <= 0)
						Util.ConstraintPositive("RibbonTrackBar.StepFrequency");
					SharedTrackBar.StepFrequency = value;
				}
			}
		}

		[
		C1Category("Appearance"),
		C1Description("RibbonTrackBar.TickFrequency", "Specifies the delta between ticks drawn on the RibbonTrackBar."),
		DefaultValue(25)
		]
		public int TickFrequency
		{
			get { return SharedTrackBar.TickFrequency; }
			set
			{
				if (TickFrequency != value)
				{
					// Unlike StepFrequency, zero is accepted here; only negative values are
					// reported.
					if (value < 0)
						Util.ConstraintGE("RibbonTrackBar.TickFrequency", value, 0);
					SharedTrackBar.TickFrequency = value;
				}
			}
		}

		[
		C1Category("Behavior"),
		C1Description("RibbonTrackBar.ButtonPressDelay", "The interval before the '+' and '-' buttons start firing click events, in milliseconds."),
		DefaultValue(500)
		]
		public int ButtonPressDelay
		{
			// No range check is applied to this value or to ButtonPressInterval.
			get { return SharedTrackBar.ButtonPressDelay; }
			set { SharedTrackBar.ButtonPressDelay = value; }
		}

		[
		C1Category("Behavior"),
		C1Description("RibbonTrackBar.ButtonPressInterval", "The interval between clicks when the '+' or '-' buttons are kept pressed, in milliseconds."),
		DefaultValue(150)
		]
		public int ButtonPressInterval
		{
			get { return SharedTrackBar.ButtonPressInterval; }
			set { SharedTrackBar.ButtonPressInterval = value; }
		}

		[
		C1Category("Layout"),
		C1Description("RibbonTrackBar.Width", "The width of the RibbonTrackBar."),
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(120),
		Localizable(true)
		]
		public int Width
		{
			get { return SharedTrackBar.Width; }
			set
			{
				if (Width != value)
				{
					// Zero and negative widths are reported through ConstraintPositive.
					if (value <= 0)
						Util.ConstraintPositive("RibbonTrackBar.Width");
					SharedTrackBar.Width = value;
				}
			}
		}

		#region ** hidden properties from base class
		/// <summary>
		/// Each member in this region is hidden from the grid, from code completion and from
		/// designer serialization. Its getter returns a fixed value, and its setter ignores the
		/// input.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Font Font
		{
			get { return null; }
			set { } // invisible
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new FontPadding FontPadding
		{
			get { return FontPadding.Inherit; }
			set { } // invisible
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Color ForeColorDisabled
		{
			get { return Color.Transparent; }
			set { } // invisible
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Color ForeColorInner
		{
			get { return Color.Transparent; }
			set { } // invisible
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Color ForeColorMenuItem
		{
			get { return Color.Transparent; }
			set { } // invisible
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Color ForeColorOuter
		{
			get { return Color.Transparent; }
			set { } // invisible
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Color ForeColorTextBox
		{
			get { return Color.Transparent; }
			set { } // invisible
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new int SmallChange
		{
			// Reads and writes StepFrequency directly on the shared item, so neither the positive
			// check nor the change test of StepFrequency applies.
			get { return SharedTrackBar.StepFrequency; }
			set { SharedTrackBar.StepFrequency = value; }
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new int LargeChange
		{
			// Reports StepFrequency, but assignments are ignored.
			get { return SharedTrackBar.StepFrequency; }
			set { } // invisible
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool FlipImageRtl
		{
			get { return false; }
			set { } // invisible
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool AllowImageScaling
		{
			get { return false; }
			set { } // invisible
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Image SmallImage
		{
			get { return null; }
			set { } // invisible
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override int SmallImageIndex
		{
			get { return -1; }
			set { } // invisible
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string SmallImageKey
		{
			get { return string.Empty; }
			set { } // invisible
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Image LargeImage
		{
			get { return null; }
			set { } // invisible
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override int LargeImageIndex
		{
			get { return -1; }
			set { } // invisible
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string LargeImageKey
		{
			get { return string.Empty; }
			set { } // invisible
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override TextImageRelation TextImageRelation
		{
			get { return TextImageRelation.Automatic; }
			set { } // invisible
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override SupportedGroupSizing SupportedGroupSizing
		{
			get { return SupportedGroupSizing.Any; }
			set { } // invisible
		}
		#endregion

		#endregion

		#region ** track bar events
		[
		C1Category("Action"),
		C1Description("RibbonTrackBar.MinusClick", "Fires when the user clicks the Minus button.")
		]
		public event CancelEventHandler MinusClick
		{
			// Handlers are stored on the shared item. Remove checks that item for null so that
			// unsubscribing does not dereference it.
			add { SharedTrackBar.MinusClick += value; }
			remove
			{
				if (SharedTrackBar != null)
					SharedTrackBar.MinusClick -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="MinusClick"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnMinusClick(CancelEventArgs e)
		{
			// The handler is fetched from the shared item each time, and this item is passed as
			// sender.
			CancelEventHandler handler = SharedTrackBar.GetMinusClickHandler();
			if (handler != null)
				handler(this, e);
		}

		internal bool RaiseMinusClick()
		{
			// A disposed item reports false, meaning not cancelled. Otherwise the result is true
			// when a handler sets Cancel.
			if (IsDisposed)
				return false;
			CancelEventArgs e = new CancelEventArgs(false);
			OnMinusClick(e);
			return e.Cancel;
		}

		[
		C1Category("Action"),
		C1Description("RibbonTrackBar.PlusClick", "Fires when the user clicks the Plus button.")
		]
		public event CancelEventHandler PlusClick
		{
			add { SharedTrackBar.PlusClick += value; }
			remove
			{
				if (SharedTrackBar != null)
					SharedTrackBar.PlusClick -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="PlusClick"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnPlusClick(CancelEventArgs e)
		{
			CancelEventHandler handler = SharedTrackBar.GetPlusClickHandler();
			if (handler != null)
				handler(this, e);
		}

		internal bool RaisePlusClick()
		{
			// This follows the same rule as RaiseMinusClick: disposed gives false, and otherwise
			// the result is whether a handler cancelled.
			if (IsDisposed)
				return false;
			CancelEventArgs e = new CancelEventArgs(false);
			OnPlusClick(e);
			return e.Cancel;
		}

		[
		C1Category("Action"),
		C1Description("RibbonTrackBar.ValueChanged", "Fires when the Value property changes.")
		]
		public event EventHandler ValueChanged
		{
			add { SharedTrackBar.ValueChanged += value; }
			remove
			{
				if (SharedTrackBar != null)
					SharedTrackBar.ValueChanged -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="ValueChanged"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnValueChanged(EventArgs e)
		{
			EventHandler handler = SharedTrackBar.GetValueChangedHandler();
			if (handler != null)
				handler(this, e);
		}

		internal void RaiseValueChanged()
		{
			// Direct ValueChanged handlers run first, then the ribbon-level ValueChanged event. A
			// disposed item raises neither.
			if (!IsDisposed)
			{
				OnValueChanged(EventArgs.Empty);
				RaiseRibbonEvent(RibbonEventType.ValueChanged);
			}
		}

		[
		C1Category("Mouse"),
		C1Description("RibbonTrackBar.MouseUp", "Fires when the mouse pointer is over the RibbonTrackBar and the left mouse button is released.")
		]
		public event MouseEventHandler MouseUp
		{
			add { SharedTrackBar.MouseUp += value; }
			remove
			{
				if (SharedTrackBar != null)
					SharedTrackBar.MouseUp -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="MouseUp"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnMouseUp(MouseEventArgs e)
		{
			MouseEventHandler handler = SharedTrackBar.GetMouseUpHandler();
			if (handler != null)
				handler(this, e);
		}

		internal void RaiseMouseUp(MouseEventArgs e)
		{
			// Mouse-up events are dropped once the item is disposed.
			if (!IsDisposed)
				OnMouseUp(e);
		}

		[
		C1Category("Behavior"),
		C1Description("RibbonTrackBar.Scroll", "Fires when either a mouse or keyboard action moves the thumb.")
		]
		public event EventHandler Scroll
		{
			add { SharedTrackBar.Scroll += value; }
			remove
			{
				if (SharedTrackBar != null)
					SharedTrackBar.Scroll -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="Scroll"/> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnScroll(EventArgs e)
		{
			EventHandler handler = SharedTrackBar.GetScrollHandler();
			if (handler != null)
				handler(this, e);
		}

		internal void RaiseScroll()
		{
			// Scroll is not raised after disposal.
			if (!IsDisposed)
				OnScroll(EventArgs.Empty);
		}

		#endregion

		#region ** object model
		/// <summary>
		/// This accessor is internal, unlike SharedTrackBar, and the cast throws if _xElement holds
		/// a different element type.
		/// </summary>
		internal XRibbonTrackBar XRibbonTrackBar
		{
			get { return (XRibbonTrackBar)_xElement; }
		}

		private SharedTrackBar SharedTrackBar
		{
			get { return (SharedTrackBar)_sharedItem; }
		}
		#endregion
	}
}
