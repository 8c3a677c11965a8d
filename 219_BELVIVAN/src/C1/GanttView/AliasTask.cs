using System;
using BELVIVAN;
using C1.GanttView;
using System.Collections.Generic;


#pragma warning disable 1591
namespace C1.GanttView
{
  /// <summary>
  /// GanttView internal type. Not for public use.
  /// </summary>
  /// <remarks>
  /// Serves as a template for a child task (the one that is created in GV.AddChild).
  /// A child task obtains all settings from its template through 
  /// the task copy procedure. This template does nothing with other tasks
  /// and resources. 
  /// </remarks>
  internal class AliasTask : Task
  {
    private Task _sourceTask;
    public Task SourceTask
    {
      get { return _sourceTask; }
      set 
      {
        // The order matters: CopyTo runs first, and the copied dates, duration and links are
        // cleared afterwards, so the template keeps settings but no schedule.
        _sourceTask = value;
        // A null task throws here, so the constructor needs a non-null task.
        _sourceTask.CopyTo(this);
        // NaN marks the duration as unset rather than zero.
        Duration = double.NaN;
        Start = null;
        Finish = null;
        Deadline = null;
        // Links are cleared so a child made from this template starts with no predecessors.
        Predecessors.Clear();
      }
    }
    public AliasTask(Task task) : base()
    {
      SourceTask = task;
    }
  }
}
