// Stand-in for the designer host that runs the out-of-process WinForms designers (the design server's
// IDesignerHost with its selection, component-change, undo, smart-tag, adorner and editor services), which
// no package serves. It creates components in a designer container, creates each one's designer from the
// type-routing definitions that the design assemblies export (System.Composition), and opens the collection
// editors they export by the editor name of the property's [Editor] attribute.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Composition;
using System.Composition.Hosting;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Designers.Actions;
using Microsoft.DotNet.DesignTools.Designers.Behaviors;
using Microsoft.DotNet.DesignTools.Editors;
using Microsoft.DotNet.DesignTools.TypeRouting;

namespace Microsoft.DotNet.DesignTools.Services
{
    /// <summary>Opens the editor of a property, as the property grid's "..." button does.</summary>
    public interface IPropertyEditorService
    {
        bool EditProperty(object instance, PropertyDescriptor property);
    }

    public sealed partial class DesignerHost : IDesignerHost, IComponentChangeService, IComponentSelectionService, IPropertyEditorService
    {
        private sealed class Change
        {
            public object Component; public PropertyDescriptor Property; public object OldValue;
            /// <summary>Undoes a change recorded as a snapshot (see Snapshot.cs) instead of one property value.</summary>
            public Action Restore;
            /// <summary>A snapshot change is put back by Undo only: a designer that cancels its transaction puts back what it changed.</summary>
            public bool UndoOnly;
        }

        private sealed class UndoUnit
        {
            public string Description; public List<Change> Changes = new List<Change>();
        }

        private readonly ServiceContainer _services = new ServiceContainer();
        private readonly DesignContainer _container;
        private readonly CompositionHost _composition;
        private readonly Dictionary<string, Type> _routes = new Dictionary<string, Type>();
        private readonly Dictionary<string, Type> _clientEditors = new Dictionary<string, Type>();
        private readonly Dictionary<IComponent, IDesigner> _designers = new Dictionary<IComponent, IDesigner>();
        private readonly Stack<HostTransaction> _transactions = new Stack<HostTransaction>();
        private readonly List<UndoUnit> _undo = new List<UndoUnit>();
        private List<object> _selection = new List<object>();
        private bool _undoing;

        public DesignerHost(params Assembly[] designAssemblies)
        {
            _container = new DesignContainer(this);
            _designAssemblies = designAssemblies;
            _composition = new ContainerConfiguration().WithAssemblies(designAssemblies).CreateContainer();
            foreach (var provider in _composition.GetExports<TypeRoutingDefinitionProvider>())
                foreach (var definition in provider.GetDefinitions())
                    _routes[definition.Name] = definition.Type;
            foreach (var provider in _composition.GetExports<Client.TypeRouting.TypeRoutingDefinitionProvider>())
                foreach (var definition in provider.GetDefinitions())
                    _clientEditors[definition.Name] = definition.Type;
            _services.AddService(typeof(IDesignerHost), this);
            _services.AddService(typeof(IComponentChangeService), this);
            _services.AddService(typeof(ISelectionService), this);
            _services.AddService(typeof(IComponentSelectionService), this);
            _services.AddService(typeof(INotificationService), new NotificationService());
            _services.AddService(typeof(IUIService), new UIService());
            _services.AddService(typeof(IPropertyEditorService), this);
            _services.AddService(typeof(ITypeDescriptorFilterService), this);
            _services.AddService(typeof(DesignerActionUIService), new DesignerActionUIService());
        }

        #region components and designers

        public IContainer Container => _container;
        public IComponent RootComponent { get; private set; }
        public string RootComponentClassName => RootComponent?.GetType().FullName;
        public bool Loading => false;

        public IComponent CreateComponent(Type componentClass) => CreateComponent(componentClass, null);

        public IComponent CreateComponent(Type componentClass, string name)
        {
            IComponent component;
            try { component = (IComponent)Activator.CreateInstance(componentClass); }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            ComponentAdding?.Invoke(this, new ComponentEventArgs(component));
            _container.Add(component, name ?? NewName(componentClass));
            if (RootComponent == null)
            {
                RootComponent = component;
                if (component is Control root)
                    _services.AddService(typeof(BehaviorService), new BehaviorService(root));
            }
            RecordCreation(component);
            var designer = CreateDesigner(component);
            _designers[component] = designer;
            designer.Initialize(component);
            ComponentAdded?.Invoke(this, new ComponentEventArgs(component));
            return component;
        }

        /// <summary>
        /// Creates a component as dropping it from the toolbox does: placed on the root control and
        /// initialized by its designer as a new component, in one transaction.
        /// </summary>
        public IComponent CreateToolboxComponent(Type componentClass)
        {
            using (var transaction = CreateTransaction("Create " + componentClass.Name))
            {
                var component = CreateComponent(componentClass);
                if (component is Control control && RootComponent is Control root && control != root)
                    root.Controls.Add(control);
                (GetDesigner(component) as ComponentDesigner)?.InitializeNewComponent(null);
                transaction.Commit();
                return component;
            }
        }

        private string NewName(Type type)
        {
            var baseName = char.ToLowerInvariant(type.Name[0]) + type.Name.Substring(1);
            int i = 1;
            while (_container.Components[baseName + i] != null) i++;
            return baseName + i;
        }

        /// <summary>The designer the component's [Designer] attribute names, rerouted to its server-side type.</summary>
        private IDesigner CreateDesigner(IComponent component)
        {
            foreach (var attribute in TypeDescriptor.GetAttributes(component).OfType<DesignerAttribute>())
            {
                var baseName = attribute.DesignerBaseTypeName.Split(',')[0];
                if (baseName != typeof(IDesigner).FullName) continue;
                var name = attribute.DesignerTypeName.Split(',')[0].Trim();
                if (_routes.TryGetValue(name, out var type))
                    return (IDesigner)Activator.CreateInstance(type, true);
            }
            return component is Control ? new ControlDesigner() : new ComponentDesigner();
        }

        public IDesigner GetDesigner(IComponent component)
            => component != null && _designers.TryGetValue(component, out var designer) ? designer : null;

        public void DestroyComponent(IComponent component)
        {
            using (var transaction = CreateTransaction("Destroy " + component.Site?.Name))
            {
                ComponentRemoving?.Invoke(this, new ComponentEventArgs(component));
                if (_designers.TryGetValue(component, out var designer))
                {
                    _designers.Remove(component);
                    designer.Dispose();
                }
                _container.Remove(component);
                _selection.Remove(component);
                component.Dispose();
                ComponentRemoved?.Invoke(this, new ComponentEventArgs(component));
                transaction.Commit();
            }
        }

        /// <summary>A mouse drag on a control of the design surface, handed to the control's designer.</summary>
        public void MouseDrag(Control control, Point screenFrom, Point screenTo)
        {
            if (!(GetDesigner(control) is ControlDesigner designer)) return;
            designer.OnMouseDragBegin(screenFrom.X, screenFrom.Y, Keys.None);
            designer.OnMouseDragMove(screenTo.X, screenTo.Y);
            designer.OnMouseDragEnd(false, Keys.None);
        }

        public Type GetType(string typeName) => Type.GetType(typeName);

        public void Activate() => Activated?.Invoke(this, EventArgs.Empty);

        public event EventHandler Activated;
        public event EventHandler Deactivated;
        public event EventHandler LoadComplete;

        #endregion

        #region transactions and undo

        public bool InTransaction => _transactions.Count > 0;
        public string TransactionDescription => _transactions.Count > 0 ? _transactions.Peek().Description : null;

        /// <summary>Descriptions of the undo steps, oldest first.</summary>
        public IList<string> UndoSteps => _undo.Select(u => u.Description).ToList();

        public DesignerTransaction CreateTransaction() => CreateTransaction(null);

        public DesignerTransaction CreateTransaction(string description)
        {
            TransactionOpening?.Invoke(this, EventArgs.Empty);
            var transaction = new HostTransaction(this, description);
            _transactions.Push(transaction);
            TransactionOpened?.Invoke(this, EventArgs.Empty);
            return transaction;
        }

        private void Close(HostTransaction transaction, bool commit)
        {
            TransactionClosing?.Invoke(this, new DesignerTransactionCloseEventArgs(commit, _transactions.Count == 1));
            _transactions.Pop();
            if (!commit)
                Revert(transaction.Unit, true);
            else if (_transactions.Count > 0)
                _transactions.Peek().Unit.Changes.AddRange(transaction.Unit.Changes);
            else if (transaction.Unit.Changes.Count > 0 && !_undoing)
                _undo.Add(transaction.Unit);
            TransactionClosed?.Invoke(this, new DesignerTransactionCloseEventArgs(commit, _transactions.Count == 0));
        }

        /// <summary>Undoes the last undo step: its properties get their old values back.</summary>
        public void Undo()
        {
            if (_undo.Count == 0) return;
            var unit = _undo[_undo.Count - 1];
            _undo.RemoveAt(_undo.Count - 1);
            Revert(unit, false);
        }

        private void Revert(UndoUnit unit, bool cancel)
        {
            _undoing = true;
            try
            {
                for (int i = unit.Changes.Count - 1; i >= 0; i--)
                    if (cancel && unit.Changes[i].UndoOnly)
                        continue;
                    else if (unit.Changes[i].Restore != null)
                        unit.Changes[i].Restore();
                    else
                        unit.Changes[i].Property.SetValue(unit.Changes[i].Component, unit.Changes[i].OldValue);
            }
            finally { _undoing = false; }
        }

        public event EventHandler TransactionOpening;
        public event EventHandler TransactionOpened;
        public event DesignerTransactionCloseEventHandler TransactionClosing;
        public event DesignerTransactionCloseEventHandler TransactionClosed;

        private sealed class HostTransaction : DesignerTransaction
        {
            private readonly DesignerHost _host;
            public readonly UndoUnit Unit;

            public HostTransaction(DesignerHost host, string description) : base(description)
            {
                _host = host;
                Unit = new UndoUnit { Description = description };
            }

            protected override void OnCommit() => _host.Close(this, true);
            protected override void OnCancel() => _host.Close(this, false);
        }

        #endregion

        #region IComponentChangeService

        public void OnComponentChanging(object component, MemberDescriptor member)
        {
            component = Client.Proxies.ObjectProxy.Unwrap(component);
            TakeSnapshot(component, member);
            ComponentChanging?.Invoke(this, new ComponentChangingEventArgs(component, member));
        }

        /// <summary>A property change with its values is recorded for undo, in the open transaction or as its own step.</summary>
        public void OnComponentChanged(object component, MemberDescriptor member, object oldValue, object newValue)
        {
            component = Client.Proxies.ObjectProxy.Unwrap(component);
            if (!_undoing && component != null && member is PropertyDescriptor pd && !pd.IsReadOnly && (oldValue != null || newValue != null))
            {
                var change = new Change { Component = component, Property = pd, OldValue = oldValue };
                Record(change, "Set " + pd.Name);
            }
            else if (!_undoing && TakeRestore(component, member) is Action restore)
                Record(new Change { Component = component, Restore = restore, UndoOnly = true }, "Change " + (member?.Name ?? (component as IComponent)?.Site?.Name));
            ComponentChanged?.Invoke(this, new ComponentChangedEventArgs(component, member, oldValue, newValue));
        }

        /// <summary>A change goes into the open transaction, or is an undo step of its own.</summary>
        private void Record(Change change, string description)
        {
            if (_transactions.Count > 0)
                _transactions.Peek().Unit.Changes.Add(change);
            else
                _undo.Add(new UndoUnit { Description = description, Changes = { change } });
        }

        public event ComponentEventHandler ComponentAdded;
        public event ComponentEventHandler ComponentAdding;
        public event ComponentChangedEventHandler ComponentChanged;
        public event ComponentChangingEventHandler ComponentChanging;
        public event ComponentEventHandler ComponentRemoved;
        public event ComponentEventHandler ComponentRemoving;
        public event ComponentRenameEventHandler ComponentRename;

        #endregion

        #region ISelectionService

        public object PrimarySelection => _selection.FirstOrDefault();
        public int SelectionCount => _selection.Count;
        public bool GetComponentSelected(object component) => _selection.Contains(component);
        public ICollection GetSelectedComponents() => _selection.ToArray();
        public void SetSelectedComponents(ICollection components) => SetSelectedComponents(components, SelectionTypes.Replace);

        public void SetSelectedComponents(ICollection components, SelectionTypes selectionType)
        {
            var items = (components ?? new object[0]).Cast<object>();
            SelectionChanging?.Invoke(this, EventArgs.Empty);
            if ((selectionType & SelectionTypes.Add) != 0)
                _selection = _selection.Union(items).ToList();
            else if ((selectionType & SelectionTypes.Remove) != 0)
                _selection = _selection.Except(items).ToList();
            else
                _selection = items.ToList();
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler SelectionChanged;
        public event EventHandler SelectionChanging;

        #endregion

        #region IPropertyEditorService

        /// <summary>Opens the collection editor exported under the name of the property's [Editor] type, or of the client editor that name is rerouted to.</summary>
        public bool EditProperty(object instance, PropertyDescriptor property)
        {
            var editor = property.Attributes.OfType<EditorAttribute>()
                .Concat(TypeDescriptor.GetAttributes(property.PropertyType).OfType<EditorAttribute>())
                .FirstOrDefault(a => a.EditorBaseTypeName.StartsWith(typeof(System.Drawing.Design.UITypeEditor).FullName + ","));
            // A list property with no [Editor] gets the default collection editor, as its intrinsic editor.
            if (editor == null && typeof(IList).IsAssignableFrom(property.PropertyType))
            {
                new CollectionEditor(this, property.PropertyType).EditValue(new EditorContext(this, instance, property), property.GetValue(instance));
                return true;
            }
            if (editor == null) return false;
            var name = editor.EditorTypeName.Split(',')[0].Trim();
            // A client editor that is no collection editor opens as a modal editor of the client (Client.cs).
            if (_clientEditors.TryGetValue(name, out var modalEditor) && !typeof(Client.Editors.CollectionEditor).IsAssignableFrom(modalEditor))
                return EditInClient(modalEditor, instance, property);
            // A client editor rerouted from the [Editor] name asks the server for the editor of its own name.
            if (_clientEditors.TryGetValue(name, out var clientEditor))
                name = ((Client.Editors.CollectionEditor)Activator.CreateInstance(clientEditor, property.PropertyType)).Name;
            else
                name = name.Substring(name.LastIndexOf('.') + 1);
            if (!_composition.TryGetExport<CollectionEditorFactory>(name, out var factory)) return false;
            factory.CreateEditor(this, property.PropertyType)
                .EditValue(new EditorContext(this, instance, property), property.GetValue(instance));
            return true;
        }

        private sealed class EditorContext : ITypeDescriptorContext
        {
            private readonly DesignerHost _host;

            public EditorContext(DesignerHost host, object instance, PropertyDescriptor property)
            {
                _host = host;
                Instance = instance;
                PropertyDescriptor = property;
            }

            public IContainer Container => _host.Container;
            public object Instance { get; }
            public PropertyDescriptor PropertyDescriptor { get; }
            public bool OnComponentChanging() { _host.OnComponentChanging(Instance, PropertyDescriptor); return true; }
            public void OnComponentChanged() => _host.OnComponentChanged(Instance, PropertyDescriptor, null, null);
            public object GetService(Type serviceType) => _host.GetService(serviceType);
        }

        #endregion

        #region IServiceContainer

        public object GetService(Type serviceType) => _services.GetService(serviceType);
        public void AddService(Type serviceType, object serviceInstance) => _services.AddService(serviceType, serviceInstance);
        public void AddService(Type serviceType, object serviceInstance, bool promote) => _services.AddService(serviceType, serviceInstance, promote);
        public void AddService(Type serviceType, ServiceCreatorCallback callback) => _services.AddService(serviceType, callback);
        public void AddService(Type serviceType, ServiceCreatorCallback callback, bool promote) => _services.AddService(serviceType, callback, promote);
        public void RemoveService(Type serviceType) => _services.RemoveService(serviceType);
        public void RemoveService(Type serviceType, bool promote) => _services.RemoveService(serviceType, promote);

        #endregion

        private sealed class DesignContainer : Container
        {
            private readonly DesignerHost _host;

            public DesignContainer(DesignerHost host) => _host = host;

            protected override ISite CreateSite(IComponent component, string name) => new DesignSite(_host, component, this, name);

            protected override object GetService(Type service) => service == typeof(IContainer) ? this : _host.GetService(service);
        }

        private sealed class DesignSite : ISite
        {
            private readonly DesignerHost _host;

            public DesignSite(DesignerHost host, IComponent component, IContainer container, string name)
            {
                _host = host;
                Component = component;
                Container = container;
                Name = name;
            }

            public IComponent Component { get; }
            public IContainer Container { get; }
            public bool DesignMode => true;
            public string Name { get; set; }
            public object GetService(Type serviceType) => serviceType == typeof(ISite) ? this : _host.GetService(serviceType);
        }
    }
}
