/*
 * Lets listeners receive SelectedDateTimeIntervalChanged from a scheduler source through the WPF
 * weak event pattern, so the source holds no strong reference to them. AddListener and
 * RemoveListener both go through the single CurrentManager instance. The base class subscribes to
 * the source in StartListening on its first listener and unsubscribes in StopListening, and
 * DeliverEvent passes on each raised event.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.Schedule
{
  class SelectedDateTimeIntervalChangedEventManager : WeakEventManager
  {
    private SelectedDateTimeIntervalChangedEventManager()
    {
    }

    #region Public Methods

    /// <summary>
    /// The source is typed FrameworkElement but must be a C1Scheduler, because StartListening casts
    /// it.
    /// </summary>
    public static void AddListener(FrameworkElement source, IWeakEventListener listener)
    {
      CurrentManager.ProtectedAddListener(source, listener);
    }

    public static void RemoveListener(FrameworkElement source, IWeakEventListener listener)
    {
      CurrentManager.ProtectedRemoveListener(source, listener);
    }

    #endregion Public Methods

    #region Private Methods

    void OnSelectedDateTimeIntervalPropertyChanged(object sender, EventArgs args)
    {
      DeliverEvent(sender, args);
    }

    protected override void StartListening(object source)
    {
      ((C1Scheduler)source).SelectedDateTimeIntervalChanged += OnSelectedDateTimeIntervalPropertyChanged;
    }

    protected override void StopListening(object source)
    {
      ((C1Scheduler)source).SelectedDateTimeIntervalChanged -= OnSelectedDateTimeIntervalPropertyChanged;
    }

    private static SelectedDateTimeIntervalChangedEventManager CurrentManager
    {
      get
      {
        Type managerType = typeof(SelectedDateTimeIntervalChangedEventManager);
        SelectedDateTimeIntervalChangedEventManager manager = (SelectedDateTimeIntervalChangedEventManager)GetCurrentManager(managerType);

        // at first use, create and register a new manager
        if (manager == null)
        {
          manager = new SelectedDateTimeIntervalChangedEventManager();
          SetCurrentManager(managerType, manager);
        }

        return manager;
      }
    }

    #endregion Private Methods
  }
}
