/*
 * Defines a report field that draws a shape, outlined by a line and filled by a background brush.
 * The field keeps three parts that raise change events: the shape, the line and the background
 * brush. It passes their events on through OnPropertyChanged. Line and background changes also
 * call ResetStyle, because both feed the cached style, while shape changes do not. Building or
 * refreshing a brick creates that style on demand from a ShapeStyleKey, and a refresh copies a
 * clone of the shape onto the brick. A nested props table writes each part only when it differs
 * from its default, and on reading it moves the handlers to the loaded objects.
 */
using System;
using System.Windows.Media;
using System.ComponentModel;
using BELVIVAN.Document;
using BELVIVAN.Document.Serialization;
using BELVIVAN.Report.Rendering;
using BELVIVAN.Report.Serialization;
using BELVIVAN.Core;
using System.Reflection;
using SmartAssembly.Attributes;
using DashStyle = BELVIVAN.Document.DashStyle;

namespace BELVIVAN.Report
{
	public class ShapeField : FieldBase
	{
		#region ** constants

		/// <summary>
		/// A single table shared by every ShapeField and handed out by GetPropsTable.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();
		private static readonly Color c_DefShapeBackColor = ColorEx.Transparent;
		/// <summary>
		/// One twip is a twentieth of a point, so the default line width is 0.05 points.
		/// </summary>
		private static readonly double c_DefLineWidth = Unit.Convert(1d, UnitTypeEnum.Twip, UnitTypeEnum.Point);
		private static readonly Color c_DefLineColor = ColorEx.Black;
		private const DashStyle c_DefLineStyle = DashStyle.Solid;

		#endregion

		#region ** fields

		private ShapeBase _shape;
		private Line _line;
		private C1Brush _shapeBackground;

		#endregion

		#region ** ctor

		/// <summary>
		/// The line and brush are created and subscribed here, so both are non-null from the start;
		/// their setters keep that true by rejecting null.
		/// </summary>
		public ShapeField()
		{
			_line = new Line(c_DefLineWidth, c_DefLineColor, c_DefLineStyle);
			_line.PropertyChanged += LinePropertyChanged;

			_shapeBackground = new C1SolidBrush(c_DefShapeBackColor);
			_shapeBackground.PropertyChanged += ShapeBackgroundPropertyChanged;
		}

		#endregion

		#region ** event handlers

		/// <summary>
		/// The cached style holds a clone of the line, so any edit to the line must clear the style
		/// before notifying.
		/// </summary>
		private void LinePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			ResetStyle();
			OnPropertyChanged();
		}

		/// <summary>
		/// The shape is not part of the style key, so this only notifies; InternalRefreshBrick
		/// copies the shape onto the brick instead.
		/// </summary>
		private void ShapePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged();
		}

		private void ShapeBackgroundPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			ResetStyle();
			OnPropertyChanged();
		}

		#endregion

		#region ** implementation

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeShapeBackground()
		{
			// A brush that is not solid is always written; a solid one is written only when its
			// color is not transparent.
			if (_shapeBackground == null) return false;

			C1SolidBrush cb = _shapeBackground as C1SolidBrush;
			if (cb == null) return true;

			return !ColorEx.AreColorsEqual(cb.Color, c_DefShapeBackColor);
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private void ResetShapeBackground()
		{
			ShapeBackground = new C1SolidBrush(c_DefShapeBackColor);
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeLine()
		{
			// Writing is triggered when any one of style, width or color differs from its default;
			// the width is compared exactly.
			return _line.Style != c_DefLineStyle ||
				_line.Width != c_DefLineWidth ||
				!ColorEx.AreColorsEqual(_line.Color, c_DefLineColor);
		}
		
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private void ResetLine()
		{
			// Resets the existing line in place, so the instance and its subscription stay as they
			// are.
			_line.Style = c_DefLineStyle;
			_line.Color = c_DefLineColor;
			_line.Width = c_DefLineWidth;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeShape()
		{
			return _shape != null;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private void ResetShape()
		{
			Shape = null;
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		internal override AutoSizeBehavior GetDefAutoHeight()
		{
			return AutoSizeBehavior.None;
		}

		internal override AutoSizeBehavior GetDefAutoWidth()
		{
			return AutoSizeBehavior.None;
		}

		/// <summary>
		/// The base key is filled first, then the current line and background are added; the key's
		/// BuildStyle clones both, so later edits do not change the built style.
		/// </summary>
		private void InitStyle()
		{
			ShapeStyleKey skey = new ShapeStyleKey();
			BuildStyleKey(skey);
			skey.Line = Line;
			skey.ShapeBackground = ShapeBackground;
			m_StyleCache.BuildStyle(skey);
		}

		#endregion

		#region ** overrides

		internal override FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick)
		{
			// The brick's render object and fragment are attached to the parent subsection's
			// render tree. Vertical splitting is always disabled, while horizontal splitting
			// follows the field's setting.
			ShapeBrick shapeBrick = new ShapeBrick(this);
			shapeBrick.RenderObject = new RenderShape();
			shapeBrick.RenderFragment = new RenderShapeFragment(shapeBrick.RenderObject);

			subSectionBrick.RenderObject.ChildObjects.Add(shapeBrick.RenderObject);
			subSectionBrick.RenderFragment.ChildFragments.Add(shapeBrick.RenderFragment);

			shapeBrick.SplitHorzBehavior = SplitHorzBehavior;
			shapeBrick.SplitVertBehavior = SplitBehavior.Never;

			if (m_StyleCache.Style == null)
				InitStyle();

			shapeBrick.RenderObject.Style.Parents = m_StyleCache.Style;
			shapeBrick.Bounds = m_RenderBounds;

			return shapeBrick;
		}

		internal override void InternalRefreshBrick(FieldBrickBase brick)
		{
			// The style is rebuilt only when the cache has none, and only then is the brick's
			// style parent set again.
			if (m_StyleCache.Style == null)
			{
				InitStyle();
				brick.RenderObject.Style.Parents = m_StyleCache.Style;
			}

			if (Shape != null)
			{
				ShapeBrick shapeBrick = (ShapeBrick)brick;
				// A clone is given so the brick never shares the field's shape; with no shape set,
				// the brick keeps what it already had.
				shapeBrick.RenderObject.Shape = Shape.Clone();
			}
		}

		internal override double GetContentAutoHeight(double width)
		{
			// Auto size is simply the current client size, so content never grows or shrinks the
			// field.
			return GetClientHeight();
		}

		internal override double GetContentAutoWidth(double height)
		{
			return GetClientWidth();
		}

		internal override void GetContentAutoSize(out double autoWidth, out double autoHeight)
		{
			autoWidth = GetClientWidth();
			autoHeight = GetClientHeight();
		}

		#endregion

		#region ** object model

		[DefaultValue(ShapeType.None)]
		[Browsable(false)]
		public ShapeType ShapeType
		{
			get
			{
				if (_shape != null)
					return _shape.ShapeType;
				return ShapeType.None;
			}
			set
			{
				// Choosing the current type is a no-op and keeps the existing shape with its
				// settings; any other type replaces it with a new shape from CreateShape.
				if (ShapeType == value)
					return;

				Shape = ShapeBase.CreateShape(value);
			}
		}

		public ShapeBase Shape
		{
			get { return _shape; }
			set
			{
				if (_shape == value)
					return;

				// The handler moves from the old shape to the new one, so only the current shape
				// can notify; null is accepted.
				if (_shape != null)
					_shape.PropertyChanged -= ShapePropertyChanged;
				_shape = value;
				if (_shape != null)
					_shape.PropertyChanged += ShapePropertyChanged;

				OnPropertyChanged();
			}
		}

		public Line Line
		{
			get { return _line; }
			set
			{
				// Null is rejected with ArgumentException, which keeps the constructor's guarantee
				// that a line always exists.
				if (value == null)
					throw new ArgumentException();

				if (_line == value)
					return;
				_line.PropertyChanged -= LinePropertyChanged;
				_line = value;
				_line.PropertyChanged += LinePropertyChanged;
				ResetStyle();
				OnPropertyChanged();
			}
		}

		public Color ShapeBackColor
		{
			get
			{
				// A background that is not solid reports the transparent default rather than any
				// color of its own.
				C1SolidBrush sb = ShapeBackground as C1SolidBrush;
				if (sb != null)
					return sb.Color;
				return c_DefShapeBackColor;
			}
			set
			{
				C1SolidBrush sb = ShapeBackground as C1SolidBrush;
				// A brush that is not solid is replaced by a new solid one; a solid brush is
				// recolored in place and notifies through its own handler.
				if (sb == null)
					ShapeBackground = new C1SolidBrush(value);
				else
					sb.Color = value;
			}
		}

		public C1Brush ShapeBackground
		{
			get { return _shapeBackground; }
			set
			{
				if (value == null) throw new ArgumentException();

				if (_shapeBackground == value) return;
				_shapeBackground.PropertyChanged -= ShapeBackgroundPropertyChanged;
				_shapeBackground = value;
				_shapeBackground.PropertyChanged += ShapeBackgroundPropertyChanged;
				ResetStyle();
				OnPropertyChanged();
			}
		}

		#endregion

		#region ** ICloneable

		public override void AssignFrom(ReportObject source, bool assignName)
		{
			base.AssignFrom(source, assignName);

			ShapeField sf = source as ShapeField;
			// A source that is not a ShapeField copies only the base properties.
			if (sf == null) return;

			ShapeBase.Assign(ref _shape, sf._shape, ShapePropertyChanged);
			// The line is copied into the existing instance, so its subscription is kept; the
			// background is cloned so the two fields never share a brush.
			_line.AssignFrom(sf._line);
			ShapeBackground = (C1Brush)sf._shapeBackground.Clone();
		}

		#endregion

		#region ** nested types

		private class PropsTable : PropsTable<ShapeField>
		{
			#region ** constants

			private const string c_Shape = "Shape";
			private const string c_Line = "Line";
			private const string c_ShapeBackground = "ShapeBackground";

			#endregion

			#region ** ctor

			public PropsTable()
			{
				RegisterProp(c_Shape,
					(w, o) =>
					{
						if (o.ShouldSerializeShape())
							w.WriteObject(c_Shape, o._shape, writeType: true);
					},
					(r, o) =>
					{
						// Assigns the field directly, so the reader raises no change notification;
						// the shape handler is still moved to the loaded shape.
						if (o._shape != null)
							o._shape.PropertyChanged -= o.ShapePropertyChanged;
						o._shape = r.ReadObject(null, null) as ShapeBase;
						if (o._shape != null)
							o._shape.PropertyChanged += o.ShapePropertyChanged;
					});
				RegisterProp(c_Line,
					(w, o) =>
					{
						if (o.ShouldSerializeLine())
							w.WriteObject(c_Line, new LineSerializer { Line = o._line });
					},
					(r, o) =>
					{
						// The reader fills the field's existing line through the serializer, so
						// the line's handler stays attached.
						r.ReadObject(new LineSerializer { Line = o._line });
					});
				// The brush field is passed by reference together with its change handler, so
				// reading can replace the brush and subscribe the new one.
				RegisterProp(c_ShapeBackground,
					(w, o) => w.WriteBrush(c_ShapeBackground, o._shapeBackground, VisualReportObject.c_DefBackColor),
					(r, o) => r.ReadBrush(ref o._shapeBackground, o.ShapeBackgroundPropertyChanged));
			}

			#endregion
		}

		/// <summary>
		/// Overrides the line defaults (solid, one twip, black), so values equal to them are
		/// treated as defaults when reading and writing.
		/// </summary>
		private class LineSerializer : C1ReportSerializer.LineSerializer
		{
			private static readonly LinePropsTable s_LinePropsTable = new LinePropsTable();

			internal override Line.PropsTable GetPropsTable()
			{
				return s_LinePropsTable;
			}

			public class LinePropsTable : Line.PropsTable
			{
				public override DashStyle GetDefStyle()
				{
					return c_DefLineStyle;
				}

				public override double GetDefWidth()
				{
					return c_DefLineWidth;
				}

				public override Color GetDefColor()
				{
					return c_DefLineColor;
				}
			}
		}

		private class ShapeStyleKey : StyleKey
		{
			public Line Line;
			public C1Brush ShapeBackground;

			public override void BuildStyle(Style style)
			{
				base.BuildStyle(style);

				// The key stores its own copies, so the style it builds is not affected by later
				// edits to the field.
				Line = (Line)Line.Clone();
				ShapeBackground = (C1Brush)ShapeBackground.Clone();

				style.ShapeLine = Line;
				// A solid brush is applied as a plain fill color; any other brush is applied as a
				// fill brush.
				C1SolidBrush scb = ShapeBackground as C1SolidBrush;
				if (scb == null)
					style.ShapeFillBrush = ShapeBackground;
				else
					style.ShapeFillColor = scb.Color;
			}

			public override bool Equals(object obj)
			{
				ShapeStyleKey key = obj as ShapeStyleKey;
				if (key == null)
					return false;
				// Keys are equal only when the base key, the line and the background all compare
				// equal.
				return
					base.Equals(obj) &&
					Line.Compare(key.Line) &&
					VisualPrimitive.Compare(ShapeBackground, key.ShapeBackground);
			}

			public override int GetHashCode()
			{
				// Combines the three hashes with XOR, which stays consistent with Equals as long
				// as GetHashCodeInt agrees with the comparisons used there.
				return
					base.GetHashCode() ^
					Line.GetHashCodeInt() ^
					ShapeBackground.GetHashCodeInt();
			}
		}

		#endregion
	}
}
