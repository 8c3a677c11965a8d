// Entity metadata of the client cache (namespace C1.Data.ClientDb.Metadata), which no part holds; written from its
// callers: the Entity Framework edition (EFEntityType, EFEntityProperty), the client database, the query tree and
// the lookup helpers. Values are read through reflection on the entity's CLR properties.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using C1.LiveLinq;

namespace C1.Data.ClientDb.Metadata
{
    /// <summary>Finds the entity type of a CLR type (null for a type that is not an entity).</summary>
    internal interface IClientMetadataWorkspace
    {
        ClientEntityType GetEntityType(Type clrType);
    }

    /// <summary>Properties of an entity type by name; a missing name gives null.</summary>
    internal class ClientEntityPropertyCollection : IEnumerable<ClientEntityProperty>
    {
        private readonly List<ClientEntityProperty> _list;
        private readonly Dictionary<string, ClientEntityProperty> _byName = new Dictionary<string, ClientEntityProperty>();

        public ClientEntityPropertyCollection(IEnumerable<ClientEntityProperty> properties)
        {
            _list = properties.ToList();
            foreach (var p in _list)
                _byName[p.Name] = p;
        }

        public ClientEntityProperty this[string name]
        {
            get
            {
                ClientEntityProperty p;
                return name != null && _byName.TryGetValue(name, out p) ? p : null;
            }
        }

        public int Count => _list.Count;

        public IEnumerator<ClientEntityProperty> GetEnumerator() => _list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>An entity type of the client cache.</summary>
    internal abstract class ClientEntityType
    {
        internal readonly IClientMetadataWorkspace _workspace;
        private ClientEntityPropertyCollection _properties;

        protected ClientEntityType(Type clrType, IClientMetadataWorkspace workspace)
        {
            ClrType = clrType;
            _workspace = workspace;
        }

        public Type ClrType { get; private set; }

        public string Name => ClrType.Name;

        /// <summary>Built on first use, since the subclass reads its own metadata in its constructor.</summary>
        public ClientEntityPropertyCollection Properties
        {
            get { return _properties ?? (_properties = new ClientEntityPropertyCollection(CreateProperties().Where(p => p.ClrProperty != null))); }
        }

        protected abstract IEnumerable<ClientEntityProperty> CreateProperties();

        public IEnumerable<ClientEntityProperty> KeyProperties => Properties.Where(p => p.IsKey);

        /// <summary>Loaded related entities: values of loaded navigation properties (collections give their members).</summary>
        public virtual IEnumerable<object> ExtractRelationships(object entity)
        {
            foreach (var prop in Properties.Where(p => p.IsNavigationProperty && p.IsLoaded(entity)))
            {
                var value = prop.GetValue(entity);
                if (value == null)
                    continue;
                if (prop.IsCollection && value is IEnumerable)
                {
                    foreach (var item in (IEnumerable)value)
                        yield return item;
                }
                else
                    yield return value;
            }
        }

        public virtual IEnumerable<string> GetModifiedProperties(object entity)
        {
            return Enumerable.Empty<string>();
        }

        /// <summary>The property to show for an entity: the type's chosen display property, else its first string property.</summary>
        public bool TryChooseDisplayProperty(out ClientEntityProperty displayProperty)
        {
            displayProperty = null;
            PropertyInfo prop;
            if (ClrType.TryChooseDisplayProperty(out prop, true) && prop != null)
                displayProperty = Properties[prop.Name];
            if (displayProperty == null)
                displayProperty = Properties.FirstOrDefault(p => p.ClrPropertyType == typeof(string) && !p.IsNavigationProperty);
            return displayProperty != null;
        }

        public override string ToString() => Name;
    }

    /// <summary>A property of an entity type.</summary>
    internal abstract class ClientEntityProperty
    {
        private bool _navigationKeyFound;
        private ClientEntityProperty _navigationKey;

        protected ClientEntityProperty(ClientEntityType declaringType, PropertyInfo clrProperty)
        {
            DeclaringType = declaringType;
            ClrProperty = clrProperty;
        }

        public ClientEntityType DeclaringType { get; private set; }

        public PropertyInfo ClrProperty { get; private set; }

        public string Name => ClrProperty.Name;

        public Type ClrDeclaringType => DeclaringType.ClrType;

        /// <summary>The property's type; for a collection, its element type.</summary>
        public Type ClrPropertyType
        {
            get
            {
                var type = ClrProperty.PropertyType;
                if (IsCollection && type != typeof(string))
                {
                    var enumerable = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>)
                        ? type
                        : type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
                    if (enumerable != null)
                        return enumerable.GetGenericArguments()[0];
                }
                return type;
            }
        }

        public virtual bool IsKey => false;

        public virtual bool IsCollection => false;

        /// <summary>A property whose value (or element) is itself an entity.</summary>
        public bool IsNavigationProperty
        {
            get
            {
                var workspace = DeclaringType._workspace;
                return workspace != null && workspace.GetEntityType(ClrPropertyType) != null;
            }
        }

        /// <summary>The foreign key property that holds the key of this navigation property's entity, or null.</summary>
        public ClientEntityProperty NavigationPropertyKey
        {
            get
            {
                if (!_navigationKeyFound)
                {
                    _navigationKey = GetNavigationPropertyKey();
                    _navigationKeyFound = true;
                }
                return _navigationKey;
            }
        }

        protected virtual ClientEntityProperty GetNavigationPropertyKey() => null;

        /// <summary>A plain property is always loaded; a navigation reference is loaded when it has a value.</summary>
        public virtual bool IsLoaded(object entity)
        {
            return !IsNavigationProperty || GetValue(entity) != null;
        }

        private object _remoteQueryOrderKey;

        /// <summary>An ascending order key on this property (an IRemoteQueryOrderKey of the declaring type).</summary>
        public object RemoteQueryOrderKey
        {
            get
            {
                if (_remoteQueryOrderKey == null)
                {
                    var parameter = System.Linq.Expressions.Expression.Parameter(ClrDeclaringType, "x");
                    var keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.Property(parameter, ClrProperty), parameter);
                    _remoteQueryOrderKey = typeof(RemoteQueryOrderKey<,>).MakeGenericType(ClrDeclaringType, ClrProperty.PropertyType)
                        .CreateInstance<object>(keySelector, true);
                }
                return _remoteQueryOrderKey;
            }
        }

        public object GetValue(object entity) => ClrProperty.GetValue(entity, null);

        public void SetValue(object entity, object value) => ClrProperty.SetValue(entity, value, null);

        public override string ToString() => DeclaringType.Name + "." + Name;
    }
}
