// Stand-in for the Visual Studio designer host API (Microsoft.VisualStudio.DesignTools.Extensibility.Metadata):
// attribute tables keyed by type name, as the designer reads them.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Windows.Design.Hosting;

namespace Microsoft.VisualStudio.DesignTools.Extensibility.Metadata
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

    /// <summary>Identifies a type by its name, without loading it.</summary>
    public class TypeIdentifier : IEquatable<TypeIdentifier>
    {
        public TypeIdentifier(string fullName)
        {
            if (string.IsNullOrEmpty(fullName)) throw new ArgumentNullException(nameof(fullName));
            FullName = fullName;
        }
        public string FullName { get; }
        public string Name => FullName.Substring(FullName.LastIndexOf('.') + 1);
        public bool Equals(TypeIdentifier other) => other != null && other.FullName == FullName;
        public override bool Equals(object obj) => Equals(obj as TypeIdentifier);
        public override int GetHashCode() => FullName.GetHashCode();
        public override string ToString() => FullName;
        public static implicit operator TypeIdentifier(string fullName) => new TypeIdentifier(fullName);
    }

    /// <summary>The type of an item in the designer's model.</summary>
    public class TypeDefinition : TypeIdentifier
    {
        public TypeDefinition(string fullName) : base(fullName) { }
    }

    public sealed class PropertyIdentifier
    {
        public PropertyIdentifier(TypeIdentifier declaringType, string name)
        {
            DeclaringTypeIdentifier = declaringType;
            Name = name ?? throw new ArgumentNullException(nameof(name));
        }
        public PropertyIdentifier(Type declaringType, string name) : this(new TypeIdentifier(declaringType.FullName), name) { }
        public TypeIdentifier DeclaringTypeIdentifier { get; }
        public string Name { get; }
    }

    public delegate void AttributeCallback(AttributeCallbackBuilder builder);

    /// <summary>Adds attributes to the one type a callback was registered for.</summary>
    public sealed class AttributeCallbackBuilder
    {
        readonly AttributeStore<string> _store;
        internal AttributeCallbackBuilder(AttributeStore<string> store, string typeName)
        {
            _store = store;
            CallbackType = new TypeIdentifier(typeName);
        }
        public TypeIdentifier CallbackType { get; }
        public void AddCustomAttributes(params Attribute[] attributes) => _store.AddType(CallbackType.FullName, attributes);
        public void AddCustomAttributes(string memberName, params Attribute[] attributes) => _store.AddMember(CallbackType.FullName, memberName, attributes);
    }

    public class AttributeTableBuilder
    {
        readonly AttributeStore<string> _store = new AttributeStore<string>();
        readonly List<KeyValuePair<string, AttributeCallback>> _callbacks = new List<KeyValuePair<string, AttributeCallback>>();

        public void AddCustomAttributes(string typeName, params Attribute[] attributes) => _store.AddType(typeName, attributes);
        public void AddCustomAttributes(string typeName, string memberName, params Attribute[] attributes) => _store.AddMember(typeName, memberName, attributes);
        public void AddCallback(TypeIdentifier type, AttributeCallback callback) =>
            _callbacks.Add(new KeyValuePair<string, AttributeCallback>(type.FullName, callback ?? throw new ArgumentNullException(nameof(callback))));
        public void AddTable(AttributeTable table) => _store.AddStore(table.Store);

        /// <summary>Runs the registered callbacks and returns a table holding everything added.</summary>
        public AttributeTable CreateTable()
        {
            var store = new AttributeStore<string>();
            store.AddStore(_store);
            foreach (var cb in _callbacks)
                cb.Value(new AttributeCallbackBuilder(store, cb.Key));
            return new AttributeTable(store);
        }
    }

    /// <summary>The attributes a design assembly gives to types (by name) and to their members.</summary>
    public sealed class AttributeTable
    {
        internal AttributeStore<string> Store { get; }
        internal AttributeTable(AttributeStore<string> store) { Store = store; }
        public IEnumerable<string> AttributedTypes => Store.Keys;
        public IEnumerable<Attribute> GetCustomAttributes(string typeName) => Store.Get(typeName);
        public IEnumerable<Attribute> GetCustomAttributes(string typeName, string memberName) => Store.Get(typeName, memberName);
        public IEnumerable<string> GetAttributedMembers(string typeName) => Store.Members(typeName);
    }

    /// <summary>The tables the host has loaded; model items read their metadata from here.</summary>
    public static class MetadataStore
    {
        static readonly List<AttributeTable> _tables = new List<AttributeTable>();
        public static void AddAttributeTable(AttributeTable table) { lock (_tables) _tables.Add(table); }

        /// <summary>
        /// What the designer does when it loads a design assembly: builds the table of each class
        /// named by [assembly: ProvideMetadata] or [assembly: ProvideAttributeTable] and adds it to the store.
        /// </summary>
        public static IList<AttributeTable> LoadDesignAssembly(System.Reflection.Assembly designAssembly)
        {
            var tables = new List<AttributeTable>();
            var providers = designAssembly.GetCustomAttributes(typeof(ProvideMetadataAttribute), false).Select(a => ((ProvideMetadataAttribute)a).MetadataProviderType)
                .Concat(designAssembly.GetCustomAttributes(typeof(ProvideAttributeTableAttribute), false).Select(a => ((ProvideAttributeTableAttribute)a).AttributeTableProviderType));
            foreach (var providerType in providers)
            {
                var table = ((IProvideAttributeTable)Activator.CreateInstance(providerType)).AttributeTable;
                AddAttributeTable(table);
                tables.Add(table);
            }
            return tables;
        }

        // Attributes for a type are found under its full name or its short name.
        internal static IEnumerable<Attribute> GetAttributes(TypeIdentifier type)
        {
            lock (_tables)
                return _tables.SelectMany(t => t.GetCustomAttributes(type.FullName).Concat(
                    type.Name != type.FullName ? t.GetCustomAttributes(type.Name) : Enumerable.Empty<Attribute>())).ToList();
        }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public sealed class NewItemTypesAttribute : Attribute
    {
        public NewItemTypesAttribute(string type) : this(new[] { type }) { }
        public NewItemTypesAttribute(params string[] types) { Types = types ?? throw new ArgumentNullException(nameof(types)); }
        public IEnumerable<string> Types { get; }
    }
}
