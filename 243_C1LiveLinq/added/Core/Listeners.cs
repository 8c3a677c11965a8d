// Written for the build: the property-change listeners PropertyChangeListener<T>.CreateDefault picks from
// (no part holds them): for INotifyPropertyChanged items, for items with PropertyNameChanged events, for
// data rows and row views, for items whose type is known only at run time, and the composite and casting
// listeners that combine them. Only the members the files call.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;

namespace C1.LiveLinq.Listeners
{
    /// <summary>A listener that listens to nothing.</summary>
    internal sealed class EmptyListener<T> : IListener<T>
    {
        public static readonly EmptyListener<T> Instance = new EmptyListener<T>();

        private EmptyListener()
        {
        }

        public void StartListening(T item)
        {
        }

        public void StopListening(T item)
        {
        }

        public void Clear()
        {
        }
    }

    /// <summary>Several listeners started and stopped together; their events are raised as this one's.</summary>
    internal sealed class CompositePropertyChangeListener<T> : PropertyChangeListener<T>
    {
        private readonly PropertyChangeListener<T>[] _listeners;

        public CompositePropertyChangeListener(params PropertyChangeListener<T>[] listeners)
        {
            Argument.NotNull(listeners, "listeners");
            _listeners = listeners.Where(l => l != null).ToArray();
            foreach (var listener in _listeners)
                listener.PropertyChanged += (s, e) => OnPropertyChanged(s, e);
        }

        public override void StartListening(T item)
        {
            foreach (var listener in _listeners)
                listener.StartListening(item);
        }

        public override void StopListening(T item)
        {
            foreach (var listener in _listeners)
                listener.StopListening(item);
        }

        public override void Clear()
        {
            foreach (var listener in _listeners)
                listener.Clear();
        }

        public override IEnumerable<string> GetListeningProperties()
        {
            return _listeners.SelectMany(l => l.GetListeningProperties()).Distinct();
        }
    }

    /// <summary>A listener of T items used for items typed as TResult (each item is cast to T).</summary>
    internal sealed class CastPropertyChangeListener<T, TResult> : PropertyChangeListener<TResult>
    {
        private readonly PropertyChangeListener<T> _base;

        public CastPropertyChangeListener(PropertyChangeListener<T> baseListener)
        {
            Argument.NotNull(baseListener, "baseListener");
            _base = baseListener;
            _base.PropertyChanged += (s, e) => OnPropertyChanged(s, e);
        }

        public override void StartListening(TResult item)
        {
            _base.StartListening((T)(object)item);
        }

        public override void StopListening(TResult item)
        {
            _base.StopListening((T)(object)item);
        }

        public override void Clear()
        {
            _base.Clear();
        }

        public override IEnumerable<string> GetListeningProperties()
        {
            return _base.GetListeningProperties();
        }
    }

    /// <summary>
    /// A listener that picks, for each item, the default listener of the item's own run-time type (one
    /// listener per type).
    /// </summary>
    internal sealed class DynamicPropertyChangeListener<T> : PropertyChangeListener<T>
    {
        private readonly Dictionary<Type, PropertyChangeListener<object>> _byType = new Dictionary<Type, PropertyChangeListener<object>>();

        private PropertyChangeListener<object> ListenerOf(object item)
        {
            var type = item.GetType();
            PropertyChangeListener<object> listener;
            if (!_byType.TryGetValue(type, out listener))
            {
                listener = PropertyChangeListener.CreateDefault(type, false);
                listener.PropertyChanged += (s, e) => OnPropertyChanged(s, e);
                _byType.Add(type, listener);
            }
            return listener;
        }

        public override void StartListening(T item)
        {
            if (item != null)
                ListenerOf(item).StartListening(item);
        }

        public override void StopListening(T item)
        {
            if (item != null)
                ListenerOf(item).StopListening(item);
        }

        public override void Clear()
        {
            foreach (var listener in _byType.Values)
                listener.Clear();
        }

        public override IEnumerable<string> GetListeningProperties()
        {
            return _byType.Values.SelectMany(l => l.GetListeningProperties()).Distinct();
        }
    }

    /// <summary>Listens to the PropertyChanged event of INotifyPropertyChanged items.</summary>
    internal sealed class NotifyPropertyChangeListener<T> : PropertyChangeListener<T>
    {
        private readonly HashSet<INotifyPropertyChanged> _items = new HashSet<INotifyPropertyChanged>();

        public override void StartListening(T item)
        {
            var source = item as INotifyPropertyChanged;
            if (source != null && _items.Add(source))
                source.PropertyChanged += Source_PropertyChanged;
        }

        public override void StopListening(T item)
        {
            var source = item as INotifyPropertyChanged;
            if (source != null && _items.Remove(source))
                source.PropertyChanged -= Source_PropertyChanged;
        }

        public override void Clear()
        {
            foreach (var source in _items)
                source.PropertyChanged -= Source_PropertyChanged;
            _items.Clear();
        }

        private void Source_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(sender, e);
        }

        public override IEnumerable<string> GetListeningProperties()
        {
            return TypeDescriptor.GetProperties(typeof(T)).Cast<PropertyDescriptor>().Select(p => p.Name);
        }
    }

    /// <summary>Listens to the PropertyNameChanged events (EventHandler) that items of T declare for their properties.</summary>
    internal sealed class NamedPropertyChangeEventsListener<T> : PropertyChangeListener<T>
    {
        private static readonly KeyValuePair<string, EventInfo>[] _events = typeof(T)
            .GetProperties(BindingFlags.Instance | BindingFlags.Public)
            .Select(p => new KeyValuePair<string, EventInfo>(p.Name, typeof(T).GetEvent(p.Name + "Changed", BindingFlags.Instance | BindingFlags.Public)))
            .Where(p => p.Value != null && p.Value.EventHandlerType == typeof(EventHandler))
            .ToArray();

        private readonly Dictionary<object, Delegate[]> _handlers = new Dictionary<object, Delegate[]>();

        public override void StartListening(T item)
        {
            if (item == null || _handlers.ContainsKey(item))
                return;
            var handlers = new Delegate[_events.Length];
            for (int i = 0; i < _events.Length; i++)
            {
                string name = _events[i].Key;
                object sender = item;
                EventHandler handler = (s, e) => OnPropertyChanged(sender, new PropertyChangedEventArgs(name));
                _events[i].Value.AddEventHandler(item, handler);
                handlers[i] = handler;
            }
            _handlers.Add(item, handlers);
        }

        public override void StopListening(T item)
        {
            Delegate[] handlers;
            if (item == null || !_handlers.TryGetValue(item, out handlers))
                return;
            for (int i = 0; i < _events.Length; i++)
                _events[i].Value.RemoveEventHandler(item, handlers[i]);
            _handlers.Remove(item);
        }

        public override void Clear()
        {
            foreach (var item in _handlers.Keys.ToArray())
                StopListening((T)item);
        }

        public override IEnumerable<string> GetListeningProperties()
        {
            return _events.Select(e => e.Key);
        }
    }

    /// <summary>Listens to column changes of data rows, through their tables' ColumnChanged events.</summary>
    internal sealed class DataRowListener<T> : PropertyChangeListener<T> where T : DataRow
    {
        private readonly Dictionary<DataTable, HashSet<DataRow>> _rowsByTable = new Dictionary<DataTable, HashSet<DataRow>>();

        public override void StartListening(T item)
        {
            if (item == null || item.Table == null)
                return;
            HashSet<DataRow> rows;
            if (!_rowsByTable.TryGetValue(item.Table, out rows))
            {
                rows = new HashSet<DataRow>();
                _rowsByTable.Add(item.Table, rows);
                item.Table.ColumnChanged += Table_ColumnChanged;
            }
            rows.Add(item);
        }

        public override void StopListening(T item)
        {
            HashSet<DataRow> rows;
            if (item == null || item.Table == null || !_rowsByTable.TryGetValue(item.Table, out rows))
                return;
            rows.Remove(item);
            if (rows.Count == 0)
            {
                item.Table.ColumnChanged -= Table_ColumnChanged;
                _rowsByTable.Remove(item.Table);
            }
        }

        public override void Clear()
        {
            foreach (var table in _rowsByTable.Keys)
                table.ColumnChanged -= Table_ColumnChanged;
            _rowsByTable.Clear();
        }

        private void Table_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            HashSet<DataRow> rows;
            if (_rowsByTable.TryGetValue(e.Row.Table, out rows) && rows.Contains(e.Row))
                OnPropertyChanged(e.Row, new PropertyChangedEventArgs(e.Column == null ? null : e.Column.ColumnName));
        }

        public override IEnumerable<string> GetListeningProperties()
        {
            return _rowsByTable.Keys.SelectMany(t => t.Columns.Cast<DataColumn>()).Select(c => c.ColumnName).Distinct();
        }
    }

    /// <summary>Listens to data row views (they raise PropertyChanged when a column of their row changes).</summary>
    internal sealed class DataRowViewListener<T> : PropertyChangeListener<T> where T : DataRowView
    {
        private readonly NotifyPropertyChangeListener<T> _base = new NotifyPropertyChangeListener<T>();

        public DataRowViewListener()
        {
            _base.PropertyChanged += (s, e) => OnPropertyChanged(s, e);
        }

        public override void StartListening(T item)
        {
            _base.StartListening(item);
        }

        public override void StopListening(T item)
        {
            _base.StopListening(item);
        }

        public override void Clear()
        {
            _base.Clear();
        }

        public override IEnumerable<string> GetListeningProperties()
        {
            return _base.GetListeningProperties();
        }
    }
}
