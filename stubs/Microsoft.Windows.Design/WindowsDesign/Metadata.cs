// Stand-in for the Visual Studio designer host API (Microsoft.Windows.Design.Metadata):
// attribute tables keyed by the CLR type, as the designer reads them.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Windows.Design.Hosting;

namespace Microsoft.Windows.Design.Metadata
{
    public interface IProvideAttributeTable
    {
        AttributeTable AttributeTable { get; }
    }

    /// <summary>Names the class whose AttributeTable a design assembly provides.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ProvideMetadataAttribute : Attribute
    {
        public ProvideMetadataAttribute(Type metadataProviderType) { MetadataProviderType = metadataProviderType; }
        public Type MetadataProviderType { get; }
    }

    public sealed class PropertyIdentifier
    {
        public PropertyIdentifier(Type declaringType, string name)
        {
            DeclaringType = declaringType;
            Name = name ?? throw new ArgumentNullException(nameof(name));
        }
        public Type DeclaringType { get; }
        public string Name { get; }
    }

    public delegate void AttributeCallback(AttributeCallbackBuilder builder);

    /// <summary>Adds attributes to the one type a callback was registered for.</summary>
    public sealed class AttributeCallbackBuilder
    {
        readonly AttributeStore<Type> _store;
        internal AttributeCallbackBuilder(AttributeStore<Type> store, Type type)
        {
            _store = store;
            CallbackType = type;
        }
        public Type CallbackType { get; }
        public void AddCustomAttributes(params Attribute[] attributes) => _store.AddType(CallbackType, attributes);
        public void AddCustomAttributes(string memberName, params Attribute[] attributes) => _store.AddMember(CallbackType, memberName, attributes);
    }

    public class AttributeTableBuilder
    {
        readonly AttributeStore<Type> _store = new AttributeStore<Type>();
        readonly List<KeyValuePair<Type, AttributeCallback>> _callbacks = new List<KeyValuePair<Type, AttributeCallback>>();

        public void AddCustomAttributes(Type type, params Attribute[] attributes) => _store.AddType(type ?? throw new ArgumentNullException(nameof(type)), attributes);
        public void AddCustomAttributes(Type ownerType, string memberName, params Attribute[] attributes) => _store.AddMember(ownerType ?? throw new ArgumentNullException(nameof(ownerType)), memberName, attributes);
        public void AddCallback(Type type, AttributeCallback callback) =>
            _callbacks.Add(new KeyValuePair<Type, AttributeCallback>(type, callback ?? throw new ArgumentNullException(nameof(callback))));
        public void AddTable(AttributeTable table) => _store.AddStore(table.Store);

        /// <summary>Runs the registered callbacks and returns a table holding everything added.</summary>
        public AttributeTable CreateTable()
        {
            var store = new AttributeStore<Type>();
            store.AddStore(_store);
            foreach (var cb in _callbacks)
                cb.Value(new AttributeCallbackBuilder(store, cb.Key));
            return new AttributeTable(store);
        }
    }

    /// <summary>The attributes a design assembly gives to types and to their members.</summary>
    public sealed class AttributeTable
    {
        internal AttributeStore<Type> Store { get; }
        internal AttributeTable(AttributeStore<Type> store) { Store = store; }
        public IEnumerable<Type> AttributedTypes => Store.Keys;
        public IEnumerable<Attribute> GetCustomAttributes(Type type) => Store.Get(type);
        public IEnumerable<Attribute> GetCustomAttributes(Type ownerType, string memberName) => Store.Get(ownerType, memberName);
        public IEnumerable<string> GetAttributedMembers(Type ownerType) => Store.Members(ownerType);
    }

    /// <summary>The tables the host has loaded; model items read their metadata from here.</summary>
    public static class MetadataStore
    {
        static readonly List<AttributeTable> _tables = new List<AttributeTable>();
        public static void AddAttributeTable(AttributeTable table) { lock (_tables) _tables.Add(table); }

        /// <summary>
        /// What the designer does when it loads a design assembly: builds the table of each class
        /// named by [assembly: ProvideMetadata] and adds it to the store.
        /// </summary>
        public static IList<AttributeTable> LoadDesignAssembly(System.Reflection.Assembly designAssembly)
        {
            var tables = new List<AttributeTable>();
            foreach (ProvideMetadataAttribute a in designAssembly.GetCustomAttributes(typeof(ProvideMetadataAttribute), false))
            {
                var table = ((IProvideAttributeTable)Activator.CreateInstance(a.MetadataProviderType)).AttributeTable;
                AddAttributeTable(table);
                tables.Add(table);
            }
            return tables;
        }

        // Table attributes of the type and its base types, then the attributes declared in code.
        internal static IEnumerable<Attribute> GetAttributes(Type type)
        {
            var result = new List<Attribute>();
            lock (_tables)
                for (var t = type; t != null; t = t.BaseType)
                    result.AddRange(_tables.SelectMany(table => table.GetCustomAttributes(t)));
            result.AddRange(Attribute.GetCustomAttributes(type, true));
            return result;
        }
    }
}
