using BELVIVAN;
using BELVIVAN.GanttView;
using C1.GanttView;

#pragma warning disable 1591
namespace C1.GanttView
{
  /// <summary>
  /// GanttView internal type. Not for public use.
  /// Represents a task with user-defined value, which serves the owner task 
  /// (Product category in association with Sales representative).
  /// </summary> 
  internal class GroupTask : Task
  {
    /// <summary>
    /// Holds the value the group collects tasks under; any object is accepted, including null.
    /// </summary>
    private object _value;
    public object Value
    {
      get { return _value; }
      set { _value = value; }
    }
    public GroupTask()
      : base()
    {
      // Group tasks are always created in automatic mode, so their dates come from scheduling
      // rather than being entered by hand.
      Mode = TaskMode.Automatic;
    }
  }
}
