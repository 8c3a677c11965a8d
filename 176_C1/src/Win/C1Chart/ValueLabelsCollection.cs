using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Util.Localization;

namespace C1.Win.C1Chart
{
	#region Editors
	/// <summary>
	/// Represents a collection of ValueLabel objects of an axis
	/// </summary>
	[Editor(typeof(ValueLabelsCollectionEditor), typeof(UITypeEditor))]
	public class ValueLabelsCollection : CollectionBase
	{
		#region private instance fields
		internal iNotifyChanges m_owner = null;
		private string[] m_labs = null;
		#endregion
		#region Constructors
		/// <summary>
		/// Create a new instance of ValueLabelsCollection
		/// </summary>
		public ValueLabelsCollection():base()
		{
		}
		/// <summary>
		/// Create a new instance of ValueLabelsCollection
		/// </summary>
		public ValueLabelsCollection(iNotifyChanges owner):base()
		{
			m_owner = owner;
		}
		#endregion
		#region Public Methods
		/// <summary>
		/// Notifies the axis of changes to the ValueLabelsCollection
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyChanges()
		{
			if(m_owner != null)
				m_owner.NotifyChanges();
		}
		#endregion

		#region Public Methods
		internal void fromOther(ValueLabelsCollection other)
		{
			if (other != null)
			{
				Clear();
				// Each label is cloned, so the two collections never share a label. A null source
				// leaves this collection unchanged.
				foreach(ValueLabel vl in other)
				{
					//copy each valuelabel
					ValueLabel newVL = (ValueLabel)((ICloneable)vl).Clone();
					this.Add(newVL);
				}
			}
		}

		/// <summary>
		/// Returns visible values sorted ascending, with their texts kept in step by the two-array
		/// Array.Sort. Labels outside [fmin, fmax], with empty text, or repeating a kept value are
		/// dropped. The texts are cached in m_labs for getSortedStrings and getStringValue, and
		/// null is returned when nothing remains. Example: values {3,1,9}, texts {"c","a",""},
		/// range 0..5 gives {1,3} with {"a","c"}.
		/// </summary>
		internal double[] getSortedDataValues(double fmin, double fmax)
		{
			int i;
			int arrsz = Count;
			double[] dvals = (double[])Array.CreateInstance(typeof(double), arrsz);
			string[] labs = (string[])Array.CreateInstance(typeof(string), arrsz);
			for(i=0; i<arrsz; i++)
			{
				ValueLabel vl = this[i];
				dvals[i] = vl.doubleVal;
				labs[i] = vl.Text;
			}
			Array.Sort(dvals, labs);
			// If nothing needs dropping, the sorted arrays are returned whole.
			int darr = 0; // darr will be the number of duplicates
			if(dvals.Length>0)
			{
				// get rid of non-visible labels
				if(dvals[0]<fmin || dvals[0]>fmax || labs[0].Length==0)
					darr++;
			}
			for(i=1; i<arrsz; i++)
			{
				if(labs[i-1].Length>0 && dvals[i]==dvals[i-1] || // get rid of duplicates
					dvals[i]<fmin || dvals[i]>fmax || labs[i].Length==0) // get rid of non-visible labels
					darr++;
			}
			if(darr>0)
			{
				// darr now becomes the upper bound on the kept count; the arrays are trimmed to the
				// kept count below.
				darr = arrsz - darr;
				double[] darr2 = (double[])Array.CreateInstance(typeof(double), darr);
				string[] labs2 = (string[])Array.CreateInstance(typeof(string), darr);
				i = 0;
				// Skip leading entries below fmin or with empty text. Because values are sorted, a
				// first survivor above fmax means nothing fits.
				for(; i<arrsz; i++)
					if(!(dvals[i]<fmin || labs[i].Length==0))
						break;
				if(i>=arrsz || dvals[i]>fmax)
				{
					m_labs = null;
					return null;
				}
				darr2[0] = dvals[i];
				labs2[0] = labs[i];
				darr = 0;
				for(i=i+1; i<arrsz; i++)
				{
					// Each value is compared only with the last kept value, so one text survives
					// per value. Array.Sort is not stable, so insertion order does not decide
					// which text that is.
					if(dvals[i]<=fmax && dvals[i]!=darr2[darr] && labs[i].Length>0)
					{
						darr++;
						darr2[darr] = dvals[i];
						labs2[darr] = labs[i];
					}
				}
				Array.Resize(ref darr2, darr + 1);
				Array.Resize(ref labs2, darr + 1);
				dvals = darr2;
				labs = labs2;
			}
			m_labs = labs;
			return dvals;
		}

		internal string[] getSortedStrings()
		{
			return m_labs;
		}

		internal string getStringValue(int index)
		{
			// A missing cache or an index past the end yields "", but a negative index still
			// throws.
			if(m_labs == null || index >= m_labs.Length)
				return "";
			return m_labs[index];
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the number of ValueLabels in the collection
		/// </summary>
		[C1Description("Gets the number of ValueLabels in the collection")]
		public int Count
		{
			get
			{
				return List.Count;
			}
		}
		/// <summary>
		/// Add a new ValueLabel to this collection
		/// </summary>
		/// <returns>The new ValueLabel</returns>
		public ValueLabel AddNewLabel()
		{
			ValueLabel newLabel = new ValueLabel(m_owner);
			List.Add(newLabel);
			return newLabel;
		}
		/// <summary>
		/// Gets the specified value label by index
		/// </summary>
		[C1Description("Gets the specified value label by index")]
		public ValueLabel this[int index]
		{
			get
			{
				return (ValueLabel)List[index];
			}
		}
		/// <summary>
		/// Gets the specified value label with the matching numeric value
		/// </summary>
		[C1Description("Gets the specified value label with the matching numeric value")]
		public ValueLabel this[double dval]
		{
			get
			{
				return GetValueLabel(dval, true);
			}
		}
		internal ValueLabel GetValueLabel(double dval, bool first)
		{

			if(double.IsInfinity(dval) || double.IsNaN(dval))
				return null;
			int i;
			ValueLabel value = null;
			int arrsz = List.Count;
			for(i=0; i<arrsz; i++)
			{
				ValueLabel pt = (ValueLabel)List[i] ;
				double test = pt.doubleVal;
				// With first set, the first label with an equal value is returned whatever its
				// text. Otherwise the last one with non-empty text is returned.
				if(first || pt.Text.Length!=0)
				{
					if(! double.IsInfinity(test) && ! double.IsNaN(test) && test.Equals(dval))
					{
						if (first)
							return pt;
						value = pt;
					}
				}
			}
			return value;
		}
		/// <summary>
		/// Gets the specified value label with the matching DateTime value
		/// </summary>
		[C1Description("Gets the specified value label with the matching DateTime value")]
		public ValueLabel this[DateTime dval]
		{
			get
			{
				C1ChartDataConverter cdc = new C1ChartDataConverter((object)dval);
				return this[cdc.DoubleVal];
			}
		}
		/// <summary>
		/// Gets the specified value label with the matching text
		/// </summary>
		[C1Description("Gets the specified value label with the matching text")]
		public ValueLabel this[string text]
		{
			get
			{
				int i;
				int arrsz = List.Count;
				for(i=0; i<arrsz; i++)
				{
					ValueLabel val = (ValueLabel)List[i] ;
					if(val.Text.Equals(text))
					{
						return val;
					}
				}
				return null;
			}
		}

		#endregion
		#region Main implementations: Add, OnInsert, etc.

		/// <summary>
		/// Add the given Value Label to this collection and set its position within the list.
		/// </summary>
		/// <param name="label">The value label being added.</param>
		public int Add(ValueLabel label) 
		{
			return List.Add(label);
		}

		/// <summary>
		/// Add the given value label to this collection and set its position and text
		/// </summary>
		/// <param name="val">either a double or DateTime</param>
		/// <param name="text">The text</param>
		public int Add(object val, string text) 
		{
			ValueLabel newval = new ValueLabel(m_owner);
			// A boxed double is used directly; any other value, such as a DateTime, goes through
			// the converter. The owner is set before insertion, so OnInsert accepts the label.
			if(val is double)
				newval.Value = (double)val;
			else
			{
				C1ChartDataConverter cdc = new C1ChartDataConverter(val);
				newval.Value = cdc.DoubleVal;
			}
			newval.Text = text;
			return List.Add(newval);
		}

		/// <summary>
		/// Reuses the label at index i or appends a new one, and sets its value to i itself.
		/// InnerList bypasses OnInsert and OnInsertComplete: no owner check, no NumLiveLabels
		/// change, no collection notification. Value and Text are assigned only when they differ,
		/// so unchanged entries raise nothing.
		/// </summary>
		internal int AddInternal(int i, string text)
		{
			ValueLabel newval;
			if (i < Count)
				newval = this[i];
			else
			{
				newval = new ValueLabel(m_owner);
				InnerList.Add(newval);
			}

			if (newval.Value != i)
				newval.Value = i;
			if (newval.Text != text)
				newval.Text = text;
			return i;
		}

		internal void ClearInternal()
		{
			// InnerList.Clear bypasses the collection hooks: owners are not reset and
			// NumLiveLabels is not adjusted.
			InnerList.Clear();
		}
		/// <summary>
		/// OnInsert implementation
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		protected override void OnInsert(int index, object value) 
		{
			if (value is ValueLabel)
			{
				ValueLabel val = (ValueLabel)value;
				// A label without an owner adopts this one, and a label owned elsewhere is
				// rejected. So a label belongs to at most one collection at a time.
				if (val.m_owner == null)
					val.m_owner = m_owner;
				else if (val.m_owner != m_owner)
					throw (new ArgumentException(C1Localizer.GetString("The value label can not be inserted because it belongs to another axis.")));
				base.OnInsert(index, value);
			}
		}

		/// <summary>
		/// OnInsertComplete implementation
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		protected override void OnInsertComplete(int index, object value) 
		{
			base.OnInsertComplete(index, value);
			ValueLabel val = value as ValueLabel;
			if (val != null)
			{
				if (val.Moveable)
				{
					ChartAxis iAxis = m_owner as ChartAxis;
					if (iAxis != null)
					{
						iAxis.NumLiveLabels ++;
					}
				}
			}
			NotifyChanges();
		}

		/// <summary>
		/// OnRemoveComplete implementation
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		protected override void OnRemoveComplete(int index, object value) 
		{
			base.OnRemoveComplete (index, value);
			releaseLabel(value as ValueLabel);
			NotifyChanges();
		}

		/// <summary>
		/// OnClear implementation
		/// </summary>
		protected override void OnClear()
		{
			foreach (object o in InnerList)
				releaseLabel(o as ValueLabel);
			base.OnClear();
		}

		// A label that leaves the collection no longer counts as live on the axis.
		private void releaseLabel(ValueLabel val)
		{
			if (val != null)
			{
				if (val.Moveable)
				{
					ChartAxis iAxis = m_owner as ChartAxis;
					if (iAxis != null)
					{
						iAxis.NumLiveLabels --;
					}
				}
				// Clearing the owner lets the removed label be inserted into another collection.
				val.m_owner = null;
			}
		}

		/// <summary>
		/// OnSet implementation
		/// </summary>
		/// <param name="index"></param>
		/// <param name="oldValue"></param>
		/// <param name="newValue"></param>
		protected override void OnSet(int index, object oldValue, object newValue) 
		{
			// A replacement takes this owner without the other-owner check of OnInsert, and
			// NumLiveLabels is not adjusted.
			if (newValue is ValueLabel) 
				((ValueLabel)newValue).m_owner = m_owner;

			if (oldValue is ValueLabel)
				((ValueLabel)oldValue).m_owner = null;
			
			base.OnSet(index, oldValue, newValue);
			NotifyChanges();
		}
		#endregion

	}
	#endregion


	#region AxisCompassEditor
	/// <summary>
	/// Drop-down editor for selecting the compass position of an axis.
	/// </summary>
	public class AxisCompassEditor : C1.Win.C1ChartBase.BaseEnumEditor
	{
		Type enumType;
		/// <summary>
		/// Convert an object to string
		/// </summary>
		/// <param name="o">The object</param>
		/// <returns>A string representing the object</returns>
		protected override string stringFromObject(object o)
		{
			if(o == null)
				return "";
			// Null gives an empty string.
			return Enum.GetName(typeof(CompassEnum), o);
		}


		/// <summary>
		/// Get the enum value of a given string
		/// </summary>
		/// <param name="s">The given string</param>
		/// <returns>The enum value</returns>
		protected override object objectFromString(string s)
		{
			// The enum type comes from the last FillListBox call, falling back to CompassEnum.
			// Parsing ignores case.
			return Enum.Parse(enumType == null? typeof(CompassEnum): enumType, s, true);
		}


		/// <summary>
		/// Fill the list box with the string representations of the enum values
		/// </summary>
		/// <param name="box">The list box to fill in</param>
		/// <param name="context">The context</param>
		protected override void FillListBox(ListBox box, System.ComponentModel.ITypeDescriptorContext context)
		{
			Type ptype = context.Instance.GetType();
			// Only the type named Axis gets a narrowed list. getAxisCompassEditorInfo writes two
			// flags back into args: horizontal and reversed.
			if(ptype.ToString().Equals("C1.Win.C1Chart.Axis"))
			{
                enumType = ptype.Assembly.CreateInstance("C1.Win.C1Chart.CompassEnum").GetType();
                object o = context.Instance;
				System.Reflection.MethodInfo mi = ptype.GetMethod("getAxisCompassEditorInfo");
				object[] args = new object[2] {false, false};
				mi.Invoke(o, args);
				bool horz = (bool)args[0];
				bool rev= (bool)args[1];
				string[] items = null;
				if(horz)
				{
					if(rev)
						items = new string[2] {"East", "West"};
					else
						items = new string[2] {"North", "South"};
				}
				else
					items = new string[4] {"North", "South", "East", "West"};
				box.Items.AddRange(items);
			}
			else
				box.Items.AddRange(new string[4] {"North", "South", "East", "West"});
		}
	}
	#endregion

}
