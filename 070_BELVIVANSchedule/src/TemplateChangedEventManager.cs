/*
 * Delivers TemplateChanged from a scheduler to weak listeners, so the scheduler holds no strong
 * reference to them. The static methods register listeners on the shared CurrentManager. The base
 * class attaches to a source in StartListening on its first listener and detaches in StopListening
 * after its last one. OnTemplatePropertyChanged forwards each event through DeliverEvent.
 */
using System;
using System.Windows;

namespace BELVIVAN.Schedule
{
  class TemplateChangedEventManager : WeakEventManager
  {
    private TemplateChangedEventManager()
    {
    }

    #region Public Methods

    /// <summary>
    /// Although it is typed FrameworkElement, the source must be a C1Scheduler, because
    /// StartListening casts it.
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

    void OnTemplatePropertyChanged(object sender, EventArgs args)
    {
      DeliverEvent(sender, args);
    }

    protected override void StartListening(object source)
    {
      ((C1Scheduler)source).TemplateChanged += OnTemplatePropertyChanged;
    }

    protected override void StopListening(object source)
    {
      ((C1Scheduler)source).TemplateChanged -= OnTemplatePropertyChanged;
    }

    private static TemplateChangedEventManager CurrentManager
    {
      get
      {
        Type managerType = typeof(TemplateChangedEventManager);
        TemplateChangedEventManager manager = (TemplateChangedEventManager)GetCurrentManager(managerType);

        // at first use, create and register a new manager
        if (manager == null)
        {
          manager = new TemplateChangedEventManager();
          SetCurrentManager(managerType, manager);
        }

        return manager;
      }
    }

    #endregion Private Methods
  }
}
