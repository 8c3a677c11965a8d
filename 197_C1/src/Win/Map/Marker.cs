/*
 * Holds the appearance settings of one map marker: caption, shape, an optional custom shape, label
 * position, label angle and size. Each setter stores a value only when it differs from the current
 * one and then calls NotifyChanges, which forwards to the owner attached through SetNotify. The
 * custom shape is attached to the marker as its notifier, so edits made inside that shape also
 * travel up through the marker. ShouldSerialize and Reset let the designer and the owning object
 * decide which values to persist and how to restore defaults.
 */
using C1.FlexMap;
using C1.Win.Map.Design;
using C1.Win.Map.Localization;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.Map
{
    /// <summary>
    /// The marker object indicating the specific point on the map.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Marker : NotifyObject, ICustomShapeHolder
    {
        private const MarkerShape DefShape = MarkerShape.None;
        private const LabelPosition DefLabelPosition = LabelPosition.Center;
        private string _caption = string.Empty;
        private MarkerShape _shape;
        private LabelPosition _labelPosition;
        private float _labelAngle;
        private CustomShape _customShape;
        /// <summary>
        /// Starts at DefaultSize, so a new marker reports ShouldSerializeSize as false. DefaultSize
        /// is static and is already set when this instance initializer runs.
        /// </summary>
        private SizeF _size = DefaultSize;
        private static readonly SizeF DefaultSize = new SizeF(10, 10);

        /// <summary>
        /// The title of this marker.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Marker.Caption", "Gets or sets the caption of this marker.")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string Caption
        {
            get
            {
                return _caption;
            }
            set
            {
                // Setters return early on an unchanged value, so listeners see only real edits.
                // The other properties of this class use the same pattern.
                if (_caption == value)
                {
                    return;
                }

                _caption = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the shape of this marker.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Marker.Shape", "Gets or sets the shape of this marker.")]
        [NotifyParentProperty(true)]
        [DefaultValue(DefShape)]
        public MarkerShape Shape
        {
            get
            {
                return _shape;
            }
            set
            {
                if (_shape == value)
                {
                    return;
                }

                _shape = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the custom shape if Shape property is Custom.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Marker.CustomShape", "Gets or sets the custom shape if Shape property is Custom.")]
        [NotifyParentProperty(true)]
        [TypeConverter(typeof(CustomShapeConverter))]
        public CustomShape CustomShape
        {
            get
            {
                return _customShape;
            }
            set
            {
                if (_customShape == value)
                {
                    return;
                }
                else
                {
                    // The old shape is detached before the swap, so it stops forwarding its
                    // changes to this marker. The new shape is then attached, so its edits reach
                    // this marker's NotifyChanges.
                    if (_customShape != null)
                    {
                        _customShape.SetNotify(null);
                    }

                    _customShape = value;
                    if (_customShape != null)
                    {
                        _customShape.SetNotify(this);
                    }


                    // A custom shape only affects rendering while Shape is Custom, so swapping it
                    // in any other mode raises no notification.
                    if (Shape == MarkerShape.Custom)
                    {
                        NotifyChanges();
                    }
                }
            }
        }

        /// <summary>
        /// ShouldSerializeCustomShape and ResetCustomShape follow the ComponentModel convention of
        /// ShouldSerialize&lt;Name&gt; and Reset&lt;Name&gt;, which the designer finds by
        /// reflection even when they are private. Any non-null custom shape is written.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeCustomShape()
        {
            return _customShape != null;
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private void ResetCustomShape()
        {
            // Goes through the setter so the old shape is detached from this marker.
            CustomShape = null;
        }


        /// <summary>
        /// Gets or sets the label position relatively to the marker.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("Marker.LabelPosition", "Gets or sets the label position relatively to the marker.")]
        [NotifyParentProperty(true)]
        [DefaultValue(DefLabelPosition)]
        public LabelPosition LabelPosition
        {
            get
            {
                return _labelPosition;
            }
            set
            {
                if (_labelPosition == value)
                {
                    return;
                }

                _labelPosition = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the label rotation angle.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("Marker.LabelAngle", "Gets or sets the label rotation angle.")]
        [NotifyParentProperty(true)]
        [DefaultValue(0f)]
        public float LabelAngle
        {
            get
            {
                return _labelAngle;
            }
            set
            {
                if (_labelAngle == value)
                {
                    return;
                }

                _labelAngle = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the size of the marker shape.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("Marker.Size", "Gets or sets the size of the marker shape.")]
        [NotifyParentProperty(true)]
        public SizeF Size
        {
            get
            {
                return _size;
            }
            set
            {
                if (_size == value)
                {
                    return;
                }

                _size = value;
                NotifyChanges();
            }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeSize()
        {
            // SizeF equality compares both dimensions. For example, (10, 10) gives false and (10,
            // 12) gives true.
            return _size != DefaultSize;
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private void ResetSize()
        {
            Size = DefaultSize;
        }

        internal virtual bool ShouldSerialize()
        {
            // Returns true as soon as any single value differs from its default, so the whole
            // marker is persisted if even one field is set.
            return _shape != MarkerShape.None ||
                _labelPosition != LabelPosition.Center ||
                _labelAngle != 0 ||
                !string.IsNullOrEmpty(_caption) ||
                ShouldSerializeSize() ||
                ShouldSerializeCustomShape();
        }

        internal virtual void Reset()
        {
            // These four fields are assigned directly, so these changes raise no notification;
            // only ResetSize and ResetCustomShape go through setters. Because _shape is already
            // None when ResetCustomShape runs, clearing the custom shape notifies nothing, and
            // only a size that actually changes produces a notification.
            _shape = MarkerShape.None;
            _labelPosition = LabelPosition.Center;
            _labelAngle = 0;
            _caption = string.Empty;
            ResetSize();
            ResetCustomShape();
        }
    }
}
