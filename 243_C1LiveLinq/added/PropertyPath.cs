// Written for the build: a chain of properties read one after the other from an item (x => x.A.B is
// the path A.B; no part holds the class). Paths are immutable and compare by their property names;
// only the members the files call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using C1.LiveLinq.Metadata;

namespace C1.LiveLinq
{
    internal sealed class PropertyPath : IEnumerable<PropertyDescriptor>, IEquatable<PropertyPath>
    {
        private readonly PropertyDescriptor[] _properties;
        private PropertyDescriptor _asProperty;

        /// <summary>The path of no properties: the item itself.</summary>
        public static readonly PropertyPath Empty = new PropertyPath(new PropertyDescriptor[0]);

        private PropertyPath(PropertyDescriptor[] properties)
        {
            _properties = properties;
        }

        public int Length
        {
            get { return _properties.Length; }
        }

        public PropertyDescriptor this[int index]
        {
            get { return _properties[index]; }
        }

        /// <summary>The last property of the path.</summary>
        public PropertyDescriptor Last
        {
            get { return _properties[_properties.Length - 1]; }
        }

        /// <summary>True when the value at the end of the path cannot be set.</summary>
        public bool IsReadOnly
        {
            get { return _properties.Length == 0 || Last.IsReadOnly; }
        }

        /// <summary>The path without its last property.</summary>
        public PropertyPath RemoveLast()
        {
            return new PropertyPath(_properties.Take(_properties.Length - 1).ToArray());
        }

        /// <summary>The dotted names of the properties, "A.B".</summary>
        public string Name
        {
            get { return string.Join(".", _properties.Select(p => p.Name).ToArray()); }
        }

        /// <summary>The type of the last property (null for the empty path).</summary>
        public Type PropertyType
        {
            get { return _properties.Length == 0 ? null : _properties[_properties.Length - 1].PropertyType; }
        }

        #region From

        public static PropertyPath From(PropertyDescriptor property)
        {
            Argument.NotNull(property, "property");
            var provider = property as IPropertyPathProvider;
            return provider != null ? provider.GetPath() : new PropertyPath(new[] { property });
        }

        /// <summary>
        /// The path the body of a one-parameter lambda reads from its parameter, or null when the body is
        /// not a chain of property or field reads starting at the parameter.
        /// </summary>
        public static PropertyPath From(LambdaExpression expression)
        {
            Argument.NotNull(expression, "expression");
            if (expression.Parameters.Count != 1)
                return null;
            return From(expression.Body, expression.Parameters[0]);
        }

        /// <summary>
        /// The path body reads from parameter, or null when it reads anything else.
        /// </summary>
        public static PropertyPath From(Expression body, ParameterExpression parameter)
        {
            ParameterExpression root;
            var path = From(body, true, out root);
            return path != null && root == parameter ? path : null;
        }

        /// <summary>
        /// The path body reads from the parameter it starts at (returned in root), or null when body is not
        /// such a chain. A body that is the parameter itself gives the empty path when allowEmpty is true.
        /// </summary>
        public static PropertyPath From(Expression body, bool allowEmpty, out ParameterExpression root)
        {
            root = null;
            var members = new List<MemberExpression>();
            Expression current = StripConvert(body);
            while (current != null && current.NodeType == ExpressionType.MemberAccess)
            {
                var member = (MemberExpression)current;
                members.Add(member);
                current = member.Expression == null ? null : StripConvert(member.Expression);
            }
            root = current as ParameterExpression;
            if (root == null || (members.Count == 0 && !allowEmpty))
            {
                root = null;
                return null;
            }

            members.Reverse();
            var properties = new PropertyDescriptor[members.Count];
            for (int i = 0; i < members.Count; i++)
            {
                var member = members[i];
                properties[i] = PropertyDescriptorExtensions.CreatePropertyDescriptor(member.Member, member.Expression.Type);
                if (properties[i] == null)
                {
                    root = null;
                    return null;
                }
            }
            return properties.Length == 0 ? Empty : new PropertyPath(properties);
        }

        /// <summary>
        /// Every longest property chain read in the lambda's body, with the parameter it starts at.
        /// </summary>
        public static IEnumerable<KeyValuePair<ParameterExpression, PropertyPath>> ExtractAll(LambdaExpression expression)
        {
            Argument.NotNull(expression, "expression");
            var collector = new ChainCollector();
            collector.Visit(expression.Body);
            foreach (var chain in collector.Chains)
            {
                ParameterExpression root;
                var path = From(chain, false, out root);
                if (path != null)
                    yield return new KeyValuePair<ParameterExpression, PropertyPath>(root, path);
            }
        }

        private sealed class ChainCollector : ExpressionVisitor
        {
            public readonly List<Expression> Chains = new List<Expression>();

            protected override Expression VisitMember(MemberExpression node)
            {
                ParameterExpression root;
                if (From(node, false, out root) != null)
                {
                    // The longest chain only: its prefixes are not listed on their own.
                    Chains.Add(node);
                    return node;
                }
                return base.VisitMember(node);
            }
        }

        private static Expression StripConvert(Expression expression)
        {
            while (expression.NodeType == ExpressionType.Convert || expression.NodeType == ExpressionType.ConvertChecked)
                expression = ((UnaryExpression)expression).Operand;
            return expression;
        }

        #endregion

        #region Building

        public PropertyPath AddLast(PropertyDescriptor property)
        {
            Argument.NotNull(property, "property");
            return AddLast(From(property));
        }

        public PropertyPath AddLast(PropertyPath path)
        {
            Argument.NotNull(path, "path");
            return new PropertyPath(_properties.Concat(path._properties).ToArray());
        }

        public PropertyPath AddFirst(PropertyDescriptor property)
        {
            Argument.NotNull(property, "property");
            return AddFirst(From(property));
        }

        public PropertyPath AddFirst(PropertyPath path)
        {
            Argument.NotNull(path, "path");
            return path.AddLast(this);
        }

        /// <summary>The path without its first count properties.</summary>
        public PropertyPath RemoveFirst(int count)
        {
            Argument.Between(count, 0, Length, "count");
            return new PropertyPath(_properties.Skip(count).ToArray());
        }

        /// <summary>True when the first properties of this path are those of path.</summary>
        public bool StartsWith(PropertyPath path)
        {
            Argument.NotNull(path, "path");
            if (path.Length > Length)
                return false;
            for (int i = 0; i < path.Length; i++)
            {
                if (!SameProperty(_properties[i], path._properties[i]))
                    return false;
            }
            return true;
        }

        #endregion

        /// <summary>
        /// The path as one property: reading it reads the chain (a null on the way gives null).
        /// </summary>
        public PropertyDescriptor AsProperty()
        {
            if (_asProperty == null)
            {
                if (_properties.Length == 1)
                    _asProperty = _properties[0];
                else if (_properties.Length > 1)
                    _asProperty = new ChainPropertyDescriptor(this);
            }
            return _asProperty;
        }

        private static bool SameProperty(PropertyDescriptor x, PropertyDescriptor y)
        {
            return x.Name == y.Name && x.ComponentType == y.ComponentType;
        }

        public bool Equals(PropertyPath other)
        {
            if (ReferenceEquals(this, other))
                return true;
            return other != null && other.Length == Length && StartsWith(other);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PropertyPath);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 19;
                foreach (var property in _properties)
                    hash = hash * 31 + property.Name.GetHashCode();
                return hash;
            }
        }

        public override string ToString()
        {
            return Name;
        }

        public IEnumerator<PropertyDescriptor> GetEnumerator()
        {
            return ((IEnumerable<PropertyDescriptor>)_properties).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// The property that reads a whole path.
        /// </summary>
        private sealed class ChainPropertyDescriptor : PropertyDescriptor, IPropertyPathProvider
        {
            private readonly PropertyPath _path;

            public ChainPropertyDescriptor(PropertyPath path)
                : base(path.Name, null)
            {
                _path = path;
            }

            public PropertyPath GetPath()
            {
                return _path;
            }

            private PropertyDescriptor Last
            {
                get { return _path._properties[_path.Length - 1]; }
            }

            /// <summary>The object the last property is read from, or null when a link is null.</summary>
            private object Owner(object component)
            {
                for (int i = 0; i < _path.Length - 1 && component != null; i++)
                    component = _path._properties[i].GetValue(component);
                return component;
            }

            public override Type ComponentType
            {
                get { return _path._properties[0].ComponentType; }
            }

            public override Type PropertyType
            {
                get { return Last.PropertyType; }
            }

            public override bool IsReadOnly
            {
                get { return Last.IsReadOnly; }
            }

            public override object GetValue(object component)
            {
                var owner = Owner(component);
                return owner == null ? null : Last.GetValue(owner);
            }

            public override void SetValue(object component, object value)
            {
                var owner = Owner(component);
                if (owner == null)
                    throw new InvalidOperationException(EMCommon.Property_IsReadOnly.InvariantFormat(Name));
                Last.SetValue(owner, value);
            }

            public override bool CanResetValue(object component)
            {
                var owner = Owner(component);
                return owner != null && Last.CanResetValue(owner);
            }

            public override void ResetValue(object component)
            {
                var owner = Owner(component);
                if (owner != null)
                    Last.ResetValue(owner);
            }

            public override bool ShouldSerializeValue(object component)
            {
                var owner = Owner(component);
                return owner != null && Last.ShouldSerializeValue(owner);
            }
        }
    }
}
