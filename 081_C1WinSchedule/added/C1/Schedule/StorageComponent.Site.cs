// What the Gantt view's storages need of StorageComponent: a storage is the site of its child
// storages (they reach the designer's services through it).
using System;
using System.ComponentModel;

namespace C1.Schedule
{
    public partial class StorageComponent : ISite
    {
        IComponent ISite.Component
        {
            get { return this; }
        }

        IContainer ISite.Container
        {
            get { return Container; }
        }

        bool ISite.DesignMode
        {
            get { return DesignMode; }
        }

        string ISite.Name
        {
            get { return Site != null ? Site.Name : null; }
            set { }
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            return GetService(serviceType);
        }
    }
}
