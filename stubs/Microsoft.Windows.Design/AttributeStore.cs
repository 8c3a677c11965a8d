// Stand-in for the Visual Studio designer host API: the storage behind both attribute tables.
// It keeps every attribute added, by type key and by (type key, member name), in order.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Windows.Design.Hosting
{
    internal sealed class AttributeStore<TKey>
    {
        readonly Dictionary<TKey, List<Attribute>> _types = new Dictionary<TKey, List<Attribute>>();
        readonly Dictionary<TKey, Dictionary<string, List<Attribute>>> _members = new Dictionary<TKey, Dictionary<string, List<Attribute>>>();
        readonly List<TKey> _order = new List<TKey>();

        void Touch(TKey key)
        {
            if (!_order.Contains(key))
                _order.Add(key);
        }

        public void AddType(TKey key, IEnumerable<Attribute> attributes)
        {
            if (attributes == null) throw new ArgumentNullException(nameof(attributes));
            Touch(key);
            if (!_types.TryGetValue(key, out var list))
                _types[key] = list = new List<Attribute>();
            list.AddRange(attributes);
        }

        public void AddMember(TKey key, string member, IEnumerable<Attribute> attributes)
        {
            if (member == null) throw new ArgumentNullException(nameof(member));
            if (attributes == null) throw new ArgumentNullException(nameof(attributes));
            Touch(key);
            if (!_members.TryGetValue(key, out var byName))
                _members[key] = byName = new Dictionary<string, List<Attribute>>();
            if (!byName.TryGetValue(member, out var list))
                byName[member] = list = new List<Attribute>();
            list.AddRange(attributes);
        }

        public void AddStore(AttributeStore<TKey> other)
        {
            foreach (var key in other._order)
            {
                if (other._types.TryGetValue(key, out var list))
                    AddType(key, list);
                if (other._members.TryGetValue(key, out var byName))
                    foreach (var m in byName)
                        AddMember(key, m.Key, m.Value);
                Touch(key);
            }
        }

        public IEnumerable<TKey> Keys => _order.ToArray();

        public IEnumerable<Attribute> Get(TKey key) =>
            _types.TryGetValue(key, out var list) ? list.ToArray() : new Attribute[0];

        public IEnumerable<Attribute> Get(TKey key, string member) =>
            _members.TryGetValue(key, out var byName) && byName.TryGetValue(member, out var list) ? list.ToArray() : new Attribute[0];

        public IEnumerable<string> Members(TKey key) =>
            _members.TryGetValue(key, out var byName) ? byName.Keys.ToArray() : new string[0];
    }
}
