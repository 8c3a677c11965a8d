namespace C1.Win.C1Chart
{
	using System;
	using System.Drawing;
	using System.Collections;

	/// <summary>
	/// The collection used to manage the function items.
	/// </summary>
	[System.ComponentModel.Editor(typeof(FunctionsCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class FunctionsCollection : CollectionBase, C1.Win.C1ChartBase.IMemberTypeEncoder
	{
        /// <summary>
        /// Maps a function to the name used when it is serialized; unknown types give an empty
        /// string.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string TypeToString(object member)
        {
            if (member is YFunction)
                return "YFunction";
            if (member is ParametricFunction)
                return "ParametricFunction";
            return string.Empty;
        }

        /// <summary>
        /// The inverse of TypeToString; unknown names give null.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Type StringToType(string memberType)
        {
            switch(memberType)
            {
                case "YFunction":
                    return typeof(YFunction);
                case "ParametricFunction":
                    return typeof(ParametricFunction);
                default:
                    return null;
            }
        }

		#region fields
		private ChartData _cdata;
		#endregion
		
		#region ctor
		/// <summary>
		/// Creates a new instance of the FunctionsCollection class.
		/// </summary>
		internal FunctionsCollection(){}
		#endregion

		#region object properties
		/// <summary>
		/// Gets or sets the chart data class that holds the function collection.
		/// </summary>
		internal ChartData ChartData
		{
			get
			{
				return _cdata;
			}
			set
			{
				// Attaching the collection to chart data recompiles every function, since
				// compiling depends on the owning chart.
				_cdata = value;
				if(_cdata != null)
					Recompile();
			}
		}
		#endregion

		#region private methods
		/// <summary>
		/// Finds the first name "Function i" that no function in the collection uses. The search
		/// stops at Int16.MaxValue and takes that name even if it is already used, so the loop
		/// always ends.
		/// </summary>
		string GetNewName()
		{
			string title = "";
			for(int i=0;;i++)
			{
				string t = "Function " + i.ToString();
				bool found = true;
				for (int j = 0; j < this.Count; j++)
				{
					if (this[j] != null)
					{
						if (this[j].Label == t)
						{
							found = false;
							break;
						}
					}
				}
				if (found || i >= Int16.MaxValue)
				{
					title = t;
					break;
				}
			}
			return title;
		}
		#endregion
		#region public methods
		/// <summary>
		/// Gets the function at the specified index value in the collection.
		/// </summary>
		/// <param name="i">The index of an item.</param>
		/// <returns>The function at the specified index value.</returns>
		public FunctionBase this[int i]
		{
			get 
			{
				return (FunctionBase) this.List[i]; 
			}			
		}

		/// <summary>
		/// Adds a new function item into the collection.
		/// </summary>
		/// <param name="f">The function to add.</param>
		/// <returns>The position of the added function in the collection.</returns>
		public int Add(FunctionBase f)
		{
			// Only functions with an empty label get a generated name. Insert does not do this.
			if(f.Label.Length == 0)
				f.Label = GetNewName();
			return this.List.Add(f);			
		}

		/// <summary>
		/// Inserts a new function item into a collection at the specified position.
		/// </summary>
		/// <param name="index">The position in the collection.</param>
		/// <param name="f">The function to insert.</param>
		public void Insert(int index, FunctionBase f)
		{
			this.List.Insert(index, f);			
		}

		/// <summary>
		/// Removes the specified function from the collection.
		/// </summary>
		/// <param name="f">The function to remove.</param>
		public void Remove(FunctionBase f)
		{
			this.List.Remove(f);
		}

		/// <summary>
		/// Indicates if the specified object is contained in the collection.
		/// </summary>
		/// <param name="f">The FunctionBase object to check.</param>
		/// <returns>True if the object is in the collection, False otherwise.</returns>
		public bool Contains(FunctionBase f)
		{
			return this.List.Contains(f);
		}

		/// <summary>
		/// Copies items from the collection to an array.
		/// </summary>
		/// <param name="array">The array into which items from the collection are copied.</param>
		/// <param name="index">The position in the collection to start copying from.</param>
		public void CopyTo(FunctionBase[] array, int index)
		{
			this.List.CopyTo(array, index);
		}

		/// <summary>
		/// Returns the position of the specified function object in the collection.
		/// </summary>
		/// <param name="f">The object to look for.</param>
		/// <returns>The object position in the collection.</returns>
		public int IndexOf(FunctionBase f)
		{
			return this.List.IndexOf(f);
		}

		internal void Draw(Graphics g)
		{
			foreach (FunctionBase f in this)
				f.Draw(g);
		}

		/// <summary>
		/// Draws only visible functions that are on the requested layer, either over the data or
		/// under it.
		/// </summary>
		internal void Draw(Graphics g, bool over)
		{
			foreach (FunctionBase f in this)
				if (f.PlotOverData == over && f.Visible)
					f.Draw(g);
		}

		internal void Recompile()
		{
			foreach (FunctionBase f in this)
				f.Recompile();
		}

		#endregion

		#region collection members
		/// <summary>
		///  This member overrides CollectionBase.OnInsert.
		/// </summary>
		protected override void OnInsert(int index, object value)
		{
			// Every function added through Add, Insert or the indexer gets its back-reference set
			// before it is stored.
			FunctionBase f = value as FunctionBase;
			if(f != null)
				f.Fs = this;
			base.OnInsert (index, value);
		}

		/// <summary>
		///  This member overrides CollectionBase.OnInsertComplete.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			NotifyChanges();
		}

		/// <summary>
		///  This member overrides CollectionBase.OnRemoveComplete.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index, value);
			NotifyChanges();
		}

		/// <summary>
		///  This member overrides CollectionBase.OnClearComplete.
		/// </summary>
		protected override void OnClearComplete()
		{
			base.OnClearComplete ();
			NotifyChanges();
		}
		/// <summary>
		///  This member overrides CollectionBase.OnSetComplete.
		/// </summary>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete (index, oldValue, newValue);
			NotifyChanges();
		}

		/// <summary>
		/// Notifies that elements in the collection have changed and
		/// makes a chart be repainted if AutoRepaint property is true.
		/// </summary>
		internal void NotifyChanges()
		{
			if (_cdata != null)
				_cdata.NotifyChanges();
		}

		#endregion

		internal YFunction AddNewYFunction()
		{
			// A function is disposable only when the chart is not a web chart. This requires
			// ChartData to be set.
			YFunction f = new YFunction(ChartData._chart.m_webChart == null);
			this.Add(f);
			return f;
		}

		internal ParametricFunction AddNewParametricFunction()
		{
			ParametricFunction f = new ParametricFunction(ChartData._chart.m_webChart == null);
			this.Add(f);
			return f;
		}

		/// <summary>
		/// Each function widens the ranges passed in by reference. A NaN X bound is replaced by a
		/// span of one unit next to the other bound, and when both are NaN the range becomes 0 to
		/// 1.
		/// </summary>
		internal void GetExtremumsPos(
			ref double minx, ref double miny,
			ref double maxx, ref double maxy)
		{
			foreach (FunctionBase f in this)
			{
				f.GetExtremumsPos (ref minx, ref miny, ref maxx, ref maxy);
			}
			if (double.IsNaN(minx) && double.IsNaN(maxx))
			{
				minx = 0;
				maxx = 1;
			}
			if (double.IsNaN(minx))
                minx = maxx - 1;
			if (double.IsNaN(maxx))
                maxx = minx + 1;
			// Bounds still at their starting sentinels mean nothing contributed a value, so a
			// default range is used. Here the minimum is 0.1, not 0, which leaves room for a
			// logarithmic axis.
			if (minx == double.MaxValue && maxx == double.MinValue)
			{
				minx = 0.1;
				maxx = 1;
			}
			if (miny == double.MaxValue && maxy == double.MinValue)
			{
				miny = 0.1;
				maxy = 1;
			}
		}

		internal void GetExtremums(
			ref double minx, ref double miny,
			ref double maxx, ref double maxy)
		{
			foreach (FunctionBase f in this)
			{
				f.GetExtremums (ref minx, ref miny,ref maxx, ref maxy);
			}
			if (double.IsNaN(minx) && double.IsNaN(maxx))
			{
				minx = 0;
				maxx = 1;
			}
			if (double.IsNaN(minx))
				minx = maxx - 1;
			if (double.IsNaN(maxx))
				maxx = minx + 1;
			// When no function contributes Y values, the Y range falls back to 0 to 1. The X
			// sentinels are not checked in this method.
			if (miny == double.MaxValue && maxy == double.MinValue)
			{
				miny = 0;
				maxy = 1;
			}
		}
	}
}
