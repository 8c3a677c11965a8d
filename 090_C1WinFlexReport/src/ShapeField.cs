/*
 * Draws a geometric shape with an outline and a fill inside a report field. The field owns three
 * parts: an optional shape description, an outline line and a background brush. Changes to any
 * part reach the field through PropertyChanged handlers, and outline and fill changes also reset
 * the style. The style is rebuilt lazily from a key holding clones of the line and brush the next
 * time a brick is built or refreshed. Serialization writes each part only when it differs from
 * defaults that the line serializer shares.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using C1.Win.Document;
using C1.Win.Document.Serialization;
using C1.Win.FlexReport.Rendering;
using C1.Win.FlexReport.Serialization;
using C1.Win.Interop;
using SmartAssembly.Attributes;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Represents a <b>FlexReport</b> field that draws geometric shapes on a report.
	/// </summary>
	public class ShapeField : FieldBase
	{
		/// <summary>
		/// One props table instance is shared by every ShapeField, because it only registers
		/// per-type read and write delegates.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();

		/// <summary>
		/// A new field's fill is transparent; ShouldSerializeShapeBackground and the ShapeBackColor
		/// getter both compare against this value.
		/// </summary>
		private static readonly Color c_DefShapeBackColor = C1Colors.Transparent;
		/// <summary>
		/// The default outline is one point wide, expressed in twips (the report's unit, in which line widths are drawn).
		/// </summary>
		private static readonly double c_DefLineWidth = Unit.Convert(1, UnitTypeEnum.Point, UnitTypeEnum.Twip);
		private static readonly Color c_DefLineColor = C1Colors.Black;
		private const DashStyle c_DefLineStyle = DashStyle.Solid;

		/// <summary>
		/// Null means no shape has been set; ShapeType then reports Rectangle, and a refresh leaves
		/// the brick's shape untouched.
		/// </summary>
		private ShapeBase _shape;
		/// <summary>
		/// Created in the constructor, and the Line and ShapeBackground setters reject null.
		/// </summary>
		private Line _line;
		private C1Brush _shapeBackground;

		/// <summary>
		/// Initializes a new instance of the <see cref="ShapeField"/> class.
		/// </summary>
		public ShapeField()
		{
			// In-place edits of the default line must also reset the style, just as replacing it
			// through the setter does.
			_line = new Line(c_DefLineWidth, c_DefLineColor, c_DefLineStyle);
			_line.PropertyChanged += LinePropertyChanged;

			_shapeBackground = new C1SolidBrush(c_DefShapeBackColor);
			_shapeBackground.PropertyChanged += ShapeBackgroundPropertyChanged;
		}

		/// <summary>
		/// The outline is part of the style key, so the cached style is dropped before notifying;
		/// InitStyle rebuilds it on the next brick build or refresh.
		/// </summary>
		private void LinePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			ResetStyle();
			OnPropertyChanged();
		}

		/// <summary>
		/// The shape is not in the style key, so only a notification is needed; its geometry
		/// reaches the brick by cloning in InternalRefreshBrick.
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

		#region Serialization overrides
		/// <summary>
		/// A non-solid brush is always written because it cannot be compared with the default
		/// colour; a solid brush is written only when its colour differs from transparent.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeShapeBackground()
		{
			if (_shapeBackground == null) return false;
			C1SolidBrush bkBrush = _shapeBackground as C1SolidBrush;
			return bkBrush == null || !C1Colors.AreColorsEqual(bkBrush.Color, c_DefShapeBackColor);
		}

		/// <summary>
		/// Replaces the brush rather than recolouring it, so a non-solid brush is discarded; the
		/// setter swaps the handler and resets the style.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetShapeBackground()
		{
			ShapeBackground = new C1SolidBrush(c_DefShapeBackColor);
		}

		/// <summary>
		/// The line is written if any one of style, width or colour differs from the defaults;
		/// width is compared exactly as a double.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeLine()
		{
			return _line.Style != c_DefLineStyle || _line.Width != c_DefLineWidth || !C1Colors.AreColorsEqual(_line.Color, c_DefLineColor);
		}

		/// <summary>
		/// Keeps the same Line instance, so the handler subscribed in the constructor stays
		/// attached.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetLine()
		{
			_line.Style = c_DefLineStyle;
			_line.Color = c_DefLineColor;
			_line.Width = c_DefLineWidth;
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeShape()
		{
			return _shape != null;
		}

		/// <summary>
		/// Clearing goes through the Shape setter so the handler on the old shape is detached.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetShape()
		{
			Shape = null;
		}
        #endregion

        internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		#region Field capabilities
		internal override AutoSizeBehavior GetDefAutoHeight()
		{
			return AutoSizeBehavior.None;
		}

		internal override AutoSizeBehavior GetDefAutoWidth()
		{
			return AutoSizeBehavior.None;
		}
		#endregion

		#region Style impl
		/// <summary>
		/// Style cache key that adds the outline and fill to the base key, so fields with equal
		/// line and brush values map to equal keys.
		/// </summary>
		private class ShapeStyleKey : StyleKey
		{
			public Line Line;
			public C1Brush ShapeBackground;

			public override void BuildStyle(Style style)
			{
				base.BuildStyle(style);

				// clone description primitives for isolation
				Line = (Line)Line.Clone();
				ShapeBackground = (C1Brush)ShapeBackground.Clone();

				style.ShapeLine = Line;

				// A solid brush is stored in the style as a plain fill colour; any other brush
				// type is stored as a fill brush.
				C1SolidBrush solidBrush = ShapeBackground as C1SolidBrush;
				if (solidBrush == null)
					style.ShapeFillBrush = ShapeBackground;
				else
					style.ShapeFillColor = solidBrush.Color;
			}

			/// <summary>
			/// Line and brush are compared by value through their Compare helpers, not by
			/// reference, to match the value-based hash below.
			/// </summary>
			public override bool Equals(object obj)
			{
				ShapeStyleKey item = obj as ShapeStyleKey;
				if (item == null) return false;
				return base.Equals(obj)
						&& Line.Compare(item.Line)
						&& VisualPrimitive.Compare(ShapeBackground, item.ShapeBackground)
						;
			}

			/// <summary>
			/// XOR of the base hash with the line and brush hashes.
			/// </summary>
			public override int GetHashCode()
			{
				return base.GetHashCode()
						^ Line.GetHashCodeInt()
						^ ShapeBackground.GetHashCodeInt()
						;
			}
		}

		/// <summary>
		/// The key receives the field's live line and brush; BuildStyle clones them, so later edits
		/// to the field do not leak into the built style.
		/// </summary>
		private void InitStyle()
		{
			ShapeStyleKey styleKey = new ShapeStyleKey();

			BuildStyleKey(styleKey);

			styleKey.Line = Line;
			styleKey.ShapeBackground = ShapeBackground;

			m_StyleCache.BuildStyle(styleKey);
		}
		#endregion

		#region Rendering impl
		/// <summary>
		/// Attaches the brick's render object and fragment under the subsection's, then parents the
		/// brick style to the cached field style, building it first if it was reset.
		/// </summary>
		internal override FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick)
		{
			ShapeBrick renderBrick = new ShapeBrick(this);

			renderBrick.RenderObject = new RenderShape();
			renderBrick.RenderFragment = new RenderShapeFragment(renderBrick.RenderObject);

			subSectionBrick.RenderObject.ChildObjects.Add(renderBrick.RenderObject);
			subSectionBrick.RenderFragment.ChildFragments.Add(renderBrick.RenderFragment);

			renderBrick.SplitHorzBehavior = SplitHorzBehavior;

			// Vertical splitting is fixed to Never, so the shape is not broken vertically;
			// horizontal splitting follows the field's setting.
			renderBrick.SplitVertBehavior = SplitBehavior.Never;

			if (m_StyleCache.Style == null)
				InitStyle();

			renderBrick.RenderObject.Style.Parents = m_StyleCache.Style;
			renderBrick.Bounds = m_RenderBounds;

			return renderBrick;
		}

		internal override void InternalRefreshBrick(FieldBrickBase brick)
		{
			// The brick's style is re-parented only when the style had to be rebuilt; otherwise it
			// still points at the current cached style.
			if (m_StyleCache.Style == null)
			{
				InitStyle();
				brick.RenderObject.Style.Parents = m_StyleCache.Style;
			}

			// The brick gets its own clone so later edits to the field's shape do not change
			// rendered output; with no shape set, the brick keeps what it had.
			if (Shape != null)
				((ShapeBrick)brick).RenderObject.Shape = Shape.Clone();
		}
		#endregion

		#region Content auto-size
		/// <summary>
		/// Auto-size reports the current client size, so a shape has no content-based size of its
		/// own.
		/// </summary>
		internal override double GetContentAutoHeight(double width)
		{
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

		/// <summary>
		/// Gets or sets the type of the shape to draw on the report.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(ShapeType.Rectangle)]
		public ShapeType ShapeType
		{
			get
			{
				// Without a shape object the type is Rectangle, matching the DefaultValue
				// attribute.
				return _shape != null ? _shape.ShapeType : ShapeType.Rectangle;
			}
			set
			{
				// Assigning the current type is a no-op, so an existing shape keeps its geometry;
				// for example, with no shape set, assigning Rectangle creates nothing.
				if (ShapeType == value)
					return;

				// A different type creates a fresh shape; settings of the previous shape are not
				// carried over.
				Shape = ShapeBase.CreateShape(value);
			}
		}

		/// <summary>
		/// Gets or sets a value that determines the shape to be drawn on the report.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ShapeField.Shape", "The geometric properties of the shape drawn by this field.")]
		[RefreshProperties(RefreshProperties.All)]
		public ShapeBase Shape
		{
			get
			{
				return _shape;
			}
			set
			{
				// Assigning the same instance returns early, so the handler is never attached
				// twice.
				if (_shape == value)
					return;

				if (_shape != null)
					_shape.PropertyChanged -= ShapePropertyChanged;

				_shape = value;

				if (_shape != null)
				{
					_shape.PropertyChanged += ShapePropertyChanged;
				}

				// No ResetStyle here, since the shape is not part of the style key.
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets a value that determines the style of the lines used to draw the shape.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ShapeField.Line", "Determines the style of lines used to draw the shape.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public Line Line
		{
			get
			{
				return _line;
			}
			set
			{
				// Null is rejected because the handler swap and the style key dereference the
				// line.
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

		/// <summary>
		/// Gets or sets a value that determines the background color of the field.
		/// </summary>
		public Color ShapeBackColor
		{
			get
			{
				// For a non-solid brush this reports the transparent default, not any colour taken
				// from the brush.
				C1SolidBrush bkBrush = ShapeBackground as C1SolidBrush;
				if (bkBrush != null)
					return bkBrush.Color;

				return c_DefShapeBackColor;
			}
			set
			{
				// A non-solid brush is replaced by a new solid brush through the setter; a solid
				// brush is recoloured in place, leaving any style reset to its subscribed handler.
				C1SolidBrush bkBrush = ShapeBackground as C1SolidBrush;
				if (bkBrush == null)
				{
					ShapeBackground = new C1SolidBrush(value);
					return;
				}

				bkBrush.Color = value;
			}
		}

		/// <summary>
		/// Gets or sets the brush used to fill the field background.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ShapeField.ShapeBackground", "The brush used to fill the internal areas of the shape.")]
		public C1Brush ShapeBackground
		{
			get
			{
				return _shapeBackground;
			}
			set
			{
				if (value == null)
					throw new ArgumentException();

				if (_shapeBackground == value)
					return;

				_shapeBackground.PropertyChanged -= ShapeBackgroundPropertyChanged;
				_shapeBackground = value;
				_shapeBackground.PropertyChanged += ShapeBackgroundPropertyChanged;

				ResetStyle();
				OnPropertyChanged();
			}
		}

		#region ReportObject overrides
		/// <summary>
		/// Copies the specified <see cref="T:C1.Win.FlexReport.ShapeField"/> object into this instance.
		/// </summary>
		/// <param name="source">The object whose attributes will be assigned to this instance.</param>
		/// <param name="assignName">Determines whether to assign the 'Name' property of the report object.</param>
		public override void AssignFrom(ReportObject source, bool assignName)
		{
			// Copies base properties first and stops for non-shape sources; the shape is assigned
			// with the handler moved over, the line is copied into the existing instance, and the
			// brush is cloned so the two fields do not share it.
			base.AssignFrom(source, assignName);

			ShapeField shapeField = source as ShapeField;
			if (shapeField == null) return;

			ShapeBase.Assign(ref _shape, shapeField._shape, ShapePropertyChanged);
			_line.AssignFrom(shapeField._line);
			ShapeBackground = (C1Brush)shapeField._shapeBackground.Clone();
		}
		#endregion

		#region PropsTable (serialization)
		private class PropsTable : PropsTable<ShapeField>
		{
			private const string c_Shape = "Shape";
			private const string c_Line = "Line";
			private const string c_ShapeBackground = "ShapeBackground";

			public PropsTable()
			{
				RegisterProp(c_Shape, (w, o) =>
						   {
							   if (o.ShouldSerializeShape())
								   w.WriteObject(c_Shape, o._shape, false, true);
						   }, (r, o) =>
						   {
							   // The shape is assigned straight to the field, bypassing the Shape
							   // setter, so reading raises no change notification; the
							   // ShapePropertyChanged handler is still moved to the shape read.
							   if (o._shape != null)
								   o._shape.PropertyChanged -= o.ShapePropertyChanged;
							   o._shape = r.ReadObject(null, null) as ShapeBase;
							   if (o._shape != null)
								   o._shape.PropertyChanged += o.ShapePropertyChanged;
						   });

				RegisterProp(c_Line, (w, o) =>
						   {
							   if (o.ShouldSerializeLine())
								   w.WriteObject(c_Line, new LineSerializer { Line = o._line }, false, false);
						   }, (r, o) =>
						   {
							   // Reading fills the existing line in place, so the subscribed
							   // handler is kept.
							   r.ReadObject(new LineSerializer { Line = o._line }, null);
						   });

				RegisterProp(c_ShapeBackground, (w, o) => w.WriteBrush(c_ShapeBackground, o._shapeBackground, c_DefBackColor), (r, o) =>
				r.ReadBrush(ref o._shapeBackground, o.ShapeBackgroundPropertyChanged));
			}
		}
		#endregion

		#region LineSerializer
		/// <summary>
		/// Hands the base line serializer a props table whose defaults are this field's one-point
		/// solid black outline.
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
		#endregion
	}
}
