/*
 * Wraps an item type's PropertyDescriptor so that data binding against ViewRow components reads
 * and writes through the row's indexer, keyed by this descriptor. Metadata and change-event calls
 * are forwarded to the wrapped descriptor, applied to the row's underlying item (ValueInternal)
 * rather than to the row. Whether a property is writable comes from its UpdaterProperty: none, or
 * one marked not updatable, makes it read-only. ViewRowPropertyInfo exposes the name and the
 * ImmediateUpdate switch of one descriptor publicly.
 */
using System.ComponentModel;

namespace C1.LiveLinq.LiveViews
{
    internal class UpdaterProperty
    {
        public LiveViews.Transformation.PropertyBinding Binding { get; set; }

        private UpdaterProperty _sourceProperty;
        public UpdaterProperty SourceProperty
        {
            get { return _sourceProperty; }
            set { _sourceProperty = value; }
        }

        private bool _notViewStored;
        /// <summary>
        /// Computed on every read: true only while MakeNotViewStored has never been called and
        /// neither Binding nor SourceProperty is set, so assigning either later turns it false.
        /// </summary>
        public bool IsViewStored 
        { 
            get 
            { 
                return !_notViewStored && 
                        Binding == null && 
                        SourceProperty == null; 
            } 
        }
        /// <summary>
        /// One-way; nothing in this class clears the flag again.
        /// </summary>
        public void MakeNotViewStored()
        {
            _notViewStored = true;
        }

        /// <summary>
        /// Obtained from Path on each read, not cached.
        /// </summary>
        public PropertyDescriptor Descriptor
        {
            get { return Path.AsProperty(); }
        }

        public PropertyPath Path { get; private set; }

        /// <summary>
        /// Starts true in the constructor; MakeNotUpdatable is the only way to clear it and it
        /// cannot be set back.
        /// </summary>
        public bool CanBeUpdated { get; private set; }
        public void MakeNotUpdatable()
        {
            CanBeUpdated = false;
        }

        public UpdaterProperty(PropertyPath path)
        {
            this.Path = path;
            this.CanBeUpdated = true;
        }

        public override string ToString()
        {
            string name = Descriptor.ToString();
            if (!CanBeUpdated)
                name += " not updatable";
            return name;
        }
    }

    internal sealed class ViewRowPropertyDescriptor
              : System.ComponentModel.PropertyDescriptor, IViewRowProperty, C1.LiveLinq.Metadata.IPropertyDescriptor
    {
        PropertyDescriptor _itemProperty;
        UpdaterProperty _updaterProperty;
        bool _immediateUpdate;

        PropertyDescriptor IViewRowProperty.ItemProperty
        {
            get { return _itemProperty; }
        }
        UpdaterProperty IViewRowProperty.UpdaterProperty
        {
            get { return _updaterProperty; }
        }

        /// <summary>
        /// The setter throws InvalidOperationException whenever the property is read-only, even
        /// when assigning false; the constructor starts it at !IsReadOnly, so writable properties
        /// begin with immediate update on.
        /// </summary>
        public bool ImmediateUpdate
        {
            get
            {
                return _immediateUpdate;
            }
            set
            {
                if (this.IsReadOnly)
                    throw new System.InvalidOperationException();
                _immediateUpdate = value;
            }
        }
        /// <summary>
        /// Set to the descriptor's index by the ViewRowPropertyDescriptorCollection constructor.
        /// </summary>
        int IViewRowProperty.Ordinal { get; set; }

        internal ViewRowPropertyDescriptor(PropertyDescriptor itemProperty, UpdaterProperty updaterProperty)
            : base(itemProperty)
        {
            _itemProperty = itemProperty;
            _updaterProperty = updaterProperty;
            // Must run after _updaterProperty is assigned, because IsReadOnly reads that field.
            _immediateUpdate = !IsReadOnly;
        }

        /// <summary>
        /// Components that are not ViewRow give null instead of throwing; rows resolve the value
        /// through their indexer using this descriptor as key.
        /// </summary>
        public override object GetValue(object component)
        {
            if (component is ViewRow)
            {
                return ((ViewRow)component)[this];
            }
            return null;
        }

        /// <summary>
        /// Values for components that are not ViewRow are silently dropped.
        /// </summary>
        public override void SetValue(object component, object value)
        {
            if (component is ViewRow)
            {
                ((ViewRow)component)[this] = value;
                return;
            }
        }

        public override System.Type ComponentType
        {
            get { return typeof(ViewRow); }
        }

        public override System.Type PropertyType
        {
            get { return _itemProperty.PropertyType; }
        }

        /// <summary>
        /// Read-only when there is no updater or the updater was made not updatable; Clone(true)
        /// passes a null updater, so such clones are always read-only.
        /// </summary>
        public override bool IsReadOnly
        {
            get { return _updaterProperty == null || !_updaterProperty.CanBeUpdated; }
        }

        /// <summary>
        /// Equality is by reference on both wrapped objects, so two descriptors built from the same
        /// item property and the same (or both null) updater are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as ViewRowPropertyDescriptor;

            return other != null && 
                System.Object.ReferenceEquals(_updaterProperty, other._updaterProperty) && 
                System.Object.ReferenceEquals(_itemProperty, other._itemProperty);
        }

        public override int GetHashCode()
        {
            // Matches Equals: with a null updater the hash is just the item property's hash;
            // otherwise the two hashes are XORed.
            int result = _itemProperty.GetHashCode();
            if (_updaterProperty != null)
                result ^= _updaterProperty.GetHashCode();
			return result;
        }

        public override void AddValueChanged(object component, System.EventHandler handler)
        {
            // Handlers are attached to the row's underlying item, not to the row; other components
            // are ignored.
            ViewRow row = component as ViewRow;
			if (row != null)
				_itemProperty.AddValueChanged(row.ValueInternal, handler);
		}

        public override void RemoveValueChanged(object component, System.EventHandler handler)
        {
            ViewRow row = component as ViewRow;
			if (row != null)
				_itemProperty.RemoveValueChanged(row.ValueInternal, handler);
		}

        public override bool CanResetValue(object component)
        {
            ViewRow row = component as ViewRow;
			// False for any component that is not a ViewRow.
			return row != null && _itemProperty.CanResetValue(row.ValueInternal);
		}

        public override void ResetValue(object component)
        {
            ViewRow row = component as ViewRow;
			if (row != null)
				_itemProperty.ResetValue(row.ValueInternal);
		}

        public override string Category
        {
            get { return _itemProperty.Category; }
        }

        public override TypeConverter Converter
        {
            get { return _itemProperty.Converter; }
        }

        public override string DisplayName
        {
            get { return _itemProperty.DisplayName; }
        }

        public override bool IsBrowsable
        {
            get { return _itemProperty.IsBrowsable; }
        }

        public override string Name
        {
            get { return _itemProperty.Name; }
        }

        public override bool SupportsChangeEvents
        {
            get { return _itemProperty.SupportsChangeEvents; }
        }

        public override string ToString()
        {
            return C1.LiveLinq.Metadata.PropertyDescriptorBase.BuildName(this);
        }

        public override AttributeCollection Attributes
        {
            get 
            {
                return _itemProperty.Attributes;
            }
        }

        public override bool ShouldSerializeValue(object component)
        {
            ViewRow row = component as ViewRow;
			return row != null && _itemProperty.ShouldSerializeValue(row.ValueInternal);
		}

        /// <summary>
        /// Passing true drops the updater, which makes the clone read-only and its ImmediateUpdate
        /// false; Ordinal is not copied and starts at 0.
        /// </summary>
        IViewRowProperty IViewRowProperty.Clone(bool readOnly)
        {
            var updater = _updaterProperty;
            if (readOnly)
                updater = null;
            return new ViewRowPropertyDescriptor(_itemProperty, updater);
        }

        bool C1.LiveLinq.Metadata.IPropertyDescriptor.IsPublic
        {
            get { return C1.LiveLinq.Metadata.PropertyDescriptorExtensions.IsPublic(this._itemProperty); }
        }

        // IPropertyDescriptor
        C1.LiveLinq.Listeners.PropertyChangeListener<object> C1.LiveLinq.Metadata.IPropertyDescriptor.CreateListener()
        {
            // The listener is created for the ViewRow type, matching ComponentType, not for the
            // item type.
            return C1.LiveLinq.Listeners.PropertyChangeListener.CreateDefault(typeof(ViewRow));
        }
    }

    /// <summary>
    /// View row property info, that is available in a view's metadata
    /// </summary>
    public class ViewRowPropertyInfo 
    {
        private readonly ViewRowPropertyDescriptor _propDescr;

        internal ViewRowPropertyInfo(ViewRowPropertyDescriptor propDescr)
        {
            _propDescr = propDescr;
            // The name is captured once here; the descriptor's name is not read again.
            this.PropertyName = propDescr.Name;
        }

        /// <summary>
        /// The property name
        /// </summary>
        public string PropertyName { get; private set; }
        /// <summary>
        /// Forces modifications to be immediately propagated to the source when modifying a view row returned from the view. Defaults to false.
        /// </summary>
        public bool ImmediateUpdate
        {
            get { return _propDescr.ImmediateUpdate; }
            // Forwards to the descriptor, so setting this on a read-only property throws
            // InvalidOperationException.
            set { _propDescr.ImmediateUpdate = value; }
        }
    }
}
