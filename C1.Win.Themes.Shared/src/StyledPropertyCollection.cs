using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace C1.Win.Themes
{
    /// <summary>Name and type of one styled property.</summary>
    public class StyledPropertyInfo
    {
        public StyledPropertyInfo(string name, Type propertyType)
        {
            Name = name;
            PropertyType = propertyType;
        }

        public string Name { get; }
        public Type PropertyType { get; }
    }

    /// <summary>
    /// A named set of style values. A value not set here is taken from the Parent collection,
    /// then from OnGetUninitializedProperty. Every public property of a derived class (except
    /// those marked ExcludeFromStyledProperty) is a styled property of the same name. A
    /// collection stored as a value gets this collection as its Owner.
    /// </summary>
    public class StyledPropertyCollection : INotifyPropertyChanged, IDisposable
    {
        private readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        private int _update;

        protected internal StyledPropertyCollection(params StyledPropertyInfo[] props)
        {
            foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(this))
                if (pd.Attributes[typeof(ExcludeFromStyledPropertyAttribute)] == null)
                    _types[pd.Name] = pd.PropertyType;
            if (props != null)
                foreach (var p in props)
                    if (!_types.ContainsKey(p.Name))
                        _types.Add(p.Name, p.PropertyType);
        }

        #region naming, owner and parent

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ExcludeFromStyledProperty]
        public virtual string Name { get; protected set; }

        [Browsable(false), ExcludeFromStyledProperty]
        protected internal StyledPropertyCollection Owner { get; private set; }

        /// <summary>The outermost owner, or null for a collection with no owner.</summary>
        [Browsable(false), ExcludeFromStyledProperty]
        protected internal StyledPropertyCollection TopOwner
        {
            get
            {
                var o = Owner;
                while (o?.Owner != null)
                    o = o.Owner;
                return o;
            }
        }

        [Browsable(false), ExcludeFromStyledProperty]
        protected virtual StyledPropertyCollection Parent => null;

        protected virtual void OnOwnerChanged() { }

        #endregion

        #region values

        internal IEnumerable<string> PropertyNames => _types.Keys;

        internal Type GetPropertyType(string name) => _types[name];

        protected bool HasProperty(string name) => _types.ContainsKey(name);

        protected bool IsInitialized(string name) => _values.ContainsKey(name);

        public object GetProperty([CallerMemberName] string name = "")
        {
            if (TryGetProperty(out object value, name))
                return value;
            if (!_types.ContainsKey(name))
                throw new KeyNotFoundException(name);
            _update++;
            try { return OnGetUninitializedProperty(name); }
            finally { _update--; }
        }

        public bool TryGetProperty(out object value, [CallerMemberName] string name = "")
        {
            value = null;
            if (!_types.ContainsKey(name))
                return false;
            if (_values.TryGetValue(name, out value))
                return true;
            var parent = Parent;
            return parent != null && parent.TryGetProperty(out value, name);
        }

        protected internal bool SetProperty(object value, [CallerMemberName] string name = "")
        {
            if (IsDisposed)
                return false;
            Type type = _types[name];
            if (value != null && !type.IsAssignableFrom(value.GetType()))
                throw new ArgumentOutOfRangeException(nameof(value));
            if (_values.TryGetValue(name, out object old) && Equals(old, value))
                return false;
            if (old is INotifyPropertyChanged oldNpc)
                oldNpc.PropertyChanged -= OnPropertyChanged;
            _values[name] = value;
            if (value is StyledPropertyCollection props)
            {
                props.Name = name;
                props.Owner = this;
                props.OnOwnerChanged();
            }
            if (value is INotifyPropertyChanged npc)
                npc.PropertyChanged += OnPropertyChanged;
            OnPropertyChanged(name);
            return true;
        }

        protected virtual void ResetProperty(string name)
        {
            if (IsDisposed)
                return;
            _values.Remove(name);
            OnPropertyChanged(name);
        }

        /// <summary>
        /// Called for a property set nowhere in the parent chain; derived classes give defaults.
        /// </summary>
        protected virtual object OnGetUninitializedProperty(string name)
        {
            throw new UninitializedPropertyException(name);
        }

        #endregion

        #region notifications

        public event PropertyChangedEventHandler PropertyChanged;

        protected void BeginUpdate() => _update++;

        protected void EndUpdate()
        {
            if (--_update == 0)
                OnPropertyChanged("Collection");
            if (_update < 0)
                _update = 0;
        }

        protected virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!IsDisposed && _update == 0)
                PropertyChanged?.Invoke(this, e);
        }

        private void OnPropertyChanged(string name) => OnPropertyChanged(this, new PropertyChangedEventArgs(name));

        #endregion

        #region dispose

        [Browsable(false), ExcludeFromStyledProperty]
        public bool IsDisposed { get; private set; }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                IsDisposed = true;
                foreach (var v in _values.Values)
                    if (v is INotifyPropertyChanged npc)
                        npc.PropertyChanged -= OnPropertyChanged;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        public class UninitializedPropertyException : Exception
        {
            public UninitializedPropertyException(string propertyName) : base(propertyName)
            {
                PropertyName = propertyName;
            }

            public string PropertyName { get; }
        }

        [AttributeUsage(AttributeTargets.Property)]
        public class ExcludeFromStyledPropertyAttribute : Attribute { }
    }
}
