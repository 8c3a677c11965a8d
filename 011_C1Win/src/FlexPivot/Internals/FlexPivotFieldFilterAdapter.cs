/*
 * Wraps a PivotField so a filter UI can read its caption, type, format, lookup, values and range,
 * and read or write its filter's ShowValues through one interface. SetField swaps the wrapped
 * field and moves the event subscriptions with it, so property changes from the field or its
 * filter are re-raised as this object's PropertyChanged, and engine update completion as
 * EngineUpdateCompleted. After an engine update, if the field object is no longer in the engine's
 * field list, the adapter rebinds to the field with the same key before raising its event. Dispose
 * detaches from the current field.
 */
using C1.PivotEngine;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace C1.Win.FlexPivot.Internals
{
    internal class FlexPivotFieldFilterAdapter : IFlexPivotFieldFilterAdapter, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Every member reads through this field; while it is null the getters return null, except
        /// Caption, which returns an empty string.
        /// </summary>
        private PivotField _field;

        public string Caption
        {
            get
            {
                if (_field == null)
                    return "";

                return _field.Caption;
            }
        }

        public Type Type
        {
            get
            {
                return _field?.Type;
            }
        }

        #region IDisposable Support
        private bool disposedValue = false;

        /// <summary>
        /// The disposedValue guard makes repeated calls detach only once, and events are detached
        /// only when disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    DetachEvents();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        public string Format
        {
            get
            {
                return _field?.Format;
            }
        }

        /// <summary>
        /// Handlers are detached before the field is replaced so none stay on the old field;
        /// passing the same field again detaches and reattaches without doubling handlers, and
        /// passing null leaves the adapter unbound.
        /// </summary>
        public void SetField(PivotField field)
        {
            DetachEvents();
            _field = field;
            AttachEvents();
        }

        /// <summary>
        /// A plain stored array with no link to the field's filter, unlike ShowValues.
        /// </summary>
        public object[] FilterShowValues { get; set; }

        /// <summary>
        /// Passes the two numeric limits straight to the engine and discards the error it reports;
        /// returns null when no field is bound.
        /// </summary>
        public List<object> EngineGetUniqueValues()
        {
            Exception error;
            List<object> values = null;

            if (_field != null)
            {
                values = _field.PivotEngine.GetUniqueValues(_field, out error, 1000000000, 1000);
            }

            return values;
        }

        public IDictionary<object, string> Lookup
        {
            get
            {
                return _field?.Lookup;
            }
        }

        public System.Collections.IEnumerable Values
        {
            get
            {
                return _field?.Values;
            }
        }

        public System.Collections.IEnumerable FilterValues
        {
            get
            {
                return _field?.Filter.Values;
            }
        }

        public Object[] ShowValues
        {
            get
            {
                return _field?.Filter.ShowValues;
            }
            set
            {
                // Writes while unbound are ignored, so the getter keeps returning null.
                if (_field != null)
                {
                    _field.Filter.ShowValues = value;
                }
            }
        }

        public IRangeInfo RangeInfo
        {
            get
            {
                return _field?.Range;
            }
        }

        public event EventHandler EngineUpdateCompleted;

        public event PropertyChangedEventHandler PropertyChanged;

        public void BeginUpdate()
        {
            _field?.PivotEngine.BeginUpdate();
        }

        public void EndUpdate()
        {
            _field?.PivotEngine.EndUpdate();
        }

        protected virtual void OnEngineUpdateCompleted()
        {
            EngineUpdateCompleted?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnPropertyChanged (PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Subscribes to the field, its engine and its filter; DetachEvents must remove exactly
        /// these three so SetField leaves nothing attached to the previous field.
        /// </summary>
        private void AttachEvents()
        {
            if (_field != null)
            {
                _field.PropertyChanged += _field_PropertyChanged;
                _field.PivotEngine.UpdateCompleted += PivotEngine_UpdateCompleted;
                _field.Filter.PropertyChanged += Filter_PropertyChanged;
            }
        }

        private void _field_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e);
        }

        private void DetachEvents()
        {
            if (_field != null)
            {
                _field.PropertyChanged -= _field_PropertyChanged;
                _field.PivotEngine.UpdateCompleted -= PivotEngine_UpdateCompleted;
                _field.Filter.PropertyChanged -= Filter_PropertyChanged;
            }
        }

        private void Filter_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }

        /// <summary>
        /// An update can replace the engine's field objects. If the bound one is gone, the field
        /// with the same Key is looked up and bound through SetField, which moves the
        /// subscriptions; if no such key exists, the old field stays bound. EngineUpdateCompleted
        /// is raised in every case.
        /// </summary>
        private void PivotEngine_UpdateCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (_field != null)
            {
                var engine = _field.PivotEngine;

                if ((engine != null) && (!engine.Fields.Contains(_field)))
                {
                    int fieldIndex = engine.Fields.IndexOf(_field.Key);

                    if (fieldIndex != -1)
                    {
                        this.SetField(engine.Fields[fieldIndex]);
                    }
                }
            }

            OnEngineUpdateCompleted();
        }
    }
}
