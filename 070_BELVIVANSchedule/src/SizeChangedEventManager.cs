/*
 * Forwards FrameworkElement.SizeChanged to weak listeners, so subscribing does not keep the
 * listener alive through the element. The base class calls StartListening when an element gets its
 * first listener and StopListening after its last one is removed. OnSizeChanged hands each event,
 * with its SizeChangedEventArgs, to DeliverEvent.
 */
using System;
using System.Windows;

namespace BELVIVAN.Schedule
{
  class SizeChangedEventManager : WeakEventManager
  {
    private SizeChangedEventManager()
    {
    }

    #region Public Methods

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

    void OnSizeChanged(object sender, SizeChangedEventArgs args)
    {
      DeliverEvent(sender, args);
    }

    protected override void StartListening(object source)
    {
      ((FrameworkElement)source).SizeChanged += OnSizeChanged;
    }

    protected override void StopListening(object source)
    {
      ((FrameworkElement)source).SizeChanged -= OnSizeChanged;
    }

    /// <summary>
    /// Every AddListener and RemoveListener call uses this one manager, stored by type through
    /// GetCurrentManager and SetCurrentManager.
    /// </summary>
    private static SizeChangedEventManager CurrentManager
    {
      get
      {
        Type managerType = typeof(SizeChangedEventManager);
        SizeChangedEventManager manager = (SizeChangedEventManager)GetCurrentManager(managerType);

        // at first use, create and register a new manager
        if (manager == null)
        {
          manager = new SizeChangedEventManager();
          SetCurrentManager(managerType, manager);
        }

        return manager;
      }
    }

    #endregion Private Methods
  }
}
