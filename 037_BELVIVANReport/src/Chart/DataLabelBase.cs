/*
 * Shared settings for chart data labels: content text, border and connecting-line flags, an
 * offset, and two ChartStyle objects for the label and its border. The constructor ties both
 * styles to the owning field's font, and Field later reads that owner back. ShouldSerialize and
 * Reset walk the same six settings, AssignFrom copies them from another label, and CopyTo pushes
 * them onto a document-level label. The generic props table registers each setting by name, so
 * subclasses can build their own tables on top of it.
 */
using System.ComponentModel;
using System.Reflection;
using BELVIVAN.Document;
using BELVIVAN.Document.Serialization;
using SmartAssembly.Attributes;

#region NS
namespace BELVIVAN.Report.Chart
{
    public abstract class DataLabelBase : ChartObject, IStyleOwner
	{
		private const bool c_DefBorder = false;
		private const bool c_DefConnectingLine = false;
		private const double c_DefOffset = 0d;

		private string _content;
		private bool _border;
		private bool _connectingLine;
		private double _offset;
		private ChartStyle _style;
		private ChartStyle _borderStyle;

		/// <summary>
		/// owner must not be null, since its Font is read for both styles.
		/// </summary>
		internal DataLabelBase(FlexChartFieldBase owner)
		{
			Owner = owner;
            // Both styles take this label as their style owner and are never replaced, so
            // AssignFrom and reading copy into these instances.
            _style = new ChartStyle(this, owner.Font);
            _borderStyle = new ChartStyle(this, owner.Font);
		}

		#region ** ShouldSerialize*/Reset*

		/// <summary>
		/// Null or "" counts as unset, both here and in the Content writer below.
		/// </summary>
		[Obfuscation(Exclude = true), DoNotObfuscate]
		internal bool ShouldSerializeContent()
		{
			return !string.IsNullOrEmpty(_content);
		}

		[Obfuscation(Exclude = true), DoNotObfuscate]
		internal void ResetContent()
		{
			_content = null;
		}

		[Obfuscation(Exclude = true), DoNotObfuscate]
		internal bool ShouldSerializeStyle()
		{
			return _style.ShouldSerialize();
		}

		[Obfuscation(Exclude = true), DoNotObfuscate]
		internal void ResetStyle()
		{
			_style.Reset();
		}

		[Obfuscation(Exclude = true), DoNotObfuscate]
		internal bool ShouldSerializeBorderStyle()
		{
			return _borderStyle.ShouldSerialize();
		}

		[Obfuscation(Exclude = true), DoNotObfuscate]
		internal void ResetBorderStyle()
		{
			_borderStyle.Reset();
		}

		/// <summary>
		/// True if any setting differs from its default; each style decides for itself through its
		/// own ShouldSerialize. For example, setting only Offset = 2.5 makes this true.
		/// </summary>
		[Obfuscation(Exclude = true), DoNotObfuscate]
		internal virtual bool ShouldSerialize()
		{
			return
				ShouldSerializeContent() ||
				_border ||
				_connectingLine ||
				_offset != c_DefOffset ||
				_style.ShouldSerialize() ||
				_borderStyle.ShouldSerialize()
				;
		}

		/// <summary>
		/// Restores the same six settings that ShouldSerialize checks, resetting the styles in
		/// place rather than creating new ones.
		/// </summary>
		[Obfuscation(Exclude = true), DoNotObfuscate]
		internal virtual void Reset()
		{
			ResetContent();
			_border = c_DefBorder;
			_connectingLine = c_DefConnectingLine;
			_offset = c_DefOffset;
			_style.Reset();
			_borderStyle.Reset();
		}

		#endregion ** ShouldSerialize*/Reset*

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		/// <inheritdoc/>
		public override void AssignFrom(object source)
		{
            // source must be a DataLabelBase: the direct cast throws for any other type, and a
            // null source fails when its fields are read.
            DataLabelBase o = (DataLabelBase)source;
			_content = o._content;
			_border = o._border;
			_connectingLine = o._connectingLine;
			_offset = o._offset;
			// The styles are copied into this label's own ChartStyle objects, keeping the
			// instances created in the constructor.
			_style.AssignFrom(o._style);
			_borderStyle.AssignFrom(o._borderStyle);
		}

        /// <inheritdoc />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void CopyTo(BELVIVAN.Document.FlexChart.DataLabelBase dst)
        {
            // Values are set through dst's properties, and the styles are copied into dst's
            // existing Style and BorderStyle.
            dst.Border = _border;
            dst.ConnectingLine = _connectingLine;
            dst.Content = _content;
            dst.Offset = _offset;
            _style.CopyTo(dst.Style);
            _borderStyle.CopyTo(dst.BorderStyle);
        }

		/// <inheritdoc/>
		public override FlexChartFieldBase Field
		{
			get
			{
				// Casts Owner, which the constructor sets to the owning field.
				return (FlexChartFieldBase)Owner;
			}
		}
		
		/// <summary>
		/// A string value containing a content that overrides format of labels.
		/// </summary>
		public string Content
		{
			get
			{
				return _content;
			}
			set
			{
				if (_content == value)
				{
					return;
				}
				_content = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// A value indicating whether make the outline visible.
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
		/// A value indicating whether make a line between labels and symbols visible.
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
		/// A value indicating the distance between label and symbol center, in pixels (default is 0).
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
				if (_offset == value)
				{
					return;
				}
				_offset = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets an object representing a style that can be applied to labels. See <see cref="ChartStyle"/>.
		/// </summary>
		public ChartStyle Style
		{
			// Read-only: callers change the style's members rather than replacing the object.
			get
			{
				return _style;
			}
		}

		/// <summary>
		/// Gets an object representing a style that can be applied to labels border. See <see cref="ChartStyle"/>.
		/// </summary>
		public ChartStyle BorderStyle
		{
			get
			{
				return _borderStyle;
			}
		}

		#region ** PropsTable

		// serialization support

        private static readonly PropsTable<DataLabelBase> s_PropsTable = new PropsTable<DataLabelBase>();

        /// <summary>
        /// Generic over T so that a derived label type can build on these registrations;
        /// DataLabelBase itself uses the instance built with T = DataLabelBase.
        /// </summary>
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

                RegisterProp(c_Content,
                    (w, o) =>
                    {
                        // Content is written only when non-empty; otherwise a reader finds no
                        // Content entry.
                        if (o.ShouldSerializeContent())
                        {
                            w.WriteString(c_Content, o._content);
                        }
                    },
                    (r, o) =>
                    {
                        o._content = r.ReadString();
                    });

                RegisterProp(c_Border,
                    (w, o) =>
                    {
                        // The flags and the offset are written with their default constants passed
                        // alongside the value.
                        w.WriteBool(c_Border, o._border, c_DefBorder);
                    },
                    (r, o) =>
                    {
                        o._border = r.ReadBool();
                    });

                RegisterProp(c_ConnectingLine,
                    (w, o) =>
                    {
                        w.WriteBool(c_ConnectingLine, o._connectingLine, c_DefConnectingLine);
                    },
                    (r, o) =>
                    {
                        o._connectingLine = r.ReadBool();
                    });
                RegisterProp(c_Offset,
                    (w, o) =>
                    {
                        w.WriteDouble(c_Offset, o._offset, c_DefOffset);
                    },
                    (r, o) =>
                    {
                        o._offset = r.ReadDouble();
                    }
                    );

                RegisterProp(c_Style,
                    (w, o) =>
                    {
                        // A style is written only when it reports non-default state; on reading,
                        // ReadObject fills the existing style object in place.
                        if (o.ShouldSerializeStyle())
                        {
                            w.WriteObject(c_Style, o._style);
                        }
                    },
                    (r, o) =>
                    {
                        r.ReadObject(o._style);
                    }
                    );

                RegisterProp(c_BorderStyle,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeBorderStyle())
                        {
                            w.WriteObject(c_BorderStyle, o._borderStyle);
                        }
                    },
                    (r, o) =>
                    {
                        r.ReadObject(o._borderStyle);
                    }
                    );
            }
        }
        #endregion ** PropsTable
    }
	#endregion NS
}
