using System;

namespace C1.Win.FlexReport.Chart {
  /// <summary>
  /// Represents the collection of <see cref="ChartAlarmZone"/> used by <see cref="Chart2DPlotArea"/>.
  /// </summary>
  public class ChartAlarmZonesCollection : ChartObjectCollection<ChartAlarmZone> {
    private readonly Chart2DPlotArea _parent;
    internal Chart2DPlotArea PlotArea { get { return _parent; } }

    /// <summary>
    /// The plot area is fixed at construction and exposed only internally through PlotArea.
    /// </summary>
    internal ChartAlarmZonesCollection(Chart2DPlotArea parent) {
      _parent = parent;
    }

    internal override void SerializeAdd(object obj) {
      ChartAlarmZone zone = (ChartAlarmZone)obj;
      InternalAdd(zone);
    }

    internal override void OnInsert(int index, ChartAlarmZone alarmZone) {
      // An empty or null name is replaced with a generated one before insertion; a duplicate name
      // throws instead.
      if (string.IsNullOrEmpty(alarmZone.Name)) {
        alarmZone.Name = GetUniqueName();
      } else if (!IsValidName(alarmZone.Name)) {
        // The check runs before the base hook, so a duplicate name never reaches the list.
        throw new ArgumentException(Strings.ChartFieldExceptionAlarmZonesUniqueName);
      }
      base.OnInsert(index, alarmZone);
    }

    internal override void OnInsertComplete(int index, ChartAlarmZone alarmZone) {
      // Zones owned by another collection are rejected; Parent is set only after the base hook
      // completes.
      if (alarmZone.Parent != null) throw new ArgumentException(String.Format(Strings.ChartFieldExceptionItemNotBelong, "ChartAlarmZone"));
      base.OnInsertComplete(index, alarmZone);
      alarmZone.Parent = this;
    }

    internal override void OnRemove(int index, ChartAlarmZone alarmZone) {
      base.OnRemove(index, alarmZone);
      alarmZone.Parent = null;
    }

    internal override void OnClear() {
      base.OnClear();
      foreach (var zone in this) {
        zone.Parent = null;
      }
    }

    /// <summary>
    /// Adds new <see cref="ChartAlarmZone"/> into the collection.
    /// </summary>
    /// <param name="alarmZone">The <see cref="ChartAlarmZone"/> to add.</param>
    public void Add(ChartAlarmZone alarmZone) {
      InternalAdd(alarmZone);
    }

    /// <summary>
    /// Adds new <see cref="ChartAlarmZone"/> into the collection.
    /// </summary>
    /// <returns>The new added <see cref="ChartAlarmZone"/> object.</returns>
    public ChartAlarmZone AddNewAlarmZone() {
      var alarmZone = new ChartAlarmZone();
      Add(alarmZone);
      return alarmZone;
    }

    /// <summary>
    /// Removed the <see cref="ChartAlarmZone"/> by index.
    /// </summary>
    /// <param name="index">Index of element to be removed.</param>
    public void RemoveAt(int index) {
      InternalRemoveAt(index);
    }

    /// <summary>
    /// Removes the <see cref="ChartAlarmZone"/> from the collection.
    /// </summary>
    /// <param name="alarmZone">Value to remove.</param>
    public void Remove(ChartAlarmZone alarmZone) {
      int index = IndexOf(alarmZone);
      if (index < 0) return;
      RemoveAt(index);
    }

    /// <summary>
    /// Removes all elements from the collection.
    /// </summary>
    public void Clear() {
      InternalClear();
    }


    /// <summary>
    /// Gets the element of the collection by its name.
    /// </summary>
    /// <param name="name">Name of an element to find</param>
    /// <returns>Element or null.</returns>
    public ChartAlarmZone this[string name] {
      get {
        foreach (var zone in this) {
          // Names are compared with ordinal equality, and the first match wins.
          if (zone.Name == name) return zone;
        }
        return null;
      }
    }


    /// <summary>
    /// Tries zone0, zone1, ... and returns the first name no zone holds; for zones named zone0 and
    /// zone2 it returns zone1.
    /// </summary>
    private string GetUniqueName() {
      string name;
      int index = 0;
      do {
        name = "zone" + index.ToString();
        ++index;
      } while (this[name] != null);
      return name;
    }

    /// <summary>
    /// False when any zone already has this exact name, so names stay unique within the collection.
    /// </summary>
    private bool IsValidName(string name) {
      foreach (var zone in this) {
        if (String.Equals(zone.Name, name)) return false;
      }
      return true;
    }
  } // class ChartAlarmZonesCollection 
} // namespace C1.Win.FlexReport.Chart
