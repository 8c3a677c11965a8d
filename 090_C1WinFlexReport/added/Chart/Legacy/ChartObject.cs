// The legacy chart field's base classes, in no part (037's Chart/ChartObject is the FlexChart field's), written from
// their callers in src/Chart: an object that raises PropertyChanged by property name, copies itself from another
// (AssignFrom, Clone), tells whether all its values are the defaults (IsDefault, so its owner skips it on save), and
// reads and writes itself through its type's property table; and one that keeps its values in a bag of set values
// (GetProperty falls back to the given default, HasProperty tells whether one is set, ResetProperties clears them).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Win.Document.Serialization;

namespace C1.Win.FlexReport.Chart
{
    public abstract class ChartObject : INotifyPropertyChanged, IC1Serializable, ICloneable
    {
        /// <summary>Raised with the name of a property that changed.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raises PropertyChanged for the named property.</summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>The table of the type's named properties, which Serialize and Deserialize go through.</summary>
        internal abstract IC1PropsTable GetPropsTable();

        /// <summary>Whether every value is its default; subclasses add their own values.</summary>
        internal virtual bool IsDefault
        {
            get { return true; }
        }

        /// <summary>Copies the settings of the source; subclasses copy their own values.</summary>
        public virtual void AssignFrom(ChartObject source)
        {
        }

        /// <summary>A new object of the same type with the settings of this one.</summary>
        public virtual object Clone()
        {
            ChartObject clone = (ChartObject)Activator.CreateInstance(GetType(), true);
            clone.AssignFrom(this);
            return clone;
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            GetPropsTable().Deserialize(reader, this);
        }

        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
        }

        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            GetPropsTable().Serialize(writer, this);
        }
    }

    public abstract class ChartPropertyBagObject : ChartObject
    {
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();

        /// <summary>The value set for the property, else the given default (the base object's or the fixed one).</summary>
        protected object GetProperty(string name, object defaultValue)
        {
            object value;
            return _properties.TryGetValue(name, out value) ? value : defaultValue;
        }

        /// <summary>Sets the property's value; a change raises PropertyChanged.</summary>
        protected void SetProperty(string name, object value)
        {
            object old;
            if (_properties.TryGetValue(name, out old) && Equals(old, value))
                return;
            _properties[name] = value;
            OnPropertyChanged(name);
        }

        /// <summary>Whether a value is set for the property.</summary>
        protected bool HasProperty(string name)
        {
            return _properties.ContainsKey(name);
        }

        /// <summary>Clears the value of the property, which then falls back to its default.</summary>
        protected void RemoveProperty(string name)
        {
            if (_properties.Remove(name))
                OnPropertyChanged(name);
        }

        /// <summary>Clears every value set.</summary>
        internal virtual void ResetProperties()
        {
            if (_properties.Count == 0)
                return;
            _properties.Clear();
            OnPropertyChanged(null);
        }

        /// <summary>Default while no value is set.</summary>
        internal override bool IsDefault
        {
            get { return _properties.Count == 0; }
        }

        /// <summary>Copies the values set in the source's bag.</summary>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);
            ChartPropertyBagObject src = source as ChartPropertyBagObject;
            if (src == null)
                return;
            _properties.Clear();
            foreach (KeyValuePair<string, object> p in src._properties)
                _properties[p.Key] = p.Value;
            OnPropertyChanged(null);
        }
    }
}
