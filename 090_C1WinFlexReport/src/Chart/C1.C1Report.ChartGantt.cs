/*
 * Holds three Gantt settings for the chart group passed to the internal constructor: the x-axis
 * label source, whether symbols are shown and the bar width. Each setter calls OnPropertyChanged
 * with the property's name only when the value actually changes. AssignFrom and the static
 * PropsTable write the fields directly, so copying or loading raises no notifications for them.
 * IsDefault adds to the base check a test that all three values equal the defaults the PropsTable
 * hands to the writer.
 */
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Document;
using C1.Win.Document.Serialization;
using SmartAssembly.Attributes;
using C1.Util;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Enables you to set the appearance of a Gantt chart rendered by the FlexChart.
    /// </summary>
    /// <remarks>
    /// The <see cref="ChartGantt"/> class is used to customize the appearance of the appropriate chart element
    /// when a corresponding chart element is rendered on the chart produced by the FlexChart.
    /// </remarks>
    public class ChartGantt : ChartObject 
    {        
        #region ** fields

        /// <summary>
        /// These names are both the notification name passed to OnPropertyChanged and the key each
        /// value is registered and written under, so renaming one changes the name written for that
        /// value.
        /// </summary>
        private const string c_AxisLabelsSource = "AxisLabelsSource";
        private const string c_ShowSymbols = "ShowSymbols";
        private const string c_Width = "Width";
        /// <summary>
        /// These defaults must stay in step with the field initializers, the DefaultValue
        /// attributes and the checks in IsDefault.
        /// </summary>
        private const ChartAxisLabelsSource c_DefAxisLabelsSource = ChartAxisLabelsSource.XValues;
        private const bool c_DefShowSymbols = false;
        private const int c_DefWidth = 50;

        private ChartAxisLabelsSource _axisLabelsSource = ChartAxisLabelsSource.XValues;
        private bool _showSymbols;
        private int _width = 50;
        /// <summary>
        /// Set once by the constructor and never reassigned, so the object stays tied to that
        /// group.
        /// </summary>
        private Chart2DGroup _group;

        #endregion

        #region ** ctor

        internal ChartGantt(Chart2DGroup group)
        {
            _group = group;
        }

        #endregion

        #region ** object model

        internal Chart2DGroup Group
        {
            get { return _group;}
        }

        /// <summary>
        /// Specifies the source of x-axis labels for a Gantt chart.
        /// </summary>
        [C1Description("ChartGantt.AxisLabelsSource", "The source of x-axis labels for a Gantt chart.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        [DefaultValue(ChartAxisLabelsSource.XValues)]
        public ChartAxisLabelsSource AxisLabelsSource
        {
            get{return _axisLabelsSource;}
            set
            {
                // Returning early on an equal value means that assigning the current value calls
                // no OnPropertyChanged.
                if(_axisLabelsSource == value)
                    return;
                _axisLabelsSource = value;
                OnPropertyChanged(c_AxisLabelsSource);
            }
        }

        /// <summary>
        /// Specifies whether symbols are shown in a Gantt chart.
        /// </summary>
        [C1Description("ChartGantt.ShowSymbols", "Specifies whether symbols are shown in a Gantt chart.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        [DefaultValue(false)]
        public bool ShowSymbols
        {
            get { return _showSymbols;}
            set
            {
                if(_showSymbols == value)
                    return;
                _showSymbols = value;
                OnPropertyChanged(c_ShowSymbols);
            }
        }

        /// <summary>
        /// The percentage that each bar occupies.
        /// </summary>
        [C1Description("ChartGantt.Width", "The percentage that each bar occupies.")]
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        [DefaultValue(50)]
        public int Width
        {
            get { return _width;}
            set
            {
                // No range check is made here, so values such as 0, -5 or 150 are stored and
                // reported unchanged.
                if(_width == value)
                    return;
                _width = value;
                OnPropertyChanged(c_Width);
            }
        }

        #endregion

        #region ** overrides


        internal override bool IsDefault
        {
            get
            {
                // The axis source is compared with the literal XValues, which is the same value as
                // c_DefAxisLabelsSource.
                return base.IsDefault
                    && (_axisLabelsSource == ChartAxisLabelsSource.XValues)
                    && (!_showSymbols)
                    && (_width == c_DefWidth);
            }
        }

        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);

            // A source of another ChartObject type still has its base state copied; only the Gantt
            // fields are skipped.
            ChartGantt src = source as ChartGantt;

            if (src == null)
                return;

            // The fields are assigned directly rather than through the setters, so the copy makes
            // no OnPropertyChanged calls for them.
            _axisLabelsSource = src._axisLabelsSource;
            _showSymbols = src._showSymbols;
            _width = src._width;
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        #endregion

        #region ** IC1Serializable Impl

        /// <summary>
        /// One table is shared by every instance, because its delegates receive the target object
        /// as an argument.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();
        private class PropsTable : C1PropsTable<ChartGantt>
        {
            public PropsTable()
            {
                // Each entry pairs a writer, which passes the current value together with its
                // default, and a reader, which assigns the field directly and so bypasses the
                // setter's notification.
                RegisterProp(c_AxisLabelsSource,
                        delegate(C1WriterBase w, ChartGantt o) { w.WriteEnum<ChartAxisLabelsSource>(c_AxisLabelsSource, o._axisLabelsSource, c_DefAxisLabelsSource); },
                        delegate(C1ReaderBase r, ChartGantt o) { o._axisLabelsSource = r.ReadEnum<ChartAxisLabelsSource>(); });

                RegisterProp(c_ShowSymbols,
                        delegate(C1WriterBase w, ChartGantt o) { w.WriteBool(c_ShowSymbols, o._showSymbols, c_DefShowSymbols); },
                        delegate(C1ReaderBase r, ChartGantt o) { o._showSymbols = r.ReadBool(); });

                RegisterProp(c_Width,
                        delegate(C1WriterBase w, ChartGantt o) { w.WriteInt(c_Width, o._width, c_DefWidth); },
                        delegate(C1ReaderBase r, ChartGantt o) { o._width = r.ReadInt(); });
            }
        }

        #endregion
    }
}
