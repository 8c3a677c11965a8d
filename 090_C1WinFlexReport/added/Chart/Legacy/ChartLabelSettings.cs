// Two settings objects of the chart field's labels, in no part (the chart control's AttachMethodData and
// AutoLabelArrangement are not the report's chart objects: they raise no PropertyChanged and do not write themselves),
// written from their callers (ChartLabel, ChartLabels, ChartField's import, Chart3DRenderer) with the control's
// members and defaults: where a label is attached (group, series and point index, or X/Y/Z coordinates; -1 is "not
// set"), and how labels set to the Auto compass are arranged. A value that differs from its default is written.
using System.ComponentModel;
using C1.Win.Document.Serialization;

namespace C1.Win.FlexReport.Chart
{
    public class ChartAttachMethodData : ChartObject
    {
        private const int c_DefIndex = -1;
        private const double c_DefCoordinate = -1d;
        private static readonly PropsTable s_PropsTable = new PropsTable();

        private int _groupIndex = c_DefIndex;
        private int _seriesIndex = c_DefIndex;
        private int _pointIndex = c_DefIndex;
        private double _x = c_DefCoordinate;
        private double _y = c_DefCoordinate;
        private double _z = c_DefCoordinate;

        /// <summary>The chart group of the data point a label is attached to.</summary>
        [DefaultValue(c_DefIndex)]
        public int GroupIndex
        {
            get { return _groupIndex; }
            set { if (_groupIndex != value) { _groupIndex = value; OnPropertyChanged("GroupIndex"); } }
        }

        /// <summary>The series of the data point a label is attached to.</summary>
        [DefaultValue(c_DefIndex)]
        public int SeriesIndex
        {
            get { return _seriesIndex; }
            set { if (_seriesIndex != value) { _seriesIndex = value; OnPropertyChanged("SeriesIndex"); } }
        }

        /// <summary>The index of the data point a label is attached to.</summary>
        [DefaultValue(c_DefIndex)]
        public int PointIndex
        {
            get { return _pointIndex; }
            set { if (_pointIndex != value) { _pointIndex = value; OnPropertyChanged("PointIndex"); } }
        }

        /// <summary>The X coordinate (in twips where the label is attached by coordinate, else a data value).</summary>
        [DefaultValue(c_DefCoordinate)]
        public double X
        {
            get { return _x; }
            set { if (_x != value) { _x = value; OnPropertyChanged("X"); } }
        }

        /// <summary>The Y coordinate (in twips where the label is attached by coordinate, else a data value).</summary>
        [DefaultValue(c_DefCoordinate)]
        public double Y
        {
            get { return _y; }
            set { if (_y != value) { _y = value; OnPropertyChanged("Y"); } }
        }

        /// <summary>The Z coordinate of a 3D chart's label.</summary>
        [DefaultValue(c_DefCoordinate)]
        public double Z
        {
            get { return _z; }
            set { if (_z != value) { _z = value; OnPropertyChanged("Z"); } }
        }

        internal override bool IsDefault
        {
            get
            {
                return _groupIndex == c_DefIndex && _seriesIndex == c_DefIndex && _pointIndex == c_DefIndex &&
                       _x == c_DefCoordinate && _y == c_DefCoordinate && _z == c_DefCoordinate;
            }
        }

        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);
            ChartAttachMethodData src = source as ChartAttachMethodData;
            if (src == null)
                return;
            GroupIndex = src._groupIndex;
            SeriesIndex = src._seriesIndex;
            PointIndex = src._pointIndex;
            X = src._x;
            Y = src._y;
            Z = src._z;
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        private class PropsTable : C1PropsTable<ChartAttachMethodData>
        {
            public PropsTable()
            {
                RegisterProp("GroupIndex", (w, o) => w.WriteInt("GroupIndex", o._groupIndex, c_DefIndex), (r, o) => o._groupIndex = r.ReadInt());
                RegisterProp("SeriesIndex", (w, o) => w.WriteInt("SeriesIndex", o._seriesIndex, c_DefIndex), (r, o) => o._seriesIndex = r.ReadInt());
                RegisterProp("PointIndex", (w, o) => w.WriteInt("PointIndex", o._pointIndex, c_DefIndex), (r, o) => o._pointIndex = r.ReadInt());
                RegisterProp("X", (w, o) => w.WriteDouble("X", o._x, c_DefCoordinate), (r, o) => o._x = r.ReadDouble());
                RegisterProp("Y", (w, o) => w.WriteDouble("Y", o._y, c_DefCoordinate), (r, o) => o._y = r.ReadDouble());
                RegisterProp("Z", (w, o) => w.WriteDouble("Z", o._z, c_DefCoordinate), (r, o) => o._z = r.ReadDouble());
            }
        }
    }

    public class ChartAutoLabelArrangement : ChartObject
    {
        private const int c_DefMaxIterations = 500;
        private const int c_DefOffset = 10;
        private const ChartAutoLabelArrangementMethod c_DefMethod = ChartAutoLabelArrangementMethod.Decimation;
        private const ChartAutoLabelArrangementOptions c_DefOptions = ChartAutoLabelArrangementOptions.Default;
        private static readonly PropsTable s_PropsTable = new PropsTable();

        private int _maxIterations = c_DefMaxIterations;
        private int _offset = c_DefOffset;
        private ChartAutoLabelArrangementMethod _method = c_DefMethod;
        private ChartAutoLabelArrangementOptions _options = c_DefOptions;

        /// <summary>The most arrangement steps tried.</summary>
        [DefaultValue(c_DefMaxIterations)]
        public int MaxIterations
        {
            get { return _maxIterations; }
            set { if (_maxIterations != value) { _maxIterations = value; OnPropertyChanged("MaxIterations"); } }
        }

        /// <summary>The farthest a label is moved from its point, in pixels.</summary>
        [DefaultValue(c_DefOffset)]
        public int Offset
        {
            get { return _offset; }
            set { if (_offset != value) { _offset = value; OnPropertyChanged("Offset"); } }
        }

        /// <summary>How the labels are arranged.</summary>
        [DefaultValue(c_DefMethod)]
        public ChartAutoLabelArrangementMethod Method
        {
            get { return _method; }
            set { if (_method != value) { _method = value; OnPropertyChanged("Method"); } }
        }

        /// <summary>Options of the arrangement.</summary>
        [DefaultValue(c_DefOptions)]
        public ChartAutoLabelArrangementOptions Options
        {
            get { return _options; }
            set { if (_options != value) { _options = value; OnPropertyChanged("Options"); } }
        }

        internal override bool IsDefault
        {
            get { return _maxIterations == c_DefMaxIterations && _offset == c_DefOffset && _method == c_DefMethod && _options == c_DefOptions; }
        }

        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);
            ChartAutoLabelArrangement src = source as ChartAutoLabelArrangement;
            if (src == null)
                return;
            MaxIterations = src._maxIterations;
            Offset = src._offset;
            Method = src._method;
            Options = src._options;
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        private class PropsTable : C1PropsTable<ChartAutoLabelArrangement>
        {
            public PropsTable()
            {
                RegisterProp("MaxIterations", (w, o) => w.WriteInt("MaxIterations", o._maxIterations, c_DefMaxIterations), (r, o) => o._maxIterations = r.ReadInt());
                RegisterProp("Offset", (w, o) => w.WriteInt("Offset", o._offset, c_DefOffset), (r, o) => o._offset = r.ReadInt());
                RegisterProp("Method", (w, o) => w.WriteEnum("Method", o._method, c_DefMethod), (r, o) => o._method = r.ReadEnum<ChartAutoLabelArrangementMethod>());
                RegisterProp("Options", (w, o) => w.WriteEnum("Options", o._options, c_DefOptions), (r, o) => o._options = r.ReadEnum<ChartAutoLabelArrangementOptions>());
            }
        }
    }
}
