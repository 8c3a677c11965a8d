/*
 * Draws a geometric shape in a report. The field holds the shape geometry, an outline Line and a
 * fill brush, and raises property-change notifications when any of them changes. Changes to the
 * line or brush also call ResetStyle. InitStyle then builds a ShapeStyleKey from the current line
 * and brush, and the style cache produces the Style that each brick's render object uses as its
 * parent. InternalBuildBrick attaches a new ShapeBrick to its subsection, and InternalRefreshBrick
 * gives that brick a clone of the shape. The nested props table writes the shape and line only
 * when the ShouldSerialize checks report non-default values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Security.Permissions;

using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;
using C1.Win.FlexReport.Rendering;
using C1.Win.FlexReport.Serialization;
using C1.Win.Interop;
using SmartAssembly.Attributes;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Provides the implementation for the shape field.
    /// </summary>
    public class ShapeField : FieldBase
    {
        #region Statics
        /// <summary>
        /// One table shared by every ShapeField instance and handed out by GetPropsTable.
        /// </summary>
        static readonly PropsTable s_PropsTable = new PropsTable();
        static readonly Color c_DefShapeBackColor = C1Colors.Transparent;
        static readonly Color c_DefLineColor = C1Colors.Black;
        const DashStyle c_DefLineStyle = DashStyle.Solid;
        /// <summary>
        /// The default width is one pixel converted to document units, so default checks compare
        /// against this converted value rather than against 1.
        /// </summary>
        static readonly double c_DefLineWidth = Unit.Convert(1, UnitTypeEnum.Pixel, UnitTypeEnum.Document);
        #endregion

        #region Fields
        /// <summary>
        /// May be null, and ShapeType then reports Rectangle. While a shape is held, the field is
        /// subscribed to its PropertyChanged.
        /// </summary>
        private ShapeBase _shape;
        /// <summary>
        /// Set in the constructor and never null afterwards, because the Line setter rejects null.
        /// </summary>
        private Line _line;
        private C1Brush _shapeBackground;
        #endregion

        #region Props
        class PropsTable : PropsTable<ShapeField>
        {
            private const string c_Shape = "Shape";
            private const string c_Line = "Line";
            private const string c_ShapeBackground = "ShapeBackground";

            public PropsTable()
            {
                // The reader unsubscribes the old shape before replacing it, so the field stops
                // hearing from a shape it no longer holds. It then subscribes the new one. A read
                // result that is not a ShapeBase becomes null.
                RegisterProp(c_Shape,
                             (w, o) => {
                                 if (o.ShouldSerializeShape()) w.WriteObject(c_Shape, o._shape, false, true);
                             },
                             (r, o) => {
                                 if (o._shape != null) o._shape.PropertyChanged -= o.ShapePropertyChanged;
                                 o._shape = r.ReadObject(null, null) as ShapeBase;
                                 if (o._shape != null) o._shape.PropertyChanged += o.ShapePropertyChanged;
                             });
                RegisterProp(c_Line,
                             (w, o) => {
                                 // The line is wrapped in this file's LineSerializer, whose props
                                 // table supplies this field's line defaults rather than the
                                 // generic ones.
                                 if (o.ShouldSerializeLine()) w.WriteObject(c_Line, new LineSerializer { Line = o._line }, false, false);
                             },
                             (r, o) => { r.ReadObject(new LineSerializer { Line = o._line }, null); });
                RegisterProp(c_ShapeBackground,
                             (w, o) => { w.WriteBrush(c_ShapeBackground, o._shapeBackground, c_DefBackColor); },
                             (r, o) => { r.ReadBrush(ref o._shapeBackground, o.ShapeBackgroundPropertyChanged); });
            }
        }
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }
        #endregion

        #region Ctor
        /// <summary>
        /// Constructor
        /// </summary>
        public ShapeField()
        {
            // Creating both objects here and subscribing to them sets up the invariant that _line
            // and _shapeBackground are non-null, which the setters, ShouldSerializeLine and
            // AssignFrom rely on.
            _line = new Line(c_DefLineWidth, c_DefLineColor, c_DefLineStyle);
            _line.PropertyChanged += LinePropertyChanged;
            _shapeBackground = new C1SolidBrush(c_DefShapeBackColor);
            _shapeBackground.PropertyChanged += ShapeBackgroundPropertyChanged;
        }
        #endregion

        #region Event handlers
        private void LinePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The line is part of the style key, so the cached style must be discarded before
            // listeners are told about the change.
            ResetStyle();
            OnPropertyChanged();
        }

        /// <summary>
        /// A shape change leaves the style alone because the shape is not in the style key; the
        /// brick receives the shape in InternalRefreshBrick instead.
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

        #region Serialize/reset
        [ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeShapeBackground()
        {
            // A brush that is not solid is always written. A solid brush is written only when its
            // color differs from the transparent default.
            if (_shapeBackground == null) return false;
            var sb = _shapeBackground as C1SolidBrush;
            if (sb == null) return true;
            return !C1Colors.AreColorsEqual(sb.Color, c_DefShapeBackColor);
        }

        [ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
        [DoNotObfuscate]
        private void ResetShapeBackground()
        {
            // Assigning through the setter unsubscribes the old brush and calls ResetStyle, which
            // setting the field directly would skip.
            ShapeBackground = new C1SolidBrush(c_DefShapeBackColor);
        }

        [ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeLine()
        {
            // The line is written if any one of style, width or color differs from its default.
            // Width is compared exactly as a double against the converted one-pixel value.
            return
                _line.Style != c_DefLineStyle ||
                _line.Width != c_DefLineWidth ||
                !C1Colors.AreColorsEqual(_line.Color, c_DefLineColor);
        }

        [ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
        [DoNotObfuscate]
        private void ResetLine()
        {
            // Mutates the existing line in place instead of replacing it, so the field's
            // subscription to the line is kept.
            _line.Style = c_DefLineStyle;
            _line.Color = c_DefLineColor;
            _line.Width = c_DefLineWidth;
        }

        [ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeShape()
        {
            return _shape != null;
        }

        [ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
        [DoNotObfuscate]
        private void ResetShape()
        {
            // Going through the setter unsubscribes the old shape and raises PropertyChanged.
            Shape = null;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the shape type for specified shape field. This is a wrapper of the Shape property.
        /// </summary>
        [DefaultValue(ShapeType.Rectangle)]
        [Browsable(false)]
        public ShapeType ShapeType
        {
            get
            {
                if (_shape != null)
                {
                    return _shape.ShapeType;
                }
                return ShapeType.Rectangle;
            }
            set
            {
                // Setting the current type returns early and keeps the existing shape and its
                // settings. Any other type replaces the shape with a fresh one from CreateShape.
                // For example, with no shape, setting Rectangle does nothing and _shape stays
                // null.
                if (ShapeType == value) return;
                Shape = ShapeBase.CreateShape(value);
            }
        }

        /// <summary>
        /// Represents the geometric properties of a shape.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ShapeField.Shape", "The geometric properties of the shape drawn by this field.")]
        [RefreshProperties(RefreshProperties.All)]
        public ShapeBase Shape
        {
            get { return _shape; }
            set
            {
                // The same instance is ignored. Otherwise the handler moves from the old shape to
                // the new one, so only the held shape notifies the field.
                if (_shape == value) return;
                if (_shape != null) _shape.PropertyChanged -= ShapePropertyChanged;
                _shape = value;
                if (_shape != null) _shape.PropertyChanged += ShapePropertyChanged;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets/Sets the <see cref="Line"/> to use when rendering the ShapeField.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ShapeField.Line", "Determines the style of lines used to draw the shape.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public Line Line
        {
            get { return _line; }
            set
            {
                // Rejecting null keeps the non-null invariant set up in the constructor.
                if (value == null) throw new ArgumentException();
                if (_line == value) return;
                _line.PropertyChanged -= LinePropertyChanged;
                _line = value;
                _line.PropertyChanged += LinePropertyChanged;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        public Color ShapeBackColor
        {
            // For a brush that is not solid, the getter reports the transparent default rather
            // than any color of that brush.
            get
            {
                var brush = ShapeBackground as C1SolidBrush;
                if (brush != null) return brush.Color;
                return c_DefShapeBackColor;
            }
            set
            {
                var brush = ShapeBackground as C1SolidBrush;
                // A brush that is not solid is replaced by a new solid brush through the
                // ShapeBackground setter. A solid brush only has its color changed, so it remains
                // the same instance.
                if (brush == null) ShapeBackground = new C1SolidBrush(value);
                else brush.Color = value;
            }
        }

        /// <summary>
        /// Gets/Sets the <see cref="C1Brush"/> to use when rendering the ShapeField.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("ShapeField.ShapeBackground", "The brush used to fill the internal areas of the shape.")]
        public C1Brush ShapeBackground
        {
            get { return _shapeBackground; }
            set
            {
                // Same null rule and subscription hand-over as the Line setter. ResetStyle is
                // called because the brush is part of the style key.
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

        #region Overrides
        /// <override/>
        public override void AssignFrom(ReportObject source, bool assignName)
        {
            // The base members are copied first; the shape-specific parts are copied only when the
            // source is also a ShapeField.
            base.AssignFrom(source, assignName);
            var raster = source as ShapeField;
            if (raster == null) return;
            // The line is copied into the existing instance, and the brush is cloned, so the two
            // fields never share a line or brush object.
            VisualPrimitive.Assign(ref _shape, raster._shape, ShapePropertyChanged);
            _line.AssignFrom(raster._line);
            ShapeBackground = (C1Brush)((VisualPrimitive)raster._shapeBackground).Clone();
        }

        /// <summary>
        /// By default a shape field does not auto-size in either direction.
        /// </summary>
        internal override AutoSizeBehavior GetDefAutoHeight() { return AutoSizeBehavior.None; }
        internal override AutoSizeBehavior GetDefAutoWidth() { return AutoSizeBehavior.None; }

        /// <summary>
        /// Combines the base key with the current line and brush, so fields with equal appearance
        /// can share a style from the cache.
        /// </summary>
        void InitStyle()
        {
            var styleKey = new ShapeStyleKey();
            BuildStyleKey(styleKey);

            styleKey.Line = Line;
            styleKey.ShapeBackground = ShapeBackground;

            m_StyleCache.BuildStyle(styleKey);
        }

        internal override FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick)
        {
            var rasterBrick = new ShapeBrick(this);
            rasterBrick.RenderObject = new RenderShape();
            // The render object and its fragment are added to the parent subsection's child lists
            // together, keeping the two trees in step.
            rasterBrick.RenderFragment = new RenderShapeFragment(rasterBrick.RenderObject);

            subSectionBrick.RenderObject.ChildObjects.Add(rasterBrick.RenderObject);
            subSectionBrick.RenderFragment.ChildFragments.Add(rasterBrick.RenderFragment);

            rasterBrick.SplitHorzBehavior = SplitHorzBehavior;
            // The brick never splits vertically, while horizontal splitting follows the field's
            // own setting.
            rasterBrick.SplitVertBehavior = SplitBehavior.Never;

            // The style is built only when the cache has none, so ResetStyle's effect shows up on
            // the next build.
            if (m_StyleCache.Style == null) InitStyle();
            rasterBrick.RenderObject.Style.Parents = m_StyleCache.Style;

            rasterBrick.Bounds = m_RenderBounds;

            return rasterBrick;
        }

        internal override void InternalRefreshBrick(FieldBrickBase brick)
        {
            if (m_StyleCache.Style == null)
            {
                InitStyle();
                brick.RenderObject.Style.Parents = m_StyleCache.Style;
            }
            // A clone is passed so that later edits to the field's shape do not reach the brick's
            // copy. With no shape, the brick's shape is left as it was.
            if (Shape != null) ((ShapeBrick)brick).RenderObject.Shape = Shape.Clone();
        }

        /// <summary>
        /// The content has no size of its own, so auto-sizing reports the current client height and
        /// width.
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

        #region Helper classes
        class ShapeStyleKey : StyleKey
        {
            public Line Line;                                                   //The Line to use when rendering the ShapeField
            public C1Brush ShapeBackground;                                     //The Brush to use when rendering the ShapeField

            /// <summary>
            /// Cloning the line and brush before storing them gives the style its own copies, so
            /// later edits on the field do not change a built style. A solid brush is stored as
            /// ShapeFillColor; any other brush is stored as ShapeFillBrush.
            /// </summary>
            public override void BuildStyle(Style style)
            {
                base.BuildStyle(style);
                Line = (Line)((VisualPrimitive)Line).Clone();
                ShapeBackground = (C1Brush)((VisualPrimitive)ShapeBackground).Clone();

                style.ShapeLine = Line;

                var brush = ShapeBackground as C1SolidBrush;
                if (brush == null) style.ShapeFillBrush = ShapeBackground;
                else style.ShapeFillColor = brush.Color;
            }

            /// <summary>
            /// Line and brush are compared by value through Compare, so two fields with equal
            /// outlines and fills produce equal keys.
            /// </summary>
            public override bool Equals(object obj)
            {
                var v = obj as ShapeStyleKey;
                if (v == null) return false;

                return
                    base.Equals(obj) &&
                    ((VisualPrimitive)Line).Compare(v.Line) &&
                    VisualPrimitive.Compare(ShapeBackground, v.ShapeBackground);
            }

            public override int GetHashCode()
            {
                // The hash is combined by XOR from the same three parts that Equals compares.
                return base.GetHashCode() ^ ((VisualPrimitive)Line).GetHashCodeInt() ^ ((VisualPrimitive)ShapeBackground).GetHashCodeInt();
            }
        }

        /// <summary>
        /// Overrides the props table so that serialized lines are judged against the defaults in
        /// this file: one pixel, solid, black.
        /// </summary>
        class LineSerializer : C1ReportSerializer.LineSerializer
        {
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

            static readonly LinePropsTable s_LinePropsTable = new LinePropsTable();

            internal override Line.PropsTable GetPropsTable()
            {
                return s_LinePropsTable;
            }
        }
        #endregion
    }
}
