/*
 * Provides the settings shared by a chart field's data labels: content text, border and
 * connecting-line flags, an offset, and two ChartStyle objects for the text and the border. The
 * owner is fixed at construction, and its font seeds both styles. Setters store changed values and
 * raise OnPropertyChanged, while the ShouldSerialize and Reset members compare against and restore
 * the defaults. A generic props table writes and reads these values by name, and derived labels
 * can extend it. CopyTo pushes the settings onto a document-side DataLabelBase.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using C1.Chart;
using SmartAssembly.Attributes;
using C1.Win.Document;
using C1.Win.Document.Serialization;

namespace C1.Win.FlexReport.FlexChart
{
    /// <summary>
    /// Represents settings of data labels.
    /// </summary>
    public abstract class DataLabelBase : ChartObject, IStyleOwner
    {
        #region Fields
        /// <summary>
        /// These defaults are used by the field initializers, the DefaultValue attributes, the
        /// writers and Reset. A property counts as set only when it differs from its default.
        /// </summary>
        private const bool c_DefBorder = false;
        private const bool c_DefConnectingLine = false;
        private const double c_DefOffset = 0.0;

        private string _content;
        private bool _border = c_DefBorder;
        private bool _connectingLine = c_DefConnectingLine;
        private double _offset = c_DefOffset;
        /// <summary>
        /// Both styles are created once in the constructor and never replaced. Reset, AssignFrom
        /// and reading all change the existing instances, so references to them held elsewhere stay
        /// valid.
        /// </summary>
        private ChartStyle _style;
        private ChartStyle _borderStyle; 
        #endregion Fields

        /// <summary>
        /// The owner must not be null, because its Font is read for both styles; a null owner
        /// throws NullReferenceException here.
        /// </summary>
        internal DataLabelBase(FlexChartFieldBase owner)
        {
            this.Owner = owner;
            _style = new ChartStyle(this, owner.Font);
            _borderStyle = new ChartStyle(this, owner.Font);
        }

        #region Style Serialization
        /// <summary>
        /// Null and empty content both count as unset, so an empty string is not written, and after
        /// a save and reload the content is null.
        /// </summary>
        [ObfuscationAttribute(Exclude = true)]
        [DoNotObfuscateAttribute]
        internal bool ShouldSerializeContent()
        {
            return !string.IsNullOrEmpty(_content);
        }

        [ObfuscationAttribute(Exclude = true)]
        [DoNotObfuscateAttribute]
        internal void ResetContent()
        {
            _content = null;
        }

        /// <summary>
        /// The style checks delegate to ChartStyle, which decides for itself what differs from its
        /// defaults.
        /// </summary>
        [ObfuscationAttribute(Exclude = true)]
        [DoNotObfuscateAttribute]
        internal bool ShouldSerializeStyle()
        {
            return _style.ShouldSerialize();  
        }

        [ObfuscationAttribute(Exclude = true)]
        [DoNotObfuscateAttribute]
        internal void ResetStyle()
        {
            _style.Reset();  
        }

        [ObfuscationAttribute(Exclude = true)]
        [DoNotObfuscateAttribute]
        internal bool ShouldSerializeBorderStyle()
        {
            return _borderStyle.ShouldSerialize();
        }

        [ObfuscationAttribute(Exclude = true)]
        [DoNotObfuscateAttribute]
        internal void ResetBorderStyle()
        {
            _borderStyle.Reset();
        }

        /// <summary>
        /// Virtual so that a derived label can add its own fields, as DataLabel does with its
        /// position. Returns true when any value here differs from its default.
        /// </summary>
        [ObfuscationAttribute(Exclude = true)]
        [DoNotObfuscateAttribute]
        internal virtual bool ShouldSerialize()
        {
            return  ShouldSerializeContent()
                    || _border != c_DefBorder
                    || _connectingLine != c_DefConnectingLine
                    || _offset != c_DefOffset
                    || _style.ShouldSerialize()
                    || _borderStyle.ShouldSerialize();
        }

        /// <summary>
        /// Restores every field to its default. The two styles are reset in place rather than
        /// recreated.
        /// </summary>
        [ObfuscationAttribute(Exclude = true)]
        [DoNotObfuscateAttribute]
        internal virtual void Reset()
        {
            ResetContent();
            _border = c_DefBorder;
            _connectingLine = c_DefConnectingLine;
            _offset = c_DefOffset;
            _style.Reset();
            _borderStyle.Reset();
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>
        /// One static table serves this type. It is generic on T so that a derived label's table
        /// can inherit these registrations and add its own.
        /// </summary>
        private static readonly PropsTable<DataLabelBase> s_PropsTable = new PropsTable<DataLabelBase>();
        internal class PropsTable<T> : C1PropsTable<T> where T : DataLabelBase
        {
            private const string c_Content = "Content";
            private const string c_Border = "Border";
            private const string c_ConnectingLine = "ConnectingLine";
            private const string c_Offset = "Offset";
            private const string c_Style = "Style";
            private const string c_BorderStyle = "BorderStyle";

            public PropsTable()
            {
                // Content is written only when it is non-empty. The reader assigns the field
                // directly, bypassing the setter and its notification.
                RegisterProp(c_Content,
                    (w, o) => { if (o.ShouldSerializeContent()) w.WriteString(c_Content, o._content); },
                    (r, o) => { o._content = r.ReadString(); });

                RegisterProp(c_Border,
                    (w, o) => { w.WriteBool(c_Border, o._border, c_DefBorder); },
                    (r, o) => { o._border = r.ReadBool(); });

                RegisterProp(c_ConnectingLine,
                    (w, o) => { w.WriteBool(c_ConnectingLine, o._connectingLine, c_DefConnectingLine); },
                    (r, o) => { o._connectingLine = r.ReadBool(); });

                RegisterProp(c_Offset,
                    (w, o) => { w.WriteDouble(c_Offset, o._offset, c_DefOffset); },
                    (r, o) => { o._offset = r.ReadDouble(); });

                // A style is written only when ChartStyle reports a change from its defaults. The
                // reader fills the existing style object instead of assigning a new one.
                RegisterProp(c_Style,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeStyle())
                        {
                            w.WriteObject(c_Style, o._style);
                        }
                    },
                    (r, o) => r.ReadObject(o._style));

                RegisterProp(c_BorderStyle,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeBorderStyle())
                        {
                            w.WriteObject(c_BorderStyle, o._borderStyle);
                        }
                    },
                    (r, o) => r.ReadObject(o._borderStyle));
            }
        }
        #endregion Style Serialization

        #region Overrides
        /// <summary>
        /// Assigns from specified source object.
        /// </summary>
        /// <param name="source">Source object to assign from.</param>
        public override void AssignFrom(object source)
        {
            // The direct cast throws InvalidCastException for a source that is not a
            // DataLabelBase, and a null source fails at the first field access. Fields are copied
            // with no change notification, and the styles are copied into this label's own style
            // objects.
            DataLabelBase src = (DataLabelBase)source;
            _content = src._content;
            _border = src._border;
            _connectingLine = src._connectingLine;
            _offset = src._offset;
            _style.AssignFrom(src._style);
            _borderStyle.AssignFrom(src._borderStyle);
        }

        /// <summary>
        /// Copies to <see cref="DataLabelBase"/>.
        /// </summary>
        /// <param name="dst">Destination instance.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void CopyTo(Document.FlexChart.DataLabelBase dst)
        {
            // Copies each value onto the document-side label through its setters, and copies the
            // styles into that label's Style and BorderStyle objects. Derived classes call this
            // first and then add their own values.
            dst.Border = _border;
            dst.ConnectingLine = _connectingLine;
            dst.Content = _content;
            dst.Offset = _offset;
            _style.CopyTo(dst.Style);
            _borderStyle.CopyTo(dst.BorderStyle);
        }

        /// <summary>
        /// Gets the <see cref="FlexChartFieldBase"/> that owns this object.
        /// </summary>
        public override FlexChartFieldBase Field
        {
            // Returns the owner passed at construction.
            get { return (FlexChartFieldBase)base.Owner; }
        }
        #endregion Overrides

        #region Public
        /// <summary>
        /// Specifies the content of the <see cref="FlexChartField"/>'s data labels.
        /// </summary>
        public string Content
        {
            get
            {
                return _content;
            }
            set
            {
                // An equal value returns before OnPropertyChanged. String comparison is by
                // content, so null and an empty string count as different.
                if (_content == value)
                {
                    return;
                }
                _content = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// A value indicating whether to draw a border around the <see cref="FlexChartField"/>'s data labels.
        /// </summary>
        [DefaultValue(c_DefBorder)]
        public bool Border
        {
            get
            {
                return _border;
            }
            set
            {
                if (_border == value)
                {
                    return;
                }
                _border = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// A value indicating whether to draw a line connecting the data labels to the data points.
        /// </summary>
        [DefaultValue(c_DefConnectingLine)]
        public bool ConnectingLine
        {
            get
            {
                return _connectingLine;
            }
            set
            {
                if (_connectingLine == value)
                {
                    return;
                }
                _connectingLine = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Specifies the offset of data labels from their default positions.
        /// </summary>
        [DefaultValue(c_DefOffset)]
        public double Offset
        {
            get
            {
                return _offset;
            }
            set
            {
                // Doubles are compared with ==, so assigning NaN always raises a change, because
                // NaN never equals itself.
                if (_offset == value)
                {
                    return;
                }
                _offset = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Defines the style of the <see cref="FlexChartField"/>'s data labels content rendering.
        /// </summary>
        public ChartStyle Style
        {
            // Style has only a getter: callers change the returned ChartStyle in place, and the
            // label itself never replaces it.
            get
            {
                return _style;
            }
        }
        /// <summary>
        /// Defines the style of the border drawn around of the <see cref="FlexChartField"/>'s data labels.
        /// </summary>
        public ChartStyle BorderStyle
        {
            get
            {
                return _borderStyle;
            }
        }
        #endregion Public
    }
}
