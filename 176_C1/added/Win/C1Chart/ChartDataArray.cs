// ChartDataArray: one value array (X, Y, Y1-Y3 or PointData) of a ChartDataSeries, which the series,
// Statistics and the data-binding editors use and no file holds. Written from those callers, after the
// same-shaped ChartCoordArray (ChartData.cs) over ChartPointData.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Localization;

namespace C1.Win.C1Chart
{
	[TypeConverter(typeof(C1.Win.C1ChartBase.c1ChartTypeConverter))]
	public class ChartDataArray : IList
	{
		internal ChartDataSeries m_parent;
		internal ChartPointData._arrayIndexEnum m_arrayIndex;
		internal bool m_explicitDataType;
		internal string m_dataField = "";
		CurrencyManager m_cm;
		StatisticalData m_stats;

		internal ChartDataArray(ChartDataSeries parent, ChartPointData._arrayIndexEnum arrayIndex)
		{
			m_parent = parent;
			m_arrayIndex = arrayIndex;
			if (_isPointData)
				m_explicitDataType = true;
		}

		private ChartPointData _data { get { return m_parent.m_cpdata; } }
		private bool _isPointData { get { return m_arrayIndex == ChartPointData._arrayIndexEnum.PointData; } }

		private Type _type
		{
			get { return _data._getIndexedDataType(m_arrayIndex); }
			set { _data._setIndexedDataType(m_arrayIndex, value); }
		}

		[C1Description("Gets or sets the external datatype")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Type DataType
		{
			get { return _isPointData ? typeof(PointF) : _type; }
			set
			{
				if (_isPointData)
					return;
				_type = value;
				m_explicitDataType = true;
			}
		}

		[C1Description("Gets or sets the number of elements of the ChartDataArray")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Length
		{
			get
			{
				if (_isPointData)
					return Math.Max(_data._getIndexedArrayLength(ChartPointData._arrayIndexEnum.X), _data._getIndexedArrayLength(ChartPointData._arrayIndexEnum.Y));
				return _data._getIndexedArrayLength(m_arrayIndex);
			}
			set
			{
				if (_isPointData)
				{
					_data._setIndexedArrayLength(ChartPointData._arrayIndexEnum.X, value);
					_data._setIndexedArrayLength(ChartPointData._arrayIndexEnum.Y, value);
				}
				else
					_data._setIndexedArrayLength(m_arrayIndex, value);
				m_parent.NotifyChanges();
			}
		}

		[C1Description("Gets the data hole value.")]
		public object Hole
		{
			get
			{
				double x = m_parent._hole;
				if (_isPointData)
					return C1ChartDataConverter._toFloat(x, true, false);
				if (_type.Equals(typeof(double)))
					return x;
				return new C1ChartDataConverter(x).toObject(_type);
			}
		}

		/// <summary>
		/// The name of the field of the chart's DataSource that fills this array; empty when unbound.
		/// </summary>
		[C1Description("Gets or sets the name of the data source field bound to the array.")]
		public string DataField
		{
			get { return m_dataField; }
			set
			{
				m_dataField = value == null ? "" : value;
				UpdateCurrencyManager();
			}
		}

		/// <summary>
		/// Binds to the chart's DataSource through the chart's BindingContext and reads the field.
		/// </summary>
		internal void UpdateCurrencyManager()
		{
			if (m_cm != null)
				m_cm.ListChanged -= new ListChangedEventHandler(OnListChanged);
			m_cm = null;
			C1Chart chart = m_parent._group == null ? null : m_parent._group._chart;
			if (chart == null || chart.DataSource == null || m_dataField.Length == 0 || chart.BindingContext == null)
				return;
			m_cm = chart.BindingContext[chart.DataSource] as CurrencyManager;
			if (m_cm != null)
				m_cm.ListChanged += new ListChangedEventHandler(OnListChanged);
			ReadDBField();
		}

		private void OnListChanged(object sender, ListChangedEventArgs e)
		{
			ReadDBField();
		}

		/// <summary>Copies the bound field of every row of the data source into the array.</summary>
		internal void ReadDBField()
		{
			if (m_cm == null || m_dataField.Length == 0)
				return;
			PropertyDescriptor pd = m_cm.GetItemProperties().Find(m_dataField, true);
			if (pd == null)
				return;
			IList list = m_cm.List;
			Array a = Array.CreateInstance(pd.PropertyType == typeof(object) ? typeof(double) : pd.PropertyType, list.Count);
			for (int i = 0; i < list.Count; i++)
			{
				object v = pd.GetValue(list[i]);
				if (v != null && v != DBNull.Value)
					a.SetValue(pd.PropertyType == typeof(object) ? Convert.ToDouble(v) : v, i);
				else if (a.GetType().GetElementType() == typeof(double))
					a.SetValue(m_parent._hole, i);
			}
			CopyDataIn(a);
		}

		/// <summary>Statistics of the array's values, cached until the series data changes.</summary>
		[C1Description("Gets the statistics of the array's values.")]
		public StatisticalData Statistics
		{
			get
			{
				if (m_stats == null)
				{
					m_stats = new StatisticalData();
					m_stats.ReturnsDoubleArray = delegate { return _data._getIndexedArray(m_arrayIndex); };
					m_stats.TestForDataHole = m_parent.IsHole;
				}
				return m_stats;
			}
		}

		internal void resetStatistics()
		{
			if (m_stats != null)
				m_stats.Reset();
		}

		public int Count { get { return Length; } }

		public bool IsHole(object value)
		{
			C1ChartDataConverter cdc = new C1ChartDataConverter(value);
			object o = new C1ChartDataConverter(m_parent._hole).toObject(value.GetType());
			if (o is DateTime && value is DateTime)
				return ((DateTime)o).ToOADate() == ((DateTime)value).ToOADate();
			return o.Equals(value) || m_parent.IsHole(cdc.DoubleVal);
		}

		internal double GetElementAsDouble(int index)
		{
			if (index < 0 || index > m_parent.Length)
				throw new ArgumentOutOfRangeException();
			if (_isPointData)
				throw new ArgumentException(C1Localizer.GetString("Point data does not return double"));
			double d = 0;
			_data.getArrayElementValue(m_arrayIndex, index, ref d);
			return d;
		}

		[C1Description("Get or sets the specified element of the ChartDataArray")]
		public object this[int index]
		{
			get
			{
				if (index < 0 || index > m_parent.Length)
					throw new ArgumentOutOfRangeException();
				if (_isPointData)
					return _data.getPoint(index).ToPointF();
				double d = 0;
				_data.getArrayElementValue(m_arrayIndex, index, ref d);
				return new C1ChartDataConverter(d).toObject(_type);
			}
			set
			{
				if (index < 0 || index > m_parent.Length)
					throw new ArgumentOutOfRangeException();
				if (value is Array)
					throw new ArgumentException(C1Localizer.GetString("Array types are not valid in this case"));
				if (_isPointData)
				{
					if (!(value is PointF))
						throw new ArgumentException(C1Localizer.GetString("PointF required"));
					_data.setPoint(new PointD((PointF)value), index);
				}
				else
				{
					C1ChartDataConverter cdc = new C1ChartDataConverter(0D);
					cdc.fromObject(value);
					if (!m_explicitDataType)
						_type = value.GetType();
					_data.setArrayElementValue(m_arrayIndex, index, cdc.DoubleVal);
				}
				m_parent.NotifyChanges();
			}
		}

		public bool CopyDataIn(object o)
		{
			if (!(o is Array) && o != null)
				throw new ArgumentException(C1Localizer.GetString("An array is required"));
			if (_isPointData)
			{
				if (o != null && !(o is PointF[]))
					throw new ArgumentException(C1Localizer.GetString("PointF array required"));
				_data.setPointFData((PointF[])o);
			}
			else if (o != null)
			{
				_data._setIndexedArray(m_arrayIndex, new C1ChartDataConverter(o).DoubleValArray);
				if (!m_explicitDataType)
					_type = o.GetType().GetElementType();
			}
			else
				_data._setIndexedArray(m_arrayIndex, null);
			m_parent.NotifyChanges();
			return true;
		}

		public object CopyDataOut()
		{
			return CopyDataOut(_isPointData ? typeof(PointF[]) : _type);
		}

		public object CopyDataOut(Type t)
		{
			if (_isPointData)
			{
				if (!t.Equals(typeof(PointF)) && !t.Equals(typeof(PointF[])))
					throw new ArgumentException(C1Localizer.GetString("PointF or PointF array type required"));
				return _data.getPointFData();
			}
			double[] da = _data._getIndexedArray(m_arrayIndex);
			return da == null ? null : new C1ChartDataConverter(da).toObject(t);
		}

		internal bool CopyDataInPD(PointD[] pd)
		{
			_data.setPointDData(pd);
			return true;
		}

		internal PointD[] CopyDataOutPD()
		{
			return _data.getPointDData();
		}

		public override string ToString()
		{
			string s = DataType.ToString();
			int pos = s.LastIndexOf('.');
			if (pos >= 0)
				s = s.Substring(pos + 1);
			return "Length=" + Length.ToString() + ";Type=" + s;
		}

		bool IList.IsFixedSize { get { return false; } }
		bool IList.IsReadOnly { get { return false; } }
		bool ICollection.IsSynchronized { get { return false; } }
		object ICollection.SyncRoot { get { return this; } }

		int IList.Add(object value)
		{
			Length += 1;
			this[Length - 1] = value;
			return Length - 1;
		}

		void IList.Clear() { Length = 0; }
		bool IList.Contains(object value) { return ((IList)this).IndexOf(value) >= 0; }

		int IList.IndexOf(object value)
		{
			for (int i = 0; i < Length; i++)
				if (this[i].Equals(value))
					return i;
			return -1;
		}

		void IList.Insert(int index, object value)
		{
			int cnt = Length;
			if (index < 0 || index > cnt)
				throw new ArgumentOutOfRangeException();
			Length = cnt + 1;
			for (int i = cnt; i > index; i--)
				this[i] = this[i - 1];
			this[index] = value;
		}

		void IList.Remove(object value)
		{
			int i = ((IList)this).IndexOf(value);
			if (i >= 0)
				((IList)this).RemoveAt(i);
		}

		void IList.RemoveAt(int index)
		{
			int cnt = Length;
			if (index < 0 || index > cnt - 1)
				throw new ArgumentOutOfRangeException();
			for (int i = index; i < cnt - 1; i++)
				this[i] = this[i + 1];
			Length = cnt - 1;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			for (int i = 0; i < Length; i++)
				yield return this[i];
		}

		void ICollection.CopyTo(Array arr, int index)
		{
			for (int i = 0; i < Length; i++)
				arr.SetValue(this[i], index + i);
		}
	}
}
