using System;

using C1.TalreNex.NativeSerialization;
using System.ComponentModel;
using C1.TalreNex.Serialization;

namespace C1.TalreNex
{
	/// <summary>
	/// Provides properties that define a Line Props.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal class LineProps : LinePropsBase
	{
		public LineProps()
		{
			// The default line runs from the top-left corner to the bottom-right corner of the
			// element's own size, so a new line fills its element diagonally.
			Points = new UnitPoint[]
			{
				new UnitPoint(c_DefX1, c_DefY1),
				new UnitPoint(c_DefX2, c_DefY2),
			};
		}

		public Unit X1
		{
			get { return Points[0].X; }
			set
			{
				// The coordinate kind is checked before the point is changed; an unsupported kind
				// throws and leaves the point as it was.
				CheckCoord(value.AsUnit, s_PossibleLengthTypes); Points[0].X = value;
			}
		}

		public Unit Y1
		{
			get { return Points[0].Y; }
			set
			{
				CheckCoord(value.AsUnit, s_PossibleLengthTypes); Points[0].Y = value;
			}
		}

		public Unit X2
		{
			get { return Points[1].X; }
			set
			{
				CheckCoord(value.AsUnit, s_PossibleLengthTypes); Points[1].X = value;
			}
		}

		public Unit Y2
		{
			get { return Points[1].Y; }
			set
			{
				CheckCoord(value.AsUnit, s_PossibleLengthTypes); Points[1].Y = value;
			}
		}

		#region Protected

		/// <summary>
		/// Same accepted kinds as the base list; it is repeated here because that list is private
		/// there.
		/// </summary>
		private static Type[] s_PossibleLengthTypes = new Type[] { typeof(LengthAbs), typeof(LengthRef), typeof(LengthExp) };

		private static readonly Unit c_DefX1 = Unit.Empty;
		private static readonly Unit c_DefY1 = Unit.Empty;
		/// <summary>
		/// End point defaults refer to the element's own width and height, so the line follows the
		/// element when it is resized.
		/// </summary>
		private static readonly Unit c_DefX2 = new Unit(LengthRef.Predefined.SelfWidth);
		private static readonly Unit c_DefY2 = new Unit(LengthRef.Predefined.SelfHeight);

		#endregion
	}

	/// <summary>
	/// Describes line object that represents a line.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal class RenderLine : RenderLineBase
	{
		#region Instantiation

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderLine"/> class.
		/// </summary>
		public RenderLine() : this((C1PrintDocument)null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderLine"/> class.
		/// </summary>
		/// <param name="x1">Absolute x-coordinate of the first dot.</param>
		/// <param name="y1">Absolute y-coordinate of the first dot.</param>
		/// <param name="x2">Absolute x-coordinate of the second dot.</param>
		/// <param name="y2">Absolute y-coordinate of the second dot.</param>
		/// <param name="shapeLine">See <see cref="LineDef"/> description.</param>
		public RenderLine(Unit x1, Unit y1, Unit x2, Unit y2, LineDef shapeLine) : this((C1PrintDocument)null,x1,y1,x2,y2,shapeLine)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderLine"/> class.
		/// </summary>
		/// <param name="document">PrintDocument.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderLine(C1PrintDocument document) : base(document)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderLine(C1PrintDocument document, Unit x1, Unit y1, Unit x2, Unit y2, LineDef shapeLine)
			: this(document)
		{
			// Checked first so a null line style throws before any coordinate is assigned.
			if (shapeLine == null)
				throw new ArgumentNullException("shapeLine");

			// If any coordinate is not absolute, the points are stored as given and the element
			// keeps its own position and size.
			if (!x1.IsAbs || !x2.IsAbs || !y1.IsAbs || !y2.IsAbs)
			{
				// Set coordinates to the line:
				Line.X1 = x1;
				Line.Y1 = y1;
				Line.X2 = x2;
				Line.Y2 = y2;
			}
			else
			{
				// Get parameters for the line:
				Unit x, y, width, height;
				Unit lineX1, lineY1, lineX2, lineY2;

				// All four are absolute here: the element is placed on the bounding box of the
				// points and the line is drawn relative to it.
				GetRenderLineParams(
					document, 
					Style, 
					x1, y1, x2, y2, 
					shapeLine, 
					out x, out y, 
					out width, out height, 
					out lineX1, out lineY1, out lineX2, out lineY2);

				// Set rectangle:
				X = x;
				Y = y;
				Width = width;
				Height = height;

				// Set line:
				Line.X1 = lineX1;
				Line.Y1 = lineY1;
				Line.X2 = lineX2;
				Line.Y2 = lineY2;
			}

			// Set line style:
			Style.ShapeLine = shapeLine;
		}

		#endregion

		#region Implementation

		internal static void GetRenderLineParams(
			C1PrintDocument document,
			Style style,
			Unit x1, Unit y1, Unit x2, Unit y2, 
			LineDef shapeLine,
			out Unit x, out Unit y, out Unit width, out Unit height,
			out Unit lineX1, out Unit lineY1, out Unit lineX2, out Unit lineY2)
		{
			LengthAbs x1a = (LengthAbs)x1.AsUnit;
			LengthAbs x2a = (LengthAbs)x2.AsUnit;
			LengthAbs y1a = (LengthAbs)y1.AsUnit;
			LengthAbs y2a = (LengthAbs)y2.AsUnit;

			LengthAbs minx, maxx, miny, maxy;

			// A result of -2 means the lengths cannot be compared; it throws only for x. Equal
			// values fall to the default branch.
			int compx = x1a.Compare(x2a, document, null);

			switch (compx)
			{
				case -2: throw new ArgumentException();

				case -1:
					minx = x1a;
					maxx = x2a;
					break;

				default:
					maxx = x1a;
					minx = x2a;
					break;
			}

			// A y result of -2 is not handled on its own and is treated like greater-or-equal.
			int compy = y1a.Compare(y2a, document, null);

			switch (compy)
			{
				case -1:
					miny = y1a;
					maxy = y2a;
					break;

				default:
					maxy = y1a;
					miny = y2a;
					break;
			}

			switch (compx)
			{
				// A vertical line has zero width, so the box is made as wide as the pen and
				// centred on x. Example: x = 2cm with a 1mm pen gives x "2cm - (1mm) / 2" and
				// width 1mm.
				case 0:
					{
						// Expand the rectangle dimensions:
						x = new Unit(string.Format(Utils.FloatFormatInfo, "{0} - ({1}) / 2", minx, shapeLine.Width));
						y = miny;
						width = new Unit(shapeLine.Width);
						height = new Unit(string.Format(Utils.FloatFormatInfo, "{0}-({1})", maxy, miny));

						// Line coordinates are relative to rendered rectangle:
						lineX1 = LengthExp.Predefined.HorzCenter;
						lineY1 = Unit.Empty;
						lineX2 = LengthExp.Predefined.HorzCenter;
						lineY2 = LengthRef.Predefined.SelfHeight;
					}
					break;

				default:
					{
						// A horizontal line is handled the same way in the other axis: its height
						// becomes the pen width, centred on y.
						if (compy == 0)
						{
							// Expand the rectangle dimensions:
							x = minx;
							y = new Unit(string.Format(Utils.FloatFormatInfo, "{0} - ({1}) / 2", miny, shapeLine.Width));
							width = new Unit(string.Format(Utils.FloatFormatInfo, "{0}-({1})", maxx, minx));
							height = new Unit(shapeLine.Width);

							// Line coordinates are relative to rendered rectangle:
							lineX1 = Unit.Empty;
							lineY1 = LengthExp.Predefined.VertCenter;
							lineX2 = LengthRef.Predefined.SelfWidth;
							lineY2 = LengthExp.Predefined.VertCenter;
						}
						else
						{
							// Define the rectangle dimensions:
							x = minx;
							y = miny;
							width = new Unit(string.Format(Utils.FloatFormatInfo, "{0}-({1})", maxx, minx));
							height = new Unit(string.Format(Utils.FloatFormatInfo, "{0}-({1})", maxy, miny));

							// Line coordinates are relative to rendered rectangle:
							lineX1 = (minx.Compare(x1a, document, null) == 0) ? Unit.Empty : LengthRef.Predefined.SelfWidth;
							lineY1 = (miny.Compare(y1a, document, null) == 0) ? Unit.Empty : LengthRef.Predefined.SelfHeight;
							lineX2 = (minx.Compare(x2a, document, null) == 0) ? Unit.Empty : LengthRef.Predefined.SelfWidth;
							lineY2 = (miny.Compare(y2a, document, null) == 0) ? Unit.Empty : LengthRef.Predefined.SelfHeight;
						}
					}
					break;

			}
		}

		#endregion

		#region Overrides

		protected override RenderObject CreateSame()
		{
			return new RenderLine(Document);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override ShapeProps CreateProps()
		{
			return new LineProps();
		}

		#endregion

		#region Public

		/// <summary>
		/// Gets the shape properties.
		/// </summary>
		public LineProps Line
		{
			get { return (LineProps)base.Line; }
		}

		#endregion
	}
}
