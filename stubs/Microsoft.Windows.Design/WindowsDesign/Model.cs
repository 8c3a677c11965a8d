// Stand-in for the Visual Studio designer host API (Microsoft.Windows.Design.Model):
// an in-memory model of the XAML being designed (items, their set properties and collections).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Markup;
using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.Metadata;

namespace Microsoft.Windows.Design.Model
{
    public class ModelItem
    {
        readonly object _instance;

        public ModelItem(EditingContext context, Type itemType, object instance)
        {
            Context = context;
            ItemType = itemType ?? throw new ArgumentNullException(nameof(itemType));
            _instance = instance;
            Properties = new ModelPropertyCollection(this);
        }

        public EditingContext Context { get; }
        public Type ItemType { get; }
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
            return attr?.Name ?? "Content";
        }

        public object GetCurrentValue() => _instance;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        internal void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));

        public IEnumerable<object> GetAttributes(Type attributeType) =>
            MetadataStore.GetAttributes(ItemType).Where(attributeType.IsInstanceOfType).Cast<object>().ToList();

        public override string ToString() => Name ?? ItemType.FullName;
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
            var item = value as ModelItem ?? new ModelItem(Parent.Context, value.GetType(), value);
            item.Parent = Parent;
            item.Source = this;
            return item;
        }

        public ModelItem SetValue(object value)
        {
            _value = value is ModelItem ? Wrap(value) : value;
            IsSet = true;
            Parent.OnPropertyChanged(Name);
            return Value;
        }

        public void ClearValue()
        {
            _value = null;
            _collection?.Reset(new List<ModelItem>());
            IsSet = false;
        }

        internal void MarkSet() => IsSet = true;
    }

    public class ModelPropertyCollection : IEnumerable<ModelProperty>
    {
        readonly ModelItem _owner;
        readonly Dictionary<string, ModelProperty> _props = new Dictionary<string, ModelProperty>();

        internal ModelPropertyCollection(ModelItem owner) { _owner = owner; }

        public ModelProperty this[string propertyName]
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

        /// <summary>The property if the item's type has it (or it was set), else null.</summary>
        public ModelProperty Find(string propertyName) => _props.ContainsKey(propertyName) || _owner.ItemType.GetProperty(propertyName) != null ? this[propertyName] : null;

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
            var item = _property.Wrap(value);
            item.Parent = _property.Parent;
            item.Source = _property;
            _items.Insert(index, item);
            _property.MarkSet();
        }

        public bool Remove(ModelItem item)
        {
            return _items.Remove(item);
        }

        public void Clear()
        {
            _items.Clear();
        }

        public bool Contains(ModelItem item) => _items.Contains(item);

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
