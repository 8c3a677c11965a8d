/*
 * Holds a read-only record of a chart point: its series index, its point index and, if given, its
 * data x and y, which default to NaN. HitTester.Add attaches one as the tag of any hit area that
 * is added without a tag.
 */
using SmartAssembly.Attributes;
namespace C1.Chart
{
    [DoNotObfuscateType]
    internal class DataPoint
    {

        #region fields
        private int _seriesIndex;
        private int _pointIndex;
        private double _dataX;
        private double _dataY;
        #endregion fields

        #region constructor
        public DataPoint(int seriesIndex, int pointIndex, double dataX = double.NaN, double dataY = double.NaN)
        {
            _seriesIndex = seriesIndex;
            _pointIndex = pointIndex;
            _dataX = dataX;
            _dataY = dataY;
        }

        public int SeriesIndex 
        {
            get { return _seriesIndex; }
        }

        public int PointIndex
        {
            get { return _pointIndex; }
        }

        public double DataX 
        {
            get { return _dataX; }
        }

        public double DataY 
        {
            get { return _dataY; }
        }
        #endregion constructor
    }
}
