/*
 * Relays ItemContainerGenerator.StatusChanged to weak listeners, so a generator does not keep its
 * listeners alive. Listeners are added and removed through the static methods on the shared
 * CurrentManager. The base class subscribes to a generator in StartListening when its first
 * listener arrives and unsubscribes in StopListening after the last one. OnStatusChanged passes
 * each event on through DeliverEvent.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.Schedule
{
  class StatusChangedEventManager : WeakEventManager
  {
    /// <summary>
    /// Private so instances come only from CurrentManager, which registers the one it creates.
    /// </summary>
    private StatusChangedEventManager()
    {
    }

    #region Public Methods

    public static void AddListener(ItemContainerGenerator source, IWeakEventListener listener)
    {
      CurrentManager.ProtectedAddListener(source, listener);
    }

    public static void RemoveListener(ItemContainerGenerator source, IWeakEventListener listener)
    {
      CurrentManager.ProtectedRemoveListener(source, listener);
    }

    #endregion Public Methods

    #region Private Methods

    void OnStatusChanged(object sender, EventArgs args)
    {
      DeliverEvent(sender, args);
    }

    protected override void StartListening(object source)
    {
      ((ItemContainerGenerator)source).StatusChanged += OnStatusChanged;
    }

    protected override void StopListening(object source)
    {
      ((ItemContainerGenerator)source).StatusChanged -= OnStatusChanged;
    }

    private static StatusChangedEventManager CurrentManager
    {
      get
      {
        Type managerType = typeof(StatusChangedEventManager);
        StatusChangedEventManager manager = (StatusChangedEventManager)GetCurrentManager(managerType);

        // at first use, create and register a new manager
        if (manager == null)
        {
          manager = new StatusChangedEventManager();
          SetCurrentManager(managerType, manager);
        }

        return manager;
      }
    }

    #endregion Private Methods
  }
}
