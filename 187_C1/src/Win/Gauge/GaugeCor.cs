/*
 * Supplies the event argument types that gauge events pass to handlers, plus internal helpers for
 * layout, color blending and hit testing. ContainerPaintInfo.Update sizes the whole drawing area
 * and sets its unit scale. Each gauge's Update then reads that container info through
 * Gauge.GaugeContainer.ContainerInfo and clips its own bounds against it, so the container info
 * should be current first. ColorData mixes two premultiplied colors along precomputed easing
 * curves. HitTestSpot objects hold reference-counted regions that HotSpotList gathers into three
 * lists; SwitchTo must pick a target list before Add is called, and hit tests run from the newest
 * spot to the oldest.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Win.Gauge
{
	//============================================================================
	/// <summary>
	/// Event arguments for the <see cref="C1RadialGauge.FormatLabel"/> and
	/// <see cref="C1LinearGauge.FormatLabel"/> events.
	/// </summary>
    public class FormatLabelEventArgs : EventArgs
	{
		/// <summary>
		/// Set once at construction; Update overwrites only the value, scaled value and text, so
		/// one instance can be refilled for successive labels.
		/// </summary>
		private C1GaugeDecorator _decorator;
		private double _value;
		private double _scaledValue;
		private string _text;

		//------------------------------------------------------------------------
        internal FormatLabelEventArgs(C1GaugeDecorator decorator)
		{
			_decorator = decorator;
		}

		//------------------------------------------------------------------------
        internal void Update(double value, double scaledValue, string text)
		{
			_value = value;
			_scaledValue = scaledValue;
			_text = text;
		}

		//------------------------------------------------------------------------
        /// <summary>
		/// <see cref="C1GaugeDecorator"/> associated with this event.
        /// </summary>
        public C1GaugeDecorator Decorator
		{
			get { return _decorator; }
		}

		//------------------------------------------------------------------------
        /// <summary>
		/// Value of the label.
        /// </summary>
        public double Value
		{
			get { return _value; }
		}

		//------------------------------------------------------------------------
        /// <summary>
		/// Scaled value of the label used in the <see cref="C1LinearGauge.ScaleFactor"/>.
        /// </summary>
        public double ScaledValue
		{
			get { return _scaledValue; }
		}

		//------------------------------------------------------------------------
        /// <summary>
		/// Text of the label.
        /// </summary>
        public string Text
		{
			get { return _text; }
			set 
			{
				// A handler that assigns null makes readers get an empty string instead.
				if (value == null)
					value = string.Empty;
				_text = value; 
			}
		}
	}

    /// <summary>
    /// Event arguments for the <see cref="C1GaugePointer.ValueChanged"/> event.
    /// </summary>
    public class PointerValueChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The pointer whose value changed, fixed for the life of the instance.
        /// </summary>
        private C1GaugePointer _pointer;

        //------------------------------------------------------------------------
        internal PointerValueChangedEventArgs(C1GaugePointer pointer)
        {
            _pointer = pointer;
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// Pointer associated with this event.
        /// </summary>
        public C1GaugePointer Pointer
        {
            get { return _pointer; }
        }
    }

    //============================================================================
	/// <summary>
	/// Provides definitions for the event that indicates that the gauge control needs to
	/// draw the focus rectangle.
	/// </summary>
    public class DrawFocusEventArgs : EventArgs
    {
		private Graphics _graphics;
		private Rectangle _focusRect;
        /// <summary>
        /// Starts false; a handler sets it to signal it has drawn the focus itself.
        /// </summary>
        private bool _handled;

		//------------------------------------------------------------------------
        internal DrawFocusEventArgs(Graphics graphics, Rectangle focusRect)
		{
			_graphics = graphics;
			_focusRect = focusRect;
		}

		//------------------------------------------------------------------------
		/// <summary>
        /// Graphics object that represents the drawing surface.
		/// </summary>
        public Graphics Graphics
		{
			get { return _graphics; }
		}

		//------------------------------------------------------------------------
		/// <summary>
		/// Rectangle representing the bounding rectangle of the focus rectangle.
		/// </summary>
        public Rectangle FocusRectangle
        {
			get { return _focusRect; }
			set { _focusRect = value; }
		}

		//------------------------------------------------------------------------
		/// <summary>
		/// Get or set a value indicating whether the event was handled.
		/// </summary>
        public bool Handled
        {
			get { return _handled; }
			set { _handled = value; }
		}
	}

	//============================================================================
	/// <summary>
	/// Provides information about an event pertinent to a single item.
	/// </summary>
    public class ItemEventArgs : EventArgs
    {
        private object _item;
        private GaugeContainer _container;

		//------------------------------------------------------------------------
        internal ItemEventArgs(object item)
        {
            _item = item;
            // The item must implement IGaugeElementOwner or the cast throws. The container is
            // captured here, but Gauge is read from the item on every access.
            _container = ((IGaugeElementOwner)item).GaugeContainer;
        }

        //------------------------------------------------------------------------
        /// <summary>
		/// The gauge associated with the item.
        /// </summary>
        public C1GaugeBase Gauge
        {
            get { return ((IGaugeElementOwner)_item).Gauge; }
        }

        //------------------------------------------------------------------------
        /// <summary>
		/// The container associated with the item.
        /// </summary>
        public C1Gauge Container
        {
			// Gives null when the item had no container; otherwise the container's Host is cast to
			// C1Gauge.
			get { return (_container == null) ? (null) : ((C1Gauge)_container.Host); }
        }

        //------------------------------------------------------------------------
        /// <summary>
		/// Get the item that raised this event.
        /// </summary>
        public object Item
        {
            get { return _item; }
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// Indicates whether pointer/cover is enabled.
        /// </summary>
        public bool ItemEnabled
        {
            // Requires the item to implement IGaugeHitTestableItem and asks it live on each read,
            // so the answer can change between reads.
            get { return ((IGaugeHitTestableItem)_item).IsHitTestable(); }
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// Indicates whether pointer/cover is pressed.
        /// </summary>
        public bool ItemPressed
        {
            get 
            {
                // Pressed means the left button is held and the container's pressed item is this
                // same object, compared by reference.
                GaugeContainer cc = _container;
                return (cc != null) 
                    && cc.LeftButtonPressed 
                    && ((object)cc.PressedItem == _item); 
            }
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// Indicates whether pointer/cover is hot.
        /// </summary>
        public bool ItemHot
        {
            get 
            { 
                // True only while the container reports this exact object as the hovered item.
                return (_container != null) && ((object)_container.HoveredItem == _item); 
            }
        }
    }
    //============================================================================
    /// <summary>
    /// Provides data for the mouse event related to an item.
    /// </summary>
    public class ItemMouseEventArgs : ItemEventArgs
    {
        /// <summary>
        /// Every mouse property below reads straight through to this wrapped argument.
        /// </summary>
        private MouseEventArgs _mea;

		//------------------------------------------------------------------------
        internal ItemMouseEventArgs(object item, MouseEventArgs mea)
            : base(item)
        {
            _mea = mea;
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// Shows which mouse button was pressed {Left|Middle|None|Right|XButton1|XButton2}. 
        /// </summary>
        public MouseButtons Button
        {
            get { return _mea.Button; }
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// The number of times the mouse button was pressed and released. 
        /// </summary>
        public int Clicks
        {
            get { return _mea.Clicks; }
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// Location of a mouse click in the Container co-ordinate system.
        /// </summary>
        public Point Location
        {
            get { return _mea.Location; }
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// X-coordinate of a mouse click in the Container co-ordinate system.
        /// </summary>
        public int X
        {
            get { return _mea.X; }
        }

		//------------------------------------------------------------------------
        /// <summary>
        /// The y-coordinate of a mouse click in the Container co-ordinate system.
        /// </summary>
        public int Y
        {
            get { return _mea.Y; }
        }
    }

	//============================================================================
	/// <summary>
    /// Provides data for the <see cref="C1GaugePointer.DragValue"/> event.
	/// </summary>
    public class PointerDragEventArgs : ItemMouseEventArgs
    {
   		/// <summary>
   		/// The value the drag would move the pointer to; the pointer itself is reached through the
   		/// base Item.
   		/// </summary>
   		private double _newValue;

		//------------------------------------------------------------------------
        internal PointerDragEventArgs(C1GaugePointer pointer, MouseEventArgs mea, double newValue)
			: base(pointer, mea)
        {
            _newValue = newValue;
        }

        //------------------------------------------------------------------------
        /// <summary>
		/// The pointer associated with this event.
        /// </summary>
        public C1GaugePointer Pointer
        {
            get { return (C1GaugePointer)Item; }
        }

        //------------------------------------------------------------------------
        /// <summary>
		/// The new value of the pointer value.
        /// </summary>
        public double NewValue
        {
			get { return _newValue; }
        }
    }

    //============================================================================
    internal class BasePaintInfo
    {
        /// <summary>
        /// K is the unit scale used by drawing code; the offsets and sizes describe the drawing
        /// area in pixels.
        /// </summary>
        internal double K;
        internal double OffsetX;
        internal double OffsetY;
        internal double Width;
        internal double Height;

		//------------------------------------------------------------------------
        internal BasePaintInfo()
        {
        }

        //------------------------------------------------------------------------
        internal bool IsEmpty()
        {
            // Sizes below 1e-11, negative ones included, count as empty, so degenerate areas are
            // skipped.
            return (Width < 1.0e-11) || (Height < 1.0e-11);
        }
    }

    //============================================================================
    internal class ContainerPaintInfo : BasePaintInfo
    {
		//------------------------------------------------------------------------
        internal ContainerPaintInfo()
        {
        }

        //------------------------------------------------------------------------
        //Updates variables width and height with the specified ones.
        internal void Update(int width, int height, C1GaugeViewport viewport)
        {
            // Each dimension drops by one so the area ends on the last pixel row and column; a 200
            // by 100 control gives Width 199 and Height 99, and zero stays zero.
            if (width > 0) --width;
            if (height > 0) --height;

            Width = width;
            Height = height;
            OffsetX = 0;
            OffsetY = 0;
            // The viewport is given this object as both container and target, with its centre
            // fraction at 0.5, 0.5, and may adjust the fields just set.
            viewport.UpdatePaintInfo(this, this, 0.5, 0.5);
            // K becomes one percent of the smaller side; if the viewport left 199 by 99 unchanged,
            // K = 0.99.
            K = (Width < Height) ? Width : Height;
            K *= 0.01;
        }
    }

    //============================================================================
    internal abstract class GaugePaintInfo : BasePaintInfo
    {
        /// <summary>
        /// Labels and Marks map a sequence number to the positions collected for it during
        /// painting.
        /// </summary>
        internal Rectangle Bounds = Rectangle.Empty;
        internal Dictionary<int, List<double>> Labels = new Dictionary<int, List<double>>();
        internal Dictionary<int, List<double>> Marks = new Dictionary<int, List<double>>();

        //------------------------------------------------------------------------
        //Creates an instance of GaugePaintInfo
        protected GaugePaintInfo()
        {
        }

        //------------------------------------------------------------------------
        //Updates labels and marks of the gauge.
        internal abstract void Update();

        //------------------------------------------------------------------------
        //Updates bounds of the gauge.
        internal void UpdateBounds(
            ContainerPaintInfo gci,
            double offsetX, double offsetY,
            double width, double height)
        {
            // width and height hold the right and bottom edges for now. The passed rectangle is
            // intersected first with this info's own area and then with the container's. Example:
            // passed (10,10,100,100), own (0,0,50,200), container (0,0,199,99) give left 10, top
            // 10, right 50, bottom 99.
            width = Math.Min(offsetX + width, OffsetX + Width);
            height = Math.Min(offsetY + height, OffsetY + Height);
            offsetX = Math.Max(offsetX, OffsetX);
            offsetY = Math.Max(offsetY, OffsetY);
            width = Math.Min(width, gci.OffsetX + gci.Width);
            height = Math.Min(height, gci.OffsetY + gci.Height);
            offsetX = Math.Max(offsetX, gci.OffsetX);
            offsetY = Math.Max(offsetY, gci.OffsetY);
            // A zero or negative overlap yields Rectangle.Empty, and the pixel rounding below is
            // skipped.
            if ((width <= offsetX) || (height <= offsetY))
            {
                Bounds = Rectangle.Empty;
                return;
            }
            // Continuing the example, the size is 40 by 89; after rounding and the one-pixel inset
            // below, Bounds is (11,11,39,88).
            width -= offsetX;
            height -= offsetY;
            Bounds.X = (int)Math.Round(offsetX);
            Bounds.Y = (int)Math.Round(offsetY);
            Bounds.Width = (int)Math.Round(width);
            Bounds.Height = (int)Math.Round(height);
            
            // Any positive width or height loses one pixel from its left or top edge.
            if (Bounds.Width > 0)
            {
                ++Bounds.X;
                --Bounds.Width;
            }

            if (Bounds.Height > 0)
            {
                ++Bounds.Y;
                --Bounds.Height;
            }
        }

        //------------------------------------------------------------------------
        internal List<double> GetLabels(int sequenceNo)
        {
            // A negative sequence number returns null. Otherwise the first request creates and
            // stores an empty list, and later requests return that same list for appending.
            List<double> items = null;
            if (sequenceNo >= 0)
            {
                if (!Labels.TryGetValue(sequenceNo, out items))
                {
                    items = new List<double>();
                    Labels.Add(sequenceNo, items);
                }
            }
            return items;
        }

        //------------------------------------------------------------------------
        internal List<double> GetMarks(int sequenceNo)
        {
            List<double> items = null;
            if (sequenceNo >= 0)
            {
                if (!Marks.TryGetValue(sequenceNo, out items))
                {
                    items = new List<double>();
                    Marks.Add(sequenceNo, items);
                }
            }
            return items;
        }

        //------------------------------------------------------------------------
        internal void CopyFrom(
            Dictionary<int, List<double>> aLabels,
            Dictionary<int, List<double>> aMarks)
        {
            // The dictionaries are replaced rather than merged, and each list is copied, so later
            // changes to the source lists do not reach this object.
            Labels = new Dictionary<int, List<double>>(aLabels.Count);
            foreach (int sequenceNo in aLabels.Keys)
            {
                Labels.Add(sequenceNo, new List<double>(aLabels[sequenceNo]));
            }
            Marks = new Dictionary<int, List<double>>(aMarks.Count);
            foreach (int sequenceNo in aMarks.Keys)
            {
                Marks.Add(sequenceNo, new List<double>(aMarks[sequenceNo]));
            }
        }

        //------------------------------------------------------------------------
        internal void RenewLabelsAndMarks()
        {
            // New dictionaries are assigned rather than the old ones cleared, so anyone still
            // holding the previous dictionaries or lists keeps their contents.
            Labels = new Dictionary<int, List<double>>();
            Marks = new Dictionary<int, List<double>>();
        }
    }

    //============================================================================
    internal class RadialGaugePaintInfo : GaugePaintInfo
    {
        /// <summary>
        /// PX and PY hold the pixel centre of the dial; StartAngle, SweepAngle and OffAngle hold
        /// the arc angles after reversal and the 270-degree shift.
        /// </summary>
        internal C1RadialGauge Gauge;

        internal double PX;
        internal double PY;

        internal double StartAngle;
        internal double SweepAngle;

        internal double OffAngle;

		//------------------------------------------------------------------------
        internal RadialGaugePaintInfo(C1RadialGauge gauge)
        {
            Gauge = gauge;
        }

        //------------------------------------------------------------------------
        internal override void Update()
        {
			// Labels and marks are rebuilt on every update, so old positions are dropped.
			RenewLabelsAndMarks();

            // The pointer origin is given as fractions of the viewport and also serves as the
            // centre passed to the viewport.
            double px = Gauge.PointerOriginX;
            double py = Gauge.PointerOriginY;

			ContainerPaintInfo gci = Gauge.GaugeContainer.ContainerInfo;
            Gauge.Viewport.UpdatePaintInfo(gci, this, px, py);

            // The viewport rectangle is saved here because the fields below are overwritten, and
            // UpdateBounds still needs it.
            double offsetX = OffsetX;
            double offsetY = OffsetY;
            double width = Width;
            double height = Height;

            // Example: viewport (0,0,200,100), origin 0.5, 0.5, Radius 0.4 give PX = 100, PY = 50,
            // K = 40, a square at (60,10) sized 80 by 80, and finally K = 0.4.
            PX = px * width + offsetX;
            PY = py * height + offsetY;
			K = (width < height) ? width : height;
            K *= Gauge.Radius;
            OffsetX = PX - K;
            OffsetY = PY - K;
            Width = Height = K + K;
            K *= 0.01;
            // Runs after the fields hold the dial's square, so Bounds is that square clipped to
            // the viewport and the container.
            UpdateBounds(gci, offsetX, offsetY, width, height);

            StartAngle = Gauge.StartAngle;
            SweepAngle = Gauge.SweepAngle;
            // Reversal moves the start to the arc's far end and negates the sweep, so the same arc
            // runs the other way; start 30 with sweep 120 becomes start 150 with sweep -120.
            if (Gauge.IsReversed)
            {
                StartAngle += SweepAngle;
                SweepAngle = -SweepAngle;
            }
            // Every gauge angle is shifted by 270 degrees, so a gauge angle of 0 becomes 270 in
            // the drawing frame. A NaN OffAngle is left as NaN.
            StartAngle += 270.0;
            OffAngle = Gauge.OffAngle;
            if (!double.IsNaN(OffAngle))
                OffAngle += 270.0;
        }
    }

    //============================================================================
    internal class LinearGaugePaintInfo : GaugePaintInfo
    {
        internal C1LinearGauge Gauge;

        /// <summary>
        /// Base is the pixel position of the cross-axis origin; Kabs is the magnitude of K, which
        /// can be negative.
        /// </summary>
        internal double Base;
        internal double Kabs;

        internal double AxisStart;
        internal double AxisLength;
        internal double OffPosition;
		 
        /// <summary>
        /// Each flag records a negative length before it is normalized, so drawing code can restore
        /// the direction.
        /// </summary>
        internal bool XAxisInverted;
        internal bool YAxisInverted;

        internal bool IsVertical;

		//------------------------------------------------------------------------
        internal LinearGaugePaintInfo(C1LinearGauge gauge)
        {
            Gauge = gauge;
        }
        
        //------------------------------------------------------------------------
        internal override void Update()
        {
			RenewLabelsAndMarks();

            // The viewport centre is the midpoint of the axis span and of the base span. With
            // AxisStart 0.1 and AxisLength 0.8 the along-axis fraction is 0.5. Vertical gauges
            // swap which fraction is x.
            double px, py;
            if (Gauge.Orientation == C1GaugeOrientation.Vertical)
            {
                px = Gauge.BaseFactor * 0.5 + Gauge.BaseOrigin;
                py = Gauge.AxisLength * 0.5 + Gauge.AxisStart;
                IsVertical = true;
            }
            else
            {
                px = Gauge.AxisLength * 0.5 + Gauge.AxisStart;
                py = Gauge.BaseFactor * 0.5 + Gauge.BaseOrigin;
                IsVertical = false;
            }

			ContainerPaintInfo gci = Gauge.GaugeContainer.ContainerInfo;
			Gauge.Viewport.UpdatePaintInfo(gci, this, px, py);

            double offsetX = OffsetX;
            double offsetY = OffsetY;
            double width = Width;
            double height = Height;

			// A NaN off position stays NaN; any other value is mapped from a fraction to a pixel
			// position along the axis.
			OffPosition = Gauge.OffPosition;

            // Vertical gauges run the axis along the height and the base across the width;
            // horizontal gauges do the reverse. Example, horizontal viewport (0,0,200,100),
            // BaseFactor 0.5, BaseOrigin 0.25, AxisStart 0.1, AxisLength 0.8: K = 50, Base = 25,
            // AxisLength = 160, AxisStart = 20.
            if (IsVertical)
            {
				K = width * Gauge.BaseFactor;
				Base = width * Gauge.BaseOrigin + offsetX;
				AxisLength = height * Gauge.AxisLength;
				AxisStart = height * Gauge.AxisStart + offsetY;
				if(!double.IsNaN(OffPosition))
					OffPosition = height * OffPosition + offsetY;
            }
            else
            {
				K = height * Gauge.BaseFactor;
				Base = height * Gauge.BaseOrigin + offsetY;
				AxisLength = width * Gauge.AxisLength;
				AxisStart = width * Gauge.AxisStart + offsetX;
				if (!double.IsNaN(OffPosition))
					OffPosition = width * OffPosition + offsetX;
            }
			// Reversal starts the axis at its far end with a negative length; in the example above
			// AxisStart becomes 180 and AxisLength -160.
			if (Gauge.IsReversed)
			{
				AxisStart += AxisLength;
				AxisLength = -AxisLength;
			}
            // A negative AxisLength can come from reversal or from negative settings; a negative K
            // comes from a negative BaseFactor.
            XAxisInverted = AxisLength < 0;
            YAxisInverted = K < 0;
            // The area is rebuilt with positive width and height: any negative length moves the
            // offset by that length and is then negated. In the reversed example this gives
            // OffsetX 20 and Width 160.
            if (IsVertical)
            {
                OffsetX = Base;
                OffsetY = AxisStart;
                Width = K;
                Height = AxisLength;
                if (XAxisInverted)
                {
                    OffsetY += Height;
                    Height = -Height;
                }
                if (YAxisInverted)
                {
                    OffsetX += Width;
                    Width = -Width;
                }
            }
            else
            {
                OffsetX = AxisStart;
                OffsetY = Base;
                Width = AxisLength;
                Height = K;
                if (XAxisInverted)
                {
                    OffsetX += Width;
                    Width = -Width;
                }
                if (YAxisInverted)
                {
                    OffsetY += Height;
                    Height = -Height;
                }
            }
            // Bounds is computed before K is scaled; K then becomes a one-percent unit that keeps
            // its sign, and Kabs holds its magnitude.
            UpdateBounds(gci, offsetX, offsetY, width, height);
            K *= 0.01;
			Kabs = Math.Abs(K);
        }
    }

    //============================================================================
    internal class ColorData
    {
        /// <summary>
        /// Channels are stored premultiplied by alpha, which lets blends interpolate them directly.
        /// </summary>
        internal float value;       // Normalized [0 ... 100] value.
        private uint a;             // Alpha channel, normalized [0 ... 255.1) value.
        private float r;            // Red channel, normalized [0 ... 255.1) value.
        private float g;            // Green channel, normalized [0 ... 255.1) value.
        private float b;            // Blue channel, normalized [0 ... 255.1) value.
        private const float n1d255 = 1.0f / 255.0f;

        //cache values
        private static float[] _sines;
        private static float[] _hypers;

        static ColorData()
        {
            // _sines maps index i to (sin((i/1000 - 0.5)π) + 1)/2, an ease-in-out from 0 to 1.
            // Index 250 gives about 0.146 and index 500 gives 0.5; the ends are set to exact 0 and
            // 1.
            _sines = new float[1001];
            _sines[0] = 0;
            for (int i = 1; i < 1000; i++)
            {
                _sines[i] = (float)((Math.Sin((0.001 * i - 0.5) * Math.PI) + 1) * 0.5);
            }
            _sines[1000] = 1;


            // _hypers rises steeply from each end and flattens around 0.5: the first half is
            // sin(πi/1000)/2 and the second is sin((i/1000 - 1)π)/2 + 1. Index 250 gives about
            // 0.354 and index 750 about 0.646.
            _hypers = new float[1001];
            _hypers[0] = 0;
            for (int i = 1; i < 500; i++)
            {            
                _hypers[i] = (float)(Math.Sin(Math.PI / 1000 * i) * 0.5);                
            }
            for (int i = 500; i < 1000; i++)
            {
                _hypers[i] = (float)(Math.Sin((0.001 * i - 1) * Math.PI) * 0.5 + 1);
            }
            _hypers[1000] = 1;
        }

        //------------------------------------------------------------------------
        // Construction.
        internal ColorData(Color c, float v)
        {
            value = v;
            // Each channel is scaled by alpha/255. For ARGB (128, 200, 0, 0), k is about 0.502 and
            // r is about 100.4.
            uint argb = (uint)c.ToArgb();
            a = argb >> 24;
            float k = n1d255 * a;
            r = (float)((argb >> 16) & 255) * k;
            g = (float)((argb >>  8) & 255) * k;
            b = (float)((argb      ) & 255) * k;
        }

		//------------------------------------------------------------------------
        internal int Color
        {
            get
            {
                // Packs the original alpha with the stored premultiplied channels, each rounded to
                // the nearest integer.
                uint a = this.a << 24;
                uint r = ((uint)(this.r + 0.5f)) << 16;
                uint g = ((uint)(this.g + 0.5f)) <<  8;
                uint b = ((uint)(this.b + 0.5f));
                return (int)(a | r | g | b);
            }
        }

		//------------------------------------------------------------------------
        internal int Blend(float alpha, ColorData c2, C1GaugeValueColorFalloff fallOff)
        {
            // Any falloff other than Linear or Smooth falls through to the sharp curve.
            if(fallOff == C1GaugeValueColorFalloff.Linear)
                return BlendLinear(c2, alpha);
            if(fallOff == C1GaugeValueColorFalloff.Smooth)
                return BlendSmooth(c2, alpha);
            return BlendSharp(c2, alpha);
        }

		//------------------------------------------------------------------------
        internal int BlendLinear(ColorData c2, float alpha)
        {
            // Alpha 0 returns this color and alpha 1 returns c2; channels and alpha are mixed the
            // same way, so the result stays premultiplied.
            float k = 1 - alpha;
            uint a = ((uint)(k * this.a + alpha * c2.a + 0.5f)) << 24;
            uint r = ((uint)(k * this.r + alpha * c2.r + 0.5f)) << 16;
            uint g = ((uint)(k * this.g + alpha * c2.g + 0.5f)) <<  8;
            uint b =  (uint)(k * this.b + alpha * c2.b + 0.5f)      ;
            return (int)(a | r | g | b);
        }

        //------------------------------------------------------------------------
        internal int BlendSmooth(ColorData c2, float alpha)
        {
            // The table index is alpha × 1000 rounded, so alpha must lie in about 0 to 1 or the
            // lookup goes outside the 1001 entries and throws.
            alpha = _sines[(int)(alpha * 1000 + 0.5f)];
            return BlendLinear(c2, alpha);
        }

        //------------------------------------------------------------------------
        internal int BlendSharp(ColorData c2, float alpha)
        {
            // Same lookup rule as the smooth blend, but through the sharp curve table.
            alpha = _hypers[(int)(alpha * 1000 + 0.5f)];
            return BlendLinear(c2, alpha);
        }

        //------------------------------------------------------------------------
        internal int BlendRich(float alpha, ColorData c2, C1GaugeValueColorFalloff fallOff)
        {
            // Same choice of curve as Blend, but the result is converted back to straight alpha.
            if(fallOff == C1GaugeValueColorFalloff.Linear)
                return BlendLinearRich(c2, alpha);
            if(fallOff == C1GaugeValueColorFalloff.Smooth)
                return BlendSmoothRich(c2, alpha);
            return BlendSharpRich(c2, alpha);
        }

        //------------------------------------------------------------------------
        internal int BlendLinearRich(ColorData c2, float alpha)
        {
            float k = 1 - alpha;
            uint a = (uint)(k * this.a + alpha * c2.a + 0.5f);
            // The blended channels are divided by the blended alpha to undo premultiplication.
            // Zero alpha gives a zero factor, so the result is fully transparent black.
            float rf = a == 0 ? 0 : 255f / a;
            a <<= 24;
            // Example: opaque red blended with transparent black at 0.5 gives a = 128 and r =
            // 127.5 × 255/128 + 0.5, or 254, so the red stays vivid instead of dropping to 128.
            uint r = ((uint)((k * this.r + alpha * c2.r) * rf + 0.5f)) << 16;
            uint g = ((uint)((k * this.g + alpha * c2.g) * rf + 0.5f)) <<  8;
            uint b =  (uint)((k * this.b + alpha * c2.b) * rf + 0.5f)      ;
            return (int)(a | r | g | b);
        }

        //------------------------------------------------------------------------
        internal int BlendSmoothRich(ColorData c2, float alpha)
        {
            // Same index rule as BlendSmooth.
            alpha = _sines[(int)(alpha * 1000 + 0.5f)];
            return BlendLinearRich(c2, alpha);
        }

        //------------------------------------------------------------------------
        internal int BlendSharpRich(ColorData c2, float alpha)
        {
            // Same index rule as BlendSharp.
            alpha = _hypers[(int)(alpha * 1000 + 0.5f)];
            return BlendLinearRich(c2, alpha);
        }
    }

    //============================================================================
    internal class HitTestSpot
    {
        private IGaugeHitTestableItem _item;
        private Region _region;
        /// <summary>
        /// A new spot counts as one reference, held by whoever created it; each list that shares it
        /// adds one more.
        /// </summary>
        private int _refCount = 1;

		//------------------------------------------------------------------------
        internal HitTestSpot(IGaugeHitTestableItem item)
        {
            _item = item;
            _region = new Region();
			// The region starts empty, so a spot matches no point until shapes are appended.
			_region.MakeEmpty();
        }

		//------------------------------------------------------------------------
        internal Region Region
        {
            get { return _region; }
        }
    
		//------------------------------------------------------------------------
        internal IGaugeHitTestableItem Item
        {
            get { return _item; }
        }

		//------------------------------------------------------------------------
        internal void AddRef()
        {
            ++_refCount;
        }

		//------------------------------------------------------------------------
        internal void Release()
        {
            // When the count reaches zero the region is disposed and both references are cleared,
            // so the spot must not be used after that.
            if (--_refCount <= 0)
            {
                _item = null;
                _region.Dispose();
                _region = null;
            }
        }

		//------------------------------------------------------------------------
        internal bool TestPoint(int x, int y, Graphics g)
        {
            // The point is tested against the region in the context of the given Graphics.
            return _region.IsVisible(x, y, g);
        }

		//------------------------------------------------------------------------
        internal void AppendEllipse(RectangleD rc)
        {
            // The temporary path is disposed once its ellipse has been merged into the region.
            GraphicsPath gp = new GraphicsPath();
            gp.AddEllipse(rc.ToRectangleF());
            _region.Union(gp);
            gp.Dispose();
        }

		//------------------------------------------------------------------------
        internal void AppendRegion(System.Drawing.Region region)
        {
            _region.Union(region);
        }

		//------------------------------------------------------------------------
        internal void UpdateClipping(Region clipRegion)
        {
            // Trims the hit area to the clip, so parts that were not drawn cannot be hit.
            _region.Intersect(clipRegion);
        }
    }

	//============================================================================
	internal class WaitingItem
	{
		private IFaceCoverOwner _owner;
		private IGaugeHitTestableItem _item;

		//------------------------------------------------------------------------
		internal WaitingItem(IFaceCoverOwner owner, IGaugeHitTestableItem item)
		{
			_owner = owner;
			_item = item;
		}

		//------------------------------------------------------------------------
        internal IGaugeHitTestableItem Item
        {
            get { return _item; }
        }

		//------------------------------------------------------------------------
		internal void FireEvent(GaugeContainer container)
		{
			// The event fires only if the item still has the owner recorded here and that owner
			// still belongs to the given container; otherwise the queued notice is dropped.
			// Comparisons are by reference.
			IFaceCoverOwner owner = _item.GetOwner();
			if(((object)owner == (object)_owner) && ((object)container == (object)_owner.GaugeContainer))
				owner.RaiseItemStateChanged(_item);
		}
	}

	//============================================================================
	internal class HotSpotList
	{
		/// <summary>
		/// _spots is searched by HitTest; the back and fore lists hold spots that are appended into
		/// it, and _currentSpots is the list Add writes to.
		/// </summary>
		private List<HitTestSpot> _spots = new List<HitTestSpot>();
		private List<HitTestSpot> _backSpots = new List<HitTestSpot>();
		private List<HitTestSpot> _foreSpots = new List<HitTestSpot>();
		private List<HitTestSpot> _currentSpots;
		private GaugeContainer _container;

		//------------------------------------------------------------------------
		internal HotSpotList(GaugeContainer container)
		{
			_container = container;
		}

		//------------------------------------------------------------------------
		internal void Add(HitTestSpot spot)
		{
			// _currentSpots is null until SwitchTo picks a list.
			_currentSpots.Add(spot);
		}

		//------------------------------------------------------------------------
		internal void AppendBackSpots()
		{
			List<HitTestSpot> backSpots = _backSpots;
			// Each appended spot gains one reference, so it stays alive until every list holding
			// it has been cleared.
			for (int i = 0; i < backSpots.Count; i++)
			{
				HitTestSpot item = backSpots[i];
				_spots.Add(item);
				item.AddRef();
			}
		}

		//------------------------------------------------------------------------
		internal void AppendForeSpots()
		{
			List<HitTestSpot> foreSpots = _foreSpots;
			for (int i = 0; i < foreSpots.Count; i++)
			{
				HitTestSpot item = foreSpots[i];
				_spots.Add(item);
				item.AddRef();
			}
		}

		//------------------------------------------------------------------------
		internal IGaugeHitTestableItem HitTest(int x, int y, Graphics g)
		{
			List<HitTestSpot> spots = _spots;
			// The list is scanned from the end, so the most recently added matching spot wins, and
			// items that are not hit-testable are skipped. If the fore spots are appended last,
			// they are checked first.
			for (int i = spots.Count - 1; i >= 0; --i)
			{
				HitTestSpot hitTestSpot = spots[i];
				if (hitTestSpot.Item.IsHitTestable())
				{
					if (hitTestSpot.TestPoint(x, y, g))
						return hitTestSpot.Item;
				}
			}
			return null;
		}

		//------------------------------------------------------------------------
		internal HitTestSpot FindItemSpot(IGaugeHitTestableItem item)
		{
			// A null item returns null; if an item has several spots, the last one added is
			// returned.
			if (item != null)
			{
				List<HitTestSpot> spots = _spots;
				for (int i = spots.Count - 1; i >= 0; --i)
					if ((object)spots[i].Item == (object)item)
						return spots[i];
			}
			return null;
		}

		//------------------------------------------------------------------------
		internal void OnEnabledChanged()
		{
			// Accumulate enabled/disabled items
			GaugeContainer cc = _container;
			// Every hit-testable item that has an owner is queued through AppendToStateList.
			List<HitTestSpot> spots = _spots;
			for (int i = spots.Count - 1; i >= 0; --i)
			{
				IGaugeHitTestableItem item = spots[i].Item;
				if (item.IsHitTestable())
				{
					IFaceCoverOwner owner = item.GetOwner();
					if (owner != null)
						cc.AppendToStateList(owner, item, false);
				}
			}
		}

		//------------------------------------------------------------------------
		internal void OnEnabledChanged(C1GaugeBase gauge)
		{
			// Only items owned by the given gauge whose HitTestable property is true are queued.
			GaugeContainer gc = _container;
			List<HitTestSpot> spots = _spots;
			for (int i = spots.Count - 1; i >= 0; --i)
			{
				IGaugeHitTestableItem item = spots[i].Item;
				if (item.HitTestable)
				{
					IFaceCoverOwner owner = item.GetOwner();
					if ((object)owner == (object)gauge)
						gc.AppendToStateList(owner, item, false);
				}
			}
		}

		//------------------------------------------------------------------------
		internal void SwitchTo(HotSpotListType listType)
		{
			// Any other list type clears the target, leaving Add with no list.
			if (listType == HotSpotListType.Spots)
				_currentSpots = _spots;
			else if (listType == HotSpotListType.BackSpots)
				_currentSpots = _backSpots;
			else if (listType == HotSpotListType.ForeSpots)
				_currentSpots = _foreSpots;
			else _currentSpots = null;
		}

		//------------------------------------------------------------------------
		internal void ClearSpots(HotSpotListType listType)
		{
			List<HitTestSpot> spots = null;
			if (listType == HotSpotListType.Spots)
				spots = _spots;
			else if (listType == HotSpotListType.BackSpots)
				spots = _backSpots;
			else if (listType == HotSpotListType.ForeSpots)
				spots = _foreSpots;

			// Each spot is released once for this list, and spots whose count reaches zero free
			// their regions, before the list is emptied.
			for (int i = 0; i < spots.Count; i++)
				spots[i].Release();
			spots.Clear();
		}
	}

	//============================================================================
    internal class PointD
    {
        /// <summary>
        /// A mutable reference type, so copies share the same instance.
        /// </summary>
        internal double X;
        internal double Y;

		//------------------------------------------------------------------------
        internal PointD()
        { }

		//------------------------------------------------------------------------
		internal PointD(double x, double y)
        {
            X = x;
            Y = y;
        }

		//------------------------------------------------------------------------
        internal double DistanceFrom(PointD p)
        {
            double dx = p.X - this.X;
            double dy = p.Y - this.Y;

            // The plain Euclidean distance; points (0,0) and (3,4) are 5 apart.
            return Math.Sqrt(dx * dx + dy * dy);
        }

		//------------------------------------------------------------------------
        internal PointF ToPointF()
        {
            // The coordinates are narrowed to float, so some precision can be lost.
            return new PointF((float)X, (float)Y);
        }
    }

	//============================================================================
    internal class RectangleD
    {
        internal double X;
        internal double Y;
        internal double Width;
        internal double Height;

		//------------------------------------------------------------------------
        internal RectangleD()
        {
        }

		//------------------------------------------------------------------------
        internal RectangleD(double x, double y, double width, double height)
		{
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

		//------------------------------------------------------------------------
        internal Rectangle ToRectangle()
        {
            // Each component is rounded on its own with Math.Round's default to-even rule, so 2.5
            // becomes 2 and 3.5 becomes 4.
            return new Rectangle(
                (int)Math.Round(X),
                (int)Math.Round(Y),
                (int)Math.Round(Width),
                (int)Math.Round(Height));
        }

		//------------------------------------------------------------------------
		internal RectangleF ToRectangleF()
        {
            return new RectangleF(
                (float)X,
                (float)Y,
                (float)Width,
                (float)Height);
        }

		//------------------------------------------------------------------------
        internal RectangleF Inflate(int n)
        {
            // Grows the rectangle by n on every side; (10,10,20,20) with n = 2 gives (8,8,24,24),
            // and a negative n shrinks it.
            return new RectangleF(
                (float)(X - n),
                (float)(Y - n),
                (float)(Width + n + n),
                (float)(Height + n + n));
        }
    }

} // namespace C1.Win.Gauge
