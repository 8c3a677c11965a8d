/*
 * Builds borders from two nested Border objects. The outer part is drawn over the whole rectangle
 * and the inner part over what remains inside the outer insets; the combined insets are the
 * per-side sums. Before each Render, UpdateRadiuses copies the compound's radii and IsOuter to
 * both parts and gives each part the other's colour as its gradient start. The 3D subclasses
 * create a one-pixel right/bottom part and a one-pixel left/top part in light and dark shades.
 * They then set Thickness, which the compound forwards to both parts to scale them.
 */
namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
	/// <summary>
	/// Summary description for BorderCompound.
	/// </summary>
	internal class BorderCompound : Border
	{
		#region Protected members
		private Border _outer;
		private Border _inner;
		/// <summary>
		/// The colour is kept here rather than as a brush, and the base brush stays null.
		/// </summary>
		private System.Drawing.Color _color = System.Drawing.SystemColors.Control;
		#endregion

		#region Constructors
		/// <summary>
		/// Leaves both parts null; subclasses must assign Outer and Inner before using Thickness,
		/// the bevel Color setters, Render, GetInsets or Dispose.
		/// </summary>
		protected BorderCompound()
		{
		}
		#endregion

		#region Public and Protected properties
		private int AdjustColorByte(int b)
		{
			if (b < 0)
			{
				return 0;
			}
			else if (b > 255)
			{
				return 255;
			}
			return b;
		}
		private System.Drawing.Color AdjustedColor(System.Drawing.Color color, int adjustment)
		{
			return System.Drawing.Color.FromArgb(color.A, AdjustColorByte(color.R + adjustment), AdjustColorByte(color.G + adjustment), AdjustColorByte(color.B + adjustment));
		}
		/// <summary>
		/// Shifts every RGB channel by 96 up or down, clamped to 0..255, and keeps alpha:
		/// (100,200,50) gives light (196,255,146) and dark (4,104,0). An Empty colour uses system
		/// control shades instead.
		/// </summary>
		public void GetLightAndDark(System.Drawing.Color color, out System.Drawing.Color light, out System.Drawing.Color dark)
		{
			light = color.IsEmpty ? System.Drawing.SystemColors.ControlLightLight : AdjustedColor(color, 96);
			dark = color.IsEmpty ? System.Drawing.SystemColors.ControlDark : AdjustedColor(color, -96);
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Disposes both parts, which own their brushes; both must be set.
		/// </summary>
		public override void Dispose()
		{
			_outer.Dispose();
			_inner.Dispose();
		}
		#endregion

		#region Constructors
		public BorderCompound(Border outer, Border inner)
		{
			_outer = outer;
			_inner = inner;
		}
		#endregion

		/// <summary>
		/// The added border becomes outermost, and any existing outer part moves inside it within a
		/// new compound.
		/// </summary>
		public virtual void AddOuter(Border border)
		{
			if (_outer == null)
			{
				_outer = border;
			}
			else
			{
				_outer = new BorderCompound(border, _outer);
			}
		}
		/// <summary>
		/// The added border becomes innermost, and any existing inner part wraps it within a new
		/// compound.
		/// </summary>
		public virtual void AddInner(Border border)
		{
			if (_inner == null)
			{
				_inner = border;
			}
			else
			{
				_inner = new BorderCompound(_inner, border);
			}
		}
		/// <summary>
		/// Opaque only when both parts are.
		/// </summary>
		public override bool IsOpaque()
		{
			return _outer.IsOpaque() && _inner.IsOpaque();
		}
		/// <summary>
		/// Summed per side: outer (0,1,0,1) plus inner (1,0,1,0) gives (1,1,1,1).
		/// </summary>
		public override System.Drawing.Printing.Margins GetInsets()
		{
			System.Drawing.Printing.Margins o = _outer.GetInsets();
			System.Drawing.Printing.Margins i = _inner.GetInsets();
			return new System.Drawing.Printing.Margins(o.Left + i.Left, o.Right + i.Right, o.Top + i.Top, o.Bottom + i.Bottom);
		}

		protected Border Outer
		{
			get
			{
				return _outer;
			}
			set
			{
				_outer = value;
			}
		}
		protected Border Inner
		{
			get
			{
				return _inner;
			}
			set
			{
				_inner = value;
			}
		}

		#region Public properties
		public override System.Drawing.Color Color
		{
			get { return _color; }
			set { _color = value; }
		}
		/// <summary>
		/// Reads the outer part's thickness; setting it scales both parts' insets through their own
		/// Thickness setters.
		/// </summary>
		public override int Thickness
		{
			get
			{
				return _outer.Thickness;
			}
			set
			{
				_outer.Thickness = value;
				_inner.Thickness = value;
			}
		}
		#endregion

		/// <summary>
		/// UpdateRadiuses runs first so both parts draw with this compound's current corners, and
		/// the inner part fills what the outer insets leave.
		/// </summary>
		public override void Render(System.Drawing.Graphics g, System.Drawing.Rectangle r)
		{
			UpdateRadiuses();
			_outer.Render(g, r);
			_inner.Render(g, _outer.InnerRectInternal(r));
		}
		internal void UpdateRadiuses()
		{
			_outer.IsOuter = IsOuter;
			_inner.IsOuter = IsOuter;

			_outer.Rad0 = Rad0;
			_inner.Rad0 = Rad0;
			_outer.Rad1 = Rad1;
			_inner.Rad1 = Rad1;

			_outer.Rad2 = Rad2;
			_inner.Rad2 = Rad2;
			_outer.Rad3 = Rad3;
			_inner.Rad3 = Rad3;

			// Each part's gradient corners blend from the other part's colour into its own.
			_outer.Color2 = _inner.Color;
			_inner.Color2 = _outer.Color;
		}
	}

	/// <summary>
	/// Summary description for BorderSys3D.
	/// </summary>
	internal class BorderSys3D : BorderCompound
	{
		#region Protected members
		private int _thickness = 1;
		#endregion

		/// <summary>
		/// Raised puts dark on the right and bottom (outer) and light on the left and top (inner);
		/// sunken swaps the colours. The shades are system colours, so color is only stored.
		/// Thickness must come after the parts exist: thickness 2 turns (0,1,0,1) and (1,0,1,0)
		/// into (0,2,0,2) and (2,0,2,0).
		/// </summary>
		internal void Init(System.Drawing.Color color, int thickness, bool isRaised)
		{
			System.Drawing.Color lightColor = System.Drawing.SystemColors.ControlLightLight;
			System.Drawing.Color darkColor = System.Drawing.SystemColors.ControlDarkDark;

			if (isRaised)
			{
				Outer = new Border(darkColor, 0, 1, 0, 1);
				Inner = new Border(lightColor, 1, 0, 1, 0);
				BorderStyle = C1.Win.FlexReport.Chart.ChartBorderStyle.Raised;
			}
			else
			{
				Inner = new Border(darkColor, 1, 0, 1, 0);
				Outer = new Border(lightColor, 0, 1, 0, 1);
				BorderStyle = C1.Win.FlexReport.Chart.ChartBorderStyle.SingleSunken;
			}

			Color = color;
			Beveled = false;
			Thickness = thickness;
		}
		#region Public properties
		/// <summary>
		/// Treats values below 1 as 1, keeps its own copy for the getter and forwards the value to
		/// both parts.
		/// </summary>
		public override int Thickness
		{
			get { return _thickness; }
			set
			{
				if (value <= 0)
					value = 1;
				_thickness = value;
				base.Thickness = value;
			}
		}
		#endregion
		#region Constructors
		public BorderSys3D()
		{
		}
		#endregion
	}

	/// <summary>
	/// Summary description for BorderRaised.
	/// </summary>
	internal class BorderRaised : BorderSys3D
	{
		#region Constructors
		public BorderRaised() : base()
		{
			Init(System.Drawing.Color.Empty, 1, true);
		}
		public BorderRaised(System.Drawing.Color color, int thickness) : base()
		{
			Init(color, thickness, true);
		}
		#endregion
	}

	/// <summary>
	/// Summary description for BorderInset.
	/// </summary>
	internal class BorderInset : BorderSys3D
	{
		#region Constructors
		public BorderInset() : base()
		{
			Init(System.Drawing.Color.Empty, 1, false);
		}
		public BorderInset(System.Drawing.Color color, int thickness) : base()
		{
			Init(color, thickness, false);
		}
		#endregion
	}

	/// <summary>
	/// Summary description for BorderRaisedBevel.
	/// </summary>
	internal class BorderRaisedBevel : BorderCompound
	{
		#region Protected members
		/// <summary>
		/// Dark right/bottom outer part and light left/top inner part, both from GetLightAndDark,
		/// so a given colour yields its own shades; Thickness follows because it scales the parts.
		/// </summary>
		private void Init(System.Drawing.Color color, int thickness)
		{
			System.Drawing.Color lightColor;
			System.Drawing.Color darkColor;
			GetLightAndDark(color, out lightColor, out darkColor);

			Outer = new Border(darkColor, 0, 1, 0, 1);
			Inner = new Border(lightColor, 1, 0, 1, 0);
			Color = color;
			Beveled = true;
			Thickness = thickness;
			BorderStyle = C1.Win.FlexReport.Chart.ChartBorderStyle.RaisedBevel;
		}
		#endregion

		#region Constructors
		public BorderRaisedBevel()
		{
			Init(System.Drawing.Color.Empty, 1);
		}
		public BorderRaisedBevel(int thickness)
		{
			Init(System.Drawing.Color.Empty, thickness);
		}
		public BorderRaisedBevel(System.Drawing.Color color, int thickness)
		{
			Init(color, thickness);
		}
		#endregion

		#region Public and Protected properties
		/// <summary>
		/// Recolours both parts from the new colour before storing it, so Outer and Inner must
		/// already be set.
		/// </summary>
		public override System.Drawing.Color Color
		{
			get { return base.Color; }
			set
			{
				System.Drawing.Color lightColor;
				System.Drawing.Color darkColor;
				GetLightAndDark(value, out lightColor, out darkColor);

				Outer.Color = darkColor;
				Inner.Color = lightColor;

				base.Color = value;
			}
		}
		#endregion
	}

	/// <summary>
	/// Summary description for BorderInsetBevel.
	/// </summary>
	internal class BorderInsetBevel : BorderCompound
	{
		#region Protected members
		/// <summary>
		/// Mirror of the raised bevel: light outer part on the right and bottom, dark inner part on
		/// the left and top.
		/// </summary>
		private void Init(System.Drawing.Color color, int thickness)
		{
			System.Drawing.Color lightColor;
			System.Drawing.Color darkColor;
			GetLightAndDark(color, out lightColor, out darkColor);

			Outer = new Border(lightColor, 0, 1, 0, 1);
			Inner = new Border(darkColor, 1, 0, 1, 0);
			Color = color;
			Beveled = true;
			Thickness = thickness;
			BorderStyle = C1.Win.FlexReport.Chart.ChartBorderStyle.SunkenBevel;
		}
		#endregion

		#region Constructors
		public BorderInsetBevel()
		{
			Init(System.Drawing.Color.Empty, 1);
		}
		public BorderInsetBevel(int thickness)
		{
			Init(System.Drawing.Color.Empty, thickness);
		}
		public BorderInsetBevel(System.Drawing.Color color, int thickness)
		{
			Init(color, thickness);
		}
		#endregion

		#region Public and Protected properties
		public override System.Drawing.Color Color
		{
			get { return base.Color; }
			set
			{
				System.Drawing.Color lightColor;
				System.Drawing.Color darkColor;
				GetLightAndDark(value, out lightColor, out darkColor);

				Outer.Color = lightColor;
				Inner.Color = darkColor;

				base.Color = value;
			}
		}
		#endregion
	}
}
