using System.ComponentModel;
using System.Collections;
using System.Drawing.Design;

using C1.Util.Localization;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Collection class used to hold AlarmZone objects.  Used as <b>AlarmZones</b> property of ChartPlot object.
	/// <seealso cref="AlarmZone"/><br></br><br></br>
	/// </summary>
	[Editor(typeof(AlarmZonesCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class AlarmZonesCollection : System.Collections.CollectionBase
		{
		ChartPlot m_plotarea;
		/// <summary>
		/// Constructor that takes no arguments
		/// </summary>
		public AlarmZonesCollection()
			{ 
			m_plotarea = null;
			}

		internal AlarmZonesCollection(ChartPlot plotarea)
			{ 
			m_plotarea = plotarea;
			}
		
		/// <summary>
		/// Each copied zone is first added, which gives it this plot and a unique name, and then
		/// takes the source's settings. fromOther does not overwrite the plot area.
		/// </summary>
		internal void fromOther(AlarmZonesCollection other)
			{
			Clear();
			foreach(AlarmZone azone in other)
				AddNewZone().fromOther(azone);
			}

		internal ChartPlot _parent
			{
			get
				{
				return m_plotarea;
				}
			set
				{
				m_plotarea = value;
				}
			}

		/// <summary>
		/// Returns the first free name of the form "zoneN", counting up from 0. For example, with
		/// zone0 and zone1 taken it returns "zone2".
		/// </summary>
		private string getUniqueName()
			{
			string name = null;
			int i = 0;
			while(true)
				{
				name = "zone" + i.ToString();
				i++;
				if(this[name] == null)
					break;
				}

			return name;
			}

		internal void NotifyChanges()
			{
			if(_parent != null)
				_parent.NotifyChanges();
			}
		/// <summary>
		/// returns the specified AlarmZone from the collection by numeric index</summary>
		[C1Description("Gets the specified AlarmZone from the collection by numeric index")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public AlarmZone this[int index]
			{
			get
				{
				return (AlarmZone)InnerList[index];
				}
			}
		
		/// <summary>returns the specified AlarmZone from the collection by key</summary>
		[C1Description("Gets the specified AlarmZone from the collection by name")]
		public AlarmZone this[string name]
			{
			get
			{
				AlarmZone retval;
				for(int lcv = 0; lcv < InnerList.Count; lcv++)
				{
					retval = (AlarmZone)InnerList[lcv];
					if(retval.Name == name)
						return retval;
				}
				return null;
			}
		}

		/// <summary>
		/// Removes the first occurence of a AlarmZone with the specified value
		/// </summary>
		/// <param name="azone">The AlarmZone to remove from the collection</param>
		public void Remove(AlarmZone azone)
			{
			List.Remove(azone);
			}

		/// <summary>
		/// Only zones without a plot get initialized, so a zone added twice keeps its first name.
		/// Add and Insert also reach this through OnInsert.
		/// </summary>
		private void _initZone(AlarmZone az)
			{
			if(az._plotarea == null)
				az._init(m_plotarea, getUniqueName());
			}
		/// <summary>
		/// Adds an AlarmZone to end of the collection.
		/// </summary>
		/// <param name="azone">the new AlarmZone to add to the collection</param>
		/// <returns>the index the AlarmZone was added at</returns>
		public int Add(AlarmZone azone)
			{
			_initZone(azone);
			return (List.Add(azone));
			}

		/// <summary>
		/// Inserts an AlarmZone into the collection at the specified index.
		/// </summary>
		/// <param name="index">the index to add the AlarmZone at</param>
		/// <param name="azone">the AlarmZone to add</param>
		public void Insert(int index, AlarmZone azone)
			{
			_initZone(azone);
			List.Insert(index, azone);
			}

		/// <summary>
		/// Adds a new AlarmZone to the end of the collection.
		/// The new AlarmZone will have a default Name of "zone#" where # is a unique number for the current ChartPlot
		/// </summary>
		/// <returns>The newly created AlarmZone object</returns>
		public AlarmZone AddNewZone()
			{
			AlarmZone azone = new AlarmZone();
			Add(azone);
			return azone;
			}

		/// <summary>
		/// Inserts a new AlarmZone into the collection at the specified index.
		/// The new AlarmZone will have a default Name of "zone#" where # is a unique number for the current ChartPlot
		/// </summary>
		/// <param name="index">The index to add the new AlarmZone at</param>
		/// <returns>The newly created AlarmZone object</returns>
		public AlarmZone InsertNewZone(int index)
			{
			AlarmZone azone = new AlarmZone();
			Insert(index, azone);
			return azone;
			}
    /// <summary>
    /// Returns the first AlarmZone containing the specified point, or null if there is none.
    /// </summary>
    /// <param name="XCoord">input X coordinate</param>
    /// <param name="YCoord">input Y coordinate</param>
    /// <returns>the AlarmZone at the point</returns>
    public AlarmZone AlarmZoneAtCoord(int XCoord, int YCoord)
      {
      // Collection order decides which zone wins where zones overlap.
      foreach (AlarmZone idx in this)
        {
        if (idx.IsInsideZone(XCoord, YCoord))
          return idx;
        }

      return null;
      }
		#region ** overrides
		/// <summary>
		/// called before an insert operation modifies the collection
		/// </summary>
		/// <param name="index">index where the insert will occur</param>
		/// <param name="value">object containing the AlarmZone to insert</param>
		protected override void OnInsert(int index, object value)
			{
			_initZone((AlarmZone)value);
			base.OnInsert(index, value);
			}

		/// <summary>
		/// called after an insert operation has modified the collection
		/// </summary>
		/// <param name="index">index where the insert occurred</param>
		/// <param name="value">object containing the AlarmZone to insert</param>
		protected override void OnInsertComplete(int index, object value)
			{
			base.OnInsertComplete(index, value);

			NotifyChanges();
			}

		/// <summary>
		/// called after a clear operation has modified the collection
		/// </summary>
		protected override void OnClearComplete()
			{
			base.OnClearComplete();

			NotifyChanges();
			}

		/// <summary>
		/// called after a remove operation has modified the collection
		/// </summary>
		/// <param name="index">index of the removed object</param>
		/// <param name="value">object containing the AlarmZone being removed</param>
		protected override void OnRemoveComplete(int index, object value)
			{
			base.OnRemoveComplete(index, value);
			
			NotifyChanges();
			}

		#endregion
		}
}
