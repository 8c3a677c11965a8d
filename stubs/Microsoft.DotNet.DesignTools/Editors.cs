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
        private List<object> _created;

        public CollectionEditor(IServiceProvider serviceProvider, Type collectionType)
        {
            _serviceProvider = serviceProvider;
            CollectionType = collectionType;
        }

        public Type CollectionType { get; }

        public ITypeDescriptorContext Context { get; private set; }

        /// <summary>The items being edited; the collection gets them when the edit is committed.</summary>
        public List<object> Items { get; private set; }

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
            _created.Add(item);
            Items.Add(item);
            return item;
        }

        public string GetItemText(object item) => GetDisplayText(item);

        /// <summary>
        /// Lets the editor window edit a copy of the list; on OK the collection is refilled in one transaction
        /// and removed components are destroyed, on Cancel the components made meanwhile are destroyed.
        /// </summary>
        public object EditValue(ITypeDescriptorContext context, object value)
        {
            if (!(value is IList list) || !(GetService(typeof(ICollectionEditorUI)) is ICollectionEditorUI ui))
                return value;
            var host = GetService(typeof(IDesignerHost)) as IDesignerHost;
            var changes = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            var original = list.Cast<object>().ToList();
            Context = context;
            Items = new List<object>(original);
            _created = new List<object>();
            var transaction = host?.CreateTransaction("Edit " + (context?.PropertyDescriptor?.Name ?? CollectionType.Name));
            try
            {
                if (ui.Edit(this))
                {
                    changes?.OnComponentChanging(context?.Instance, context?.PropertyDescriptor);
                    list.Clear();
                    foreach (var item in Items)
                        list.Add(item);
                    changes?.OnComponentChanged(context?.Instance, context?.PropertyDescriptor, null, null);
                    foreach (var removed in original.Except(Items).OfType<IComponent>())
                        host?.DestroyComponent(removed);
                    transaction?.Commit();
                }
                else
                {
                    foreach (var item in _created.OfType<IComponent>())
                        host?.DestroyComponent(item);
                    transaction?.Cancel();
                }
            }
            finally
            {
                Context = null;
                Items = null;
                _created = null;
            }
            return value;
        }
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
