/*
 * Read-only lookup over the loader's type cache, keyed by full type name; an unknown name yields
 * null instead of throwing.
 */
using System;
using System.Collections.Generic;

namespace C1.Reflection
{
    internal class TypeCollection
    {
        private Dictionary<string, Type> _types;

        public TypeCollection(Dictionary<string, Type> types)
        {
            _types = types;
        }

        public Type this[string name]
        {
            get
            {
                if (!_types.ContainsKey(name))
                    return null;
                return _types[name];
            }
        }
    }
}
