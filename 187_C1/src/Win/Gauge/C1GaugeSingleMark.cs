/*
 * Draws one tick mark on a radial or linear gauge, either at a fixed angle or position, or at a
 * value that is fixed or read from a pointer. Render picks RenderOnRadialGauge or
 * RenderOnLinearGauge by owner type. Each of these resolves the value, checks it against a
 * sequence, finds a placement, and chooses a value image, a common image or the outline shape. It
 * then applies alignment and draws the fill, border and hit-test region. Width is not stored here
 * but forwarded to CustomShape, so Shape and Width must be set in that order. The Load/Save pairs
 * and their View variants persist everything as XML attributes and child elements.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Xml;
using C1.Framework;
using C1.Win.Gauge.Localization;

namespace C1.Win.Gauge
{
    /// <summary>
    /// The single tick mark.
    /// </summary>
    public class C1GaugeSingleMark : C1GaugeDecorator, ICustomShapeOwner, IGaugeElementOwner, IGaugeBrushOwner
    {
        /// <summary>
        /// NaN means no fixed angle; the radial renderer then places the mark by its value, or at
        /// the gauge's off angle.
        /// </summary>
        private double _angle = double.NaN;
        /// <summary>
        /// NaN means no fixed position; the linear renderer then places the mark by its value, or
        /// at the gauge's off position.
        /// </summary>
        private double _position = double.NaN;
        /// <summary>
        /// NaN means no fixed value; when PointerIndex is zero or more, the value is read from that
        /// pointer instead.
        /// </summary>
        private double _value = double.NaN;
        /// <summary>
        /// Any negative value turns off pointer binding, because every use tests PointerIndex &gt;=
        /// 0.
        /// </summary>
        private int _pointerIndex = -1;
        private bool _immediateUpdate;
        /// <summary>
        /// -1 keeps the mark out of any sequence; the setter rejects anything below -1.
        /// </summary>
        private int _sequenceNo = -1;
        /// <summary>
        /// Logical length; both renderers multiply it by the gauge scale, and KeepSize images
        /// replace it.
        /// </summary>
        private double _length = 14d;
        private double _shapeAngle;
        private C1GaugeAlignment _orthogonalAlignment = C1GaugeAlignment.Center;
        private double _orthogonalOffset;
        private bool _isRotated = true;
        private bool _flipShape;
        private C1GaugeMarkShape _shape = C1GaugeMarkShape.Rectangle;
        private C1GaugeCustomImage _customImage;
        /// <summary>
        /// Name of a common image map; when ImageMaps resolves it, that map's value images are used
        /// instead of _valueImages.
        /// </summary>
        private string _imageMapName = string.Empty;
        private ValueImageCollection _valueImages;
        private C1GaugeCustomShape _customShape;
        private C1GaugeBorder _border;
        private C1GaugeFilling _filling;
        private C1GaugeGradient _gradient;

        /// <summary>
        /// This constructor sets up the default values.
        /// </summary>
        public C1GaugeSingleMark()
        {
            _border = new C1GaugeBorder(this);
            _filling = new C1GaugeFilling(this);
            _gradient = new C1GaugeGradient(this);
            _customImage = new C1GaugeCustomImage(this);
            _valueImages = new ValueImageCollection(this);
            _customShape = new C1GaugeCustomShape(this);
            // Loads the default Rectangle outline at once, so Width (which reads
            // CustomShape.MaxWidth) has a value before any property is set.
            _customShape.LoadPredefinedShape(_shape);
        }

        /// <summary>
        /// Frees the image resources this mark owns, namely its custom image and every value image,
        /// before the base class cleans up.
        /// </summary>
        internal override void Dispose()
        {
            _customImage.Dispose();
            _valueImages.ClearAndDispose();
            base.Dispose();
        }

        internal override string GetXmlNodeName()
        {
            return "singleMark";
        }

        /// <summary>
        /// Each default passed to XmlUtil.Read matches the field initializer, so an attribute
        /// missing from the node puts that property back to its default, not its previous value.
        /// </summary>
        internal override void LoadAttributes(XmlNode node)
        {
            base.LoadAttributes(node);
            Angle = XmlUtil.Read(node, "angle", double.NaN);
            Position = XmlUtil.Read(node, "position", double.NaN);
            Value = XmlUtil.Read(node, "value", double.NaN);
            PointerIndex = XmlUtil.Read(node, "pointerIndex", -1);
            ImmediateUpdate = XmlUtil.Read(node, "immediateUpdate", false);
            SequenceNo = XmlUtil.Read(node, "sequenceNo", -1);
            Length = XmlUtil.Read(node, "length", 14d);
            ShapeAngle = XmlUtil.Read(node, "shapeAngle", 0d);
            // An empty result means the attribute was absent, and Center is used; a name that is
            // not a C1GaugeAlignment member makes Enum.Parse throw.
            string s = XmlUtil.Read(node, "orthogonalAlignment", string.Empty);
            if (s.Length > 0)
            {
                OrthogonalAlignment = (C1GaugeAlignment)Enum.Parse(typeof(C1GaugeAlignment), s);
            }
            else
            {
                OrthogonalAlignment = C1GaugeAlignment.Center;
            }
            OrthogonalOffset = XmlUtil.Read(node, "orthogonalOffset", 0d);
            IsRotated = XmlUtil.Read(node, "isRotated", true);
            ImageMapName = XmlUtil.Read(node, "imageMapName", string.Empty);
            FlipShape = XmlUtil.Read(node, "flipShape", false);
            s = XmlUtil.Read(node, "shape", string.Empty);
            if (s.Length > 0)
            {
                // Setting Shape here replaces the CustomShape outline, so Width is read only
                // afterwards; otherwise the width just loaded would be overwritten by the
                // predefined shape.
                Shape = (C1GaugeMarkShape)Enum.Parse(typeof(C1GaugeMarkShape), s);
            }
            else
            {
                Shape = C1GaugeMarkShape.Rectangle;
            }
            // A custom shape carries its own width inside the customShape child element, so the
            // width attribute is ignored for it.
            if (Shape != C1GaugeMarkShape.Custom)
            {
                Width = XmlUtil.Read(node, "width", 5d);
            }
        }

        internal override void LoadElements(XmlNode node)
        {
            base.LoadElements(node);
            // Only a Custom mark reads the customShape element; for predefined shapes the outline
            // loaded by the Shape setter in LoadAttributes stays in place.
            if (Shape == C1GaugeMarkShape.Custom)
            {
                CustomShape.Load(XmlUtil.GetSubNode(node, "customShape"));
            }
            Border.Load(XmlUtil.GetSubNode(node, "border"));
            Filling.Load(XmlUtil.GetSubNode(node, "filling"));
            Gradient.Load(XmlUtil.GetSubNode(node, "gradient"));
            CustomImage.Load(XmlUtil.GetSubNode(node, "customImage"));
            // Clearing first stops a second load from appending a duplicate set of value images.
            ValueImages.ClearAndDispose();
            foreach (XmlNode n in node.SelectNodes("valueImages/valueImage"))
            {
                // Each value image is added to the collection before its settings are read from
                // the node.
                C1GaugeValueImage vi = new C1GaugeValueImage();
                ValueImages.Add(vi);
                vi.Load(n);
            }
        }

        internal override void SaveAttributes(XmlWriter writer)
        {
            base.SaveAttributes(writer);
            // Angle is written only for radial owners and Position only for linear ones, following
            // the ShouldSerialize checks. A value kept for the other gauge kind is therefore not
            // saved.
            if (ShouldSerializeAngle())
            {
                writer.WriteAttributeString("angle", Angle.ToString(CultureInfo.InvariantCulture));
            }
            if (ShouldSerializePosition())
            {
                writer.WriteAttributeString("position", Position.ToString(CultureInfo.InvariantCulture));
            }
            // Each call passes the same default that LoadAttributes uses when reading this
            // attribute back.
            XmlUtil.Write(writer, "value", Value, double.NaN);
            XmlUtil.Write(writer, "pointerIndex", PointerIndex, -1);
            XmlUtil.Write(writer, "immediateUpdate", ImmediateUpdate, false);
            XmlUtil.Write(writer, "sequenceNo", SequenceNo, -1);
            XmlUtil.Write(writer, "length", Length, 14d);
            XmlUtil.Write(writer, "shapeAngle", ShapeAngle, 0d);
            if (OrthogonalAlignment != C1GaugeAlignment.Center)
            {
                // Center is not written because LoadAttributes restores Center when the attribute
                // is missing.
                writer.WriteAttributeString("orthogonalAlignment", OrthogonalAlignment.ToString());
            }
            XmlUtil.Write(writer, "orthogonalOffset", OrthogonalOffset, 0d);
            if (ShouldSerializeIsRotated())
            {
                writer.WriteAttributeString("isRotated", IsRotated.ToString());
            }
            XmlUtil.Write(writer, "imageMapName", ImageMapName, string.Empty);
            XmlUtil.Write(writer, "flipShape", FlipShape, false);
            // Rectangle is left out for the same reason: it is the fallback LoadAttributes uses.
            if (Shape != C1GaugeMarkShape.Rectangle)
            {
                writer.WriteAttributeString("shape", Shape.ToString());
            }
            // Width is written only for predefined shapes with a width other than 5; custom shapes
            // save theirs in the customShape element.
            if (ShouldSerializeWidth())
            {
                writer.WriteAttributeString("width", Width.ToString(CultureInfo.InvariantCulture));
            }
        }

        internal override void SaveElements(XmlWriter writer)
        {
            base.SaveElements(writer);
            // Each child element is written only when its ShouldSerialize check passes; the
            // loaders read all of them with GetSubNode whether present or not.
            if (ShouldSerializeCustomShape())
            {
                CustomShape.Save(writer, "customShape");
            }
            if (ShouldSerializeBorder())
            {
                Border.Save(writer, "border");
            }
            if (ShouldSerializeFilling())
            {
                Filling.Save(writer, "filling");
            }
            if (ShouldSerializeGradient())
            {
                Gradient.Save(writer, "gradient");
            }
            if (ShouldSerializeCustomImage())
            {
                CustomImage.Save(writer, "customImage");
            }
            if (ShouldSerializeValueImages())
            {
                // The wrapper element matches the valueImages/valueImage path that LoadElements
                // selects, with each item writing its own child element.
                writer.WriteStartElement("valueImages");
                foreach (C1GaugeValueImage item in ValueImages)
                {
                    item.Save(writer);
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// The view variant reads only layout and appearance. Value, PointerIndex, ImmediateUpdate
        /// and SequenceNo are neither read nor written here, so loading a view keeps the mark's
        /// binding.
        /// </summary>
        internal override void LoadViewAttributes(XmlNode node)
        {
            base.LoadViewAttributes(node);
            Angle = XmlUtil.Read(node, "angle", double.NaN);
            Position = XmlUtil.Read(node, "position", double.NaN);
            Length = XmlUtil.Read(node, "length", 14d);
            ShapeAngle = XmlUtil.Read(node, "shapeAngle", 0d);
            string s = XmlUtil.Read(node, "orthogonalAlignment", string.Empty);
            if (s.Length > 0)
            {
                OrthogonalAlignment = (C1GaugeAlignment)Enum.Parse(typeof(C1GaugeAlignment), s);
            }
            else
            {
                OrthogonalAlignment = C1GaugeAlignment.Center;
            }
            OrthogonalOffset = XmlUtil.Read(node, "orthogonalOffset", 0d);
            IsRotated = XmlUtil.Read(node, "isRotated", true);
            ImageMapName = XmlUtil.Read(node, "imageMapName", string.Empty);
            FlipShape = XmlUtil.Read(node, "flipShape", false);
            s = XmlUtil.Read(node, "shape", string.Empty);
            if (s.Length > 0)
            {
                Shape = (C1GaugeMarkShape)Enum.Parse(typeof(C1GaugeMarkShape), s);
            }
            else
            {
                Shape = C1GaugeMarkShape.Rectangle;
            }
            if (Shape != C1GaugeMarkShape.Custom)
            {
                Width = XmlUtil.Read(node, "width", 5d);
            }
        }

        internal override void LoadViewElements(XmlNode node)
        {
            base.LoadViewElements(node);
            if (Shape == C1GaugeMarkShape.Custom)
            {
                CustomShape.Load(XmlUtil.GetSubNode(node, "customShape"));
            }
            Border.Load(XmlUtil.GetSubNode(node, "border"));
            Filling.Load(XmlUtil.GetSubNode(node, "filling"));
            Gradient.Load(XmlUtil.GetSubNode(node, "gradient"));
            CustomImage.Load(XmlUtil.GetSubNode(node, "customImage"));
            // Unlike LoadElements, the collection is not cleared. Each valueImageView entry is
            // matched to an existing item by its view tag, and entries with no match are skipped,
            // so a view can restyle value images but cannot add or remove them.
            foreach (XmlNode n in node.SelectNodes("valueImages/valueImageView"))
            {
                long viewTag = GaugeUtil.ReadViewTag(n);
                C1GaugeValueImage vi = ValueImages.SearchByViewTag(viewTag);
                if (vi != null)
                {
                    vi.LoadView(n);
                }
            }
        }

        /// <summary>
        /// Mirrors SaveAttributes without the binding attributes, matching what LoadViewAttributes
        /// reads.
        /// </summary>
        internal override void SaveViewAttributes(XmlWriter writer)
        {
            base.SaveViewAttributes(writer);
            if (ShouldSerializeAngle())
            {
                writer.WriteAttributeString("angle", Angle.ToString(CultureInfo.InvariantCulture));
            }
            if (ShouldSerializePosition())
            {
                writer.WriteAttributeString("position", Position.ToString(CultureInfo.InvariantCulture));
            }
            XmlUtil.Write(writer, "length", Length, 14d);
            XmlUtil.Write(writer, "shapeAngle", ShapeAngle, 0d);
            if (OrthogonalAlignment != C1GaugeAlignment.Center)
            {
                writer.WriteAttributeString("orthogonalAlignment", OrthogonalAlignment.ToString());
            }
            XmlUtil.Write(writer, "orthogonalOffset", OrthogonalOffset, 0d);
            if (ShouldSerializeIsRotated())
            {
                writer.WriteAttributeString("isRotated", IsRotated.ToString());
            }
            XmlUtil.Write(writer, "imageMapName", ImageMapName, string.Empty);
            XmlUtil.Write(writer, "flipShape", FlipShape, false);
            if (Shape != C1GaugeMarkShape.Rectangle)
            {
                writer.WriteAttributeString("shape", Shape.ToString());
            }
            if (ShouldSerializeWidth())
            {
                writer.WriteAttributeString("width", Width.ToString(CultureInfo.InvariantCulture));
            }
        }

        internal override void SaveViewElements(XmlWriter writer)
        {
            base.SaveViewElements(writer);
            if (ShouldSerializeCustomShape())
            {
                CustomShape.Save(writer, "customShape");
            }
            if (ShouldSerializeBorder())
            {
                Border.Save(writer, "border");
            }
            if (ShouldSerializeFilling())
            {
                Filling.Save(writer, "filling");
            }
            if (ShouldSerializeGradient())
            {
                Gradient.Save(writer, "gradient");
            }
            if (ShouldSerializeCustomImage())
            {
                CustomImage.Save(writer, "customImage");
            }
            if (ShouldSerializeValueImages())
            {
                writer.WriteStartElement("valueImages");
                foreach (C1GaugeValueImage item in ValueImages)
                {
                    // SaveView writes the element that LoadViewElements later matches by view tag.
                    item.SaveView(writer);
                }
                writer.WriteEndElement();
            }
        }

        internal override C1GaugeDecorator CreateInstance()
        {
            return new C1GaugeSingleMark();
        }

        /// <summary>
        /// The cast throws if d is not a C1GaugeSingleMark. Fields are assigned directly instead of
        /// through the setters, so no Redraw happens per field and the Shape setter does not reload
        /// the outline; the copied CustomShape settings supply it.
        /// </summary>
        internal override void CopySettingsFrom(C1GaugeDecorator d)
        {
            base.CopySettingsFrom(d);
            C1GaugeSingleMark s = (C1GaugeSingleMark)d;
            _angle = s._angle;
            _position = s._position;
            _value = s._value;
            _pointerIndex = s._pointerIndex;
            _immediateUpdate = s._immediateUpdate;
            _sequenceNo = s._sequenceNo;
            _length = s._length;
            _shapeAngle = s._shapeAngle;
            _orthogonalAlignment = s._orthogonalAlignment;
            _orthogonalOffset = s._orthogonalOffset;
            _isRotated = s._isRotated;
            _imageMapName = s._imageMapName;
            _flipShape = s._flipShape;
            _shape = s._shape;
            // Sub-objects are copied into this mark's own instances, so each mark keeps its own
            // border, filling, gradient, image and shape objects.
            _customShape.CopySettingsFrom(s._customShape);
            _border.CopySettingsFrom(s._border);
            _filling.CopySettingsFrom(s._filling);
            _gradient.CopySettingsFrom(s._gradient);
            _customImage.CopySettingsFrom(s._customImage);
            // Each value image is cloned before it is added, so the two marks never share an item.
            foreach (C1GaugeValueImage vi in s._valueImages)
            {
                _valueImages.Add((C1GaugeValueImage)((ICloneable)vi).Clone());
            }
        }

        /// <summary>
        /// Hides properties that have no effect for the current owner: Angle and IsRotated on
        /// linear gauges, Position on radial gauges, and ValueImages once an image map name is set.
        /// </summary>
        internal override bool IsPropertyBrowsable(string name)
        {
            if (name == "Angle" || name == "IsRotated")
            {
                if (Owner is C1LinearGauge)
                {
                    return false;
                }
            }
            if (name == "Position" && Owner is C1RadialGauge)
            {
                return false;
            }
            if (_imageMapName.Length > 0 && name == "ValueImages")
            {
                return false;
            }
            return base.IsPropertyBrowsable(name);
        }

        #region ICustomShapeOwner Members

        bool ICustomShapeOwner.IsCustomShape
        {
            get
            {
                return Shape == C1GaugeMarkShape.Custom;
            }
            set
            {
                // The assigned value is ignored and the field is set to Custom directly. This
                // skips the Shape setter, so the outline is not reset; the CustomShape setter
                // relies on that before it copies new outline settings in.
                _shape = C1GaugeMarkShape.Custom;
            }
        }

        bool ICustomShapeOwner.FlipShape
        {
            get
            {
                return FlipShape;
            }
        }

        #endregion

        #region IGaugeBrushOwner Members

        C1GaugeFilling IGaugeBrushOwner.Filling
        {
            get
            {
                return Filling;
            }
        }

        C1GaugeGradient IGaugeBrushOwner.Gradient
        {
            get
            {
                return Gradient;
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Specifies the angle, relative to the Gauge origin, where the tick mark should appear
        /// (for radial Gauges only).
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1GaugeSingleMark.Angle", "Specifies the angle relative to the Gauge pointer origin where the tick mark should appear (for radial Gauges only).")]
        public double Angle
        {
            get
            {
                return _angle;
            }
            set
            {
                // Because NaN never equals NaN, assigning NaN while the angle is already NaN still
                // passes this test and triggers a Redraw.
                if (_angle != value)
                {
                    _angle = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Determines whether the Angle property should be persisted.
        /// </summary>
        /// <returns>true if the property value has changed from its default; otherwise, false.</returns>
        protected bool ShouldSerializeAngle()
        {
            // Persisted only when an angle is set and the owner is radial, the only gauge kind
            // whose renderer reads Angle.
            return !double.IsNaN(Angle) && Owner is C1RadialGauge;
        }

        /// <summary>
        /// Resets the Angle property to its default value.
        /// </summary>
        protected void ResetAngle()
        {
            Angle = double.NaN;
        }

        /// <summary>
        /// Specifies position, where the tick mark should appear (for linear Gauges only).
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1GaugeSingleMark.Position", "Specifies the fraction-based position where the tick mark should appear (for linear Gauges only).")]
        public double Position
        {
            get
            {
                return _position;
            }
            set
            {
                // As with Angle, assigning NaN over NaN still counts as a change here.
                if (_position != value)
                {
                    _position = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Determines whether the Position property should be persisted.
        /// </summary>
        /// <returns>true if the property value has changed from its default; otherwise, false.</returns>
        protected bool ShouldSerializePosition()
        {
            // Persisted only for linear owners, whose renderer alone reads Position.
            return !double.IsNaN(Position) && Owner is C1LinearGauge;
        }

        /// <summary>
        /// Resets the Position property to its default value.
        /// </summary>
        protected void ResetPosition()
        {
            Position = double.NaN;
        }

        /// <summary>
        /// Specifies the value, associated with this tick mark.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1GaugeSingleMark.Value", "Specifies the value associated with this tick mark.")]
        [DefaultValue(double.NaN)]
        public double Value
        {
            get
            {
                return _value;
            }
            set
            {
                // A fixed Value takes priority: every reader uses the pointer only while this is
                // NaN.
                if (_value != value)
                {
                    _value = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Index of a pointer that gives the value for the tick mark.
        /// Pass large index to bind to the main pointer.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1GaugeSingleMark.PointerIndex", "Index of a Pointer that gives the value for the tick mark (large index binds to the main Pointer).")]
        [DefaultValue(-1)]
        public int PointerIndex
        {
            get
            {
                return _pointerIndex;
            }
            set
            {
                // Any int is stored; negative values simply turn off pointer binding wherever
                // PointerIndex >= 0 is tested.
                if (_pointerIndex != value)
                {
                    _pointerIndex = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Indicates whether the bound tick mark should ignore the pointer's sweep time.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1GaugeSingleMark.ImmediateUpdate", "Indicates whether the bound tick mark should ignore the Pointer's sweep time.")]
        [DefaultValue(false)]
        public bool ImmediateUpdate
        {
            get
            {
                return _immediateUpdate;
            }
            set
            {
                // Passed to GetPointerValue and returned by ShouldIgnoreSweepTime; it has an
                // effect only while the mark is bound to a pointer.
                if (_immediateUpdate != value)
                {
                    _immediateUpdate = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Specifies the sequence number. Set to -1 to ignore the order of this tick mark.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1GaugeSingleMark.SequenceNo", "Specifies the sequence number (set to -1 to ignore the order of this tick mark).")]
        [DefaultValue(-1)]
        public int SequenceNo
        {
            get
            {
                return _sequenceNo;
            }
            set
            {
                // Values below -1 are ignored without an error; for example, assigning -5 keeps
                // the previous sequence number.
                if (_sequenceNo != value && value >= -1)
                {
                    _sequenceNo = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Logical value representing the length of this tick mark.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1GaugeSingleMark.Length", "Logical value representing the length of this tick mark.")]
        [DefaultValue(14d)]
        public double Length
        {
            get
            {
                return _length;
            }
            set
            {
                // Negative lengths are ignored, and so is NaN, because NaN >= 0 is false.
                if (_length != value && value >= 0d)
                {
                    _length = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Specifies the fixed angle (in degrees) to rotate this tick mark.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1GaugeSingleMark.ShapeAngle", "Specifies the fixed angle (in degrees) to rotate this tick mark.")]
        [DefaultValue(0d)]
        public double ShapeAngle
        {
            get
            {
                return _shapeAngle;
            }
            set
            {
                // NaN is rejected, but any other value is kept as given, even 450 or -30. The
                // radial renderer reduces it with Mod360, and the linear renderer adds it to its
                // base rotation before reducing.
                if (_shapeAngle != value && !double.IsNaN(value))
                {
                    _shapeAngle = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Specifies the orthogonal alignment of the tick mark.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1GaugeSingleMark.OrthogonalAlignment", "Specifies the orthogonal alignment of the tick mark.")]
        [DefaultValue(C1GaugeAlignment.Center)]
        public C1GaugeAlignment OrthogonalAlignment
        {
            get
            {
                return _orthogonalAlignment;
            }
            set
            {
                if (_orthogonalAlignment != value)
                {
                    _orthogonalAlignment = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Specifies the logical orthogonal offset of the tick mark.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1GaugeSingleMark.OrthogonalOffset", "Specifies the logical orthogonal offset of the tick mark.")]
        [DefaultValue(0d)]
        public double OrthogonalOffset
        {
            get
            {
                return _orthogonalOffset;
            }
            set
            {
                // NaN is rejected so the offset can always be scaled and added to coordinates
                // during rendering.
                if (_orthogonalOffset != value && !double.IsNaN(value))
                {
                    _orthogonalOffset = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Indicates whether the tick mark should be rotated depending
        /// on its angle (for radial Gauges only).
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1GaugeSingleMark.IsRotated", "Indicates whether the tick mark should be rotated depending on its angle (for radial Gauges only).")]
        public bool IsRotated
        {
            get
            {
                return _isRotated;
            }
            set
            {
                // No DefaultValue attribute is declared; persistence uses ShouldSerializeIsRotated
                // and ResetIsRotated instead.
                if (_isRotated != value)
                {
                    _isRotated = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Determines whether the IsRotated property should be persisted.
        /// </summary>
        /// <returns>true if the property value has changed from its default; otherwise, false.</returns>
        protected bool ShouldSerializeIsRotated()
        {
            // Written only when turned off on a radial gauge, because true is the default and
            // linear rendering ignores this flag.
            return !IsRotated && Owner is C1RadialGauge;
        }

        /// <summary>
        /// Resets the IsRotated property to its default value.
        /// </summary>
        protected void ResetIsRotated()
        {
            IsRotated = true;
        }

        /// <summary>
        /// Indicates whether the shape of a tick mark is inverted.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1GaugeSingleMark.FlipShape", "Indicates whether the shape of a tick mark is inverted.")]
        [DefaultValue(false)]
        public bool FlipShape
        {
            get
            {
                return _flipShape;
            }
            set
            {
                if (_flipShape != value)
                {
                    _flipShape = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Selects a shape from the set of predefined mark shapes.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1GaugeSingleMark.Shape", "Selects a shape from the set of predefined mark shapes.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(C1GaugeMarkShape.Rectangle)]
        public C1GaugeMarkShape Shape
        {
            get
            {
                return _shape;
            }
            set
            {
                // Choosing Custom calls ResetShape on the outline, and this branch does not call
                // Redraw itself. Any other shape loads its predefined outline, which Width then
                // reads through CustomShape.MaxWidth.
                if (_shape != value)
                {
                    _shape = value;
                    if (value == C1GaugeMarkShape.Custom)
                    {
                        CustomShape.ResetShape();
                    }
                    else
                    {
                        CustomShape.LoadPredefinedShape(value);
                        Redraw();
                    }
                }
            }
        }

        /// <summary>
        /// Specifies the logical width of a tick mark.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1GaugeSingleMark.Width", "Specifies the logical width of a tick mark.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public double Width
        {
            get
            {
                // No separate field backs Width; it reads and writes the outline's MaxWidth, so
                // what it returns depends on the outline the current Shape loaded.
                return CustomShape.MaxWidth;
            }
            set
            {
                CustomShape.MaxWidth = value;
            }
        }

        /// <summary>
        /// Determines whether the Width property should be persisted.
        /// </summary>
        /// <returns>true if the property value has changed from its default; otherwise, false.</returns>
        protected bool ShouldSerializeWidth()
        {
            // With a custom shape the width belongs to the customShape element, so it is never
            // written as an attribute.
            return Shape != C1GaugeMarkShape.Custom && Width != 5d;
        }

        /// <summary>
        /// Resets the Width property to its default value.
        /// </summary>
        protected void ResetWidth()
        {
            Width = 5d;
        }

        /// <summary>
        /// The custom shape for this tick mark.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1GaugeSingleMark.CustomShape", "The custom shape for this tick mark.")]
        [RefreshProperties(RefreshProperties.All)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(CustomShapeExpandableConverter))]
        public C1GaugeCustomShape CustomShape
        {
            get
            {
                return _customShape;
            }
            set
            {
                // Null is ignored. The mark is switched to Custom through the interface setter,
                // which skips ResetShape, and the given settings are copied into the owned
                // instance; the passed object itself is not kept.
                if (value != null)
                {
                    ((ICustomShapeOwner)this).IsCustomShape = true;
                    _customShape.CopySettingsFrom(value);
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Determines whether the CustomShape property should be persisted.
        /// </summary>
        /// <returns>true if the property value has changed from its default; otherwise, false.</returns>
        protected bool ShouldSerializeCustomShape()
        {
            // Even a customized outline is not saved unless Shape is Custom, because predefined
            // outlines are rebuilt from Shape when loading.
            return Shape == C1GaugeMarkShape.Custom && GaugeUtil.ShouldSerializeObject(_customShape);
        }

        /// <summary>
        /// Resets the CustomShape property to its default value.
        /// </summary>
        protected void ResetCustomShape()
        {
            // Clears only the common shape name on the existing outline object.
            _customShape.CommonShapeName = string.Empty;
        }

        /// <summary>
        /// The properties of the tick mark border.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1GaugeSingleMark.Border", "The properties of the tick mark border.")]
        [RefreshProperties(RefreshProperties.All)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(BorderExpandableConverter))]
        public C1GaugeBorder Border
        {
            get
            {
                return _border;
            }
            set
            {
                // Null is ignored, and the settings are copied into the owned border, so
                // references handed out earlier stay valid.
                if (value != null)
                {
                    _border.CopySettingsFrom(value);
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Determines whether the Border property should be persisted.
        /// </summary>
        /// <returns>true if the property value has changed from its default; otherwise, false.</returns>
        protected bool ShouldSerializeBorder()
        {
            // GaugeUtil.ShouldSerializeObject decides whether the border differs enough to be
            // saved as content.
            return GaugeUtil.ShouldSerializeObject(_border);
        }

        /// <summary>
        /// Resets the Border property to its default value.
        /// </summary>
        protected void ResetBorder()
        {
            _border.CommonBorderName = string.Empty;
        }

        /// <summary>
        /// Adjusts the interior filling of a tick mark.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1GaugeSingleMark.Filling", "Adjusts the interior filling of a tick mark.")]
        [RefreshProperties(RefreshProperties.All)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(FillingExpandableConverter))]
        public C1GaugeFilling Filling
        {
            get
            {
                return _filling;
            }
            set
            {
                // Same copy-in pattern as Border: null is ignored and the owned filling object is
                // kept.
                if (value != null)
                {
                    _filling.CopySettingsFrom(value);
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Determines whether the Filling property should be persisted.
        /// </summary>
        /// <returns>true if the property value has changed from its default; otherwise, false.</returns>
        protected bool ShouldSerializeFilling()
        {
            return GaugeUtil.ShouldSerializeObject(_filling);
        }

        /// <summary>
        /// Resets the Filling property to its default value.
        /// </summary>
        protected void ResetFilling()
        {
            _filling.CommonFillingName = string.Empty;
        }

        /// <summary>
        /// Encapsulates properties of a color gradient.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1GaugeSingleMark.Gradient", "Encapsulates properties of a color gradient.")]
        [RefreshProperties(RefreshProperties.All)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(GradientExpandableConverter))]
        public C1GaugeGradient Gradient
        {
            get
            {
                return _gradient;
            }
            set
            {
                // Copies into the owned gradient object; null is ignored.
                if (value != null)
                {
                    _gradient.CopySettingsFrom(value);
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Determines whether the Gradient property should be persisted.
        /// </summary>
        /// <returns>true if the property value has changed from its default; otherwise, false.</returns>
        protected bool ShouldSerializeGradient()
        {
            return GaugeUtil.ShouldSerializeObject(_gradient);
        }

        /// <summary>
        /// Resets the Gradient property to its default value.
        /// </summary>
        protected void ResetGradient()
        {
            _gradient.CommonGradientName = string.Empty;
        }

        /// <summary>
        /// The custom image for the tick mark.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1GaugeSingleMark.CustomImage", "The custom image for the tick mark.")]
        [RefreshProperties(RefreshProperties.All)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(CustomImageExpandableConverter))]
        public C1GaugeCustomImage CustomImage
        {
            get
            {
                return _customImage;
            }
            set
            {
                // Copies into the owned custom image, which Dispose later releases; null is
                // ignored.
                if (value != null)
                {
                    _customImage.CopySettingsFrom(value);
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Determines whether the CustomImage property should be persisted.
        /// </summary>
        /// <returns>true if the property value has changed from its default; otherwise, false.</returns>
        protected bool ShouldSerializeCustomImage()
        {
            return GaugeUtil.ShouldSerializeObject(_customImage);
        }

        /// <summary>
        /// Resets the CustomImage property to its default value.
        /// </summary>
        protected void ResetCustomImage()
        {
            _customImage.CommonImageName = string.Empty;
        }

        /// <summary>
        /// Specifies the name of template for the ValueImages collection.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1GaugeSingleMark.ImageMapName", "Specifies the name of template for the ValueImages collection.")]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue("")]
        public string ImageMapName
        {
            get
            {
                return _imageMapName;
            }
            set
            {
                // Null becomes an empty string, so the Length check in IsPropertyBrowsable and the
                // ImageMaps lookups never receive null.
                if (value == null)
                {
                    value = string.Empty;
                }
                if (_imageMapName != value)
                {
                    _imageMapName = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Collection of values with their associated images.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1GaugeSingleMark.ValueImages", "Collection of values with their associated images.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ValueImageCollection ValueImages
        {
            // Read-only: callers edit this collection in place, and Dispose and LoadElements empty
            // it with ClearAndDispose.
            get
            {
                return _valueImages;
            }
        }

        /// <summary>
        /// Determines whether the ValueImages property should be persisted.
        /// </summary>
        /// <returns>true if the property value has changed from its default; otherwise, false.</returns>
        protected bool ShouldSerializeValueImages()
        {
            // An empty collection is not saved, so a file without a valueImages element loads back
            // as an empty collection.
            return _valueImages.Count > 0;
        }

        #endregion

        #region Internal behavior

        internal override double DefaultLocation
        {
            get
            {
                return 85;
            }
        }

        /// <summary>
        /// Clipping for this decorator is applied before drawing and reset after it. An owner that
        /// is neither radial nor linear draws nothing. A hit-test spot is produced only by
        /// non-shadow passes; it is clipped to the current clip and registered with the container.
        /// </summary>
        internal override void Render(Graphics g, bool shadow)
        {
            GaugeContainer container = Owner.GaugeContainer;
            container.UpdateClipping(g, Owner, null, Clippings);
            HitTestSpot spot = null;

            if (Owner is C1RadialGauge)
            {
                RenderOnRadialGauge(g, (RadialGaugePaintInfo)Owner.PaintInfo, shadow, ref spot);
            }
            else if (Owner is C1LinearGauge)
            {
                RenderOnLinearGauge(g, (LinearGaugePaintInfo)Owner.PaintInfo, shadow, ref spot);
            }

            if (spot != null)
            {
                spot.UpdateClipping(g.Clip);
                container.HotSpotList.Add(spot);
            }
            container.ResetClipping(g);
        }

        internal override bool IsBound()
        {
            // The mark counts as bound when it reads its value from a pointer, meaning
            // PointerIndex is set and Value is NaN.
            if (PointerIndex >= 0 && double.IsNaN(Value))
            {
                return true;
            }
            // Value images can bind the mark too. The map's collection is checked when ImageMaps
            // returns a map for the name, otherwise the mark's own collection.
            CommonImageMap map = Owner.ImageMaps[_imageMapName];
            if ((map != null ? map.ValueImages : _valueImages).ContainsBoundImages())
            {
                return true;
            }
            return base.IsBound();
        }

        internal override bool ShouldIgnoreSweepTime()
        {
            return ImmediateUpdate;
        }

        internal override bool IsInSequence()
        {
            // A sequence number alone is not enough; the mark also needs a fixed value or a
            // pointer binding to have something to compare.
            return (SequenceNo >= 0 && (!double.IsNaN(Value) || PointerIndex >= 0));
        }

        internal override void CountValues()
        {
            // Resolves the value the same way the renderers do and gives it to CheckValue for this
            // sequence's marks. Here the result is ignored; the renderers call CheckValue again
            // and skip the mark when it returns false.
            if (SequenceNo >= 0)
            {
                double v = Value;
                if (PointerIndex >= 0 && double.IsNaN(v))
                {
                    v = Owner.GetPointerValue(PointerIndex, ImmediateUpdate);
                }
                if (!double.IsNaN(v))
                {
                    CheckValue(Owner.PaintInfo.GetMarks(SequenceNo), v);
                }
            }
        }

        private void RenderOnRadialGauge(Graphics g, RadialGaugePaintInfo rgi, bool shadow, ref HitTestSpot spot)
        {
            // Value resolution: a fixed Value wins, and the pointer value is fetched, honoring
            // ImmediateUpdate, only when Value is NaN.
            double v = Value;
            if (PointerIndex >= 0 && double.IsNaN(v))
            {
                v = Owner.GetPointerValue(PointerIndex, ImmediateUpdate);
            }
            // A sequenced mark whose value is still NaN is not checked here; it goes on to be
            // placed by Angle or the off angle.
            if (SequenceNo >= 0 && !double.IsNaN(v) && !CheckValue(Owner.PaintInfo.GetMarks(SequenceNo), v))
            {
                return; // skip this tick mark
            }

            // determine angle
            double a = Angle;
            if (!double.IsNaN(a))
            {
                // Angle is measured from the top: with y pointing down, 270 degrees is straight
                // up, so Angle 0 points up and Angle 90 gives 360, pointing right.
                a = a + 270d;
            }
            else if (!double.IsNaN(v))
            {
                // The result of ValueToAlpha scales the sweep. For example, 0.5 with StartAngle
                // 135 and SweepAngle 270 gives 135 + 135 = 270, the top of the dial.
                a = Owner.ValueToAlpha(v) * rgi.SweepAngle + rgi.StartAngle;
            }
            else
            {
                // With neither an angle nor a value, the gauge's off angle is used; when that is
                // NaN too, the mark is not drawn.
                a = rgi.OffAngle;
                if (double.IsNaN(a))
                {
                    return; // skip this tick mark
                }
            }

            // determine location
            double x = Location * rgi.K;

            // add location depending on alignment
            x += AlignmentOffset;

            // x is the mark center's distance from the gauge center (Location scaled by K, plus
            // AlignmentOffset), and L is the scaled length. A KeepSize image replaces L below.
            double L = Length * rgi.K;

            // get the custom image
            double imgW, imgH;
            C1GaugeCustomImage img = null;
            // Only a real value can select a value image; otherwise the mark falls back to
            // CustomImage.
            if (!double.IsNaN(v))
            {
                CommonImageMap map = Owner.ImageMaps[ImageMapName];
                List<C1GaugeValueImage> list;
                if (map != null)
                {
                    list = map.ValueImages.GetItemList(this);
                }
                else
                {
                    list = ValueImages.GetItemList(this);
                }
                if (list.Count > 0)
                {
                    // Picks the last entry whose InnerValue is at or below v, starting from
                    // list[0] even when v is below it. With values 0, 50 and 80, v = 60 picks the
                    // second entry, v = 90 the third, and v = -5 the first.
                    img = list[0].InnerCustomImage;
                    if (list.Count > 1)
                    {
                        int i = 1;
                        C1GaugeValueImage vi = list[1];
                        while (v >= vi.InnerValue)
                        {
                            i++;
                            img = vi.InnerCustomImage;
                            if (i >= list.Count)
                            {
                                break;
                            }
                            vi = list[i];
                        }
                    }
                }
            }
            // With no value image, the mark's own CustomImage is used, unless its CommonImageName
            // resolves to a common image, which then takes its place.
            if (img == null)
            {
                img = CustomImage;
                CommonImage comImage = Owner.GetCommonImage(img.CommonImageName);
                if (comImage != null)
                {
                    img = comImage.CustomImage;
                }
            }
            // valid is true when an image is available. An image whose size comes out as zero in
            // either direction skips the mark entirely instead of falling back to the shape.
            bool valid = img.GetImageSize(rgi.K, out imgW, out imgH);
            if (valid)
            {
                if (imgW == 0d || imgH == 0d)
                {
                    return; // skip this tick mark
                }
            }

            // determine angle of the shape of mark
            double shapeA = GaugeUtil.Mod360(ShapeAngle);

            // determine angle of mark rotation
            double aa;
            // Without rotation, the mark keeps only ShapeAngle. With rotation, adding 90 turns its
            // length along the radius: at the top (a = 270) with ShapeAngle 0, aa = 360, which
            // reduces to 0, leaving the shape upright.
            if (!IsRotated)
            {
                aa = shapeA;
            }
            else
            {
                aa = GaugeUtil.Mod360(a + shapeA + 90d);
            }

            // aa stays in degrees for RotateTransform, while a becomes radians for Math.Cos,
            // Math.Sin and Math.Atan2 below.
            a *= Math.PI / 180d;

            // target point
            double hX, hY;

            C1GaugeAlignment invO, invA;

            // manage the alignment of the mark in respect to the gauge's origin
            invO = Alignment;
            invA = OrthogonalAlignment;
            // aox is the sideways offset across the radius. For a negative sweep it is negated and
            // iI is set, so the In and Out choices below mirror with the direction of increasing
            // value.
            double aox = OrthogonalOffset * rgi.K;
            bool iI = false;
            if (rgi.SweepAngle < 0d)
            {
                aox = -aox;
                iI = true;
            }
            // The target point starts at the gauge center; the shadow pass shifts this base point,
            // moving the whole mark.
            hX = rgi.PX; hY = rgi.PY;
            if (shadow)
            {
                hX += Shadow.OffsetXInt;
                hY += Shadow.OffsetYInt;
            }

            GraphicsPath fp = null;
            RectangleD r = new RectangleD();
            if (valid)
            {
                // The image rectangle is centered on the origin. KeepSize uses the image's size
                // and replaces L, while KeepAspectRatio derives the width from L; for example, L =
                // 20 with a 10x40 image gives width 5. Otherwise the width is the scaled Width.
                if (img.KeepSize)
                {
                    L = imgH;
                    r.Width = imgW;
                }
                else if (img.KeepAspectRatio)
                {
                    r.Width = L * imgW / imgH;
                }
                else
                {
                    r.Width = Width * rgi.K;
                }
                r.Height = L;
                r.X = -r.Width * 0.5;
                r.Y = -L * 0.5;
            }
            else
            {
                // Without an image the outline path is built along the length from -L/2 to L/2.
                // The alignment and the size check below read r after this call.
                fp = CustomShape.CreatePath(r, -L * 0.5, L, rgi.K);
            }

            // continue alignment only when necessary
            if (invO != C1GaugeAlignment.Center || invA != C1GaugeAlignment.Center)
            {
                // fB marks the general case, in which the alignment vector must be rotated by the
                // shape angle instead of being applied along the axes.
                bool fB = false;
                if (IsRotated)
                {
                    // At 0 or 180 degrees the rectangle's width lies across the radius and its
                    // length along it. r.X and r.Y are minus half the width and minus half the
                    // length, so for L = 20, Out adds 10 to x, moving the inner edge onto the
                    // location, and In subtracts 10.
                    if (shapeA == 0d || shapeA == 180d)
                    {
                        if (invA == C1GaugeAlignment.Out)
                        {
                            aox += iI ? r.X : -r.X;
                        }
                        else if (invA == C1GaugeAlignment.In)
                        {
                            aox += iI ? -r.X : r.X;
                        }
                        if (invO == C1GaugeAlignment.Out)
                        {
                            x -= r.Y;
                        }
                        else if (invO == C1GaugeAlignment.In)
                        {
                            x += r.Y;
                        }
                    }
                    else if (shapeA == 270d || shapeA == 90d)
                    {
                        // At 90 or 270 degrees the shape lies across the radius, so the width and
                        // length roles swap.
                        if (invA == C1GaugeAlignment.Out)
                        {
                            aox += iI ? r.Y : -r.Y;
                        }
                        else if (invA == C1GaugeAlignment.In)
                        {
                            aox += iI ? -r.Y : r.Y;
                        }
                        if (invO == C1GaugeAlignment.Out)
                        {
                            x -= r.X;
                        }
                        else if (invO == C1GaugeAlignment.In)
                        {
                            x += r.X;
                        }
                    }
                    else
                    {
                        // Rotated marks at other shape angles, and every unrotated mark, take the
                        // general path.
                        fB = true;
                    }
                }
                else
                {
                    fB = true;
                }
                if (fB)
                {
                    // all other cases
                    double cox = 0, coy = 0, w;
                    // Builds the offset (cox, coy) in the mark's own frame from the half extents,
                    // using the same In and Out signs as above.
                    if (invA == C1GaugeAlignment.Out)
                    {
                        cox = iI ? r.X : -r.X;
                    }
                    else if (invA == C1GaugeAlignment.In)
                    {
                        cox = iI ? -r.X : r.X;
                    }
                    if (invO == C1GaugeAlignment.Out)
                    {
                        coy = r.Y;
                    }
                    else if (invO == C1GaugeAlignment.In)
                    {
                        coy = -r.Y;
                    }
                    w = Math.Sqrt(cox * cox + coy * coy);
                    // Rotates the offset by the shape angle. Asin gives its angle, mirrored for
                    // negative cox, then shapeA is added and the vector rebuilt: (3, 4) with
                    // shapeA 90 goes from about 53.13 to 143.13 degrees, giving (-4, 3).
                    if (shapeA != 0d && w > 0d)
                    {
                        double fa = Math.Asin(coy / w);
                        if (cox < 0d)
                        {
                            fa = Math.PI - fa;
                        }
                        fa = (fa * (180d / Math.PI) + shapeA) * (Math.PI / 180d);
                        cox = Math.Cos(fa) * w;
                        coy = Math.Sin(fa) * w;
                    }
                    // Rotated marks apply the offset as sideways and radial parts; unrotated marks
                    // apply it directly to the screen point.
                    if (IsRotated)
                    {
                        aox += cox;
                        x -= coy;
                    }
                    else
                    {
                        hX += cox;
                        hY += coy;
                    }
                }
            }
            // A zero-size rectangle, for example from an empty outline, draws nothing and
            // registers no hit spot.
            if (r.Width > 0d && r.Height > 0d)
            {
                // The sideways offset is folded into polar form: x = 100 with aox = 10 turns the
                // angle by Atan2(10, 100), about 5.71 degrees, and moves the distance to about
                // 100.5.
                if (aox != 0d)
                {
                    a += Math.Atan2(aox, x);
                    x = Math.Sqrt(x * x + aox * aox);
                }

                // calculate target point for the mark
                hX += Math.Cos(a) * x;
                // hX and hY are now the center of the mark, and the graphics origin is moved there
                // before rotating.
                hY += Math.Sin(a) * x;

                // draw the tick mark
                g.TranslateTransform((float)hX, (float)hY);
                // Translating first and then rotating turns the mark about its own center, since r
                // and the path are centered on the origin.
                g.RotateTransform((float)aa);
                if (valid)
                {
                    if (shadow)
                    {
                        // The shadow pass draws the image with the shadow opacity and never
                        // creates a hit spot.
                        GaugeUtil.DrawImageShadow(g, img, r, Shadow.OpacityInt);
                    }
                    else
                    {
                        g.DrawImage(img.InnerImage, r.ToRectangleF());
                        if (IsHitTestable())
                        {
                            // The hit region is built in the mark's local coordinates and given
                            // the same translate and rotate as the drawing. The spot therefore
                            // stays correct after ResetTransform.
                            Matrix m = new Matrix();
                            m.Translate((float)hX, (float)hY);
                            m.Rotate((float)aa);
                            Region rg = new Region(r.ToRectangleF());
                            rg.Transform(m);
                            m.Dispose();
                            spot = new HitTestSpot(this);
                            spot.AppendRegion(rg);
                            rg.Dispose();
                        }
                    }
                }
                else
                {
                    // custom mark shape
                    Brush b = null;
                    // The shadow of an outline is a plain fill in the shadow color, with no border
                    // and no hit spot.
                    if (shadow)
                    {
                        b = new SolidBrush(Shadow.ColorInt);
                        g.FillPath(b, fp);
                        b.Dispose();
                    }
                    else
                    {
                        C1GaugeValueColor vc = null;
                        // Value colors apply only when there is a value and the filling is a
                        // solid, gradient or hatch brush; other brush types always use the
                        // filling's own brush.
                        if (!double.IsNaN(v))
                        {
                            C1GaugeBrushType bt = Filling.BrushType;
                            if (bt == C1GaugeBrushType.SolidColor || bt == C1GaugeBrushType.Gradient || bt == C1GaugeBrushType.Hatch)
                            {
                                ValueColorCollection vcs;
                                C1GaugeValueColorFalloff falloff = GetInnerValueColors(out vcs);
                                // GetInnerValueColors supplies both the colors and the falloff; vc
                                // ends as the last entry at or below v, and vc2 as the next one.
                                List<C1GaugeValueColor> list = vcs.GetItemList(this);
                                if (list.Count > 0)
                                {
                                    int i = 0;
                                    vc = list[0];
                                    C1GaugeValueColor vc2 = vc;
                                    ColorData prev = new ColorData(vc.ColorIntBack, 0f);
                                    ColorData prev2 = prev;
                                    double mt = 0d;
                                    // Below the first entry the loop is skipped, mt stays 0 and
                                    // list[0]'s color is used. Past the last entry the loop breaks
                                    // with vc2 equal to vc, so mt becomes 0 and the last color is
                                    // used.
                                    if (v >= vc2.InnerValue)
                                    {
                                        do
                                        {
                                            i++;
                                            vc = vc2;
                                            prev = prev2;
                                            if (i >= list.Count)
                                            {
                                                break;
                                            }
                                            vc2 = list[i];
                                            prev2 = new ColorData(vc2.ColorIntBack, 0f);
                                        }
                                        while (v >= vc2.InnerValue);
                                        // mt is the reciprocal of the gap between the two entries.
                                        // With entries at 0 and 100 and v = 25, mt = 0.01, and the
                                        // blend factor is (25 - 0) * 0.01 = 0.25.
                                        mt = (vc2.InnerValue - vc.InnerValue);
                                        if (mt != 0d)
                                        {
                                            mt = 1d / mt;
                                        }
                                    }
                                    // With falloff None, or two entries at the same value, the
                                    // lower entry's color is used unblended.
                                    if (falloff == C1GaugeValueColorFalloff.None || mt == 0d)
                                    {
                                        i = vc.ColorIntBack.ToArgb();
                                    }
                                    else
                                    {
                                        i = prev.BlendRich((float)((v - vc.InnerValue) * mt), prev2, falloff);
                                    }
                                    // The brush is built from the chosen ARGB value and the
                                    // rectangle, so a gradient filling still spans the mark.
                                    b = Filling.CreateBrush(r, i);
                                }
                            }
                        }
                        // vc stays null when no value color applied, including an empty list, and
                        // then the filling's usual brush is used.
                        if (vc == null)
                        {
                            b = Filling.CreateBrush(r);
                        }
                        if (b != null)
                        {
                            g.FillPath(b, fp);
                            b.Dispose();
                        }

                        // The pen width scales with K; a null pen means no border is drawn.
                        Pen p = Border.CreatePen(rgi.K);
                        if (p != null)
                        {
                            g.DrawPath(p, fp);
                            p.Dispose();
                        }
                        if (IsHitTestable())
                        {
                            Matrix m = new Matrix();
                            m.Translate((float)hX, (float)hY);
                            m.Rotate((float)aa);
                            Region rg = new Region(fp);
                            rg.Transform(m);
                            m.Dispose();
                            spot = new HitTestSpot(this);
                            spot.AppendRegion(rg);
                            rg.Dispose();
                        }
                    }
                    // The path is disposed after the shadow pass and after the normal pass alike.
                    fp.Dispose();
                }
                // ResetTransform sets the identity matrix, so any transform present on g before
                // Render is also cleared.
                g.ResetTransform();
            }
        }

        private void RenderOnLinearGauge(Graphics g, LinearGaugePaintInfo lgi, bool shadow, ref HitTestSpot spot)
        {
            // Same value resolution and sequence check as the radial renderer.
            double v = Value;
            if (PointerIndex >= 0 && double.IsNaN(v))
            {
                v = Owner.GetPointerValue(PointerIndex, ImmediateUpdate);
            }
            if (SequenceNo >= 0 && !double.IsNaN(v) && !CheckValue(Owner.PaintInfo.GetMarks(SequenceNo), v))
            {
                return; // skip this tick mark
            }

            // determine position
            double p = Position;
            if (!double.IsNaN(p))
            {
                // Position is a fraction of the axis: 0.25 on an axis of length 200 starting at 10
                // gives 10 + 50 = 60.
                p = p * lgi.AxisLength + lgi.AxisStart;
            }
            else if (!double.IsNaN(v))
            {
                // Value placement uses the ValueToAlpha result along the axis in the same way.
                p = Owner.ValueToAlpha(v) * lgi.AxisLength + lgi.AxisStart;
            }
            else
            {
                // With neither a position nor a value, the gauge's off position is used; when that
                // is NaN, the mark is skipped.
                p = lgi.OffPosition;
                if (double.IsNaN(p))
                {
                    return; // skip this tick mark
                }
            }

            // get the custom image
            double imgW, imgH;
            // Image selection matches the radial renderer: the last value image at or below v,
            // otherwise CustomImage or its common image.
            C1GaugeCustomImage img = null;
            if (!double.IsNaN(v))
            {
                CommonImageMap map = Owner.ImageMaps[ImageMapName];
                List<C1GaugeValueImage> list;
                if (map != null)
                {
                    list = map.ValueImages.GetItemList(this);
                }
                else
                {
                    list = ValueImages.GetItemList(this);
                }
                if (list.Count > 0)
                {
                    img = list[0].InnerCustomImage;
                    if (list.Count > 1)
                    {
                        int i = 1;
                        C1GaugeValueImage vi = list[1];
                        while (v >= vi.InnerValue)
                        {
                            i++;
                            img = vi.InnerCustomImage;
                            if (i >= list.Count)
                            {
                                break;
                            }
                            vi = list[i];
                        }
                    }
                }
            }
            if (img == null)
            {
                img = CustomImage;
                CommonImage comImage = Owner.GetCommonImage(img.CommonImageName);
                if (comImage != null)
                {
                    img = comImage.CustomImage;
                }
            }
            // Image size and all lengths on this gauge are scaled by lgi.Kabs, while Location
            // below uses lgi.K.
            bool valid = img.GetImageSize(lgi.Kabs, out imgW, out imgH);
            if (valid)
            {
                if (imgW == 0d || imgH == 0d)
                {
                    return; // skip this tick mark
                }
            }

            // determine angle of mark/shape rotation
            double shapeA = ShapeAngle;
            // Base rotation follows the orientation: +90 for a vertical axis (+270 when
            // YAxisInverted), +180 for a horizontal one, and none when inverted. ShapeAngle 0 on a
            // plain horizontal gauge thus draws at 180.
            if (lgi.IsVertical)
            {
                if (lgi.YAxisInverted)
                {
                    shapeA = shapeA + 270d;
                }
                else
                {
                    shapeA = shapeA + 90d;
                }
            }
            else
            {
                if (lgi.YAxisInverted)
                {
                    shapeA = shapeA + 0d;
                }
                else
                {
                    shapeA = shapeA + 180d;
                }
            }
            shapeA = GaugeUtil.Mod360(shapeA); // make positive modulus

            double L = Length * lgi.Kabs;
            double x;
            double y;
            C1GaugeAlignment invO, invA;

            // manage the alignment of the mark in respect to the gauge's origin
            invO = Alignment;
            invA = OrthogonalAlignment;
            // The orthogonal offset moves the mark along the axis, mirrored when XAxisInverted; iX
            // records that for the In and Out signs.
            double aox = OrthogonalOffset * lgi.Kabs;
            bool iX = false;
            if (lgi.XAxisInverted)
            {
                aox = -aox;
                iX = true;
            }
            p += aox;
            bool iY = false;
            // The cross-axis coordinate is AlignmentOffset (mirrored when YAxisInverted) plus
            // Location scaled by K and the gauge's Base.
            double aoy = AlignmentOffset;
            if (lgi.YAxisInverted)
            {
                aoy = -aoy;
                iY = true;
            }
            aoy += Location * lgi.K + lgi.Base;
            // On a vertical gauge the axis runs along y, so the along-axis and cross-axis
            // coordinates swap.
            if (lgi.IsVertical)
            {
                x = aoy;
                y = p;
            }
            else
            {
                x = p;
                y = aoy;
            }

            // determine mark rectangle
            double w = 0d, h = 0d;
            double hX, hY;
            RectangleD r = new RectangleD();

            // target point
            if (shadow)
            {
                // The shadow pass shifts the base point by the shadow offset before alignment is
                // added.
                hX = x + Shadow.OffsetXInt;
                hY = y + Shadow.OffsetYInt;
            }
            else
            {
                hX = x;
                hY = y;
            }

            GraphicsPath fp = null;
            if (valid)
            {
                // Sizing rules match the radial renderer but use Kabs.
                if (img.KeepSize)
                {
                    L = imgH;
                    r.Width = imgW;
                }
                else if (img.KeepAspectRatio)
                {
                    r.Width = L * imgW / imgH;
                }
                else
                {
                    r.Width = Width * lgi.Kabs;
                }
                r.Height = L;
                r.X = -r.Width * 0.5;
                r.Y = -L * 0.5;
            }
            else
            {
                fp = CustomShape.CreatePath(r, -L * 0.5, L, lgi.Kabs);
            }

            // continue alignment only when necessary
            if (invO != C1GaugeAlignment.Center || invA != C1GaugeAlignment.Center)
            {
                // w and h are screen-space shifts from the half extents, with their roles chosen
                // by orientation. addRots marks shape angles that are not multiples of 90, whose
                // shift must be rotated.
                bool addRots = false;
                if (lgi.IsVertical)
                {
                    // A vertical axis at 0 or 180 degrees: the length is along x and the width
                    // along y.
                    if (shapeA == 0d || shapeA == 180d)
                    {
                        if (invA == C1GaugeAlignment.Out)
                        {
                            h = iX ? r.Y : -r.Y;
                        }
                        else if (invA == C1GaugeAlignment.In)
                        {
                            h = iX ? -r.Y : r.Y;
                        }
                        if (invO == C1GaugeAlignment.Out)
                        {
                            w = iY ? r.X : -r.X;
                        }
                        else if (invO == C1GaugeAlignment.In)
                        {
                            w = iY ? -r.X : r.X;
                        }
                    }
                    else
                    {
                        if (invA == C1GaugeAlignment.Out)
                        {
                            h = iX ? r.X : -r.X;
                        }
                        else if (invA == C1GaugeAlignment.In)
                        {
                            h = iX ? -r.X : r.X;
                        }
                        if (invO == C1GaugeAlignment.Out)
                        {
                            w = iY ? r.Y : -r.Y;
                        }
                        else if (invO == C1GaugeAlignment.In)
                        {
                            w = iY ? -r.Y : r.Y;
                        }
                        // At 90 or 270 the rectangle already lines up with the screen axes, so no
                        // rotation of the shift is needed.
                        if (shapeA != 90d && shapeA != 270d)
                        {
                            addRots = true;
                        }
                    }
                }
                else
                {
                    // A horizontal axis at 90 or 270 degrees: the width and length swap relative
                    // to the case below.
                    if (shapeA == 90d || shapeA == 270d)
                    {
                        if (invA == C1GaugeAlignment.Out)
                        {
                            w = iX ? r.Y : -r.Y;
                        }
                        else if (invA == C1GaugeAlignment.In)
                        {
                            w = iX ? -r.Y : r.Y;
                        }
                        if (invO == C1GaugeAlignment.Out)
                        {
                            h = iY ? r.X : -r.X;
                        }
                        else if (invO == C1GaugeAlignment.In)
                        {
                            h = iY ? -r.X : r.X;
                        }
                    }
                    else
                    {
                        if (invA == C1GaugeAlignment.Out)
                        {
                            w = iX ? r.X : -r.X;
                        }
                        else if (invA == C1GaugeAlignment.In)
                        {
                            w = iX ? -r.X : r.X;
                        }
                        if (invO == C1GaugeAlignment.Out)
                        {
                            h = iY ? r.Y : -r.Y;
                        }
                        else if (invO == C1GaugeAlignment.In)
                        {
                            h = iY ? -r.Y : r.Y;
                        }
                        if (shapeA != 0d && shapeA != 180d)
                        {
                            addRots = true;
                        }
                    }
                }
                if (addRots)
                {
                    // all other cases
                    double d = Math.Sqrt(w * w + h * h);
                    if (d > 0d)
                    {
                        double fa = Math.Asin(h / d);
                        if (w < 0d)
                        {
                            fa = Math.PI - fa;
                        }
                        fa = (fa * (180d / Math.PI) + ShapeAngle) * (Math.PI / 180d);
                        w = Math.Cos(fa) * d;
                        h = Math.Sin(fa) * d;
                    }
                }
            }
            if (r.Width > 0d && r.Height > 0d)
            {
                // Unlike the radial case, alignment is applied as a screen offset to the final
                // center before the translate and rotate.
                float xx = (float)(hX + w);
                float yy = (float)(hY + h);
                g.TranslateTransform(xx, yy);
                // One rotation by shapeA covers both orientation and ShapeAngle; there is no
                // IsRotated handling on linear gauges.
                g.RotateTransform((float)shapeA);
                if (valid)
                {
                    if (shadow)
                    {
                        GaugeUtil.DrawImageShadow(g, img, r, Shadow.OpacityInt);
                    }
                    else
                    {
                        // The hit region below repeats the same translate and rotate so it matches
                        // the drawn image.
                        g.DrawImage(img.InnerImage, r.ToRectangleF());
                        if (IsHitTestable())
                        {
                            Matrix m = new Matrix();
                            m.Translate(xx, yy);
                            m.Rotate((float)shapeA);
                            Region rg = new Region(r.ToRectangleF());
                            rg.Transform(m);
                            m.Dispose();
                            spot = new HitTestSpot(this);
                            spot.AppendRegion(rg);
                            rg.Dispose();
                        }
                    }
                }
                else
                {
                    Brush b = null;
                    if (shadow)
                    {
                        b = new SolidBrush(Shadow.ColorInt);
                        g.FillPath(b, fp);
                        b.Dispose();
                    }
                    else
                    {
                        C1GaugeValueColor vc = null;
                        if (!double.IsNaN(v))
                        {
                            // Value-color blending is identical to the radial renderer: the entry
                            // at or below v, the next entry, and a reciprocal gap used as the
                            // blend scale.
                            C1GaugeBrushType bt = Filling.BrushType;
                            if (bt == C1GaugeBrushType.SolidColor || bt == C1GaugeBrushType.Gradient || bt == C1GaugeBrushType.Hatch)
                            {
                                ValueColorCollection vcs;
                                C1GaugeValueColorFalloff falloff = GetInnerValueColors(out vcs);
                                List<C1GaugeValueColor> list = vcs.GetItemList(this);
                                if (list.Count > 0)
                                {
                                    int i = 0;
                                    vc = list[0];
                                    C1GaugeValueColor vc2 = vc;
                                    ColorData prev = new ColorData(vc.ColorIntBack, 0f);
                                    ColorData prev2 = prev;
                                    double mt = 0d;
                                    if (v >= vc2.InnerValue)
                                    {
                                        do
                                        {
                                            i++;
                                            vc = vc2;
                                            prev = prev2;
                                            if (i >= list.Count)
                                            {
                                                break;
                                            }
                                            vc2 = list[i];
                                            prev2 = new ColorData(vc2.ColorIntBack, 0f);
                                        }
                                        while (v >= vc2.InnerValue);
                                        mt = (vc2.InnerValue - vc.InnerValue);
                                        if (mt != 0d)
                                        {
                                            mt = 1d / mt;
                                        }
                                    }
                                    // The same fallbacks hold: falloff None or a zero gap gives
                                    // the lower entry's color without blending.
                                    if (falloff == C1GaugeValueColorFalloff.None || mt == 0d)
                                    {
                                        i = vc.ColorIntBack.ToArgb();
                                    }
                                    else
                                    {
                                        i = prev.BlendRich((float)((v - vc.InnerValue) * mt), prev2, falloff);
                                    }
                                    b = Filling.CreateBrush(r, i);
                                }
                            }
                        }
                        // Without a matching value color, the filling's usual brush is used.
                        if (vc == null)
                        {
                            b = Filling.CreateBrush(r);
                        }
                        if (b != null)
                        {
                            g.FillPath(b, fp);
                            b.Dispose();
                        }

                        // The border pen scales by Kabs, matching the outline size.
                        Pen pp = Border.CreatePen(lgi.Kabs);
                        if (pp != null)
                        {
                            g.DrawPath(pp, fp);
                            pp.Dispose();
                        }
                        // The hit region uses the same translate and rotate as the drawing, so it
                        // remains valid after the transform reset.
                        if (IsHitTestable())
                        {
                            Matrix m = new Matrix();
                            m.Translate(xx, yy);
                            m.Rotate((float)shapeA);
                            Region rg = new Region(fp);
                            rg.Transform(m);
                            m.Dispose();
                            spot = new HitTestSpot(this);
                            spot.AppendRegion(rg);
                            rg.Dispose();
                        }
                    }
                    // The path is released after both the shadow pass and the normal pass.
                    fp.Dispose();
                }
                // The transform is reset to identity once the mark is drawn.
                g.ResetTransform();
            }
        }

        #endregion
    }
}
