/*
 * Holds the settings of one group of 2D chart series: chart type, X axis data type, stacking, 100%
 * mode, legend order, 3D, visibility and outline, plus sub-objects for the series data and for
 * per-chart-type options. A nested props table pairs each serialized name with a writer and a
 * reader. Writers pass the property's default value, and object-valued entries are written only
 * when their ShouldSerialize check reports a non-default state. Init builds the sub-objects once
 * and relays their PropertyChanged events as changes of this group. IsDefault and AssignFrom walk
 * the same set of fields and sub-objects, so a new field has to be added to the props table,
 * IsDefault and AssignFrom together.
 */
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Linq;
using System.Reflection;
using C1.Win.C1Chart;
using C1.Win.C1Document.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel.Design.Serialization;
using C1.Win.FlexReport.Chart;

namespace C1.Win.FlexReport.Chart
{
    public class Chart2DGroup : ChartObject
    {
        /// <summary>
        /// A Color cannot be a const, so the default outline lives in a static readonly field; the
        /// OutlineColor remarks say transparent means the plot area ForeColor is used. The props
        /// table writer, IsDefault (through ShouldSerializeOutlineColor) and ResetOutlineColor all
        /// compare against this one value.
        /// </summary>
        static readonly Color c_DefOutlineColor = C1.Win.Interop.C1Colors.Transparent;

        /// <summary>
        /// Built once per type and shared by every Chart2DGroup; GetPropsTable hands out this
        /// instance, so the table must not hold per-object state.
        /// </summary>
        static readonly PropsTable s_PropsTable = new PropsTable();

        /// <summary>
        /// Each RegisterProp call binds a serialized name to a writer delegate and a reader
        /// delegate. Readers assign fields directly instead of going through the public setters, so
        /// loading raises no PropertyChanged and skips the axis adjustment done by the ChartType
        /// setter.
        /// </summary>
        class PropsTable : C1PropsTable<Chart2DGroup>
        {
            public PropsTable()
            {
                RegisterProp(c_ChartType, delegate(C1WriterBase w, Chart2DGroup o)
                {
                    // The default passed here is a literal rather than c_DefChartType, so changing
                    // the default means editing both places.
                    w.WriteEnum(c_ChartType, o._chartType, Chart2DType.XYPlot);
                }, delegate(C1ReaderBase r, Chart2DGroup o)
                {
                    o._chartType = r.ReadEnum<Chart2DType>();
                });

                RegisterProp(c_WizardProps, delegate(C1WriterBase w, Chart2DGroup o)
                {
                    // WizardProps is optional: it is written only when it exists and differs from
                    // its default, as ShouldSerializeWizardProps checks.
                    if (o.ShouldSerializeWizardProps())
                    {
                        w.WriteObject(c_WizardProps, o._wizardProps);
                    }
                }, delegate(C1ReaderBase r, Chart2DGroup o)
                {
                    // Reads into the current _wizardProps instance; the field itself is never
                    // reassigned by this reader.
                    r.ReadObject(o._wizardProps);
                });

                RegisterProp(c_AxisXType, delegate(C1WriterBase w, Chart2DGroup o)
                {
                    w.WriteEnum(c_AxisXType, o._axisXType, ChartAxisType.Auto);
                }, delegate(C1ReaderBase r, Chart2DGroup o)
                {
                    o._axisXType = r.ReadEnum<ChartAxisType>();
                });

                RegisterProp(c_Is100Percent, delegate(C1WriterBase w, Chart2DGroup o)
                {
                    w.WriteBool(c_Is100Percent, o._is100Percent, false);
                }, delegate(C1ReaderBase r, Chart2DGroup o)
                {
                    o._is100Percent = r.ReadBool();
                });

                RegisterProp(c_LegendReversed, delegate(C1WriterBase w, Chart2DGroup o)
                {
                    w.WriteBool(c_LegendReversed, o._legendReversed, false);
                }, delegate(C1ReaderBase r, Chart2DGroup o)
                {
                    o._legendReversed = r.ReadBool();
                });

                RegisterProp(c_ShowOutline, delegate(C1WriterBase w, Chart2DGroup o)
                {
                    // ShowOutline and Visible (below) default to true, unlike the other flags, and
                    // the writer default here must stay in step with c_DefShowOutline.
                    w.WriteBool(c_ShowOutline, o._showOutline, true);
                }, delegate(C1ReaderBase r, Chart2DGroup o)
                {
                    o._showOutline = r.ReadBool();
                });

                RegisterProp(c_Stacked, delegate(C1WriterBase w, Chart2DGroup o)
                {
                    w.WriteBool(c_Stacked, o._stacked, false);
                }, delegate(C1ReaderBase r, Chart2DGroup o)
                {
                    o._stacked = r.ReadBool();
                });

                RegisterProp(c_Use3D, delegate(C1WriterBase w, Chart2DGroup o)
                {
                    w.WriteBool(c_Use3D, o._use3D, false);
                }, delegate(C1ReaderBase r, Chart2DGroup o)
                {
                    o._use3D = r.ReadBool();
                });

                RegisterProp(c_Visible, delegate(C1WriterBase w, Chart2DGroup o)
                {
                    w.WriteBool(c_Visible, o._visible, true);
                }, delegate(C1ReaderBase r, Chart2DGroup o)
                {
                    o._visible = r.ReadBool();
                });

                RegisterProp(c_OutlineColor, delegate(C1WriterBase w, Chart2DGroup o)
                {
                    // The write default is the same c_DefOutlineColor used by
                    // ShouldSerializeOutlineColor, so the table and the designer agree on what
                    // "unchanged" means.
                    w.WriteColor(c_OutlineColor, o._outlineColor, c_DefOutlineColor);
                }, delegate(C1ReaderBase r, Chart2DGroup o)
                {
                    o._outlineColor = r.ReadColor();
                });

                RegisterProp(c_ChartData, delegate(C1WriterBase w, Chart2DGroup o)
                {
                    // Sub-objects are written only when they hold non-default settings, so a group
                    // whose data was never touched stores no ChartData entry.
                    if (o.ShouldSerializeChartData())
                    {
                        w.WriteObject(c_ChartData, o._chartData);
                    }
                }, delegate(C1ReaderBase r, Chart2DGroup o)
                {
                    // Reads into the instance created by Init rather than replacing it, so the
                    // PropertyChanged relay attached in Init keeps working after a load.
                    r.ReadObject(o._chartData);
                });

                RegisterProp(c_Pie, delegate(C1WriterBase w, Chart2DGroup o)
                {
                    if (o.ShouldSerializePie())
                    {
                        w.WriteObject(c_Pie, o._pie);
                    }
                }, delegate(C1ReaderBase r, Chart2DGroup o)
                {
                    r.ReadObject(o._pie);
                });

                RegisterProp(c_Bar, delegate(C1WriterBase w, Chart2DGroup o)
                {
                    if (o.ShouldSerializeBar())
                    {
                        w.WriteObject(c_Bar, o._bar);
                    }
                }, delegate(C1ReaderBase r, Chart2DGroup o)
                {
                    r.ReadObject(o._bar);
                });

                RegisterProp(c_Polar, delegate(C1WriterBase w, Chart2DGroup o)
                {
                    if (o.ShouldSerializePolar())
                    {
                        w.WriteObject(c_Polar, o._polar);
                    }
                }, delegate(C1ReaderBase r, Chart2DGroup o)
                {
                    r.ReadObject(o._polar);
                });

                RegisterProp(c_Radar, delegate(C1WriterBase w, Chart2DGroup o)
                {
                    if (o.ShouldSerializeRadar())
                    {
                        w.WriteObject(c_Radar, o._radar);
                    }
                }, delegate(C1ReaderBase r, Chart2DGroup o)
                {
                    r.ReadObject(o._radar);
                });

                RegisterProp(c_Bubble, delegate(C1WriterBase w, Chart2DGroup o)
                {
                    if (o.ShouldSerializeBubble())
                    {
                        w.WriteObject(c_Bubble, o._bubble);
                    }
                }, delegate(C1ReaderBase r, Chart2DGroup o)
                {
                    r.ReadObject(o._bubble);
                });

                RegisterProp(c_Hilo, delegate(C1WriterBase w, Chart2DGroup o)
                {
                    if (o.ShouldSerializeHilo())
                    {
                        w.WriteObject(c_Hilo, o._hilo);
                    }
                }, delegate(C1ReaderBase r, Chart2DGroup o)
                {
                    r.ReadObject(o._hilo);
                });

                RegisterProp(c_Gantt, delegate(C1WriterBase w, Chart2DGroup o)
                {
                    if (o.ShouldSerializeGantt())
                    {
                        w.WriteObject(c_Gantt, o._gantt);
                    }
                }, delegate(C1ReaderBase r, Chart2DGroup o)
                {
                    r.ReadObject(o._gantt);
                });

                RegisterProp(c_Histogram, delegate(C1WriterBase w, Chart2DGroup o)
                {
                    if (o.ShouldSerializeHistogram())
                    {
                        w.WriteObject(c_Histogram, o._histogram);
                    }
                }, delegate(C1ReaderBase r, Chart2DGroup o)
                {
                    r.ReadObject(o._histogram);
                });
            }
        }

        #region Serialization constants

        /// <summary>
        /// These strings are both the names written by the props table and the property names
        /// raised through OnPropertyChanged; renaming one changes the stored format, so data
        /// written under the old name no longer matches any entry.
        /// </summary>
        const string c_ChartType = "ChartType";
        const string c_WizardProps = "WizardProps";
        const string c_AxisXType = "AxisXType";
        const string c_Is100Percent = "Is100Percent";
        const string c_LegendReversed = "LegendReversed";
        const string c_OutlineColor = "OutlineColor";
		const string c_ShowOutline = "ShowOutline";
        const string c_Stacked = "Stacked";
        const string c_Use3D = "Use3D";
        const string c_Visible = "Visible";

        const string c_ChartData = "ChartData";
        const string c_Pie = "Pie";
        const string c_Bar = "Bar";
        const string c_Polar = "Polar";
        const string c_Radar = "Radar";
        const string c_Bubble = "Bubble";
        const string c_Hilo = "Hilo";
        const string c_Gantt = "Gantt";
        const string c_Histogram = "Histogram";

        #endregion

        #region Default values

        /// <summary>
        /// Each default here must match the DefaultValue attribute on its property and the default
        /// passed in the props table writer; IsDefault compares against these constants.
        /// </summary>
        const Chart2DType c_DefChartType = Chart2DType.XYPlot;
        const ChartAxisType c_DefAxisXType = ChartAxisType.Auto;
        const bool c_DefIs100Percent = false;
        const bool c_DefLegendReversed = false;
        const bool c_DefStacked = false;
        const bool c_DefUse3D = false;
        const bool c_DefVisible = true;
        const bool c_DefShowOutline = true;
        
        #endregion

        /// <summary>
        /// Fields start at their defaults, so a freshly built group reports IsDefault as true as
        /// far as these fields are concerned.
        /// </summary>
        Chart2DType _chartType = c_DefChartType;
        ChartAxisType _axisXType = c_DefAxisXType;
        bool _is100Percent = c_DefIs100Percent;
        bool _legendReversed = c_DefLegendReversed;
        bool _visible = c_DefVisible;
        bool _showOutline = c_DefShowOutline;
        Color _outlineColor = c_DefOutlineColor;
        bool _stacked = c_DefStacked;
        bool _use3D = c_DefUse3D;
        /// <summary>
        /// Not created by Init, so it stays null until assigned through the WizardProps setter;
        /// ShouldSerializeWizardProps and AssignFrom both check for null.
        /// </summary>
        ChartWizardProps _wizardProps;

        /// <summary>
        /// Created in Init and never reassigned in this class; readers and AssignFrom update them
        /// in place.
        /// </summary>
        Chart2DData _chartData;
        ChartPie _pie;
        ChartBar _bar;
        ChartPolar _polar;
        ChartRadar _radar;
        ChartBubble _bubble;
        ChartHilo _hilo;
        ChartGantt _gantt;
        ChartHistogram _histogram;

        /// <summary>
        /// Set only by the constructor; AssignFrom copies neither the name nor the owning
        /// collection, so a copied group keeps its own identity.
        /// </summary>
        string _name;
        Chart2DGroups _groups;

        /// <summary>
        /// _groups must be assigned before Init runs, because Init reads _groups.Chart to build the
        /// data object; a null groups argument would fail there.
        /// </summary>
        internal Chart2DGroup(Chart2DGroups groups, string name)
        {
            _groups = groups;
            _name = name;
            Init();
        }

        void Init()
        {
            // The data object receives both the owning chart and this group, while the option
            // objects receive only the group.
            _chartData = new Chart2DData(_groups.Chart, this);
            _pie = new ChartPie(this);
            _bar = new ChartBar(this);
            _polar = new ChartPolar(this);
            _radar = new ChartRadar(this);
            _bubble = new ChartBubble(this);
            _hilo = new ChartHilo(this);
            _gantt = new ChartGantt(this);
            _histogram = new ChartHistogram(this);

            // Each relay drops the inner property name and reports the sub-object's name instead;
            // for example, changing any pie setting raises a change named "Pie" on this group.
            _chartData.PropertyChanged += delegate(object s, PropertyChangedEventArgs e)
            {
                OnPropertyChanged(c_ChartData);
            };
            _pie.PropertyChanged += delegate(object s, PropertyChangedEventArgs e)
            {
                OnPropertyChanged(c_Pie);
            };
            _bar.PropertyChanged += delegate(object s, PropertyChangedEventArgs e)
            {
                OnPropertyChanged(c_Bar);
            };
            _polar.PropertyChanged += delegate(object s, PropertyChangedEventArgs e)
            {
                OnPropertyChanged(c_Polar);
            };
            _radar.PropertyChanged += delegate(object s, PropertyChangedEventArgs e)
            {
                OnPropertyChanged(c_Radar);
            };
            _bubble.PropertyChanged += delegate(object s, PropertyChangedEventArgs e)
            {
                OnPropertyChanged(c_Bubble);
            };
            _hilo.PropertyChanged += delegate(object s, PropertyChangedEventArgs e)
            {
                OnPropertyChanged(c_Hilo);
            };
            _gantt.PropertyChanged += delegate(object s, PropertyChangedEventArgs e)
            {
                OnPropertyChanged(c_Gantt);
            };
            _histogram.PropertyChanged += delegate(object s, PropertyChangedEventArgs e)
            {
                OnPropertyChanged(c_Histogram);
            };
        }

        internal Chart2DGroups Groups
        {
            get { return _groups; }
        }

        internal string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// The type of chart to display.
        /// </summary>
        [C1Description("Chart2DGroup.ChartType", "The type of chart to display.")]
        [DefaultValue(c_DefChartType)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart2DType ChartType
        {
            get { return _chartType; }
            set
            {
                if (_chartType != value)
                {
                    _chartType = value;
                    // Only the first group of the collection (Group0) steers the axes. When its
                    // type changes to anything other than Polar or Radar, the X, Y and Y2 axes are
                    // asked to adjust their cartesian compass, for example when switching Group0
                    // from Radar to Bar. Changing the type of any other group skips this step.
                    if (_groups != null && object.ReferenceEquals(this, _groups.Group0))
                    {
                        if (!(_chartType == Chart2DType.Polar || _chartType == Chart2DType.Radar))
                        {
                            Chart2DArea chartArea = _groups.Chart.ChartArea2D;
                            chartArea.AxisX.AdjustCartesianCompass();
                            chartArea.AxisY.AdjustCartesianCompass();
                            chartArea.AxisY2.AdjustCartesianCompass();
                        }
                    }

                    // Raised after the axis adjustment, so listeners already see the updated axes.
                    OnPropertyChanged(c_ChartType);
                }
            }
        }

        /// <summary>
        /// Hidden from the property grid and from designer code serialization; it is stored only
        /// through the props table entry.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ChartWizardProps WizardProps
        {
            get { return _wizardProps; }
            set { _wizardProps = value; }
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        private bool ShouldSerializeWizardProps()
        {
            // Used by the props table writer and by IsDefault; a null value counts as default.
            return _wizardProps != null && !_wizardProps.IsDefault;
        }

        /// <summary>
        /// The data type for AxisX.
        /// </summary>
        [C1Description("Chart2DGroup.AxisXType", "The data type for AxisX.")]
        [DefaultValue(c_DefAxisXType)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartAxisType AxisXType
        {
            get { return _axisXType; }
            set
            {
                // Same pattern in every simple setter: an equal value is ignored, so no
                // PropertyChanged is raised for a no-op assignment.
                if (_axisXType != value)
                {
                    _axisXType = value;
                    OnPropertyChanged(c_AxisXType);
                }
            }
        }

        /// <summary>
        /// Specifies whether the stacked chart is 100% chart.
        /// </summary>
        [C1Description("Chart2DGroup.Is100Percent", "Specifies whether the stacked chart is 100% chart. Applies only to line, bar and area charts.")]
        [DefaultValue(c_DefIs100Percent)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool Is100Percent
        {
            get { return _is100Percent; }
            set
            {
                if (_is100Percent != value)
                {
                    _is100Percent = value;
                    OnPropertyChanged(c_Is100Percent);
                }
            }
        }

        /// <summary>
        /// Specifies whether the order in which the series entries of each Chart2DGroup
        /// appear in the legend is reversed.
        /// </summary>
        [C1Description("Chart2DGroup.LegendReversed", "Specifies whether the order in which the series entries of each Chart2DGroup appear in the legend is reversed.")]
        [DefaultValue(c_DefLegendReversed)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool LegendReversed
        {
            get { return _legendReversed; }
            set
            {
                if (_legendReversed != value)
                {
                    _legendReversed = value;
                    OnPropertyChanged(c_LegendReversed);
                }
            }
        }

        /// <summary>
        /// Specifies whether the chart should stack the data (for appropriate chart types).
        /// </summary>
        [C1Description("Chart2DGroup.Stacked", "Specifies whether the chart should stack the data (for appropriate chart types).")]
        [DefaultValue(c_DefStacked)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool Stacked
        {
            get { return _stacked; }
            set
            {
                if (_stacked != value)
                {
                    _stacked = value;
                    OnPropertyChanged(c_Stacked);
                }
            }
        }

        /// <summary>
        /// Specifies whether 3D effects are used for charting the data in the Chart2DGroup.
        /// </summary>
        [C1Description("Chart2DGroup.Use3D", "Specifies whether 3D effects are used for charting the data in the Chart2DGroup.")]
        [DefaultValue(c_DefUse3D)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool Use3D
        {
            get { return _use3D; }
            set
            {
                if (_use3D != value)
                {
                    _use3D = value;
                    OnPropertyChanged(c_Use3D);
                }
            }
        }

        /// <summary>
        /// Specifies whether Chart2DGroup is visible.
        /// </summary>
        [C1Description("Chart2DGroup.Visible", "Specifies whether Chart2DGroup is visible.")]
        [DefaultValue(c_DefVisible)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    OnPropertyChanged(c_Visible);
                }
            }
        }

        /// <summary>
        /// Specifies whether figures drawn should be outlined in the Chart2DPlotArea ForeColor.
        /// Such figures include Bars, Pies, Areas, etc.
        /// </summary>
        [C1Description("Chart2DGroup.ShowOutline", "Specifies whether figures drawn should be outlined in the Chart2DPlotArea ForeColor. Such figures include Bars, Pies, Areas, etc.")]
        [DefaultValue(c_DefShowOutline)]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public bool ShowOutline
        {
            get { return _showOutline; }
            set
            {
                if (_showOutline != value)
                {
                    _showOutline = value;
                    OnPropertyChanged(c_ShowOutline);
                }
            }
        }

        /// <summary>
        /// Color used to draw figure outlines.
        /// </summary>
        /// <remarks>
        /// Set this to transparent to use the default Chart2DPlotArea ForeColor.
        /// </remarks>
        [C1Description("Chart2DGroup.OutlineColor", "Color used to draw figure outlines. Set this to transparent to use the default Chart2DPlotArea ForeColor.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Color OutlineColor
        {
            get { return _outlineColor; }
            set
            {
                // Compared with AreColorsEqual rather than ==, the same helper
                // ShouldSerializeOutlineColor uses, so the setter and the serialization check
                // treat the same pairs of colors as equal.
                if (!C1.Win.Interop.C1Colors.AreColorsEqual(_outlineColor, value))
                {
                    _outlineColor = value;
                    OnPropertyChanged(c_OutlineColor);
                }
            }
        }

        /// <summary>
        /// OutlineColor has no DefaultValue attribute; the designer finds this ShouldSerialize
        /// method and ResetOutlineColor by naming convention to decide bolding and to offer Reset.
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        private bool ShouldSerializeOutlineColor()
        {
            return !C1.Win.Interop.C1Colors.AreColorsEqual(_outlineColor, c_DefOutlineColor);
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        private void ResetOutlineColor()
        {
            // Goes through the public setter, so a reset raises PropertyChanged when the color
            // actually changes.
            OutlineColor = c_DefOutlineColor;
        }

        /// <summary>
        /// The Chart2DData object containing the numerical series to be charted and 
        /// display information for each series.
        /// </summary>
        [C1Description("Chart2DGroup.ChartData", "The Chart2DData object containing the numerical series to be charted and display information for each series.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public Chart2DData ChartData
        {
            // Read-only: the instance comes from Init and stays for the group's lifetime; callers
            // change its contents, not the reference.
            get { return _chartData; }
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        private bool ShouldSerializeChartData()
        {
            // No null check is needed, since Init always creates the data object before any
            // property can be read.
            return !_chartData.IsDefault;
        }

        /// <summary>
        /// Properties specific to Pie charts.
        /// </summary>
        [C1Description("Chart2DGroup.Pie", "Properties specific to Pie charts.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartPie Pie
        {
            get { return _pie; }
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        private bool ShouldSerializePie()
        {
            // Each option object reports its own default state; a group whose pie options were
            // never touched writes no Pie entry.
            return !_pie.IsDefault;
        }

        /// <summary>
        /// Properties specific to Bar charts.
        /// </summary>
        [C1Description("Chart2DGroup.Bar", "Properties specific to Bar charts.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartBar Bar
        {
            get { return _bar; }
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        private bool ShouldSerializeBar()
        {
            return !_bar.IsDefault;
        }

        /// <summary>
        /// Properties specific to Polar charts.
        /// </summary>
        [C1Description("Chart2DGroup.Polar", "Properties specific to Polar charts.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartPolar Polar
        {
            get { return _polar; }
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        private bool ShouldSerializePolar()
        {
            return !_polar.IsDefault;
        }

        /// <summary>
        /// Properties specific to Radar charts.
        /// </summary>
        [C1Description("Chart2DGroup.Radar", "Properties specific to Radar charts.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartRadar Radar
        {
            get { return _radar; }
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        private bool ShouldSerializeRadar()
        {
            // Same rule for Radar, Bubble, Hilo, Gantt and Histogram below: written only when
            // IsDefault is false.
            return !_radar.IsDefault;
        }

        /// <summary>
        /// Properties properties specific to Bubble charts.
        /// </summary>
        [C1Description("Chart2DGroup.Bubble", "Properties properties specific to Bubble charts.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartBubble Bubble
        {
            get { return _bubble; }
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        private bool ShouldSerializeBubble()
        {
            return !_bubble.IsDefault;
        }

        /// <summary>
        /// Properties specific to Hi-Lo chart types, including Hi-Lo, Hi-Lo-Open-Close and Candle charts.
        /// </summary>
        [C1Description("Chart2DGroup.Hilo", "Properties specific to Hi-Lo chart types, including Hi-Lo, Hi-Lo-Open-Close and Candle charts.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartHilo Hilo
        {
            get { return _hilo; }
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        private bool ShouldSerializeHilo()
        {
            return !_hilo.IsDefault;
        }

        /// <summary>
        /// Properties specific to Gantt charts.
        /// </summary>
        [C1Description("Chart2DGroup.Gantt", "Properties specific to Gantt charts.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartGantt Gantt
        {
            get { return _gantt; }
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        private bool ShouldSerializeGantt()
        {
            return !_gantt.IsDefault;
        }

        /// <summary>
        /// Properties specific to Histogram charts.
        /// </summary>
        [C1Description("Chart2DGroup.Histogram", "Properties specific to Histogram charts.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ChartHistogram Histogram
        {
            get { return _histogram; }
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        private bool ShouldSerializeHistogram()
        {
            return !_histogram.IsDefault;
        }

        internal override bool IsDefault
        {
            get
            {
                // True only if the base part, every simple field, the outline color, the wizard
                // props and all nine sub-objects are at their defaults. A single change, such as
                // Stacked set to true or one pie option edited, makes the whole group non-default.
                return base.IsDefault
                       && _chartType == c_DefChartType
                       && _axisXType == c_DefAxisXType
                       && _is100Percent == c_DefIs100Percent
                       && _legendReversed == c_DefLegendReversed
                       && _showOutline == c_DefShowOutline
                       && _stacked == c_DefStacked
                       && _use3D == c_DefUse3D
                       && _visible == c_DefVisible
                       && !ShouldSerializeOutlineColor()
                       && !ShouldSerializeWizardProps()
                       && _chartData.IsDefault
                       && _pie.IsDefault
                       && _bar.IsDefault
                       && _polar.IsDefault
                       && _radar.IsDefault
                       && _bubble.IsDefault
                       && _hilo.IsDefault
                       && _gantt.IsDefault
                       && _histogram.IsDefault;
            }
        }

        /// <summary>
        /// Copies the values from another Chart2DGroup object into this object 
        /// </summary>
        /// <param name="source">The source object.</param>
        public override void AssignFrom(ChartObject source)
        {
            // The base part is copied first, even when the source turns out not to be a
            // Chart2DGroup.
            base.AssignFrom(source);

            Chart2DGroup srcobj = source as Chart2DGroup;
            // A source of another ChartObject type copies only the base part and leaves every
            // group-specific setting untouched.
            if (srcobj == null) return;

            // Fields are assigned directly, bypassing the setters, so these copies raise no
            // PropertyChanged of their own and do not trigger the Group0 axis adjustment that the
            // ChartType setter performs.
            _chartType = srcobj._chartType;
            _axisXType = srcobj._axisXType;
            _is100Percent = srcobj._is100Percent;
            _legendReversed = srcobj._legendReversed;
            _showOutline = srcobj._showOutline;
            _stacked = srcobj._stacked;
            _use3D = srcobj._use3D;
            _visible = srcobj._visible;
            _outlineColor = srcobj._outlineColor;
            // Sub-objects are copied in place rather than shared with the source, so both groups
            // keep separate instances and this group's relays stay attached.
            _chartData.AssignFrom(srcobj._chartData);
            _pie.AssignFrom(srcobj._pie);
            _bar.AssignFrom(srcobj._bar);
            _polar.AssignFrom(srcobj._polar);
            _radar.AssignFrom(srcobj._radar);
            _bubble.AssignFrom(srcobj._bubble);
            _hilo.AssignFrom(srcobj._hilo);
            _gantt.AssignFrom(srcobj._gantt);
            _histogram.AssignFrom(srcobj._histogram);

            // Wizard props are copied only when both sides have them; if either is null, this
            // group's value is left as it was, e.g. a source without wizard props keeps the
            // target's existing ones.
            if (_wizardProps != null && srcobj._wizardProps != null)
            {
                _wizardProps.AssignFrom(srcobj._wizardProps);
            }
        }

        internal override IC1PropsTable GetPropsTable()
        {
            // Returns the shared static table, so every instance serializes with the same set of
            // entries.
            return s_PropsTable;
        }
    }
}
