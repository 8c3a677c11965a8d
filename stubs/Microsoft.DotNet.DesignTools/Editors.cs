// Stand-in for the collection-editor classes of the out-of-process WinForms designer SDK
// (Microsoft.DotNet.DesignTools.Editors), which NuGet does not serve: only the members the design-server
// parts call. The editor does the server's work (create, list, commit items); the client's editor window
// is stood in for by an ICollectionEditorUI service that the host is given.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Composition;
using System.Linq;
using System.Reflection;

namespace Microsoft.DotNet.DesignTools.Editors
{
    /// <summary>The client's collection editor window: edits the editor's item list and answers OK (true) or Cancel.</summary>
    public interface ICollectionEditorUI
    {
        bool Edit(CollectionEditor editor);
    }

    public class CollectionEditor
    {
        private readonly IServiceProvider _serviceProvider;
        private Type _itemType;
        private Type[] _newItemTypes;

        public CollectionEditor(IServiceProvider serviceProvider, Type collectionType)
        {
            _serviceProvider = serviceProvider;
            CollectionType = collectionType;
        }

        public Type CollectionType { get; }

        public ITypeDescriptorContext Context { get; private set; }

        /// <summary>The edit session the client's editor window works on; null between sessions.</summary>
        public CollectionEditorViewModel ViewModel { get; private set; }

        /// <summary>The items being edited; the collection gets them when the edit is committed.</summary>
        public List<object> Items => ViewModel?.Items;

        protected Type CollectionItemType => _itemType ?? (_itemType = CreateCollectionItemType());

        public Type[] NewItemTypes => _newItemTypes ?? (_newItemTypes = CreateNewItemTypes());

        protected virtual Type CreateCollectionItemType()
        {
            var indexer = CollectionType.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(p => p.Name == "Item" && p.PropertyType != typeof(object));
            return indexer?.PropertyType ?? typeof(object);
        }

        protected virtual Type[] CreateNewItemTypes() => new[] { CollectionItemType };

        /// <summary>Components are made by the designer host, so they are sited; other items by their constructor.</summary>
        protected virtual object CreateInstance(Type itemType)
        {
            if (GetService(typeof(IDesignerHost)) is IDesignerHost host && typeof(IComponent).IsAssignableFrom(itemType))
                return host.CreateComponent(itemType);
            return Activator.CreateInstance(itemType);
        }

        /// <summary>Gets rid of an item taken out of the collection: the host destroys a component, other items are disposed.</summary>
        protected virtual void DestroyInstance(object instance)
        {
            if (instance is IComponent component && GetService(typeof(IDesignerHost)) is IDesignerHost host && component.Site != null)
                host.DestroyComponent(component);
            else
                (instance as IDisposable)?.Dispose();
        }

        /// <summary>The items of the edited collection, as the editor's list shows them first.</summary>
        protected virtual object[] GetItems(object editValue)
            => editValue is ICollection collection ? collection.Cast<object>().ToArray() : new object[0];

        /// <summary>Puts the edited items into the collection; returns the value the property gets.</summary>
        protected virtual object SetItems(object editValue, object[] value)
        {
            if (editValue is IList list)
            {
                list.Clear();
                foreach (var item in value)
                    list.Add(item);
            }
            return editValue;
        }

        /// <summary>Called when the user cancels the edit, before the collection gets its first items back.</summary>
        protected virtual void CancelChanges() { }

        /// <summary>The objects the editor's property grid shows for a selected item.</summary>
        protected virtual IList GetObjectsFromInstance(object instance) => new ArrayList { instance };

        protected virtual bool CanSelectMultipleInstances() => true;

        protected virtual string GetDisplayText(object value)
        {
            if (value == null) return string.Empty;
            var name = TypeDescriptor.GetProperties(value)["Name"]?.GetValue(value) as string;
            if (string.IsNullOrEmpty(name)) name = (value as IComponent)?.Site?.Name;
            if (!string.IsNullOrEmpty(name)) return name;
            var text = value.ToString();
            return string.IsNullOrEmpty(text) ? value.GetType().Name : text;
        }

        protected object GetService(Type serviceType) => _serviceProvider?.GetService(serviceType);

        public object AddNew(Type itemType)
        {
            var item = CreateInstance(itemType);
            ViewModel.Created.Add(item);
            Items.Add(item);
            return item;
        }

        public string GetItemText(object item) => GetDisplayText(item);

        /// <summary>Opens an edit session on the collection: the view model holds a copy of its items.</summary>
        protected virtual CollectionEditorViewModel BeginEditValue(ITypeDescriptorContext context, object value)
        {
            Context = context;
            var original = GetItems(value);
            ViewModel = new CollectionEditorViewModel(this, value, original);
            return ViewModel;
        }

        /// <summary>
        /// Ends the edit session. On commit the collection gets the edited items (one component change) and the
        /// items taken out are destroyed; on cancel it gets its first items back and the items made meanwhile are destroyed.
        /// </summary>
        protected virtual object EndEditValue(bool commitChange)
        {
            var viewModel = ViewModel;
            var changes = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            object result;
            try
            {
                if (commitChange)
                {
                    changes?.OnComponentChanging(Context?.Instance, Context?.PropertyDescriptor);
                    result = SetItems(viewModel.EditValue, viewModel.Items.ToArray());
                    changes?.OnComponentChanged(Context?.Instance, Context?.PropertyDescriptor, null, null);
                    foreach (var removed in viewModel.OriginalItems.Except(viewModel.Items))
                        DestroyInstance(removed);
                }
                else
                {
                    CancelChanges();
                    result = SetItems(viewModel.EditValue, viewModel.OriginalItems);
                    foreach (var created in viewModel.Created.Except(viewModel.OriginalItems))
                        DestroyInstance(created);
                }
            }
            finally
            {
                Context = null;
                ViewModel = null;
            }
            return result;
        }

        /// <summary>
        /// Lets the editor window edit the session's copy of the list, in one transaction that is committed on OK
        /// and cancelled on Cancel.
        /// </summary>
        public object EditValue(ITypeDescriptorContext context, object value)
        {
            if (!(value is IList) || !(GetService(typeof(ICollectionEditorUI)) is ICollectionEditorUI ui))
                return value;
            var host = GetService(typeof(IDesignerHost)) as IDesignerHost;
            var transaction = host?.CreateTransaction("Edit " + (context?.PropertyDescriptor?.Name ?? CollectionType.Name));
            BeginEditValue(context, value);
            bool ok = false;
            try
            {
                ok = ui.Edit(this);
            }
            finally
            {
                EndEditValue(ok);
                if (ok) transaction?.Commit();
                else transaction?.Cancel();
            }
            return value;
        }
    }

    /// <summary>An edit session of a collection editor: the edited value, its first items and the edited copy.</summary>
    public sealed class CollectionEditorViewModel
    {
        internal CollectionEditorViewModel(CollectionEditor editor, object editValue, object[] originalItems)
        {
            Editor = editor;
            EditValue = editValue;
            OriginalItems = originalItems;
            Items = new List<object>(originalItems);
        }

        /// <summary>The server editor of the session (not part of what the client sees).</summary>
        internal CollectionEditor Editor { get; }

        public object EditValue { get; }

        public object[] OriginalItems { get; }

        public List<object> Items { get; }

        internal List<object> Created { get; } = new List<object>();
    }

    public abstract class CollectionEditorFactory
    {
        public abstract CollectionEditor CreateEditor(IServiceProvider serviceProvider, Type collectionType);
    }

    public abstract class CollectionEditorFactory<T> : CollectionEditorFactory where T : CollectionEditor
    {
        protected abstract T CreateCollectionEditor(IServiceProvider serviceProvider, Type collectionType);

        public sealed override CollectionEditor CreateEditor(IServiceProvider serviceProvider, Type collectionType)
            => CreateCollectionEditor(serviceProvider, collectionType);
    }

    /// <summary>Exports a factory under the editor name the client asks for (the contract name).</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ExportCollectionEditorFactoryAttribute : ExportAttribute
    {
        public ExportCollectionEditorFactoryAttribute(string editorName) : base(editorName, typeof(CollectionEditorFactory))
        {
        }
    }
}
