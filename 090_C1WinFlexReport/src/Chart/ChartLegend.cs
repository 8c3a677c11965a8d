/*
 * Holds the settings of a chart field's legend: position, text, orientation, a style, and options
 * for 2D and 3D legends. Each setting is a private field with a named default. Every public setter
 * ignores an unchanged value and otherwise raises a change notification named by one of the string
 * constants. The style forwards its own changes under the "Style" name. IsDefault, AssignFrom and
 * the nested property table all work over the same fields and defaults, so a new option needs a
 * field, a default, a setter, a line in each of these, and a registration in the table.
 */
using C1.Win.Document.Serialization;
using System;
using System.ComponentModel;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Represents a legend of the chart field.
    /// </summary>
    public class ChartLegend : ChartRect
    {

        #region ** fields

        /// <summary>
        /// Property names used both as the change-notification name and as the key under which the
        /// property table writes and reads each value, so changing one alters the stored format.
        /// </summary>
        private const string c_Compass = "Compass";
        private const string c_Style = "Style";
        private const string c_Text = "Text";
        private const string c_Orienntation = "Orientation";
        private const string c_Reversed = "Reversed";
        private const string c_Separator = "Separator";
        private const string c_Type = "Type";
        private const string c_FormatString = "FormatString";

        /// <summary>
        /// Defaults shared by the DefaultValue attributes, IsDefault and the serialization writers,
        /// so all three agree on which values count as unchanged.
        /// </summary>
        private const ChartCompass c_DefCompass = ChartCompass.East;
        private const string c_DefText = "";
        private const ChartLegendOrientation c_DefOrientation = ChartLegendOrientation.Auto;
        private const bool c_DefReversed = false;
        private const Chart3DLegendSeparator c_DefSeparator = Chart3DLegendSeparator.Ellipsis;
        private const Chart3DLegendType c_DefType = Chart3DLegendType.Continuous;
        private const string c_DefFormatString = "";

        private ChartCompass _compass = c_DefCompass;
        /// <summary>
        /// Readonly so that the one style instance keeps the change handler attached in Init;
        /// copying and reading fill this instance rather than replacing it.
        /// </summary>
        private readonly ChartStyle _style = new ChartStyle();
        private string _text = c_DefText;
        private ChartLegendOrientation _orientation = c_DefOrientation;
        private bool _reversed = c_DefReversed;
        private Chart3DLegendSeparator _separator = c_DefSeparator;
        private Chart3DLegendType _type = c_DefType;
        private string _formatString = c_DefFormatString;
        /// <summary>
        /// Owning chart field, set once in the constructor; its DefaultStyle becomes the base style
        /// of the legend style.
        /// </summary>
        private readonly ChartField _chart;

        #endregion

        #region ** initializer

        internal ChartLegend(ChartField chart)
        {
            _chart = chart;
            // Init reads _chart.DefaultStyle, so the field must be assigned before this call.
            Init();
        }

        private void Init()
        {
            // Sets the default visibility through the base class to false before the style is
            // wired up.
            SetDefaultVisible(false);
            _style.SetBaseStyle(_chart.DefaultStyle);
            // Any change inside the style is reported as a change of the legend's Style property,
            // so listeners on the legend also see nested style edits.
            _style.PropertyChanged += (s, e) =>
            {
                OnPropertyChanged(c_Style);
            };
        }

        #endregion

        #region ** object model

        internal ChartField Chart { get { return _chart; } }

        /// <summary>
        /// Gets or sets the general positioning of the legend.
        /// </summary>
        [C1Description("ChartLegend.Compass", "Gets or sets the general positioning of the legend.")]
        [DefaultValue(c_DefCompass)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartCompass Compass
        {
            get
            {
                return _compass;
            }
            set
            {
                // Returning on an equal value limits notifications to real changes; every setter
                // below follows the same pattern.
                if (_compass == value)
                {
                    return;
                }
                _compass = value;
                OnPropertyChanged(c_Compass);
            }
        }

        /// <summary>
        /// The legend style.
        /// </summary>
        [C1Description("ChartLegend.Style", "The legend style.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartStyle Style { get { return _style; } }
        /// <summary>
        /// Style has no DefaultValue attribute, so the designer uses this name-matched
        /// ShouldSerializeStyle and ResetStyle pair instead. The property table also checks
        /// ShouldSerializeStyle before writing the style.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        private bool ShouldSerializeStyle()
        {
            return !_style.IsDefault;
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        private void ResetStyle()
        {
            // Resets the existing instance rather than replacing it, so the handler attached in
            // Init stays in place.
            _style.ResetProperties();
        }


        /// <summary>
        /// The legend text.
        /// </summary>
        [C1Description("ChartLegend.Text", "The legend text.")]
        [DefaultValue(c_DefText)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                if (_text == value)
                {
                    return;
                }
                _text = value;
                OnPropertyChanged(c_Text);
            }
        }


        /// <summary>
        /// The orientation of the legend entries.
        /// </summary>
        [C1Description("ChartLegend.Orientation", "The orientation of the legend entries.")]
        [DefaultValue(c_DefOrientation)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartLegendOrientation Orientation
        {
            get
            {
                return _orientation;
            }
            set
            {
                if (_orientation == value)
                {
                    return;
                }
                _orientation = value;
                // The notification is raised under the "Orientation" name held by c_Orienntation,
                // which is also the serialization key.
                OnPropertyChanged(c_Orienntation);
            }
        }


        /// <summary>
        /// The order of the ChartGroups2D in the legend of a 2D chart.
        /// </summary>
        [C1Description("ChartLegend.Legend2DReversed", "The order of the ChartGroups2D in the legend of a 2D chart.")]
        [DefaultValue(c_DefReversed)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool Legend2DReversed
        {
            get
            {
                return _reversed;
            }
            set
            {
                if (_reversed == value)
                {
                    return;
                }
                _reversed = value;
                OnPropertyChanged(c_Reversed);
            }
        }


        /// <summary>
        /// The separator between range values of a stepped legend of a 3D chart.
        /// </summary>
        [C1Description("ChartLegend.Legend3DSeparator", "The separator between range values of a stepped legend of a 3D chart.")]
        [DefaultValue(c_DefSeparator)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart3DLegendSeparator Legend3DSeparator
        {
            get
            {
                return _separator;
            }
            set
            {
                if (_separator == value)
                {
                    return;
                }
                _separator = value;
                OnPropertyChanged(c_Separator);
            }
        }


        /// <summary>
        /// The type of a 3D chart legend.
        /// </summary>
        [C1Description("ChartLegend.Legend3DType", "The type of a 3D chart legend.")]
        [DefaultValue(c_DefType)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart3DLegendType Legend3DType
        {
            get
            {
                return _type;
            }
            set
            {
                if (_type == value)
                {
                    return;
                }
                _type = value;
                OnPropertyChanged(c_Type);
            }
        }


        /// <summary>
        /// The 3D chart legend format string for numerical values.
        /// </summary>
        [C1Description("ChartLegend.Legend3DFormatString", "The 3D chart legend format string for numerical values.")]
        [DefaultValue(c_DefFormatString)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public string Legend3DFormatString
        {
            get
            {
                return _formatString;
            }
            set
            {
                if (_formatString == value)
                {
                    return;
                }
                _formatString = value;
                OnPropertyChanged(c_FormatString);
            }
        }

        internal override bool IsDefault
        {
            get
            {
                // True only when the base part and every field equal their defaults, with the
                // style judged by its own IsDefault. For example, a single Compass value other
                // than East makes the whole legend non-default.
                return
                    base.IsDefault
                    && _compass == c_DefCompass
                    && _style.IsDefault
                    && _text == c_DefText
                    && _orientation == c_DefOrientation
                    && _reversed == c_DefReversed
                    && _separator == c_DefSeparator
                    && _type == c_DefType
                    && _formatString == c_DefFormatString;
            }
        }

        public override void AssignFrom(ChartObject source)
        {
            // The base part is copied first, so a source of another ChartObject type still
            // transfers its shared settings before the early return below.
            base.AssignFrom(source);

            var src = source as ChartLegend;
            // A source that is not a ChartLegend leaves the legend-specific fields untouched.
            if (src == null)
            {
                return;
            }
            // These fields are set directly, bypassing the setters and their notifications. The
            // style is copied into the existing instance to keep its handler.
            _compass = src._compass;
            _text = src._text;
            _style.AssignFrom(src._style);
            _orientation = src._orientation;
            _reversed = src._reversed;
            _separator = src._separator;
            _type = src._type;
            _formatString = src._formatString;
        }
        #endregion

        #region ** serialization

        /// <summary>
        /// Every legend returns the same static table, built once.
        /// </summary>
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        private static readonly PropsTable s_PropsTable = new PropsTable();
        /// <summary>
        /// Registers a writer and a reader for each property, keyed by the same name constant.
        /// Writers pass the default along with the value. Readers assign fields directly, so
        /// loading raises no setter notifications.
        /// </summary>
        private class PropsTable : PropsTable<ChartLegend>
        {
            public PropsTable()
            {

                RegisterProp(c_Compass,
                    (w, o) =>
                    {
                        w.WriteEnum(c_Compass, o._compass, c_DefCompass);
                    },
                    (r, o) =>
                    {
                        o._compass = r.ReadEnum<ChartCompass>();
                    }
                );

                RegisterProp(c_Text,
                    (w, o) =>
                    {
                        // Text is written only when it is neither null nor empty, matching its
                        // empty default.
                        w.WriteIfNotNullOrEmpty(c_Text, o._text);
                    },
                    (r, o) =>
                    {
                        o._text = r.ReadString();
                    }
                );

                RegisterProp(c_Style,
                    (w, o) =>
                    {
                        // The style is written only when it differs from its default; on reading,
                        // it is filled into the existing instance.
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

                RegisterProp(c_Orienntation,
                    (w, o) =>
                    {
                        w.WriteEnum(c_Orienntation, o._orientation, c_DefOrientation);
                    },
                    (r, o) =>
                    {
                        o._orientation = r.ReadEnum<ChartLegendOrientation>();
                    }
                );

                RegisterProp(c_Reversed,
                    (w, o) =>
                    {
                        w.WriteBool(c_Reversed, o._reversed, c_DefReversed);
                    },
                    (r, o) =>
                    {
                        o._reversed = r.ReadBool();
                    }
                );

                RegisterProp(c_Separator,
                    (w, o) =>
                    {
                        w.WriteEnum(c_Separator, o._separator, c_DefSeparator);
                    },
                    (r, o) =>
                    {
                        o._separator = r.ReadEnum<Chart3DLegendSeparator>();
                    }
                );

                RegisterProp(c_Type,
                    (w, o) =>
                    {
                        w.WriteEnum(c_Type, o._type, c_DefType);
                    },
                    (r, o) =>
                    {
                        o._type = r.ReadEnum<Chart3DLegendType>();
                    }
                );


                RegisterProp(c_FormatString,
                    (w, o) =>
                    {
                        w.WriteString(c_FormatString, o._formatString, c_DefFormatString);
                    },
                    (r, o) =>
                    {
                        o._formatString = r.ReadString();
                    }
                );

            }
        }
        #endregion
    }
}
