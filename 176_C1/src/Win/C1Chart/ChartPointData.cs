/*
 * Stores the values of one chart data series as up to five parallel double arrays (X, Y, Y1, Y2,
 * Y3) and offers element, point, row and whole-array views of them. The owning ChartDataSeries
 * supplies the hole value, the hole test, the per-array hole objects and the enumerated flag, so
 * when X is absent on an enumerated series, readers build 0..n-1 as they go. The chart type of the
 * series group sets how many Y arrays count (_seriesCount), and that in turn sets Count and the
 * width of each row. Arrays may differ in length: reads past an array's end give the hole value,
 * and point writes grow an array, padding it with holes, only for a value that is not a hole.
 * AnalyseData caches hole and ordering flags until SetChartPointData clears them, and the nested
 * linkedData class orders point indices by X for the sorted views.
 */
using System;
using C1.Win.C1Chart;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Win.C1Chart
{
    /// <summary>
    /// The ChartPointData holds the actual multidimensional data.
    /// </summary>
    /// <seealso cref="C1.Win.C1Chart.ChartDataSeries"/>
    [TypeConverter(typeof(C1.Win.C1ChartBase.c1ChartToStringTypeConverter))]
    class ChartPointData
    {
        #region object model

        /// <summary>
        /// X values. Null means no explicit X; readers then produce 0..Count-1 when the series is
        /// enumerated. The five arrays are parallel, but nothing here keeps their lengths equal.
        /// </summary>
        internal double[] m_xData;
        internal double[] m_yData;
        /// <summary>
        /// Y1 counts only when _seriesCount is above 1, Y2 above 2 and Y3 above 3. For example,
        /// Candle uses all three and Bubble uses only Y1.
        /// </summary>
        internal double[] m_y1Data;
        internal double[] m_y2Data;
        internal double[] m_y3Data;

        /// <summary>
        /// Set by AnalyseData and cleared by SetChartPointData. While it is true, AnalyseData
        /// returns at once and the three flags keep their earlier results.
        /// </summary>
        internal bool m_analysed;
        internal bool m_hasHoles;

        /// <summary>
        /// Holds one entry per _arrayIndexEnum member in the same order, so _getIndexedDataType
        /// reads it by casting the enum to int. The last entry, PointF, belongs to PointData.
        /// </summary>
        internal System.Type[] m_dataTypes = new System.Type[] { typeof(double), 
			typeof(double), 
			typeof(double), 
			typeof(double), 
			typeof(double),
            typeof(PointF)};
        /// <summary>
        /// Results of AnalyseData: true means no analysed element is smaller than the one before
        /// it. Both start as true before any analysis.
        /// </summary>
        internal bool m_xInc = true;
        internal bool m_yInc = true;

        /// <summary>
        /// Used only by Clone, which leaves m_series null on the new instance.
        /// </summary>
        private ChartPointData() { }

        internal ChartPointData(ChartDataSeries series)
        {
            m_series = series;
        }

        ChartDataSeries m_series;

        /// <summary>
        /// Used by getPointFData to turn stored doubles into floats through
        /// C1ChartDataConverter._toFloat.
        /// </summary>
        private float dtof(double d)
        {
            return (float)(C1ChartDataConverter._toFloat(d, true, false));
        }
        private double ftod(float f)
        {
            return C1ChartDataConverter._fromFloat(f, true, false);
        }

        /// <summary>
        /// The single hole value of the whole series. Arrays are padded with it when they grow, and
        /// reads past an array's end return it.
        /// </summary>
        internal double _hole
        {
            get 
            {
                return m_series._hole; 
            }
        }

        internal bool _isHole(double x)
        {
            return m_series.IsHole(x);
        }

        /// <summary>
        /// Number of Y arrays the chart type uses, so a row holds _seriesCount + 1 values with X in
        /// front. For example, HiLoOpenClose or Candle gives 4 (Y, Y1, Y2, Y3), Bubble, HiLo or
        /// Gantt gives 2, and any other type or a missing group gives 1.
        /// </summary>
        internal int _seriesCount
        {
            get
            {
                int result = 1;
                if (m_series != null && m_series._group != null)
                {
                    switch (m_series._group.ChartType)
                    {
                        case Chart2DTypeEnum.Bubble:
                        case Chart2DTypeEnum.HiLo:
                        case Chart2DTypeEnum.Gantt: result = 2; break;
                        case Chart2DTypeEnum.HiLoOpenClose: result = 4; break;
                        case Chart2DTypeEnum.Candle: result = 4; break;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Same as _seriesCount but one fewer for Bubble, so Bubble gives 1. It reads
        /// m_series._group with no null check, so it needs a series that has a group.
        /// </summary>
        internal int _seriesCountMinMax
        {
            get
            {
                int result = _seriesCount;
                if (m_series._group.ChartType == Chart2DTypeEnum.Bubble)
                {
                    result--;
                }
                return result;
            }
        }

        #endregion object model

        #region ArrayList management

        /// <summary>
        /// Takes the array by ref so the caller's field is replaced. It only shortens: a negative
        /// newLength, or one at or above the current length, leaves the array alone, and so does a
        /// null or empty array. Example: a length-5 array with newLength 3 becomes a new array
        /// holding elements 0..2. A newLength of 0 gives an empty array, not null.
        /// </summary>
        internal void trimArray(ref double[] x, int newLength)
        {
            if (x != null && x.Length > 0)
            {
                if (newLength >= 0 && newLength < x.Length)
                {
                    double[] newarray = (double[])Array.CreateInstance(typeof(double), newLength);
                    for (int i = 0; i < newLength; i++)
                    {
                        newarray[i] = x[i];
                    }
                    x = newarray;
                }
            }
        }

        /// <summary>
        /// The longest of X, Y and the extra Y arrays that _seriesCount counts. Example: with one
        /// series, X length 3, Y length 5 and Y1 length 8, the result is 5, because Y1 is not
        /// counted.
        /// </summary>
        internal int Count
        {
            get
            {
                int result = 0;
                int len;
                len = 0;
                if (m_xData != null)
                {
                    len = m_xData.Length;
                }
                result = len;
                len = 0;
                if (m_yData != null)
                {
                    len = m_yData.Length;
                }
                if (len > result)
                {
                    result = len;
                }
                int sc = this._seriesCount;
                if (sc > 1)
                {
                    len = 0;
                    if (m_y1Data != null)
                    {
                        len = m_y1Data.Length;
                    }
                    if (len > result)
                    {
                        result = len;
                    }
                    if (sc > 2)
                    {
                        len = 0;
                        if (m_y2Data != null)
                        {
                            len = m_y2Data.Length;
                        }
                        if (len > result)
                        {
                            result = len;
                        }
                        if (sc > 3)
                        {
                            len = 0;
                            if (m_y3Data != null)
                            {
                                len = m_y3Data.Length;
                            }
                            if (len > result)
                            {
                                result = len;
                            }
                        }
                    }
                }
                return result;
            }
            // A negative value is clamped to 0. If X exists and is shorter than value, only X is
            // padded with holes; the other arrays keep their lengths, and reads past their ends
            // give holes. Otherwise every array is trimmed, and arrays already at or below value
            // stay as they are. Example: value 2 with X length 4 and Y length 3 leaves both at 2.
            set
            {
                if (value < 0)
                {
                    value = 0;
                }
                double[] d = null;
                if (m_xData != null && value > m_xData.Length)
                {
                    d = extendArrayLength(m_xData, value, _hole);
                    m_xData = d;
                }
                else
                {
                    trimArray(ref m_xData, value);
                    trimArray(ref m_yData, value);
                    trimArray(ref m_y1Data, value);
                    trimArray(ref m_y2Data, value);
                    trimArray(ref m_y3Data, value);
                }
            }
        }

        /// <summary>
        /// Returns [0, 1, ..., cnt-1]; for example, cnt 3 gives [0, 1, 2]. A cnt of zero or less
        /// gives null. Each call builds a new array, so writes to the result are lost unless it is
        /// stored.
        /// </summary>
        internal static double[] createdEnumeratedArray(int cnt)
        {
            if (cnt <= 0)
            {
                return null;
            }
            double[] ret = (double[])Array.CreateInstance(typeof(double), cnt);
            for (int i = 0; i < cnt; i++)
            {
                ret[i] = i;
            }
            return ret;
        }

        /// <summary>
        /// Always returns a new array and never shortens, because newLength is raised to the
        /// input's length. The copied elements come first and the rest are filled with hole.
        /// Examples: [1, 2] with newLength 4 gives [1, 2, h, h]; [1, 2] with newLength 1 gives a
        /// copy [1, 2]; null with newLength 3 gives [h, h, h].
        /// </summary>
        internal static double[] createExtendedArray(double[] array, int newLength, double hole)
        {
            int len = 0;
            if (array != null && array.Length > newLength)
            {
                newLength = array.Length;
            }
            double[] newArray = (double[])Array.CreateInstance(typeof(double), newLength);
            if (array != null)
            {
                len = array.Length;
                array.CopyTo(newArray, 0);
            }
            for (int i = len; i < newLength; i++)
            {
                newArray[i] = hole;
            }
            return newArray;
        }

        /// <summary>
        /// Works like createExtendedArray, except that null input stays null instead of becoming an
        /// all-hole array.
        /// </summary>
        internal static double[] extendArrayLength(double[] array, int newLength, double hole)
        {
            if (array == null)
            {
                return null;
            }
            double[] ret = createExtendedArray(array, newLength, hole);
            return ret;
        }

        /// <summary>
        /// The index is checked against Count, not against the X or Y length, so a valid index may
        /// lie past either array and then reads as a hole. X falls back to the index itself only
        /// when X is null on an enumerated series.
        /// </summary>
        public PointD getPoint(int index)
        {
            int cnt = Count;
            if (index < 0 || index >= cnt)
            {
                throw new ArgumentOutOfRangeException();
            }
            double x;
            if (m_xData != null && index < m_xData.Length)
            {
                x = m_xData[index];
            }
            else if (m_xData == null && m_series.m_enumerated)
            {
                x = index;
            }
            else
            {
                x = _hole;
            }
            double y;
            if (m_yData != null && index < m_yData.Length)
            {
                y = m_yData[index];
            }
            else
            {
                y = _hole;
            }
            return new PointD(x, y);
        }

        /// <summary>
        /// Needs 0 &lt;= index &lt; Count. When X is null on an enumerated series, the enumerated
        /// values are first stored as a real array of Count entries, so this point's X can be kept
        /// at index alongside the others.
        /// </summary>
        public void setPoint(PointD pnt, int index)
        {
            int cnt = Count;
            if (index < 0 || index >= cnt)
            {
                throw new ArgumentOutOfRangeException();
            }
            double hole = this._hole;
            bool extend;
            if (m_xData == null && m_series.m_enumerated)
            {
                m_xData = createdEnumeratedArray(cnt);
            }
            // Setting a hole past the array end does not grow the array; that position already
            // reads as a hole, so it is not written.
            extend = (index >= m_xData.Length) && (!m_series.IsHole(pnt.X));
            if (extend)
            {
                m_xData = extendArrayLength(m_xData, cnt, hole);
            }
            // When X was not grown because pnt.X is a hole, index is still past the end and
            // nothing is written.
            if (index < m_xData.Length)
            {
                m_xData[index] = pnt.X;
            }
            // Unlike X, Y may still be null here. In that case createExtendedArray builds an
            // all-hole array of Count entries before the write.
            extend = (m_yData == null || index >= m_yData.Length) && (!m_series.IsHole(pnt.Y));
            if (extend)
            {
                m_yData = createExtendedArray(m_yData, cnt, hole);
            }
            if (m_yData != null && index < m_yData.Length)
            {
                m_yData[index] = pnt.Y;
            }
        }
        #endregion ArrayList management

        #region indexed access to arrays
        /// <summary>
        /// The values index m_dataTypes and pick an array in the indexed accessors. PointData has
        /// no double array, so _getIndexedArray returns null for it.
        /// </summary>
        internal enum _arrayIndexEnum
        {
            X = 0,
            Y = 1,
            Y1 = 2,
            Y2 = 3,
            Y3 = 4,
            PointData = 5
        }

        internal System.Type _getIndexedDataType(_arrayIndexEnum arrayIndex)
        {
            return m_dataTypes[(int)arrayIndex];
        }

        /// <summary>
        /// Picks the series' ChartDataArray for the index, then reads its Hole before and after
        /// storing the new type. If the two values differ, stored elements equal to the old hole
        /// value are rewritten to the new one, so they still read as holes. Example: with old hole
        /// value a and new value b, [1, a, 3] becomes [1, b, 3].
        /// </summary>
        internal void _setIndexedDataType(_arrayIndexEnum arrayIndex, System.Type t)
        {
            ChartDataArray ar = null;
            switch (arrayIndex)
            {
                case _arrayIndexEnum.X: ar = m_series.m_cdaX; break;
                case _arrayIndexEnum.Y: ar = m_series.m_cdaY; break;
                case _arrayIndexEnum.Y1: ar = m_series.m_cdaY1; break;
                case _arrayIndexEnum.Y2: ar = m_series.m_cdaY2; break;
                case _arrayIndexEnum.Y3: ar = m_series.m_cdaY3; break;
            }
            double oldhv = (new C1ChartDataConverter(ar.Hole)).DoubleVal;
            m_dataTypes[(int)arrayIndex] = t;
            double newhv = (new C1ChartDataConverter(ar.Hole)).DoubleVal;
            if (oldhv != newhv)
            { // change all elements of odd type to new hole
                double[] array = _getIndexedArray(arrayIndex);
                if (array != null)
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        if (array[i] == oldhv)
                        {
                            array[i] = newhv;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the stored array itself, not a copy, so a caller's writes change the series
        /// data. The exception is X on an enumerated series with no stored X, which gets a new
        /// array that is not stored.
        /// </summary>
        internal double[] _getIndexedArray(_arrayIndexEnum arrayIndex)
        {
            double[] d = null;
            switch (arrayIndex)
            {
                case _arrayIndexEnum.X:
                    d = m_xData;
                    if (d == null)
                    {
                        if (m_series.m_enumerated)
                        {
                            d = createdEnumeratedArray(Count);
                        }
                    }
                    break;
                case _arrayIndexEnum.Y: d = m_yData;
                    break;
                case _arrayIndexEnum.Y1: d = m_y1Data;
                    break;
                case _arrayIndexEnum.Y2: d = m_y2Data;
                    break;
                case _arrayIndexEnum.Y3: d = m_y3Data;
                    break;
            }
            return d;
        }

        internal void _setIndexedArray(_arrayIndexEnum arrayIndex, double[] ar)
        {
            switch (arrayIndex)
            {
                case _arrayIndexEnum.X: m_xData = ar;
                    break;
                case _arrayIndexEnum.Y: m_yData = ar;
                    break;
                case _arrayIndexEnum.Y1: m_y1Data = ar;
                    break;
                case _arrayIndexEnum.Y2: m_y2Data = ar;
                    break;
                case _arrayIndexEnum.Y3: m_y3Data = ar;
                    break;
            }
        }

        /// <summary>
        /// Null arrays give 0. For enumerated X with nothing stored, the length equals Count.
        /// </summary>
        internal int _getIndexedArrayLength(_arrayIndexEnum arrayIndex)
        {
            double[] d = _getIndexedArray(arrayIndex);
            if (d == null)
            {
                return 0;
            }
            return d.Length;
        }

        /// <summary>
        /// A newLength of zero or less stores null. Otherwise a null array becomes all holes, a
        /// shorter one is padded and a longer one trimmed. An equal length returns without storing
        /// anything. Example: Y of length 3 with newLength 5 becomes [y0, y1, y2, h, h]. For
        /// enumerated X with no stored array, the built array is stored.
        /// </summary>
        internal void _setIndexedArrayLength(_arrayIndexEnum arrayIndex, int newLength)
        {
            double[] d = null;
            if (newLength > 0)
            {
                d = _getIndexedArray(arrayIndex);
                if (d == null)
                {
                    d = createExtendedArray(d, newLength, this._hole);
                }
                else if (d.Length < newLength)
                {
                    d = extendArrayLength(d, newLength, this._hole);
                }
                else if (d != null && d.Length > newLength)
                {
                    this.trimArray(ref d, newLength);
                }
                else
                {
                    return;
                }
            }
            this._setIndexedArray(arrayIndex, d);
        }

        /// <summary>
        /// The index is accepted when it is below Count or below that array's own length, and any
        /// position past the array's end reads as the hole. When the index is out of range, the
        /// method returns false and leaves value as it was.
        /// </summary>
        public bool getArrayElementValue(_arrayIndexEnum arrayIndex, int elementIndex, ref double value)
        {
            double[] d = _getIndexedArray(arrayIndex);
            if (elementIndex >= 0 && (elementIndex < Count || elementIndex < d.Length))
            {
                value = _getElement(d, elementIndex, _hole);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unlike setPoint, this grows the array to elementIndex + 1 even when value is a hole,
        /// padding the gap with holes. Example: Y of length 2, Count 4, index 3 and value v give
        /// [y0, y1, h, v].
        /// </summary>
        public bool setArrayElementValue(_arrayIndexEnum arrayIndex, int elementIndex, double value)
        {
            double[] d = _getIndexedArray(arrayIndex);
            if (elementIndex >= 0 && (elementIndex < Count || elementIndex < d.Length))
            {
                if (d == null || elementIndex >= d.Length)
                {
                    d = createExtendedArray(d, elementIndex + 1, _hole);
                }
                d[elementIndex] = value;
                // X may be a fresh enumerated array and a grown array is new, so the array is
                // always stored.
                _setIndexedArray(arrayIndex, d);
                return true;
            }
            return false;
        }
        #endregion

        #region index access (BarChart)

        /// <summary>
        /// The hole parameter doubles as the result. It is replaced only when the array exists and
        /// the index is inside it, so a null array or a position past the end gives the hole.
        /// </summary>
        internal static double _getElement(double[] fa, int index, double hole)
        {
            if (fa != null && index < fa.Length)
            {
                hole = fa[index];
            }
            return hole;
        }

        /// <summary>
        /// IndexerName sets the name of the property behind this indexer as other .NET languages
        /// and reflection see it.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("indexed")]
        public double[] this[int index]
        {
            // Returns a new row of _seriesCount + 1 values: X, Y, then the extra Y arrays. A value
            // equal to its own array's hole (from m_cdaX, m_cdaY and so on) is replaced by the
            // series _hole, so callers see a single hole value. Example: Candle gives 5 entries.
            get
            {
                int cnt = Count;
                if (index < 0 || index >= cnt)
                {
                    throw new ArgumentOutOfRangeException();
                }
                int sc = this._seriesCount;
                double hole = this._hole;
                double[] data = (double[])Array.CreateInstance(typeof(double), (sc +1));
                if (m_xData == null && m_series.m_enumerated)
                {
                    data[0] = index;
                }
                else
                {
                    data[0] = _getElement(m_xData, index, hole);
                }
                if (data[0] == (new C1ChartDataConverter(m_series.m_cdaX.Hole)).DoubleVal)
                {
                    data[0] = _hole;
                }
                data[1] = _getElement(m_yData, index, hole);
                if(data[1] == (new C1ChartDataConverter(m_series.m_cdaY.Hole)).DoubleVal)
                {
                    data[1] = _hole;
                }
                    
                if (sc > 1)
                {
                    data[2] = _getElement(m_y1Data, index, hole);
                    if (data[2] == (new C1ChartDataConverter(m_series.m_cdaY1.Hole)).DoubleVal)
                    {
                        data[2] = _hole;
                    }
                    if (sc > 2)
                    {
                        data[3] = _getElement(m_y2Data, index, hole);
                        if (data[3] == (new C1ChartDataConverter(m_series.m_cdaY2.Hole)).DoubleVal)
                        {
                            data[3] = _hole;
                        }
                        if (sc > 3)
                        {
                            data[4] = _getElement(m_y3Data, index, hole);
                            if (data[4] == (new C1ChartDataConverter(m_series.m_cdaY3.Hole)).DoubleVal)
                            {
                                data[4] = _hole;
                            }
                        }
                    }
                }
                return data;
            }

            // Uses the same growth rule as setPoint for each array, so an array grows to Count
            // only for a value that is not a hole. sc is cut to value.Length - 1, so a short row
            // writes fewer arrays: a 3-element row on a Candle series sets only X, Y and Y1.
            set
            {
                int cnt = Count;
                if (index < 0 || index >= cnt)
                {
                    throw new ArgumentOutOfRangeException();
                }
                int sc = this._seriesCount;
                if (sc > value.Length - 1)
                {
                    sc = value.Length - 1;
                }
                double hole = _hole;
                // Stores enumerated X as a real array so an explicit X can be kept at this index.
                if (m_xData == null && m_series.m_enumerated)
                {
                    m_xData = createdEnumeratedArray(cnt);
                }
                if(index >= m_xData.Length && !m_series.IsHole(value[0]))
                {
                    m_xData = extendArrayLength(m_xData, cnt, hole);
                }
                if (index < m_xData.Length)
                    m_xData[index] = value[0];
                if ((m_yData == null || index >= m_yData.Length) && !m_series.IsHole(value[1]))
                {
                    m_yData = createExtendedArray(m_yData, cnt, hole);
                }
                if (m_yData != null && index < m_yData.Length)
                    m_yData[index] = value[1];
                if (sc > 1)
                {
                    if((m_y1Data == null || index >= m_y1Data.Length) && !m_series.IsHole(value[2]))
                    {
                        m_y1Data = createExtendedArray(m_y1Data, cnt, hole);
                    }
                    if (m_y1Data != null && index < m_y1Data.Length)
                        m_y1Data[index] = value[2];
                    if (sc > 2)
                    {
                        if((m_y2Data == null || index >= m_y2Data.Length) && !m_series.IsHole(value[3]))
                        {
                            m_y2Data = createExtendedArray(m_y2Data, cnt, hole);
                        }
                        if (m_y2Data != null && index < m_y2Data.Length)
                            m_y2Data[index] = value[3];
                        if (sc > 3)
                        {
                            if((m_y3Data == null || index >= m_y3Data.Length) && !m_series.IsHole(value[4]))
                            {
                                m_y3Data = createExtendedArray(m_y3Data, cnt, hole);
                            }
                            if (m_y3Data != null && index < m_y3Data.Length)
                                m_y3Data[index] = value[4];
                        }
                    }
                }
            }
        }
        #endregion index access

        #region modify content

        #region PointDataType

        /// <summary>
        /// Replaces X and Y with new arrays of the points' coordinates, both of the same length.
        /// Y1..Y3 are left unchanged. Null clears X and Y.
        /// </summary>
        public void setPointDData(PointD[] pdata)
        {
            if (pdata == null)
            {
                m_xData = null;
                m_yData = null;
                return;
            }
            int len = pdata.Length;
            double[] x = (double[])Array.CreateInstance(typeof(double), len);
            double[] y = (double[])Array.CreateInstance(typeof(double), len);
            for (int i = 0; i < len; i++)
            {
                x[i] = pdata[i].X;
                y[i] = pdata[i].Y;
            }
            m_xData = x;
            m_yData = y;
        }
        /// <summary>
        /// Works like setPointDData. Each float is widened to double directly, without ftod.
        /// </summary>
        public void setPointFData(PointF[] pdata)
        {
            if (pdata == null)
            {
                m_xData = null;
                m_yData = null;
                return;
            }
            int len = pdata.Length;
            double[] x = (double[])Array.CreateInstance(typeof(double), len);
            double[] y = (double[])Array.CreateInstance(typeof(double), len);
            for (int i = 0; i < len; i++)
            {
                x[i] = pdata[i].X;
                y[i] = pdata[i].Y;
            }
            m_xData = x;
            m_yData = y;
        }

        /// <summary>
        /// Returns Count points. X on an enumerated series with no stored X is built as 0..Count-1.
        /// A value equal to its array's own hole, or a position past the array's end, becomes the
        /// series _hole. Example: Count 3 with a Y of length 2 gives ret[2].Y equal to the hole.
        /// </summary>
        public PointD[] getPointDData()
        {
            C1ChartDataConverter xc = new C1ChartDataConverter(m_series.m_cdaX.Hole);
            double xh = xc.DoubleVal;
            C1ChartDataConverter yc = new C1ChartDataConverter(m_series.m_cdaY.Hole);
            double yh = yc.DoubleVal;

            int count = Count;
            double hole = _hole;
            double[] x = m_xData;
            double[] y = m_yData;
            int xl = 0;
            int yl = 0;
            if (x == null && m_series.m_enumerated && count > 0)
            {
                x = ChartPointData.createdEnumeratedArray(count);
            }
            if (x != null)
            {
                xl = x.Length;
            }
            if (y != null)
            {
                yl = y.Length;
            }
            PointD[] ret = (PointD[])Array.CreateInstance(typeof(PointD), count);
            for (int i = 0; i < count; i++)
            {
                if (i < xl && x[i] != xh)
                {
                    ret[i].X = x[i];
                }
                else
                {
                    ret[i].X = hole;
                }
                if (i < yl && y[i] != yh)
                {
                    ret[i].Y = y[i];
                }
                else
                {
                    ret[i].Y = hole;
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns Count points, each value passed through dtof. Positions past an array's end
        /// become dtof(_hole). Stored values are converted as they are, with no comparison against
        /// the per-array hole objects.
        /// </summary>
        public PointF[] getPointFData()
        {
            int count = Count;
            float hole = dtof(_hole);
            double[] x = m_xData;
            double[] y = m_yData;
            int xl = 0;
            int yl = 0;
            if (x == null && m_series.m_enumerated && count > 0)
            {
                x = ChartPointData.createdEnumeratedArray(count);
            }
            if (x != null)
            {
                xl = x.Length;
            }
            if (y != null)
            {
                yl = y.Length;
            }
            PointF[] ret = (PointF[])Array.CreateInstance(typeof(PointF), count);
            for (int i = 0; i < count; i++)
            {
                if (i < xl)
                {
                    ret[i].X = dtof(x[i]);
                }
                else
                {
                    ret[i].X = hole;
                }
                if (i < yl)
                {
                    ret[i].Y = dtof(y[i]);
                }
                else
                {
                    ret[i].Y = hole;
                }
            }
            return ret;
        }

        #endregion
            
        #region doubleData
        /// <summary>
        /// Returns the Chart data points as a two-dimensional double array.
        /// </summary>
        /// <returns>The required data. The first dimension holds at least 2 rows,
        ///   one for the X and one for the Y data.</returns>
        public double[,] getDoubleData()
        {
            // make doubles
            int cnt = Count;
            // The result has row 0 for X, row 1 for Y and rows 2..sc for the extra Y arrays, with
            // Count columns. Positions past an array's end take the hole. Example: Bubble (sc 2)
            // gives 3 rows.
            double hole = _hole;
            int sc = this._seriesCount;
            double[,] dblx = (double[,])Array.CreateInstance(typeof(double), sc + 1, cnt);
            double[] x = m_xData;
            double[] y = m_yData;
            double[] y1 = m_y1Data;
            double[] y2 = m_y2Data;
            double[] y3 = m_y3Data;
            if (x == null && m_series.m_enumerated)
            {
                x = ChartPointData.createdEnumeratedArray(cnt);
            }
            for (int i = 0; i < cnt; i++)
            {
                dblx[0, i] = _getElement(x, i, hole);
                dblx[1, i] = _getElement(y, i, hole);
                if (sc > 1)
                {
                    dblx[2, i] = _getElement(y1, i, hole);
                    if (sc > 2)
                    {
                        dblx[3, i] = _getElement(y2, i, hole);
                        if (sc > 3)
                        {
                            dblx[4, i] = _getElement(y3, i, hole);
                        }
                    }
                }
            }
            return dblx;
        }
        #endregion



        #region XY sorted data
        /// <summary>
        /// Builds the same rows as getDoubleData, but the columns are ordered by ascending X, ties
        /// keep their original order, and NaN X values are left out. Values come through the
        /// indexer, so per-array holes are mapped to the series hole. Returns null when there is no
        /// X or every X is NaN.
        /// </summary>
        internal double[,] getXSortedData()
        {
            double[,] retval=null;
            double[] x = m_xData;
            if (x == null && m_series.m_enumerated)
            {
                x = ChartPointData.createdEnumeratedArray(Count);
            }
            // Missing X on a series that is not enumerated gives a count of 0.
            int cnt = (x == null) ? 0 : x.Length;
                if (cnt>0)
                {
                    // Because NaN X values are dropped, the link count can be smaller than cnt, so
                    // cnt is reset to it.
                    int[] linked = linkedData.getSortedLinks(x);
                    if (linked.Length != 0)
                    {
                        cnt = linked.Length;
                        int sc = this._seriesCount;
                        retval = (double[,])Array.CreateInstance(typeof(double), sc + 1, cnt);
                        for (int i = 0; i < cnt; i++)
                        {
                            double[] d = this[linked[i]];
                            retval[0, i] = d[0];
                            retval[1, i] = d[1];
                            if (sc > 1)
                            {
                                retval[2, i] = d[2];
                                if (sc > 2)
                                {
                                    retval[3, i] = d[3];
                                    if (sc > 3)
                                    {
                                        retval[4, i] = d[4];
                                    }
                                }
                            }
                        }
                    }
                }
            return retval;
        }
        #endregion XY sorted data

        #region PointData sorted
        /// <summary>
        /// Uses the same ordering as getXSortedData, but builds points through getPoint. Example: X
        /// of [3, NaN, 1] gives links [2, 0], so the point at index 2 comes first and then the
        /// point at index 0. Returns null when there is no X or every X is NaN.
        /// </summary>
        internal PointD[] getXSortedPoints()
        {
            PointD[] retval = null;
            int len = 0;
            double[] x = m_xData;
            if (x == null && m_series.m_enumerated)
            {
                x = ChartPointData.createdEnumeratedArray(Count);
            }
            if (x != null)
            {
                len = x.Length;
            }
            if (len > 0)
            {
                int[] linked = linkedData.getSortedLinks(x);
                if (linked != null && linked.Length > 0)
                {
                    len = linked.Length;
                    retval = (PointD[])Array.CreateInstance(typeof(PointD), len);
                    for (int i = 0; i < len; i++)
                    {
                        retval[i] = getPoint(linked[i]);
                    }
                }
            }
            return retval;
        }


        #endregion

        #endregion modify content

        /// <summary>
        /// Skips values the series treats as holes and values equal to the double value of holeobj.
        /// The first value kept seeds the result. NaN means nothing was kept, as with a null or
        /// empty array. Example: [5, h, 2] gives 2.
        /// </summary>
        internal double _minVal(double[] xa, object holeobj)
        {
            double holeval = (new C1ChartDataConverter(holeobj)).DoubleVal;
            double result = double.NaN;
            if (xa != null)
            {
                int cnt = xa.Length;
                if (cnt > 0)
                {
                    for (int i = 0; i < cnt; i++)
                    {
                        double dx = xa[i];
                        if (!_isHole(dx) && holeval != dx)
                        {
                            if (double.IsNaN(result))
                            {
                                result = dx;
                            }
                            else if (dx < result)
                            {
                                result = dx;
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Mirrors _minVal but keeps the largest value kept. Example: [5, h, 2] gives 5, and an
        /// all-hole array gives NaN.
        /// </summary>
        internal double _maxVal(double[] xa, object holeobj)
        {
            double holeval = (new C1ChartDataConverter(holeobj)).DoubleVal;
            double result = double.NaN;
            if (xa != null)
            {
                int cnt = xa.Length;
                if (cnt > 0)
                {
                    for (int i = 0; i < cnt; i++)
                    {
                        double dx = xa[i];
                        if (!_isHole(dx) && holeval != dx)
                        {
                            if (double.IsNaN(result))
                            {
                                result = dx;
                            }
                            else if (dx > result)
                            {
                                result = dx;
                            }
                        }
                    }
                }
            }
            return result;
        }      


        #region old x y properties

        #region doubleData
        /// <summary>
        /// Returns a new array padded with holes to Count, so a caller's writes never reach the
        /// stored X. With X null, it returns 0..Count-1 on an enumerated series and null otherwise.
        /// </summary>
        public double[] X 
        {
            get
            {
                if (m_xData == null)
                {
                    if (m_series.m_enumerated)
                    {
                        return createdEnumeratedArray(Count);
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    double[] d = extendArrayLength(m_xData, Count, _hole);
                    return d;
                }
            }
            // Stores a clone, so later changes to the caller's array leave the series alone. Null
            // clears X, and an enumerated series then falls back to enumeration.
            set
            {
                if (value == null)
                { 
                    m_xData = null;
                    return;
                }
                m_xData = (double[])value.Clone();
            }
        }

        /// <summary>
        /// Works like X but has no enumeration fallback: a null Y reads as null. A stored Y is
        /// returned as a padded copy.
        /// </summary>
        public double[] Y
        {
            get
            {
                if (m_yData == null)
                {
                    return null;
                }
                else
                {
                    double[] d = extendArrayLength(m_yData, Count, _hole);
                    return d;
                }
            }
            set
            {
                if (value == null)
                {
                    m_yData = null;
                    return;
                }
                m_yData = (double[])value.Clone();
            }
        }
        #endregion doubleData

        #region y1 y2
        /// <summary>
        /// Y1, Y2 and Y3 follow the same rule as Y: a padded copy to Count on read and a clone on
        /// write. Count may ignore these arrays for chart types that do not use them, and then it
        /// can be shorter than the array.
        /// </summary>
        public double[] Y1 
        {
            get
            {
                if (m_y1Data == null)
                {
                    return null;
                }
                else
                {
                    double[] d = extendArrayLength(m_y1Data, Count, _hole);
                    return d;
                }
            }
            set
            {
                if (value == null)
                {
                    m_y1Data = null;
                    return;
                }
                m_y1Data = (double[])value.Clone();
            }
        }
        public double[] Y2 
        {
            get
            {
                if (m_y2Data == null)
                {
                    return null;
                }
                else
                {
                    double[] d = extendArrayLength(m_y2Data, Count, _hole);
                    return d;
                }
            }
            set
            {
                if (value == null)
                {
                    m_y2Data = null;
                    return;
                }
                m_y2Data = (double[])value.Clone();
            }
        }
        public double[] Y3 
        {
            get
            {
                if (m_y3Data == null)
                {
                    return null;
                }
                else
                {
                    double[] d = extendArrayLength(m_y3Data, Count, _hole);
                    return d;
                }
            }
            set
            {
                if (value == null)
                {
                    m_y3Data = null;
                    return;
                }
                m_y3Data = (double[])value.Clone();
            }
        }
        #endregion y1 y2

        #endregion

        #region analise
        /// <summary>
        /// Sets m_hasHoles, m_xInc and m_yInc once and caches them through m_analysed. Missing or
        /// empty X or Y counts as having holes and not increasing. A value is a hole if the series
        /// says so or if it equals the double value of the matching hole object.
        /// </summary>
        internal void AnalyseData(object xholeobj, object yholeobj)
        {
            if (m_analysed)
            {
                return;
            }
            if (m_xData == null || m_yData == null)
            {
                m_hasHoles = true;
                m_xInc = false;
                m_yInc = false;
                m_analysed = true;
                return;
            }
            // Only the common length is examined. Example: X of length 5 and Y of length 3 give 3.
            int cnt = Math.Min(m_xData.Length, m_yData.Length);
            if (cnt == 0)
            {
                m_hasHoles = true;
                m_xInc = false;
                m_yInc = false;
                m_analysed = true;
                return;
            }
            double xhole = (new C1ChartDataConverter(xholeobj)).DoubleVal;
            double yhole = (new C1ChartDataConverter(yholeobj)).DoubleVal;
            m_hasHoles = false;
            m_xInc = true;
            m_yInc = true;
            for (int i = 0; i < cnt; i++)
            {
                // Once a hole is found, no more elements are tested for holes.
                if (!m_hasHoles)
                {
                    if (_isHole(m_xData[i]) || xhole == m_xData[i])
                    {
                        m_hasHoles = true;
                    }
                    if (_isHole(m_yData[i]) || yhole == m_yData[i])
                    {
                        m_hasHoles = true;
                    }
                }
                // Only a strict drop clears the flag, so equal neighbours still count as
                // increasing; for example, [1, 2, 2, 3] keeps m_xInc true. Hole values are
                // compared like any other value.
                if (m_xInc && i > 0 && (m_xData[i - 1] > m_xData[i]))
                {
                    m_xInc = false;
                }
                if (m_yInc && i > 0 && (m_yData[i - 1] > m_yData[i]))
                {
                    m_yInc = false;
                }
                // Once a hole is found and both flags are false, no later element can change the
                // results, so the loop stops.
                if (m_hasHoles && !m_xInc && !m_yInc)
                {
                    break;
                }
            }
            m_analysed = true;
        }
        #endregion

        #region  internal operations

        /// <summary>
        /// The new instance shares the arrays and the type table with this one, because only
        /// references are assigned, so element writes show up in both. It has no series, and its
        /// analysis flags start at their defaults.
        /// </summary>
        internal ChartPointData Clone()
        {
            return new ChartPointData()
            {
                m_dataTypes = this.m_dataTypes,
                m_xData = this.m_xData,
                m_yData = this.m_yData,
                m_y1Data = this.m_y1Data,
                m_y2Data = this.m_y2Data,
                m_y3Data = this.m_y3Data
            };
        }

        /// <summary>
        /// Takes the other instance's arrays and type table by reference. Clearing m_analysed makes
        /// the next AnalyseData call look at the new data.
        /// </summary>
        internal void SetChartPointData(ChartPointData other)
        {
            this.m_dataTypes = other.m_dataTypes;
            this.m_xData = other.m_xData;
            this.m_yData = other.m_yData; 
            this.m_y1Data = other.m_y1Data; 
            this.m_y2Data = other.m_y2Data; 
            this.m_y3Data = other.m_y3Data; 
            this.m_analysed = false;
        }

        #endregion

        #region linkedData
        /// <summary>
        /// Pairs an original index with its X value, so sorting these pairs gives the order of
        /// indices by X.
        /// </summary>
        private class linkedData : IComparable
        {
            private int i;
            private double x;
            private linkedData(int i, double x)
            {
                this.i = i;
                this.x = x;
            }
            #region IComparable Members
            /// <summary>
            /// Orders by x and breaks ties by the original index, so equal X values keep their
            /// input order even though List.Sort is not stable. Example: (i 4, x 1) against (i 1, x
            /// 1) gives 1.
            /// </summary>
            public int CompareTo(object obj)
            {
                linkedData o = (linkedData)obj;
                double dx = this.x - o.x;
                int res;
                if (dx == 0)
                {
                    if (this.i < o.i)
                    {
                        res = -1;
                    }
                    else if (this.i > o.i)
                    {
                        res = 1;
                    }
                    else
                    {
                        res = 0;
                    }
                }
                else if (dx < 0)
                {
                    res = -1;
                }
                else
                {
                    res = 1;
                }
                return res;
            }
            private static void Sort(linkedData[] ld)
            {
                if (ld != null)
                {
                    Array.Sort(ld);
                }
            }
            #endregion IComparable Members
            /// <summary>
            /// is used for sorting random order X-coordinates
            /// </summary>
            /// <param name="fa"></param>
            /// <returns></returns>
            internal static int[] getSortedLinks(double[] fa)
            {
                // Null gives null. NaN values are left out, so the result can be shorter than the
                // input. Example: [3, NaN, 1, 3] gives [2, 0, 3].
                if (fa == null)
                {
                    return null;
                }
                int cnt = fa.Length;
                int j = 0;
                List<linkedData> ld = new List<linkedData>();
                for (j = 0; j < cnt; j++)
                {
                    if (!Double.IsNaN(fa[j]))
                    {
                        ld.Add(new linkedData(j, fa[j]));
                    }
                }
                ld.Sort();
                cnt = ld.Count;
                int[] rs = (int[])Array.CreateInstance(typeof(int), cnt);
                for (j = 0; j < cnt; j++)
                {
                    rs[j] = ld[j].i;
                }
                return rs;
            }
        }
        #endregion
    }
}
