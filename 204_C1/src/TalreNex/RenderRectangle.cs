using System;
using System.Drawing;

using C1.TalreNex.NativeSerialization;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.TalreNex.Serialization;

namespace C1.TalreNex
{
	/// <summary>
	/// Defines rectangle properties.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal class RectangleProps : ShapeProps
	{
		#region Instantiation

		public RectangleProps()
		{
			// The defaults cover the whole element: origin at zero and size equal to the element's
			// own width and height.
			_x = c_DefX;
			_y = c_DefY;
			_width = c_DefWidth;
			_height = c_DefHeight;
		}

		#endregion

		#region Native serialization

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal new const int c_pidFirst = 1001;

		/// <summary>
		/// Id 1005 is declared but is never written or read here.
		/// </summary>
		const int c_pidX = 1001;
		const int c_pidY = 1002;
		const int c_pidWidth = 1003;
		const int c_pidHeight = 1004;
		const int c_pidResolvedBounds = 1005;

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);

			// Each value is written only when it differs from its default, so an unchanged
			// rectangle writes no records and reading it keeps the constructor defaults.
			writer.WriteStructProp(c_pidX, _x, c_DefX);
			writer.WriteStructProp(c_pidY, _y, c_DefY);
			writer.WriteStructProp(c_pidWidth, _width, c_DefWidth);
			writer.WriteStructProp(c_pidHeight, _height, c_DefHeight);
		}

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				// Reads into the field in place; ids not listed go to the base class.
				case c_pidX: reader.ReadStruct(ref _x); break;
				case c_pidY: reader.ReadStruct(ref _y); break;
				case c_pidWidth: reader.ReadStruct(ref _width); break;
				case c_pidHeight: reader.ReadStruct(ref _height); break;

				default: base.NS_DeserializeProp(reader); break;
			}
		}

		#endregion

		#region Protected

		private static readonly Unit c_DefX = Unit.Empty;
		private static readonly Unit c_DefY = Unit.Empty;
		/// <summary>
		/// Width and height default to the element's own size, so the rectangle follows the element
		/// when it is resized.
		/// </summary>
		private static readonly Unit c_DefWidth = new Unit(LengthRef.Predefined.SelfWidth);
		private static readonly Unit c_DefHeight = new Unit(LengthRef.Predefined.SelfHeight);
		/// <summary>
		/// Protected so subclasses check coordinates against the same kinds.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected static Type[] s_PossibleLengthTypes = new Type[] { typeof(LengthAbs), typeof(LengthRef), typeof(LengthExp) };

		#endregion

		#region Overrides

		public override void AssignFrom(ShapeProps source)
		{
			base.AssignFrom(source);

			RectangleProps props = source as RectangleProps;
			
			if (props != null)
			{
				_x = props._x;
				_y = props._y;
				_width = props._width;
				_height = props._height;
			}
		}

		#endregion

		#region Public

		/// <summary>
		/// Gets or sets element horizontal position (left most edge of the  element) absolute or relative to parent.
		/// </summary>
		/// <value>Absolute or relative position.</value>
		public Unit X
		{
			get { return _x; }
			set
			{
				// The check runs before the store, so an unsupported kind throws and keeps the old
				// value.
				CheckCoord(value.AsUnit, s_PossibleLengthTypes);

				_x = value;
			}
		}

		/// <summary>
		/// Gets or sets element vertical position absolute or relative ot parent.
		/// </summary>
		/// <value>Absolute or relative position.</value>
		public Unit Y
		{
			get { return _y; }
			set
			{
				CheckCoord(value.AsUnit, s_PossibleLengthTypes);

				_y = value;
			}
		}

		/// <summary>
		/// Gets or sets element width.
		/// </summary>
		/// <value>Absolute or dynamic width.</value>
		public Unit Width
		{
			get { return _width; }
			set
			{
				CheckCoord(value.AsUnit, s_PossibleLengthTypes);

				_width = value;
			}
		}

		/// <summary>
		/// Gets or sets element height.
		/// </summary>
		/// <value>Absolute or dynamic height.</value>
		public Unit Height
		{
			get { return _height; }
			set
			{
				CheckCoord(value.AsUnit, s_PossibleLengthTypes);

				_height = value;
			}
		}

		#endregion

		#region Serialization

		[XmlAttribute("X")]
		private Unit _x;
		[XmlAttribute("Y")]
		private Unit _y;
		[XmlAttribute("Width")]
		private Unit _width;
		[XmlAttribute("Height")]
		private Unit _height;

		#endregion
	}

	/// <summary>
	/// Describes object that represents a rectangle.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal class RenderRectangle : RenderShapeBase
	{
		#region Instantiation

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRectangle"/> class.
		/// </summary>
		public RenderRectangle() : this((C1PrintDocument)null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRectangle"/> class
		/// with specified <paramref name="height"/> and <paramref name="width"/>.
		/// </summary>
		/// <param name="width">The absolute width of  the shape that will be added to the  document.</param>
		/// <param name="height">The absolute height of  the shape that will be added to the document.</param>
		public RenderRectangle(Unit width, Unit height) : this((C1PrintDocument)null, width, height)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRectangle"/> class
		/// with specified <paramref name="height"/>, <paramref name="width"/>, and border style.
		/// </summary>
		/// <param name="width">The absolute width of  the shape that will be added to the  document.</param>
		/// <param name="height">The absolute height of  the shape that will be added to the document.</param>
		/// <param name="shapeLine">See <see cref="LineDef"/> description.</param>
		public RenderRectangle(Unit width, Unit height, LineDef shapeLine) : this((C1PrintDocument)null, width, height, shapeLine)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRectangle"/> class
		/// with specified <paramref name="height"/>, <paramref name="width"/>, border style and background color.
		/// </summary>
		/// <param name="width">The absolute width of  the shape that will be added to the  document.</param>
		/// <param name="height">The absolute height of  the shape that will be added to the document.</param>
		/// <param name="shapeLine">See <see cref="LineDef"/> description.</param>
		/// <param name="shapeFillColor">Shape filling color.</param>
		public RenderRectangle(Unit width, Unit height, LineDef shapeLine, Color shapeFillColor) : this((C1PrintDocument)null, width, height, shapeLine, shapeFillColor)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRectangle"/> class
		/// with specified <paramref name="height"/>, <paramref name="width"/>, border style and content brush.
		/// </summary>
		/// <param name="width">The absolute width of  the shape that will be added to the  document.</param>
		/// <param name="height">The absolute height of  the shape that will be added to the document.</param>
		/// <param name="shapeLine">See <see cref="LineDef"/> description.</param>
		/// <param name="shapeFillBrush">Shape filling brush.</param>
		public RenderRectangle(Unit width, Unit height, LineDef shapeLine, Brush shapeFillBrush) : this((C1PrintDocument)null, width, height, shapeLine, shapeFillBrush)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRectangle"/> class
		/// with specified location, <paramref name="height"/> and <paramref name="width"/>.
		/// </summary>
		/// <param name="x">The absolute X coordinate of  the upper-left corner of the shape that will be added to the  document.</param>
		/// <param name="y">The absolute Y coordinate of  the upper-left corner of the shape  that will be added to the  document.</param>
		/// <param name="width">The absolute width of  the shape  that will be added to the  document.</param>
		/// <param name="height">The absolute height of  the shape that will be added to the  document.</param>
		public RenderRectangle(Unit x, Unit y, Unit width, Unit height) : this((C1PrintDocument)null, x, y, width, height)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRectangle"/> class
		/// with specified location, <paramref name="height"/>, <paramref name="width"/> and border style.
		/// </summary>
		/// <param name="x">The absolute X coordinate of  the upper-left corner of the shape that will be added to the  document.</param>
		/// <param name="y">The absolute Y coordinate of  the upper-left corner of the shape  that will be added to the  document.</param>
		/// <param name="width">The absolute width of  the shape  that will be added to the  document.</param>
		/// <param name="height">The absolute height of  the shape that will be added to the  document.</param>
		/// <param name="shapeLine">See <see cref="LineDef"/> description.</param>
		public RenderRectangle(Unit x, Unit y, Unit width, Unit height, LineDef shapeLine) : this((C1PrintDocument)null, x, y, width, height, shapeLine)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRectangle"/> class
		/// with specified location, <paramref name="height"/>, <paramref name="width"/>, border style and background color.
		/// </summary>
		/// <param name="x">The absolute X coordinate of  the upper-left corner of the shape that will be added to the  document.</param>
		/// <param name="y">The absolute Y coordinate of  the upper-left corner of the shape  that will be added to the  document.</param>
		/// <param name="width">The absolute width of  the shape  that will be added to the  document.</param>
		/// <param name="height">The absolute height of  the shape that will be added to the  document.</param>
		/// <param name="shapeLine">See <see cref="LineDef"/> description.</param>
		/// <param name="shapeFillColor">Shape filling color.</param>
		public RenderRectangle(Unit x, Unit y, Unit width, Unit height, LineDef shapeLine, Color shapeFillColor) : this((C1PrintDocument)null, x, y, width, height, shapeLine, shapeFillColor)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRectangle"/> class
		/// with specified location, <paramref name="height"/>, <paramref name="width"/>, border style and content brush.
		/// </summary>
		/// <param name="x">The absolute X coordinate of  the upper-left corner of the shape that will be added to the  document.</param>
		/// <param name="y">The absolute Y coordinate of  the upper-left corner of the shape  that will be added to the  document.</param>
		/// <param name="width">The absolute width of  the shape  that will be added to the  document.</param>
		/// <param name="height">The absolute height of  the shape that will be added to the  document.</param>
		/// <param name="shapeLine">See <see cref="LineDef"/> description.</param>
		/// <param name="shapeFillBrush">Shape filling brush.</param>
		public RenderRectangle(Unit x, Unit y, Unit width, Unit height, LineDef shapeLine, Brush shapeFillBrush) : this((C1PrintDocument)null, x, y, width, height, shapeLine, shapeFillBrush)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderRectangle"/> class.
		/// </summary>
		/// <param name="document">PrintDocument.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRectangle(C1PrintDocument document) : base(document)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRectangle(C1PrintDocument document, Unit width, Unit height)
			: this(document)
		{
			// Goes through the checked setters, so an unsupported unit kind throws during
			// construction.
			Rectangle.Width = width;
			Rectangle.Height = height;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRectangle(C1PrintDocument document, Unit width, Unit height, LineDef shapeLine)
			: this(document, width, height)
		{
			// A null line style is stored as given; this constructor does not check it.
			Style.ShapeLine = shapeLine;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRectangle(C1PrintDocument document, Unit width, Unit height, LineDef shapeLine, Color shapeFillColor)
			: this(document, width, height, shapeLine)
		{
			Style.ShapeFillColor = shapeFillColor;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRectangle(C1PrintDocument document, Unit width, Unit height, LineDef shapeLine, Brush shapeFillBrush)
			: this(document, width, height, shapeLine)
		{
			Style.ShapeFillBrush = shapeFillBrush;
		}

		/// <summary>
		/// Chains to the width and height constructor and then sets both again; the second set
		/// gives the same result.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRectangle(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height)
			: this(document, width, height)
		{
			Rectangle.X = x;
			Rectangle.Y = y;
			Rectangle.Width = width;
			Rectangle.Height = height;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRectangle(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, LineDef shapeLine)
			: this(document, x, y, width, height)
		{
			Style.ShapeLine = shapeLine;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRectangle(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height,
			LineDef shapeLine, Color shapeFillColor)
			: this(document, x, y, width, height, shapeLine)
		{
			Style.ShapeFillColor = shapeFillColor;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRectangle(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, 
			LineDef shapeLine, Brush shapeFillBrush)
			: this(document, x, y, width, height, shapeLine)
		{
			Style.ShapeFillBrush = shapeFillBrush;
		}

		#endregion

		#region Overrides

		protected override RenderObject CreateSame()
		{
			return new RenderRectangle(Document);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override ShapeProps CreateProps()
		{
			return new RectangleProps();
		}

		#endregion

		#region Public

		/// <summary>
		/// Gets the shape properties.
		/// </summary>
		public RectangleProps Rectangle
		{
			// The cast always succeeds because CreateProps here always returns RectangleProps.
			get { return (RectangleProps)Shape; }
		}

		#endregion
	}
}
