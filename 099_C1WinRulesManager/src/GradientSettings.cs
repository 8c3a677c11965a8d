/*
 * Holds the gradient rules for a styled item: a histogram color and fill mode, an icon list key,
 * and three arrays of gradient points for the histogram, the icon and the background. The internal
 * CurrentValue is the value that ItemStyle compares against these point arrays when it picks a
 * background color, an icon or a histogram fill width. Properties are written as XML attributes
 * only when they differ from their defaults, and each non-null point array is written as its own
 * wrapper element. ReadXml accepts attributes in any order but child arrays only in the order
 * WriteXml writes them. Clone copies every field, CurrentValue included, into a new instance.
 */
using System;
using SmartAssembly.Attributes;
using C1.Framework;
using System.Drawing;
using C1.Win.RulesManager.Model;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Xml;

namespace C1.Win.RulesManager
{
    /// <summary>
    /// The gradient setting.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class GradientSettings : BaseNotifyPropertyChanged, ICloneable, IXmlSerializable
    {
        /// <summary>
        /// Gets or sets the current value.
        /// </summary>
        /// <value>The current value.</value>
        internal float CurrentValue { get;set; }

        /// <summary>
        /// ItemStyle reads only the first and last entries of this array, to set the range that the
        /// histogram bar fills.
        /// </summary>
        private GradientPoint[] _histogramPoints;

        private GradientPoint[] _iconPoints;

        /// <summary>
        /// ItemStyle reads the first, middle (index Length / 2) and last entries of this array to
        /// pick a background color.
        /// </summary>
        private GradientPoint[] _backgroundPoints;

        /// <summary>
        /// Color.Empty means no histogram color; ItemStyle then draws no histogram, and WriteXml
        /// leaves the attribute out.
        /// </summary>
        private Color _histogramColor;

        private bool _isGradientHistogram;

        private IconListKey _iconKey;

        /// <summary>
        /// Gets or sets the color of the histogram.
        /// </summary>
        /// <value>The color of the histogram.</value>
        public Color HistogramColor
        {
            get
            {
                return _histogramColor;
            }
            set
            {
                SetProperty<Color>(ref _histogramColor, value, "HistogramColor");
            }
        }
        /// <summary>
        /// WriteXml also calls this, so the HistogramColor attribute is written only when a color
        /// has been set.
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeHistogramColor()
        {
            return !_histogramColor.IsEmpty;
        }

        /// <summary>
        /// Assigns the field directly instead of going through SetProperty as the setter does.
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetHistogramColor()
        {
            _histogramColor = Color.Empty;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to draw a gradient for the histogram. The default is false.
        /// </summary>
        [DefaultValue(false)]
        public bool IsGradientHistogram
        {
            get
            {
                return _isGradientHistogram;
            }
            set
            {
                SetProperty<bool>(ref _isGradientHistogram, value, "IsGradientHistogram");
            }
        }

        /// <summary>
        /// Gets or sets the icon list.
        /// </summary>
        /// <value>The icon list.</value>
        [DefaultValue(IconListKey.None)]
        public IconListKey IconList
        {
            get
            {
                return _iconKey;
            }
            set
            {
                SetProperty<IconListKey>(ref _iconKey, value, "IconList");
            }
        }

        /// <summary>
        /// Gets or sets the histogram points.
        /// </summary>
        /// <value>The histogram points.</value>
        [DefaultValue(null)]
        public GradientPoint[] HistogramPoints
        {
            get
            {
                return _histogramPoints;
            }
            set
            {
                SetProperty<GradientPoint[]>(ref _histogramPoints, value, "HistogramPoints");
            }
        }

        /// <summary>
        /// Gets or sets the icon points.
        /// </summary>
        /// <value>The icon points.</value>
        [DefaultValue(null)]
        public GradientPoint[] IconPoints
        {
            get
            {
                return _iconPoints;
            }
            set
            {
                SetProperty<GradientPoint[]>(ref _iconPoints, value, "IconPoints");
            }
        }

        /// <summary>
        /// Gets or sets the background points.
        /// </summary>
        /// <value>The background points.</value>
        [DefaultValue(null)]
        public GradientPoint[] BackgroundPoints
        {
            get
            {
                return _backgroundPoints;
            }
            set
            {
                SetProperty<GradientPoint[]>(ref _backgroundPoints, value, "BackgroundPoints");
            }
        }

        #region IXmlSerializable

        /// <summary>
        /// No schema is supplied; reading and writing rely only on ReadXml and WriteXml.
        /// </summary>
        System.Xml.Schema.XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Deserializes the condition from XML using the specified reader.
        /// </summary>
        /// <param name="reader">The XML reader.</param>
        public void ReadXml(XmlReader reader)
        {
            // Uses the runtime type name, so the reader must sit on an element of that exact name;
            // otherwise nothing is read or consumed.
            string root = GetType().Name;
            if (reader.Name != root)
            {
                return;
            }
            // Values are parsed in the forms WriteXml produces: an ARGB integer, a bool.ToString
            // value and an enum member name. A malformed value makes the parse throw. An absent
            // attribute leaves the property unchanged.
            if (reader.MoveToAttribute("HistogramColor"))
            {
                HistogramColor = Color.FromArgb(int.Parse(reader.GetAttribute("HistogramColor")));
            }
            if (reader.MoveToAttribute("IsGradientHistogram"))
            {
                IsGradientHistogram = bool.Parse(reader.GetAttribute("IsGradientHistogram"));
            }
            if (reader.MoveToAttribute("IconList"))
            {
                IconList = (IconListKey)Enum.Parse(typeof(IconListKey), reader.GetAttribute("IconList"));
            }
            // Returns from the attribute node to the element itself, so IsEmptyElement and
            // ReadStartElement see the element rather than the last attribute visited.
            reader.MoveToElement();
            // A self-closing element has only attributes, so no child arrays are read and nothing
            // more is consumed.
            if (!reader.IsEmptyElement)
            {
                reader.ReadStartElement(root);

                // Reads the array element that the serializer wrote inside each wrapper. Each
                // wrapper is matched only if it comes after the ones checked before it, in the
                // order HistogramPoints, IconPoints, BackgroundPoints.
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(GradientPoint[]));
                if (reader.IsStartElement("HistogramPoints"))
                {
                    reader.ReadStartElement("HistogramPoints");
                    HistogramPoints = (GradientPoint[])xmlSerializer.Deserialize(reader);
                    // After Deserialize has consumed the inner array element, the reader normally
                    // sits on the wrapper's end tag, which is consumed here so the next
                    // IsStartElement check sees the following sibling.
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        reader.ReadEndElement();
                    }
                }
                if (reader.IsStartElement("IconPoints"))
                {
                    reader.ReadStartElement("IconPoints");
                    IconPoints = (GradientPoint[])xmlSerializer.Deserialize(reader);
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        reader.ReadEndElement();
                    }
                }
                if (reader.IsStartElement("BackgroundPoints"))
                {
                    reader.ReadStartElement("BackgroundPoints");
                    BackgroundPoints = (GradientPoint[])xmlSerializer.Deserialize(reader);
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        reader.ReadEndElement();
                    }
                }

                // Consumes this object's own end tag, leaving the reader after the element for the
                // caller.
                if (reader.NodeType == XmlNodeType.EndElement)
                {
                    reader.ReadEndElement();
                }
            }
        }

        /// <summary>
        /// Serializes the condition to XML using the specified writer.
        /// </summary>
        /// <param name="writer">The XML writer.</param>
        public void WriteXml(XmlWriter writer)
        {
            // All attributes are written before any child element, because an XmlWriter accepts
            // attributes only before element content. The caller writes the enclosing element.
            if (ShouldSerializeHistogramColor())
            {
                writer.WriteAttributeString("HistogramColor", HistogramColor.ToArgb().ToString());
            }
            // Written only when true; on reading, an absent attribute leaves the default false.
            if (IsGradientHistogram)
            {
                writer.WriteAttributeString("IsGradientHistogram", IsGradientHistogram.ToString());
            }
            // Left out when IconList holds the enum's zero value.
            if (IconList != 0)
            {
                writer.WriteAttributeString("IconList", IconList.ToString());
            }
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(GradientPoint[]));
            // A null array writes no element, so after ReadXml the property keeps whatever value
            // it held before.
            if (HistogramPoints != null)
            {
                writer.WriteStartElement("HistogramPoints");
                xmlSerializer.Serialize(writer, HistogramPoints);
                writer.WriteEndElement();
            }

            if (IconPoints != null)
            {
                writer.WriteStartElement("IconPoints");
                xmlSerializer.Serialize(writer, IconPoints);
                writer.WriteEndElement();
            }

            if (BackgroundPoints != null)
            {
                writer.WriteStartElement("BackgroundPoints");
                xmlSerializer.Serialize(writer, BackgroundPoints);
                writer.WriteEndElement();
            }
        }

        #endregion

        #region ICloneable

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Properties are assigned through their setters on the new instance. CurrentValue is
            // copied even though WriteXml does not persist it.
            GradientSettings result = new GradientSettings();
            result.CurrentValue = this.CurrentValue;
            result.HistogramColor = this.HistogramColor;
            result.IsGradientHistogram = this.IsGradientHistogram;
            if (this.HistogramPoints != null)
            {
                // Each array is copied element by element into a new array of the same length, so
                // replacing an entry in the clone's array does not change this instance's array.
                result.HistogramPoints = new GradientPoint[this.HistogramPoints.Length];
                for (int i = 0; i < this.HistogramPoints.Length; i++ )
                {
                    result.HistogramPoints[i] = this.HistogramPoints[i];
                }
            }
            result.IconList = this.IconList;
            if (this.IconPoints != null)
            {
                result.IconPoints = new GradientPoint[this.IconPoints.Length];
                for (int i = 0; i < this.IconPoints.Length; i++)
                {
                    result.IconPoints[i] = this.IconPoints[i];
                }
            }
            if (this.BackgroundPoints != null)
            {
                result.BackgroundPoints = new GradientPoint[this.BackgroundPoints.Length];
                for (int i = 0; i < this.BackgroundPoints.Length; i++)
                {
                    result.BackgroundPoints[i] = this.BackgroundPoints[i];
                }
            }
            return result;
        }

        #endregion
    }
}
