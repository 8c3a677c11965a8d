// Stand-in for the Visual Studio designer host API (Microsoft.VisualStudio.DesignTools.Extensibility.Model):
// an in-memory model of the XAML being designed (items, their set properties and collections).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Markup;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;

namespace Microsoft.VisualStudio.DesignTools.Extensibility.Model
{
    public enum CreateOptions
    {
        None = 0,
        InitializeDefaults = 1,
    }

    public static class ModelFactory
    {
        /// <summary>An {x:Static Type.Member} reference, as the designer writes it into the markup.</summary>
        public static ModelItem CreateStaticMemberItem(EditingContext context, TypeIdentifier type, string memberName)
        {
            var item = new ModelItem(context, new TypeDefinition(typeof(StaticExtension).FullName), null);
            item.Properties["Member"].SetValue(type.FullName + "." + memberName);
            return item;
        }

        public static ModelItem CreateItem(EditingContext context, TypeIdentifier typeIdentifier, params object[] arguments) =>
            CreateItem(context, typeIdentifier, CreateOptions.None, arguments);

        public static ModelItem CreateItem(EditingContext context, TypeIdentifier typeIdentifier, CreateOptions options, params object[] arguments)
        {
            var item = new ModelItem(context, new TypeDefinition(typeIdentifier.FullName), null);
            if (options == CreateOptions.InitializeDefaults)
            {
                // The default initializers registered for the type run on the new item.
                foreach (FeatureAttribute f in item.GetAttributes(typeof(FeatureAttribute)))
                    if (typeof(DefaultInitializer).IsAssignableFrom(f.FeatureProviderType))
                        ((DefaultInitializer)Activator.CreateInstance(f.FeatureProviderType, true)).InitializeDefaults(item, context);
            }
            return item;
        }
    }

    public class ModelItem
    {
        readonly object _instance;

        public ModelItem(EditingContext context, TypeDefinition itemType, object instance)
        {
            Context = context;
            ItemType = itemType ?? throw new ArgumentNullException(nameof(itemType));
            _instance = instance;
            Properties = new ModelPropertyCollection(this);
        }

        public EditingContext Context { get; }
        public TypeDefinition ItemType { get; }
        public string Name { get; set; }
        public ModelItem Parent { get; internal set; }
        public ModelProperty Source { get; internal set; }
        public ModelPropertyCollection Properties { get; }
        // The stand-in host renders nothing, so an item has no view.
        public object View => null;

        /// <summary>The property named by the type's [ContentProperty], or "Content".</summary>
        public ModelProperty Content => Properties[ContentPropertyName()];

        string ContentPropertyName()
        {
            var attr = GetAttributes(typeof(ContentPropertyAttribute)).OfType<ContentPropertyAttribute>().FirstOrDefault();
            if (attr == null)
            {
                var clrType = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(ItemType.FullName, false)).FirstOrDefault(t => t != null);
                if (clrType != null)
                    attr = (ContentPropertyAttribute)Attribute.GetCustomAttribute(clrType, typeof(ContentPropertyAttribute), true);
            }
            return attr?.Name ?? "Content";
        }

        public object GetCurrentValue() => _instance;

        public IEnumerable<object> GetAttributes(Type attributeType) =>
            MetadataStore.GetAttributes(ItemType).Where(attributeType.IsInstanceOfType).Cast<object>().ToList();

        public ModelEditingScope BeginEdit() => BeginEdit(null);
        public ModelEditingScope BeginEdit(string description) => new ModelEditingScope(Context, description);

        public override string ToString() => Name ?? ItemType.FullName;
    }

    /// <summary>A change group: completed it stays, disposed without Complete it is undone.</summary>
    public class ModelEditingScope : IDisposable
    {
        readonly EditingContext _context;
        readonly List<Action> _outer;
        readonly List<Action> _undo = new List<Action>();
        bool _done;

        internal ModelEditingScope(EditingContext context, string description)
        {
            _context = context;
            Description = description;
            if (_context != null)
            {
                _outer = _context.UndoLog;
                _context.UndoLog = _undo;
            }
        }

        public string Description { get; set; }

        public void Complete()
        {
            if (_done) return;
            _done = true;
            if (_context != null)
            {
                _context.UndoLog = _outer;
                _outer?.AddRange(_undo);
            }
        }

        void Revert()
        {
            if (_done) return;
            _done = true;
            if (_context != null) _context.UndoLog = _outer;
            for (int i = _undo.Count - 1; i >= 0; i--) _undo[i]();
        }

        public void Dispose() => Revert();
    }

    public class ModelProperty
    {
        object _value;
        ModelItemCollection _collection;

        internal ModelProperty(ModelItem parent, string name)
        {
            Parent = parent;
            Name = name;
        }

        public ModelItem Parent { get; }
        public string Name { get; }
        public bool IsSet { get; private set; }
        public object ComputedValue => _value is ModelItem mi ? mi.GetCurrentValue() ?? mi : _value;

        public ModelItem Value => _value == null ? null : _value as ModelItem ?? Wrap(_value);

        public bool IsCollection => _collection != null || _value is ModelItemCollection;

        public ModelItemCollection Collection => _collection ?? (_collection = new ModelItemCollection(this));

        internal ModelItem Wrap(object value)
        {
            var item = value as ModelItem ?? new ModelItem(Parent.Context, new TypeDefinition(value.GetType().FullName), value);
            item.Parent = Parent;
            item.Source = this;
            return item;
        }

        internal void Record()
        {
            var log = Parent.Context?.UndoLog;
            if (log == null) return;
            var oldValue = _value; var oldSet = IsSet; var oldItems = _collection?.ToList();
            log.Add(() =>
            {
                _value = oldValue; IsSet = oldSet;
                if (_collection != null) _collection.Reset(oldItems ?? new List<ModelItem>());
            });
        }

        public ModelItem SetValue(object value)
        {
            Record();
            _value = value is ModelItem ? Wrap(value) : value;
            IsSet = true;
            return Value;
        }

        public void ClearValue()
        {
            Record();
            _value = null;
            _collection?.Reset(new List<ModelItem>());
            IsSet = false;
        }

        internal void MarkSet() => IsSet = true;
    }

    public class ModelPropertyCollection : ModelMemberCollection<ModelProperty, PropertyIdentifier>, IEnumerable<ModelProperty>
    {
        readonly ModelItem _owner;
        readonly Dictionary<string, ModelProperty> _props = new Dictionary<string, ModelProperty>();

        internal ModelPropertyCollection(ModelItem owner) { _owner = owner; }

        public override ModelProperty this[string propertyName]
        {
            get
            {
                if (propertyName == null) throw new ArgumentNullException(nameof(propertyName));
                if (!_props.TryGetValue(propertyName, out var p))
                    _props[propertyName] = p = new ModelProperty(_owner, propertyName);
                return p;
            }
        }

        public ModelProperty this[PropertyIdentifier propertyName] => this[propertyName.Name];

        public IEnumerator<ModelProperty> GetEnumerator() => _props.Values.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ModelItemCollection : IEnumerable<ModelItem>
    {
        readonly ModelProperty _property;
        readonly List<ModelItem> _items = new List<ModelItem>();

        internal ModelItemCollection(ModelProperty property) { _property = property; }

        public int Count => _items.Count;
        public ModelItem this[int index] => _items[index];

        public ModelItem Add(object value)
        {
            Insert(_items.Count, value);
            return _items[_items.Count - 1];
        }

        public void Add(ModelItem item) => Insert(_items.Count, item);

        public void Insert(int index, ModelItem item) => Insert(index, (object)item);

        public void Insert(int index, object value)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));
            _property.Record();
            var item = _property.Wrap(value);
            item.Parent = _property.Parent;
            item.Source = _property;
            _items.Insert(index, item);
            _property.MarkSet();
        }

        public bool Remove(ModelItem item)
        {
            _property.Record();
            return _items.Remove(item);
        }

        public void Clear()
        {
            _property.Record();
            _items.Clear();
        }

        public bool Contains(ModelItem item) => _items.Contains(item);

        public int IndexOf(ModelItem item) => _items.IndexOf(item);

        internal void Reset(List<ModelItem> items)
        {
            _items.Clear();
            _items.AddRange(items);
        }

        public IEnumerator<ModelItem> GetEnumerator() => _items.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Sets the values a new item of a type starts with when it is dropped.</summary>
    public abstract class DefaultInitializer : FeatureProvider
    {
        public virtual void InitializeDefaults(ModelItem item) { }
        public virtual void InitializeDefaults(ModelItem item, EditingContext context) => InitializeDefaults(item);
    }
}
