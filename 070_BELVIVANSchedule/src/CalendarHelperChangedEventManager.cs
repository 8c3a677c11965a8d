/*
 * Relays the CalendarHelperChanged event of ICalendarHelperOwner sources to listeners through the
 * WPF weak event pattern, so a source does not keep its listeners alive. Callers use the static
 * AddListener and RemoveListener. The base class calls StartListening when a source gets its first
 * listener and StopListening when its last one goes. OnCalendarHelperChanged forwards each raised
 * event to the listeners with DeliverEvent.
 */
using System;
using System.Windows;

namespace BELVIVAN.Schedule
{
  class CalendarHelperChangedEventManager : WeakEventManager
  {
    /// <summary>
    /// Private so the only instance is the one CurrentManager creates and registers.
    /// </summary>
    private CalendarHelperChangedEventManager()
    {
    }

    #region Public Methods

    public static void AddListener(ICalendarHelperOwner source, IWeakEventListener listener)
    {
      CurrentManager.ProtectedAddListener(source, listener);
    }

    public static void RemoveListener(ICalendarHelperOwner source, IWeakEventListener listener)
    {
      CurrentManager.ProtectedRemoveListener(source, listener);
    }

    #endregion Public Methods

    #region Private Methods

    void OnCalendarHelperChanged(object sender, EventArgs args)
    {
      DeliverEvent(sender, args);
    }

    protected override void StartListening(object source)
    {
      ((ICalendarHelperOwner)source).CalendarHelperChanged += OnCalendarHelperChanged;
    }

    protected override void StopListening(object source)
    {
      ((ICalendarHelperOwner)source).CalendarHelperChanged -= OnCalendarHelperChanged;
    }

    private static CalendarHelperChangedEventManager CurrentManager
    {
      get
      {
        Type managerType = typeof(CalendarHelperChangedEventManager);
        CalendarHelperChangedEventManager manager = (CalendarHelperChangedEventManager)GetCurrentManager(managerType);

        // at first use, create and register a new manager
        if (manager == null)
        {
          manager = new CalendarHelperChangedEventManager();
          SetCurrentManager(managerType, manager);
        }

        return manager;
      }
    }

    #endregion Private Methods
  }
}
