/*
 * Stores a chart series' X and Y coordinates as two double arrays and presents them through
 * list-like views. ChartCoordHolder creates one ChartCoordData and three ChartCoordArray views: X,
 * Y, and a combined PointData view. Each view reaches the data through the holder's CoordData
 * property, so a write through one view is seen by the others. Missing entries are filled with the
 * holder's hole value, which comes from the group's ChartData or is NaN when there is none. Each
 * view keeps an external data type in ChartCoordData.m_dataTypes and converts values through
 * C1ChartDataConverter on the way in and out. CoordHolderSerializer turns the arrays and the first
 * two types into semicolon-separated strings and back.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using C1.Util.Localization;

namespace C1.Win.C1Chart
{
  /// <summary>
  /// Implementation of common data coordinates system.
  /// </summary>
  [TypeConverter(typeof(C1.Win.C1ChartBase.c1ChartToStringTypeConverter))]
  internal class ChartCoordData
  {
    /// <summary>
    /// Supplies the hole value and the hole test; _hole and _isHole dereference it without a null
    /// check.
    /// </summary>
    private iChartCoordHolder m_holder;

    /// <summary>
    /// Indexes m_dataTypes and selects an array; PointData has a type slot but no array of its own,
    /// so _getIndexedArray returns null for it.
    /// </summary>
    internal enum _arrayIndexEnum {X, Y, PointData}

    /// <summary>
    /// External types per index, defaulting to Double for X and Y and PointF for point data;
    /// replaced by _setIndexedDataType or by CoordHolderSerializer.setTypes.
    /// </summary>
    internal System.Type[] m_dataTypes = new Type[] {
      typeof(System.Double),
      typeof(System.Double),
      typeof(PointF)
    };

    /// <summary>
    /// Either array may be null, and the two may differ in length; Count reports the longer one and
    /// readers pad the shorter one with the hole.
    /// </summary>
    internal double[] m_xData, m_yData;

    internal ChartCoordData(iChartCoordHolder holder)
    {
      m_holder = holder;
    }

    private float dtof(double d)
    {
      return C1ChartDataConverter._toFloat(d, true, false);
    }

    private double ftod(float f)
    {
      return C1ChartDataConverter._fromFloat(f, true, false);
    }

    internal double _hole
    {
      get
      {
        return m_holder.Hole;
      }
    }

    internal bool _isHole(double x)
    {
      return m_holder.IsHole(x);
    }

    /// <summary>
    /// Only shortens: null, empty, negative or not-shorter lengths leave x untouched. Otherwise the
    /// first newLength elements are copied into a new array that replaces the caller's reference,
    /// e.g. length 5 with newLength 2 keeps elements 0 and 1; newLength 0 yields an empty array,
    /// not null.
    /// </summary>
    internal void trimArray(ref double[] x, int newLength)
    {
      if (x == null || x.Length == 0 || newLength < 0 || newLength >= x.Length)
        return;
      double[] newx = new System.Double[newLength];
      for (int i = 0; i < newLength; i++)
        newx[i] = x[i];
      x = newx;
    }

    internal int Count
    {
      get
      {
        int cntx = 0, cnty = 0;
        if (m_xData != null)
          cntx = m_xData.Length;
        if (m_yData != null)
          cnty = m_yData.Length;

        if (cnty >= cntx)
          return cnty;

        return cntx;
      }

      // When X exists and is shorter than value, only X is padded with holes and the setter
      // returns without touching Y. Otherwise both arrays go through trimArray, which never grows
      // them. For example, X and Y of length 3 set to 5 give X of length 5 and Y still of length
      // 3, and Count then reads 5.
      set
      {
        if (value < 0)
          value = 0;

        double[] ar = null;

        if (m_xData != null && value > m_xData.Length)
        {
          ar = extendArrayLength(m_xData, value, _hole);
          m_xData = ar;
          return;
        }

        trimArray(ref m_xData, value);
        trimArray(ref m_yData, value);
      }
    }

    /// <summary>
    /// Builds 0, 1, …, cnt-1, or returns null for cnt &lt;= 0; setPoint uses it as the default X
    /// array when none exists.
    /// </summary>
    internal static double[] createdEnumeratedArray(int cnt)
    {
      if (cnt <= 0)
        return null;

      double[] fa = new System.Double[cnt];
      for (int i = 0; i < cnt; i++)
        fa[i] = i;
      return fa;
    }

    /// <summary>
    /// The result is never shorter than the input: its length is the larger of array.Length and
    /// newLength. Existing values are copied and the tail is filled with hole, e.g. [1,2] with
    /// newLength 4 gives [1,2,h,h]. A null array gives all holes.
    /// </summary>
    internal static double[] createExtendedArray(double[] array, int newLength, double hole)
    {
      if (array != null && array.Length > newLength)
        newLength = array.Length;
      double[] ar = new System.Double[newLength];
      int index = 0;
      if (array != null)
      {
        index = array.Length;
        array.CopyTo(ar, 0);
      }
      for (int i = index; i < newLength; i++)
        ar[i] = hole;
      return ar;
    }

    /// <summary>
    /// Same as createExtendedArray except that null stays null, so callers that need an array built
    /// from nothing call createExtendedArray directly.
    /// </summary>
    internal static double[] extendArrayLength(double[] array, int newLength, double hole)
    {
      if (array == null)
        return null;

      return createExtendedArray(array, newLength, hole);
    }

    /// <summary>
    /// A missing X array yields the index itself as X. An X array that is present but too short, or
    /// a missing or short Y array, yields the hole.
    /// </summary>
    public PointD getPoint(int index)
    {
      int numitems = Count;
      if (index < 0 || index >= numitems)
        throw new ArgumentOutOfRangeException();

      double x = 0, y = 0;

      if (m_xData != null && index < m_xData.Length)
        x = m_xData[index];
      else
        if (m_xData == null)
        x = (double)index;
      else
        x = _hole;

      if (m_yData != null && index < m_yData.Length)
        y = m_yData[index];
      else
        y = _hole;

      return new PointD(x, y);
    }

    /// <summary>
    /// A null X array is first replaced by enumerated indexes sized to Count, so the other points
    /// keep the X values getPoint would have reported. An array that is too short is padded to
    /// Count only when the new coordinate is not a hole; a hole past the end is simply not stored,
    /// since it would read back as a hole anyway.
    /// </summary>
    public void setPoint(PointD pnt, int index)
    {
      int numitems = Count;
      if (index < 0 || index >= numitems)
        throw new ArgumentOutOfRangeException();

      double hole = _hole;

      if (m_xData == null)
        m_xData = createdEnumeratedArray(numitems);
      if (index >= m_xData.Length && !m_holder.IsHole(pnt.X))
        m_xData = extendArrayLength(m_xData, numitems, hole);
      if (index < m_xData.Length)
        m_xData[index] = pnt.X;

      // Unlike X, a null Y array is created here (all holes up to Count), but only for a non-hole
      // Y.
      if ((m_yData == null || index >= m_yData.Length) && !m_holder.IsHole(pnt.Y))
        m_yData = createExtendedArray(m_yData, numitems, hole);
      if (m_yData != null && index < m_yData.Length)
        m_yData[index] = pnt.Y;
    }

    internal Type _getIndexedDataType(_arrayIndexEnum arrayIndex)
    {
      return m_dataTypes[(int)arrayIndex];
    }

    /// <summary>
    /// Callers pass X or Y; ChartCoordArray.DataType never forwards PointData. The view's Hole
    /// depends on its type, so the hole is read before and after the type change. Elements equal to
    /// the old hole are then rewritten in place to the new one, so they stay recognised as holes.
    /// </summary>
    internal void _setIndexedDataType(_arrayIndexEnum arrayIndex, Type t)
    {
      ChartCoordArray cda = null;
      switch (arrayIndex)
      {
        case _arrayIndexEnum.X:
          cda = m_holder.X;
          break;
        case _arrayIndexEnum.Y:
          cda = m_holder.Y;
          break;
      }

      // The array's Hole reads its type from m_dataTypes, which is why a second converter is built
      // after the assignment below.
      C1ChartDataConverter cdc = new C1ChartDataConverter(cda.Hole);
      double curHole = cdc.DoubleVal;
      m_dataTypes[(int)arrayIndex] = t;
      cdc = new C1ChartDataConverter(cda.Hole);
      double newHole = cdc.DoubleVal;
      if (curHole != newHole)
      {
        // Must replace the "old" hole values with the new one
        double[] fa = _getIndexedArray(arrayIndex);
        if (fa != null)
        {
          for (int i = 0; i < fa.Length; i++)
          {
            if (fa[i] == curHole)
              fa[i] = newHole;
          }
        }
      }
    }

    /// <summary>
    /// PointData and any other value return null.
    /// </summary>
    internal double[] _getIndexedArray(_arrayIndexEnum arrayIndex)
    {
      double[] fa = null;
      switch (arrayIndex)
      {
        case _arrayIndexEnum.X:
          fa = m_xData;
          break;
        case _arrayIndexEnum.Y:
          fa = m_yData;
          break;
      }

      return fa;
    }

    internal void _setIndexedArray(_arrayIndexEnum arrayIndex, double[] ar)
    {
      switch (arrayIndex)
      {
        case _arrayIndexEnum.X:
          m_xData = ar;
          break;
        case _arrayIndexEnum.Y:
          m_yData = ar;
          break;
      }
    }

    internal int _getIndexedArrayLength(_arrayIndexEnum arrayIndex)
    {
      double[] ar = _getIndexedArray(arrayIndex);
      if (ar != null)
        return ar.Length;
      return 0;
    }

    /// <summary>
    /// A non-positive length stores null, clearing the array. Otherwise a missing array is created
    /// full of holes, a short one is padded, and a long one is trimmed. Storing is skipped when the
    /// length already matches, e.g. [a,b,c] set to 5 becomes [a,b,c,h,h].
    /// </summary>
    internal void _setIndexedArrayLength(_arrayIndexEnum arrayIndex, int newLength)
    {
      double[] ar = null;
      var createnew = false;

      if (newLength > 0)
      {
        ar = _getIndexedArray(arrayIndex);
        if (ar == null)
        {
          ar = createExtendedArray(ar, newLength, _hole);
          createnew = true;
        }
        else
        {
          if (ar.Length < newLength)
          {
            ar = extendArrayLength(ar, newLength, _hole);
            createnew = true;
          }
          else if (ar != null && ar.Length > newLength)
          {
            trimArray(ref ar, newLength);
            createnew = true;
          }
        }

        if (createnew == false)
          return;
      }

      _setIndexedArray(arrayIndex, ar);
    }

    /// <summary>
    /// An index is accepted if it is below Count or below this array's length. An index past the
    /// end of this array, but below Count, reads as the hole. When the index is rejected, false is
    /// returned and value is left as the caller set it.
    /// </summary>
    public bool getArrayElementValue(_arrayIndexEnum arrayIndex, int elementIndex, ref double value)
    {
      double[] ar = _getIndexedArray(arrayIndex);

      if (elementIndex >= 0 && (elementIndex < Count || elementIndex < ar.Length))
      {
        value = _getElement(ar, elementIndex, _hole);
        return true;
      }

      return false;
    }

    /// <summary>
    /// When the target array is null or too short, a new one padded with holes up to elementIndex +
    /// 1 is built and stored, e.g. a null Y with Count 4 written at index 2 becomes [h,h,v]. An
    /// array that is long enough is written in place.
    /// </summary>
    public bool setArrayElementValue(_arrayIndexEnum arrayIndex, int elementIndex, double value)
    {
      double[] orgArray = _getIndexedArray(arrayIndex);
      double[] ar = orgArray;

      if (elementIndex >= 0 && (elementIndex < Count || elementIndex < ar.Length))
      {
        if (ar == null || elementIndex >= ar.Length)
          ar = createExtendedArray(ar, elementIndex + 1, _hole);
        ar[elementIndex] = value;
        if (ar != orgArray)
          _setIndexedArray(arrayIndex, ar);
        return true;
      }

      return false;
    }


    /// <summary>
    /// Falls back to the supplied hole for a null array or an index past its end; negative indexes
    /// are left to callers to reject.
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
    /// Returns {x, y}. Unlike getPoint, a missing X reads as the hole rather than the index. A
    /// value equal to the X or Y view's type-specific hole is mapped back to the holder's hole.
    /// </summary>
    public double[] this[int index]
    {
      get
      {
        int numitems = Count;
        if (index < 0 || index >= numitems)
          throw new ArgumentOutOfRangeException();

        double hole = _hole;
        double[] ar = new double[2];
        ar[0] = _getElement(m_xData, index, hole);
        C1ChartDataConverter cdc = new C1ChartDataConverter(m_holder.X.Hole);
        double xHole = cdc.DoubleVal;
        if (ar[0] == xHole)
          ar[0] = this._hole;
        ar[1] = _getElement(m_yData, index, hole);
        cdc = new C1ChartDataConverter(m_holder.Y.Hole);
        double yHole = cdc.DoubleVal;
        if (ar[1] == yHole)
          ar[1] = this._hole;
        return ar;
      }

      set
      {
        // The same as setPoint: a hole written past the end of an array is not stored by
        // extending it.
        setPoint(new PointD(value[0], value[1]), index);
      }
    }

    /// <summary>
    /// Null clears both arrays; otherwise both are replaced by new arrays of equal length,
    /// discarding any length mismatch.
    /// </summary>
    public void setPointDData(PointD[] pdata)
    {
      if (pdata == null)
      {
        m_xData = null;
        m_yData = null;
        return;
      }

      int cnt = pdata.Length;
      double[] fa = new System.Double[cnt];
      double[] fa1 = new System.Double[cnt];
      for (int i = 0; i < cnt; i++)
      {
        fa[i] = pdata[i].X;
        fa1[i] = pdata[i].Y;
      }

      m_xData = fa;
      m_yData = fa1;
    }

    /// <summary>
    /// Same as setPointDData; each float widens to double without loss.
    /// </summary>
    public void setPointFData(PointF[] pdata)
    {
      if (pdata == null)
      {
        m_xData = null;
        m_yData = null;
        return;
      }

      int cnt = pdata.Length;
      double[] fa = new System.Double[cnt];
      double[] fa1 = new System.Double[cnt];
      for (int i = 0; i < cnt; i++)
      {
        fa[i] = pdata[i].X;
        fa1[i] = pdata[i].Y;
      }

      m_xData = fa;
      m_yData = fa1;
    }

    /// <summary>
    /// Always returns Count points. Positions past a short array, and values equal to that view's
    /// type-specific hole, become the holder's hole.
    /// </summary>
    public PointD[] getPointDData()
    {
      C1ChartDataConverter cdc = new C1ChartDataConverter(m_holder.X.Hole);
      double xHole = cdc.DoubleVal;
      cdc = new C1ChartDataConverter(m_holder.Y.Hole);
      double yHole = cdc.DoubleVal;
      int cnt = Count;
      double hole = _hole;
      double[] fax = m_xData;
      double[] fay = m_yData;
      int lenx = 0, leny = 0;
      if (fax != null)
        lenx = fax.Length;
      if (fay != null)
        leny = fay.Length;
      PointD[] fa = new PointD[cnt];
      for (int i = 0; i < cnt; i++)
      {
        if (i < lenx && fax[i] != xHole)
          fa[i].X = fax[i];
        else
          fa[i].X = hole;
        if (i < leny && fay[i] != yHole)
          fa[i].Y = fay[i];
        else
          fa[i].Y = hole;
      }

      return fa;
    }

    /// <summary>
    /// Pads short arrays with the hole converted to float; unlike getPointDData, no type-specific
    /// hole mapping is done.
    /// </summary>
    public PointF[] getPointFData()
    {
      int cnt = Count;
      float hole = dtof(_hole);
      double[] fax = m_xData;
      double[] fay = m_yData;
      int lenx = 0, leny = 0;
      if (fax != null)
        lenx = fax.Length;
      if (fay != null)
        leny = fay.Length;
      PointF[] fa = new PointF[cnt];
      for (int i = 0; i < cnt; i++)
      {
        if (i < lenx)
          fa[i].X = dtof(fax[i]);
        else
          fa[i].X = hole;
        if (i < leny)
          fa[i].Y = dtof(fay[i]);
        else
          fa[i].Y = hole;
      }

      return fa;
    }
  }

  /// <summary>
  /// List view over the X array, the Y array, or both as PointF values (PointData). It holds no
  /// values itself: every read and write goes through the holder's ChartCoordData, and element
  /// values are converted to and from DataType.
  /// </summary>
  [TypeConverter(typeof(C1.Win.C1ChartBase.c1ChartTypeConverter))]
  [Editor(typeof(C1.Win.C1Chart.DataEditor.ChartCoordTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
  public class ChartCoordArray : IList
  {
    /// <summary>
    /// Walks positions 0 to Length-1 through the indexer, re-reading Length on each MoveNext, so
    /// resizing during enumeration changes where it stops.
    /// </summary>
    internal class ChartCoordArrayEnumerator : IEnumerator
    {
      private ChartCoordArray m_cda;
      private int m_pos = -1;

      public ChartCoordArrayEnumerator(ChartCoordArray cda)
      {
        m_cda = cda;
      }

      public bool MoveNext()
      {
        if (m_pos < m_cda.Length - 1)
        {
          m_pos++;
          return true;
        }
        return false;
      }

      public void Reset()
      {
        m_pos = -1;
      }

      public Object Current
      {
        get { return m_cda[m_pos]; }
      }
    }

    internal iChartCoordHolder m_holder;

    /// <summary>
    /// Set by the DataType setter and always for PointData; while false, each element or array
    /// write adopts the written value's type.
    /// </summary>
    internal bool m_explicitDataType; // Our data-type must not change
    internal ChartCoordData._arrayIndexEnum m_arrayIndex;

    /// <summary>
    /// Leaves m_holder null; only Hole and IsHole fall back to float.MaxValue in that case.
    /// </summary>
    internal ChartCoordArray()
    {
      m_holder = null;
    }

    internal ChartCoordArray(iChartCoordHolder holder, ChartCoordData._arrayIndexEnum arrayIndex)
    {
      m_holder = holder;
      m_arrayIndex = arrayIndex;
      if (_isPointData)
        m_explicitDataType = true;
    }

    private ChartCoordData _CoordData
    {
      get
      {
        return (ChartCoordData)m_holder.CoordData;
      }
    }

    private bool _isPointData
    {
      get
      {
        return m_arrayIndex == ChartCoordData._arrayIndexEnum.PointData;
      }
    }

    /// <summary>
    /// The type lives in the shared ChartCoordData rather than in this view, so setting it can
    /// rewrite stored holes there.
    /// </summary>
    private System.Type _type
    {
      get
      {
        return _CoordData._getIndexedDataType(m_arrayIndex);
      }
      set
      {
        _CoordData._setIndexedDataType(m_arrayIndex, value);
      }
    }

    [C1Description("Gets or sets the external datatype")]
    [Editor(typeof(DataTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [RefreshProperties(RefreshProperties.Repaint)]
    public Type DataType
    {
      // PointData always reports PointF, whatever m_dataTypes holds for it.
      get
      {
        if (_isPointData)
          return typeof(System.Drawing.PointF);
        Type t = _type;
        return _type;
      }
      // Ignored for PointData. Otherwise the type change may rewrite holes in the array and locks
      // the type against later writes.
      set
      {
        if (_isPointData)
          return; // Don't allow the type to change for PointData
        _type = value;
        m_explicitDataType = true;
      }
    }

    [C1Description("Gets or sets the number of elements of the ChartCoordArray")]
    [RefreshProperties(RefreshProperties.Repaint)]
    public int Length
    {
      // PointData reports the longer of the X and Y arrays.
      get
      {
        if (_isPointData)
          return Math.Max(_CoordData._getIndexedArrayLength(ChartCoordData._arrayIndexEnum.X), _CoordData._getIndexedArrayLength(ChartCoordData._arrayIndexEnum.Y));
        return _CoordData._getIndexedArrayLength(m_arrayIndex);
      }
      // PointData resizes both arrays. A value of 0 or less sets the affected arrays to null. The
      // holder is notified in every case.
      set
      {
        if (_isPointData)
        {
          _CoordData._setIndexedArrayLength(ChartCoordData._arrayIndexEnum.X, value);
          _CoordData._setIndexedArrayLength(ChartCoordData._arrayIndexEnum.Y, value);
        }
        else
        {
          _CoordData._setIndexedArrayLength(m_arrayIndex, value);
        }

        m_holder.NotifyChanges();
      }
    }
    
    [C1Description("Gets the data hole value.")]
    public object Hole
    {
      // Without a holder the hole is float.MaxValue. PointData returns it as a float, a Double
      // type returns it unchanged, and any other type gets it converted to that type.
      get
      {
        double x = (double)float.MaxValue;

        if (m_holder != null)
          x = m_holder.Hole;

        if (_isPointData)
          return C1ChartDataConverter._toFloat(x, true, false);

        if (_type.Equals(typeof(System.Double)))
          return x;

        C1ChartDataConverter cdc = new C1ChartDataConverter(x);
        return cdc.toObject(_type);
      }
    }

    /// <summary>
    /// The holder's hole is converted to the value's own type and compared with it; DateTime values
    /// are compared by their OLE Automation date. Otherwise the value is converted to double and
    /// tested with the holder's IsHole, which for ChartCoordHolder also accepts NaN and infinities.
    /// </summary>
    public bool IsHole(object value)
    {
      C1ChartDataConverter cdc = new C1ChartDataConverter(value);
          double x = (double)float.MaxValue;
          if (m_holder != null)
              x = m_holder.Hole;
      C1ChartDataConverter cdcHole = new C1ChartDataConverter(x);
      object o = cdcHole.toObject(value.GetType());
      if (o is System.DateTime && value is System.DateTime)
        return ((System.DateTime)o).ToOADate() == ((System.DateTime)value).ToOADate();
      if (o.Equals(value))
        return true;
      return m_holder.IsHole(cdc.DoubleVal);
    }

    /// <summary>
    /// When getArrayElementValue rejects the index, d keeps its initial 0.
    /// </summary>
    internal double GetElementAsDouble(int index)
    {
      if (index < 0 || index > m_holder.Length)
        throw new ArgumentOutOfRangeException();

      if (_isPointData)
        throw new ArgumentException(C1Localizer.GetString("Point data does not return double"));

      double d = 0;
      _CoordData.getArrayElementValue(m_arrayIndex, index, ref d);
      return d;
    }

    // ChartCoordArray indexer
    [C1Description("Get or sets the specified element of the ChartCoordArray")]
    [RefreshProperties(RefreshProperties.Repaint)]
    public object this[int index]
    {
      // PointData returns the PointF from getPoint, so missing X values read as indexes. Other
      // views read the double and convert it to DataType.
      get
      {
        if (index < 0 || index > m_holder.Length)
          throw new ArgumentOutOfRangeException();

        if (_isPointData)
          return _CoordData.getPoint(index).ToPointF();

        double d = 0;
        _CoordData.getArrayElementValue(m_arrayIndex, index, ref d);

        C1ChartDataConverter cdc = new C1ChartDataConverter(d);
        return cdc.toObject(_type);
      }

      // The value is converted to double before any type change. Without an explicit type, writing
      // a value of another type switches the view's DataType, which can rewrite holes through
      // _setIndexedDataType. For example, writing a DateTime into a Double view makes the view
      // DateTime.
      set
      {
        if (index < 0 || index > m_holder.Length)
          throw new ArgumentOutOfRangeException();

        if (value is System.Array)
          throw new ArgumentException(C1Localizer.GetString("Array types are not valid in this case"));

        if (_isPointData)
        {
          if (value is PointF == false)
            throw new ArgumentException(C1Localizer.GetString("PointF required"));

          PointD pd = new PointD((PointF)value);
          _CoordData.setPoint(pd, index);
        }
        else
        {
          C1ChartDataConverter cdc = new C1ChartDataConverter(0D);
          cdc.fromObject(value);
          double d = cdc.DoubleVal;

          if (!m_explicitDataType)
            _type = value.GetType();

          _CoordData.setArrayElementValue(m_arrayIndex, index, d);
        }

        m_holder.NotifyChanges();
      }
    }

    /// <summary>
    /// Null clears the array or arrays; any other non-array throws. PointData requires PointF[] and
    /// replaces both X and Y. Other views store the converted double array and adopt the array's
    /// element type unless it is explicit. Every non-throwing path notifies the holder and returns
    /// true.
    /// </summary>
    public bool CopyDataIn(object o)
    {
      if (o is System.Array == false && o != null)
        throw new ArgumentException(C1Localizer.GetString("An array is required"));

      if (_isPointData)
      {
        PointF[] pfa = null;
        if (o != null)
        {
          if (o is PointF[] == false)
            throw new ArgumentException(C1Localizer.GetString("PointF array required"));

          pfa = (PointF[])o;
        }
        _CoordData.setPointFData(pfa);
      }
      else if (o != null)
      {
        C1ChartDataConverter cdc = new C1ChartDataConverter(o);

        double[] da = cdc.DoubleValArray;

        _CoordData._setIndexedArray(m_arrayIndex, da);

        if (!m_explicitDataType)
          this._type = o.GetType().GetElementType();
      }
      else
      {
        _CoordData._setIndexedArray(m_arrayIndex, null);
      }

      m_holder.NotifyChanges();

      return true;
    }

    /// <summary>
    /// PointData returns PointF[] padded to the holder's Count. Other views return their array
    /// converted to DataType, or null when the array is null.
    /// </summary>
    public object CopyDataOut()
    {
      if (_isPointData)
        return _CoordData.getPointFData();

      double[] da = _CoordData._getIndexedArray(m_arrayIndex);
      object retVal = null;

      if (da != null)
      {
        C1ChartDataConverter cdc = new C1ChartDataConverter(da);
        retVal = cdc.toObject(_type);
      }

      return retVal;
    }

    /// <summary>
    /// For PointData, t is only validated; the result is the same PointF[] either way.
    /// </summary>
    public object CopyDataOut(Type t)
    {
      if (_isPointData)
      {
        if (t.Equals(typeof(System.Drawing.PointF)) == false && t.Equals(typeof(System.Drawing.PointF[])) == false)
          throw new ArgumentException(C1Localizer.GetString("PointF or PointF array type required"));

        return _CoordData.getPointFData();
      }

      double[] da = _CoordData._getIndexedArray(m_arrayIndex);
      object retVal = null;

      if (da != null)
      {
        C1ChartDataConverter cdc = new C1ChartDataConverter(da);
        retVal = cdc.toObject(t);
      }

      return retVal;
    }

    /// <summary>
    /// Replaces both arrays regardless of which view is called.
    /// </summary>
    internal bool CopyDataInPD(PointD[] pd)
    {
      _CoordData.setPointDData(pd);
      return true;
    }

    internal PointD[] CopyDataOutPD()
    {
      return _CoordData.getPointDData();
    }

    /// <summary>
    /// Empty for PointData.
    /// </summary>
    internal string IndexName
    {
      get
      {
        string s = string.Empty;
        switch (this.m_arrayIndex)
        {
          case ChartCoordData._arrayIndexEnum.X:
            s = "X";
            break;
          case ChartCoordData._arrayIndexEnum.Y:
            s = "Y";
            break;
        }

        return s;
      }
    }

    /// <summary>
    /// Produces e.g. "Length=3;Type=Double" by cutting the namespace from the type name.
    /// </summary>
    public override string ToString()
    {
      string s = DataType.ToString();
      int pos = s.LastIndexOf('.');
      if (pos >= 0)
        s = s.Substring(pos + 1);
      return "Length=" + Length.ToString() + ";Type=" + s;
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool IsFixedSize
    {
      get
      {
        return false;
      }
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool IsReadOnly
    {
      get
      {
        return false;
      }
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int Count
    {
      get
      {
        return Length;
      }
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool IsSynchronized
    {
      get
      {
        return false;
      }
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object SyncRoot
    {
      get
      {
        return this;
      }
    }

    /// <summary>
    /// Grows by one, which pads with a hole (both arrays for PointData), then writes the new last
    /// slot. For example, Length 2 becomes 3 and the value is written at index 2, which is
    /// returned. The holder is notified twice.
    /// </summary>
    public int Add(object value)
    {
      Length += 1;
      this[Length - 1] = value;
      return Length - 1;
    }

    public void Clear()
    {
      Length = 0;
    }

    /// <summary>
    /// Compares with Equals on the converted element objects, so value must be boxed as the same
    /// type the elements convert to.
    /// </summary>
    public bool Contains(object value)
    {
      int cnt = Length;
      for (int i = 0; i < cnt; i++)
      {
        if (this[i].Equals(value))
          return true;
      }
      return false;
    }

    public int IndexOf(object value)
    {
      int cnt = Length;
      for (int i = 0; i < cnt; i++)
      {
        if (this[i].Equals(value))
          return i;
      }
      return -1;
    }

    /// <summary>
    /// index == Length appends. The list grows first, then elements are shifted right from the end
    /// so none is overwritten before it is copied. Each write notifies the holder.
    /// </summary>
    public void Insert(int index, object value)
    {
      int cnt = Length;
      if (index < 0 || index > cnt)
        throw new ArgumentOutOfRangeException();

      Length = cnt + 1;
      for (int i = cnt; i > index; i--)
        this[i] = this[i - 1];
      this[index] = value;
    }

    /// <summary>
    /// Only the first match is removed: from that position each element takes its successor's
    /// value, then the length drops by one. Nothing changes when no match is found.
    /// </summary>
    public void Remove(object value)
    {
      int cnt = Length;
      bool found = false;
      for (int i = 0; i < cnt; i++)
      {
        if (!found && this[i].Equals(value))
          found = true;
        if (found && i != cnt - 1)
          this[i] = this[i + 1];
      }

      if (found)
        Length = cnt - 1;
    }

    /// <summary>
    /// Shifts later elements down one and drops the last slot.
    /// </summary>
    public void RemoveAt(int index)
    {
      int cnt = Length;
      if (index < 0 || index > cnt - 1)
        throw new ArgumentOutOfRangeException();

      for (int i = index; i < cnt - 1; i++)
        this[i] = this[i + 1];
      Length = cnt - 1;
    }

    public IEnumerator GetEnumerator()
    {
      return new ChartCoordArrayEnumerator(this);
    }

    /// <summary>
    /// Copies the converted element objects; a multi-dimensional target or too little room from
    /// index onward throws before anything is written.
    /// </summary>
    public void CopyTo(System.Array arr, int index)
    {
      if (arr == null)
        throw new NullReferenceException();
      if (index < 0)
        throw new ArgumentOutOfRangeException();

      int cnt = Length;
      if (index + cnt > arr.Length || arr.Rank > 1)
        throw new ArgumentException();

      for (int i = 0; i < cnt; i++)
        arr.SetValue(this[i], index + i);
    }
  }

  /// <summary>
  /// Owns the coordinate data and the three views that share it. Its hole comes from the group's
  /// ChartData, and NotifyChanges is called by the views after each change.
  /// </summary>
  [TypeConverter(typeof(C1.Win.C1ChartBase.c1ChartTypeConverter))]
  public class ChartCoordHolder : iChartCoordHolder
  {
    private ChartCoordData m_cpdata;

    private ChartCoordArray m_cdaPD;
    private ChartCoordArray m_cdaX;
    private ChartCoordArray m_cdaY;

    private ChartGroup m_group;

    private void _init(ChartGroup group)
    {
      m_group = group;
      m_cpdata = new ChartCoordData(this);
      m_cdaPD = new ChartCoordArray(this, ChartCoordData._arrayIndexEnum.PointData);
      m_cdaX = new ChartCoordArray(this, ChartCoordData._arrayIndexEnum.X);
      m_cdaY = new ChartCoordArray(this, ChartCoordData._arrayIndexEnum.Y);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public ChartCoordHolder()
    {
      _init(null);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public ChartCoordHolder(ChartGroup group)
    {
      _init(group);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void NotifyChanges()
    {
    }

    private ChartData _chartData
    {
      get
      {
        ChartGroup cg = ChartGroup;
        if (cg == null)
          return null;
        return cg.ChartData;
      }
    }

    /// <summary>
    /// NaN when there is no group or the group has no ChartData.
    /// </summary>
    private double _hole
    {
      get
      {
        ChartGroup cg = ChartGroup;
        if (cg == null || cg.ChartData == null)
          return double.NaN;

        return cg.ChartData.Hole;
      }
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual ChartGroup ChartGroup
    {
      get
      {
        return m_group;
      }
      set
      {
        m_group = value;
      }
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object CoordData
    {
      get
      {
        return m_cpdata;
      }
    }

    [C1Description("Gets the number of points in the ChartCoordArray.")]
    [C1Category("Data")]
    [RefreshProperties(RefreshProperties.Repaint)]
    public int Length
    {
      get
      {
        return m_cpdata.Count;
      }
    }

    [C1Description("Gets the ChartCoordArray object for the PointF data values.")]
    [C1Category("Data")]
    public ChartCoordArray PointData
    {
      get
      {
        return m_cdaPD;
      }
    }

    [C1Category("Data")]
    [C1Description("Gets the ChartCoordArray object for the X data values.")]
    public ChartCoordArray X
    {
      get
      {
        return m_cdaX;
      }
    }
    
    [C1Category("Data")]
    [C1Description("Gets the ChartCoordArray object for the Y data values.")]
    public ChartCoordArray Y
    {
      get
      {
        return m_cdaY;
      }
    }

    [C1Category("Data")]
    [C1Description("Gets the current data hole value as a double")]
    [Browsable(false)]
    public double Hole
    {
      get
      {
         return _hole;
      }
    }


    /// <summary>
    /// NaN and infinities always count as holes; a finite value is a hole only when it equals _hole
    /// exactly.
    /// </summary>
    public bool IsHole(double x)
    {
      return Double.IsNaN(x) || Double.IsInfinity(x) || x == _hole;
    }

    [Browsable(false)]
    public virtual string Label
    {
      get
      {
        return "";
      }
    }
  }

  /// <summary>
  /// Carries a holder's X and Y arrays as semicolon-separated strings and their types as a "X;Y"
  /// string of type names; SetChartCoordHolder restores them into a holder.
  /// </summary>
  [TypeConverter(typeof(C1.Win.C1ChartBase.c1ChartTypeConverter))]
  internal class CoordHolderSerializer
  {
    private const string sysPrefix = "System.";

    private string m_types = string.Empty;
    private string m_x = string.Empty;
    private string m_y = string.Empty;

    public CoordHolderSerializer()
    {
    }
    /// <summary>
    /// Reads the arrays through _x and _y, which store them as strings, and records the first two
    /// types.
    /// </summary>
    public CoordHolderSerializer(iChartCoordHolder cch)
    {
      if (cch == null)
        return;

      ChartCoordData cpd = (ChartCoordData)cch.CoordData;
      if (cpd != null)
      {
        _x = cpd.m_xData;
        _y = cpd.m_yData;
        getTypes(cpd);
      }
    }

    /// <summary>
    /// Replaces the arrays with freshly parsed copies and applies saved types, at most as many as
    /// m_dataTypes has.
    /// </summary>
    public void SetChartCoordHolder(iChartCoordHolder cch)
    {
      if (cch == null)
        return;

      ChartCoordData cpd = (ChartCoordData)cch.CoordData;
      if (cpd != null)
      {
        cpd.m_xData = _x;
        cpd.m_yData = _y;
        setTypes(cpd);
      }
    }

    /// <summary>
    /// Strips a leading "System.", e.g. "System.Double" becomes "Double".
    /// </summary>
    private string typeToString(Type t)
    {
      string s = t.ToString();
      if (s.StartsWith(sysPrefix))
        s = s.Substring(sysPrefix.Length);
      return s;
    }

    /// <summary>
    /// Restores the "System." prefix for names without a dot; Type.GetType returns null for a name
    /// it cannot resolve.
    /// </summary>
    private System.Type stringToType(string ts)
    {
      string s = ts;
      if (s.IndexOf('.') < 0)
        s = sysPrefix + ts;
      return Type.GetType(s);
    }

    private void setTypes(ChartCoordData cpd)
    {
      if (m_types != null && !m_types.Equals(string.Empty))
      {
        string[] sa = m_types.Split(';');
        for (int i = 0; i < sa.Length; i++)
        {
          if (i < cpd.m_dataTypes.Length)
            cpd.m_dataTypes[i] = stringToType(sa[i]);
        }
      }
    }

    private void getTypes(ChartCoordData cpd)
    {
      System.Type[] ta = cpd.m_dataTypes;
      // Only the X and Y types are saved; the PointData slot keeps its default.
      m_types = typeToString(ta[0]) + ";" + typeToString(ta[1]);
    }

    [System.ComponentModel.DefaultValue("")]
    public string X
    {
      get
      {
        return m_x;
      }
      set
      {
        m_x = value;
      }
    }

    [System.ComponentModel.DefaultValue("")]
    public string Y
    {
      get
      {
        return m_y;
      }
      set
      {
        m_y = value;
      }
    }

    private string daToString(double[] da)
    {
      return C1.Win.C1ChartBase.baseChartUtils.DoubleArrayToString(da, ';');
    }

    private double[] stringToDA(string ds)
    {
      return C1.Win.C1ChartBase.baseChartUtils.StringToDoubleArray(ds, ';');
    }

    /// <summary>
    /// Converts between array and string on every access, so each read returns a new array.
    /// </summary>
    internal double[] _x
    {
      get
      {
        return stringToDA(m_x);
      }
      set
      {
        m_x = daToString(value);
      }
    }

    internal double[] _y
    {
      get
      {
        return stringToDA(m_y);
      }
      set
      {
        m_y = daToString(value);
      }
    }
  }

  /// <summary>
  /// Paints a FillStyle's brush across the swatch in a property grid; any exception while painting
  /// is swallowed, leaving the swatch unpainted.
  /// </summary>
  internal class FillStyleEditor : System.Drawing.Design.UITypeEditor
  {
    public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context)
    {
      return true;
    }

    public override void PaintValue(System.Drawing.Design.PaintValueEventArgs e)
    {
      try
      {
        FillStyle fs = e.Value as FillStyle;
        if (fs != null)
        {
          System.Drawing.Brush b = fs.GetBrush(e.Bounds);
          if (b != null)
            e.Graphics.FillRectangle(b, e.Bounds);
        }
      }
      catch
      {
      }
    }
  }
}
