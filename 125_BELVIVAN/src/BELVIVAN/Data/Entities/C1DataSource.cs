using C1.Data.Design;
using C1.Util.Licensing;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Markup;
using C1.Data;
using C1.Data.DataSource;
using System.Windows.Controls;
using C1.Data.Entities;

namespace BELVIVAN.Data.Entities
{
    /// <summary>
    /// Represents an Entity Framework OM-aware data source component.
    /// </summary>
    [LicenseProvider]
    [ContentProperty("ViewSources")]
    public class C1DataSource : Control, C1.Data.DataSource.IC1DataSource, ISupportInitialize, ICustomTypeDescriptor, INotifyPropertyChanged
    {
        #region DataSource scope implementation
        C1DataSourceScope _dsScope;
        /// <summary>
        /// Field associated with the <see cref="ViewSources"/> property.
        /// </summary>
        EntityViewSourceCollection _viewSources;
        // Set the ViewSource owner when ViewSources collection is changed
        void ViewSources_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Do not process ClientViewSource's from remove operation to avoid designer problems.
            foreach (EntityViewSource vs in ViewSources)
                vs.DataSourceOwner = this;
            // A null property name signals that every property changed. GetProperties builds one
            // descriptor per view source, so adding or removing a view source changes the property
            // set that binding and the designer see.
            PropertyChanged(this, new PropertyChangedEventArgs(null));
        }

        /// <summary>
        /// The members below forward to the scope, which holds the context, cache, loading and
        /// saving state for this control.
        /// </summary>
        C1DataSourceScope IC1DataSource.DataSourceScope
        {
            get { return _dsScope; }
        }

        int IC1DataSource.BeginInitDepth
        {
            get { return ((IC1DataSource)_dsScope).BeginInitDepth; }
        }

        /// <summary>
        /// Gets the collection of <see cref="EntityViewSource"/> objects that define
        /// data sources with different data source and find criteria.
        /// </summary>
        [Category("Common")]
        public EntityViewSourceCollection ViewSources { get { return _viewSources; } }
        IEnumerable IC1DataSource.ViewSources
        {
            get { return ViewSources; }
        }

        IEnumerable C1.Data.DataSource.IC1DataSource.ViewSourceCollection
        {
            // This member always throws. Callers of the interface must enumerate ViewSources
            // instead.
            get { throw new NotSupportedException(); }
        }

        Type IC1DataSource.ContextType
        {
            get { return _dsScope.ObjectContextType; }
        }

        ClientScope IC1DataSource.ClientScope
        {
            get { return _dsScope.ClientScope; }
        }

        void IC1DataSource.InitFromPropertyBag()
        {
        }

        // Always show a single data source's entity in design view
        bool IC1DataSource.SingleElementDesignData
        {
            get { return true; }
        }

        void ISupportInitialize.BeginInit()
        {
            // BeginInit and EndInit are forwarded to the scope, which tracks the nesting depth
            // reported by BeginInitDepth, so calls must be paired.
            _dsScope.BeginInit();
        }

        void ISupportInitialize.EndInit()
        {
            _dsScope.EndInit();
        }
        #endregion

        #region ClientView
        /// <summary>
        /// Gets the view source by name.
        /// </summary>
        /// <param name="name">The name of view to get.</param>
        /// <returns>The <see cref="ClientViewSource"/> with a given name.</returns>
        public C1.Data.DataSource.ClientCollectionView this[string name]
        {
            // The name lookup is case-insensitive. An unknown name gives null from the collection,
            // so reading DataView then throws.
            get { return ((C1.Data.DataSource.ClientViewSource)ViewSources[name]).DataView; }
        }
        /// <summary>
        /// Gets the view source by index.
        /// </summary>
        /// <param name="index">The index of view source to get.</param>
        /// <returns>The <see cref="ClientViewSource"/> with a given index.</returns>
        public C1.Data.DataSource.ClientCollectionView this[int index]
        {
            // An index outside 0 to Count - 1 throws from the underlying ObservableCollection.
            get { return ((C1.Data.DataSource.ClientViewSource)ViewSources[index]).DataView; }
        }
        #endregion

        #region ClientScope
        public EntityClientScope ClientScope
        {
            // This is null when the scope's client scope is not an EntityClientScope.
            get { return _dsScope.ClientScope as EntityClientScope; }
        }
        #endregion

        #region ClientCache
        /// <summary>
        /// Gets or sets client cache component associated with this DataSource.
        /// </summary>
        [DefaultValue(null)]
        public EntityClientCache ClientCache
        {
            // This reads null when the cache set on the scope is not an EntityClientCache, even
            // though the setter stored it.
            get { return _dsScope.ClientCache as EntityClientCache; }
            set { _dsScope.ClientCache = value; }
        }
        #endregion ClientCache

        #region IC1DataSource members

        /// <summary>
        /// Gets or sets the type of ObjectContext that is repressents set of entities associated with this data source.
        /// </summary>
        [Category("Common")]
        [DefaultValue(null)]
        public Type ContextType
        {
            get { return _dsScope.ObjectContextType; }
            set { _dsScope.ObjectContextType = value; }
        }

        /// <summary>
        /// Gets the ObjectContext instance associated with this DataSource.
        /// </summary>
        /// <remarks>
        ///  You can create new properly initialized ObjectContext via it's default constructor, or you can provide EntityConnection. 
        ///  Default constructor takes a named connection recored in the configuration file and creats an ObjectContext instance so the MetaData and Provider Connection can be identified. The connection string assigned to the Connection property is also used to identify the Database as the connection source when making updates to your data source. When you are binding a control at design time it requires a connection to the database in order to retrieve the table schemas. This connection string is stored in the configuration file. Visual Studio adds, to the application project, a file called App.config to handle run-time configuration settings. Configuration information is stored as key/value pairs and includes section such as connectionStrings and appSettings. If you use C1DataSource to retrieve data BEFORE changing the ConnectionString property at RUNTIME, you need to shutdown and restart the application for the new ConnectionString property to take effect. C1DataSources are created pointing to the ConnectionString Property stored in the designer default.designer.cs file.
        /// </remarks>
        [DefaultValue(null)]
        public ObjectContext ObjectContext
        {
            // The scope may hold either a DbContext or an ObjectContext; the helper converts it to
            // an ObjectContext.
            get { return C1EntityDataSourceScope.GetObjectContext(_dsScope.ObjectContext); }
        }


        /// <summary>
        /// Gets the DbContext object corresponding to the ObjectContext.
        /// </summary>
        [Browsable(false)]
        public DbContext DbContext
        {
            // This is null when the scope holds a plain ObjectContext rather than a DbContext.
            get { return _dsScope.ObjectContext as DbContext; }
        }

        /// <summary>
        /// Persists all OM updates to the underlying database and regenerates all store-generated values, 
        /// such as identity values or computed columns, by default.
        /// </summary>
        public void SaveChanges()
        {
            _dsScope.SaveChanges();
        }
        /// <summary>
        /// Occurs before the changes are saved.
        /// </summary>
        public event EventHandler<CancelEventArgs> SavingChanges
        {
            // Handlers live on the scope, not on this control. Removing one needs the same
            // delegate instance that was added.
            add { _dsScope.SavingChanges += value; }
            remove { _dsScope.SavingChanges -= value; }
        }
        /// <summary>
        /// Occurs after changes to the database are made, but before SaveChanges returns.
        /// </summary>
        public event EventHandler<SavedChangesEventArgs> SavedChanges
        {
            add { _dsScope.SavedChanges += value; }
            remove { _dsScope.SavedChanges -= value; }
        }

        /// <summary>
        /// Discards all pending changes and restore original values. 
        /// </summary>
        public void RejectChanges()
        {
            _dsScope.RejectChanges();
        }
        /// <summary>
        /// Executes Load() methods for each C1ViewSource in ViewSources collection.
        /// </summary>
        /// <remarks>
        /// EntityObjects must be explicitly loaded from the database using C1ViewSource.
        /// Load() at run time. Use the LoadDataOnInit setting to automatically load in design time.
        /// The model class defines relationships properties for navigating between related data. 
        /// For example, an Order object can have an EntityReference to a Customer and ICollection of OrderDetail objects. 
        /// To load related objects into memory along with the main entity you should use the Include() with Load.
        /// </remarks>
        public void Load()
        {
            _dsScope.Load();
        }
        /// <summary>
        /// Reloads the data from the database.
        /// </summary>
        public void Refresh()
        {
            _dsScope.Refresh(true);
        }

        /// <summary>
        /// Gets or sets the interval between automatic Refresh operations.
        /// </summary>
        [Description("Gets or sets the interval between automatic Refresh operations.")]
        [Category("Common")]
        [DefaultValue(typeof(TimeSpan), "00:00:00")]
        public TimeSpan RefreshInterval
        {
            get { return _dsScope.RefreshInterval; }
            set { _dsScope.RefreshInterval = value; }
        }

        #endregion

        #region ControlHandler attached property
        /// <summary>
        /// Handles binding/unbinding control and data.
        /// </summary>
        public static readonly DependencyProperty ControlHandlerProperty = DependencyProperty.RegisterAttached(
          "ControlHandler", typeof(ControlHandler), typeof(C1DataSource), new PropertyMetadata(OnHandlerPropertyChanged)
        );

        /// <summary>
        /// Sets the ControlHandler attached property to the control.
        /// </summary>
        /// <param name="control">The control whose ControlHandler should be set.</param>
        /// <param name="handler">New value of the ControlHandler attached property.</param>
        public static void SetControlHandler(DependencyObject control, C1.Data.DataSource.BaseControlHandler handler)
        {
            // The property was registered with type ControlHandler, so SetValue rejects any other
            // BaseControlHandler type with an ArgumentException.
            control.SetValue(ControlHandlerProperty, handler);
        }

        /// <summary>
        /// Gets the ControlHandler attached property from control.
        /// </summary>
        /// <param name="control">The control whose ControlHandler should be retrieved.</param>
        /// <returns>Current value of the ControlHandler attached property.</returns>
        public static C1.Data.DataSource.BaseControlHandler GetControlHandler(DependencyObject control)
        {
            // This returns null when no handler is attached to the control.
            return (C1.Data.DataSource.BaseControlHandler)control.GetValue(ControlHandlerProperty);
        }

        /// <summary>
        /// ControlHandlerProperty's property changed callback.
        /// </summary>
        /// <param name="control">The source control.</param>
        /// <param name="e">DependencyPropertyChanged event argument that holds the new and old ControlHandler properties.</param>
        static void OnHandlerPropertyChanged(DependencyObject control, DependencyPropertyChangedEventArgs e)
        {
            // Don't initialize the new handler when it has been created in design time.
            if (C1.Data.Util.DesignTime.IsInDesignMode)
                return;

            // detach the old handler from the control
            if (e.OldValue != null)
                ((C1.Data.DataSource.BaseControlHandler)e.OldValue).Control = null;
            // attach the new handler to the control
            if (e.NewValue != null)
                ((C1.Data.DataSource.BaseControlHandler)e.NewValue).Control = control;
        }

        #endregion ControlHandler attached property


        #region ICustomTypeDescriptor

        /// <internalonly/>
        /// <summary>
        /// Gets a collection of <see cref="PropertyDescriptor"/> objects for the collection of ViewSource (the designtime design view).
        /// </summary>
        /// <param name="attributes">Unused.</param>
        /// <returns>Collection of PropertyDescriptor objects for the data view relative to the current DataSource.</returns>
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
        {
            // ClientViewSource has an internal collection property ClientView
            // The only wa to correctly show this internal ClientView is to use custom PropertyDescriptor
            PropertyDescriptor[] propDescArray = ViewSources.Cast<C1.Data.DataSource.ClientViewSource>().Select(vs => new ViewSrcPropertyDescriptor(vs, this)).ToArray();
            // Each view source yields one descriptor, so two view sources give two properties. The
            // attributes filter is ignored. Cast throws if an item is not a ClientViewSource.
            PropertyDescriptorCollection pdc = new PropertyDescriptorCollection(propDescArray);

            return pdc;
        }

        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
        {
            // Every descriptor returned by GetProperties reads from this instance.
            return this;
        }

        AttributeCollection ICustomTypeDescriptor.GetAttributes()
        {
            // Only the view-source properties are exposed. There are no attributes, events,
            // converter, editor or default members.
            return new AttributeCollection(null);
        }

        string ICustomTypeDescriptor.GetClassName()
        {
            return null;
        }

        string ICustomTypeDescriptor.GetComponentName()
        {
            return null;
        }

        TypeConverter ICustomTypeDescriptor.GetConverter()
        {
            return null;
        }

        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
        {
            return null;
        }

        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
        {
            return null;
        }

        object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
        {
            return null;
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
        {
            return new EventDescriptorCollection(null);
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
        {
            return new EventDescriptorCollection(null);
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
        {
            // The parameterless overload routes to the attribute overload so both return the same
            // set.
            return ((ICustomTypeDescriptor)this).GetProperties((Attribute[])null);
        }

        /// <summary>
        /// Raised when the property is changed.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            // The public interface event forwards to the private event that
            // ViewSources_CollectionChanged raises.
            add { PropertyChanged += value; }
            remove { PropertyChanged -= value; }
        }
        /// <summary>
        /// The empty initial handler keeps the event from being null, so it can be raised without a
        /// null check.
        /// </summary>
        private event PropertyChangedEventHandler PropertyChanged = (e, o) => { };
        /// <summary>
        /// Initializes a new instance of the <see cref="C1DataSource"/> control.
        /// </summary>
        public C1DataSource()
        {
            // The scope is created first because nearly every member reads _dsScope.
            _dsScope = new C1EntityDataSourceScope(this);
            _viewSources = new EntityViewSourceCollection();
            // The handler is subscribed before any XAML content is added. Items placed through
            // ContentProperty("ViewSources") then get their owner set.
            _viewSources.CollectionChanged += ViewSources_CollectionChanged;

            // Any exception from license validation is swallowed, so construction never fails
            // because of it.
            try
            {
                ProviderInfoWPF.Validate(typeof(C1DataSource), this);
            }
            catch
            {
            }
        }
        #endregion ICustomTypeDescriptor
    }

    /// <summary>
    /// Strongly typed collection of EntityViewSource objects.
    /// </summary>
    public class EntityViewSourceCollection : ObservableCollection<EntityViewSource>
    {
        /// <summary>
        /// Gets the element at the specified name.
        /// </summary>
        /// <param name="name">The name of the element to select.</param>
        /// <returns>The element at the specified name.</returns>
        public EntityViewSource this[string name]
        {
            // Matching uses the invariant culture and ignores case. The first match wins among
            // duplicate names. No match gives null. A null name matches items whose Name is null.
            get { return this.FirstOrDefault(x => String.Compare(x.Name, name, StringComparison.InvariantCultureIgnoreCase) == 0); }
        }
    }
}
