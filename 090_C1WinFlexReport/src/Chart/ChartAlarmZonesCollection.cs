using System;
using System.Drawing.Design;

namespace C1.Win.FlexReport.Chart
{
	#region ChartAlarmZonesCollection

	/// <summary>
	/// Implement a collection of AlarmZones
	/// </summary>
	public class ChartAlarmZonesCollection : ChartObjectCollection<ChartAlarmZone>
	{
		/// <summary>
		/// The owning plot area, fixed when the collection is created.
		/// </summary>
		private readonly Chart2DPlotArea _parent;

		internal ChartAlarmZonesCollection(Chart2DPlotArea parent)
		{
			_parent = parent;
		}

		internal Chart2DPlotArea PlotArea
		{
			get
			{
				return _parent;
			}
		}

    internal override void SerializeAdd(object obj)
    {
      ChartAlarmZone item = (ChartAlarmZone)obj;
      InternalAdd(item);
    }

    /// <summary>
    /// Names are checked before insertion: an empty name is replaced with a generated one, and a
    /// name already in use is rejected.
    /// </summary>
    internal override void OnInsert(int index, ChartAlarmZone alarmZone)
    {
      if (string.IsNullOrEmpty(alarmZone.Name))
        alarmZone.Name = GetUniqueName();
      else if (!IsValidName(alarmZone.Name))
        throw new ArgumentException(Strings.ChartFieldExceptionAlarmZonesUniqueName);
      base.OnInsert(index, alarmZone);
    }

		internal override void OnInsertComplete(int index, ChartAlarmZone alarmZone)
		{
			// An alarm zone can belong to only one collection; detach it before adding it
			// elsewhere.
			if (alarmZone.Parent != null)
				throw new ArgumentException(string.Format(Strings.ChartFieldExceptionItemNotBelong, "ChartAlarmZone"));
			base.OnInsertComplete(index, alarmZone);
			alarmZone.Parent = this;
		}

		internal override void OnRemove(int index, ChartAlarmZone alarmZone)
		{
			base.OnRemove(index, alarmZone);
			alarmZone.Parent = null;
		}

		internal override void OnClear()
		{
			base.OnClear();
			foreach (ChartAlarmZone alarmZone in this)
				alarmZone.Parent = null;
		}

    /// <summary>
    /// Add new ChartAlarmZone to the ChartAlarmZoneCollection object.
    /// </summary>
		public void Add(ChartAlarmZone alarmZone)
		{
      InternalAdd(alarmZone);
		}

    /// <summary>
    /// Create new ChartAlarmZone and add it to the ChartAlarmZoneCollection object.
    /// </summary>
    public ChartAlarmZone AddNewAlarmZone()
    {
      ChartAlarmZone alarmZone = new ChartAlarmZone();
      Add(alarmZone);
      return alarmZone;
    }

    /// <summary>
    /// Remove item from the ChartAlarmZoneCollection by index.
    /// </summary>
		public void RemoveAt(int index)
		{
      InternalRemoveAt(index);
		}

    /// <summary>
    /// Remove item from the ChartAlarmZoneCollection by ChartAlarmZone object.
    /// </summary>
		public void Remove(ChartAlarmZone alarmZone)
		{
			int index = IndexOf(alarmZone);
			if (index >= 0)
				RemoveAt(index);
		}

    /// <summary>
    /// Remove all items from the ChartAlarmZoneCollection.
    /// </summary>
    public void Clear()
    {
      InternalClear();
    }

		/// <summary>
		/// Find item via name.
		/// </summary>
		public ChartAlarmZone this[string name]
		{
			get
			{
				// Linear search with an exact, case-sensitive match; returns null when no zone has
				// the name, and the first match if names repeat.
				foreach (ChartAlarmZone item in this)
					if (item.Name == name)
						return item;
				return null;
			}
		}

    /// <summary>
    /// Tries zone0, zone1 and so on until a name is free; for example, with zone0 and zone1 taken
    /// it returns zone2.
    /// </summary>
    private string GetUniqueName()
    {
      string name;
      int n = 0;
      do
      {
        name = "zone" + n.ToString();
        ++n;
      } while (this[name] != null);
      return name;
    }

    private bool IsValidName(string name)
    {
      foreach (ChartAlarmZone alarmZone in this)
      {
        // Ordinal comparison, so names that differ only in case are both accepted.
        if (string.Equals(alarmZone.Name, name))
          return false;
      }
      return true;
    }
	}

	#endregion
}
