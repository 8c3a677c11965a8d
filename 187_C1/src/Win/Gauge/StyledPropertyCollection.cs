using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;

#pragma warning disable

namespace C1.Win.Gauge
{
	/// <summary>
	/// Provides a map of properties for a <see cref="GaugeElement"/> to simplify implementation of 
	/// such features as serialization, styling and undo engine actions.
	/// </summary>
	public class StyledPropertyCollection : INotifyPropertyChanged, IDisposable
	{
		/// <summary>
		/// Nesting depth of BeginUpdate calls. PropertyChanged is only raised while this is zero.
		/// </summary>
		private int _update;
		/// <summary>
		/// Property name carried by the single notification that EndUpdate raises for the whole
		/// collection.
		/// </summary>
		private const string c_emptyPropertyName = "Collection";

#pragma warning restore

		#region ** fields

		[ExcludeFromStyledProperty]
		internal Dictionary<string, StyledProperty> Properties { get; private set; } = new Dictionary<string, StyledProperty>();

		#endregion fields

		#region ** ctors

		/// <exclude /> 
		protected internal StyledPropertyCollection(params StyledPropertyInfo[] props)
		{
			// create properties defined as properties on the collection itself
			CreateAutoProperties();

			// create props defined in the ctor params
			if (props != null && props.Length > 0)
			{
				// Auto properties are created before this loop, so a params entry with the same
				// name is skipped. Among duplicate params, the first one wins.
				foreach (var p in props)
				{
					// Dictionary.Add would throw on a duplicate key, so the name is checked first.
					if (!Properties.ContainsKey(p.Name))
					{
						CreateStyledProperty(p);
					}
				}
			}
		}

		/// <exclude /> 
		protected internal StyledPropertyCollection()
		{
			// create properties defined as properties on the collection itself
			this.CreateAutoProperties();
		}

		#endregion ctors

		/// <summary>
		/// Runs from the base constructor, before any derived constructor body. TypeDescriptor
		/// reads the runtime type, so a derived class's public properties are included. Each one
		/// becomes a StyledProperty unless it carries ExcludeFromStyledPropertyAttribute.
		/// </summary>
		private void CreateAutoProperties()
		{
			// create style props for all public properties that don't have the ExcludeFromStyledProperty attribute
			var props = TypeDescriptor.GetProperties(this);
			if (props != null && props.Count > 0)
			{
				var excludeType = typeof(ExcludeFromStyledPropertyAttribute);
				foreach (PropertyDescriptor pd in props)
				{
					// A null result means the property does not carry the exclude attribute.
					if (pd.Attributes[excludeType] == null)
					{
						CreateStyledProperty(new StyledPropertyInfo(pd.Name, pd.PropertyType));
					}
				}
			}
		}

		// create style prop and hook its PropertyChanged in order to pass changes back to Element
		private void CreateStyledProperty(StyledPropertyInfo p)
		{
			var prop = new StyledProperty(p);
			// Changes raised inside a value that implements INotifyPropertyChanged come back
			// through here. They are re-raised with the inner event args, so a change inside a
			// child collection reports the child's property name, not the name it is stored under.
			prop.PropertyChanged += OnPropertyChanged;
			Properties.Add(prop.PropertyInfo.Name, prop);
		}

		#region ** naming, owner and parent

		/// <summary>
		/// Gets the name of a child collection within its owner. 
		/// The name is used in serialization only and can be assigned by the owner class replacing its own name.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ExcludeFromStyledProperty]
		public virtual string Name { get; protected set; }

		/// <summary>
		/// Gets a reference to the StyledPropertyCollection that owns this collection
		/// </summary>
		[ExcludeFromStyledProperty]
		protected StyledPropertyCollection Owner { get; private set; }

		/// <summary>
		/// Gets a reference to the StyledPropertyCollection that owns this collection at the highest level in its hierarchy
		/// </summary>
		[ExcludeFromStyledProperty]
		protected StyledPropertyCollection TopOwner
		{
			get
			{
				// Precondition: Owner must be set. The loop reads o.Owner, so a null Owner cannot
				// be walked.
				var o = Owner;
				while (o.Owner != null)
				{
					o = o.Owner;
				}
				return o;
			}
		}

		/// <summary>
		/// Begin an update on the StyledPropertyCollection.  This will delay events until you call EndUpdate.
		/// </summary>
		protected void BeginUpdate()
		{
			_update++;
		}

		/// <summary>
		/// End an update on the StyledPropertyCollection and fire a NotifyPropertyChanged event for the entire
		/// collection.
		/// </summary>
		protected void EndUpdate()
		{
			// Only the outermost EndUpdate raises the aggregate event. For example, Begin, Begin,
			// End leaves the count at 1 with no event; the next End reaches 0 and raises one
			// event.
			if ((--_update) == 0)
			{
				OnPropertyChanged(c_emptyPropertyName);
			}
			// An unmatched EndUpdate takes the count to -1, which raises nothing, and is clamped
			// back to 0.
			if (_update < 0)
				_update = 0;
		}

		#endregion naming, owner and parent

		#region ** properties methods

		/// <summary>
		/// Determines whether this element has a property with the specified name.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		protected bool HasProperty(string name)
		{
			return Properties.ContainsKey(name);
		}

		/// <summary>
		/// Determines whether the property with the specified name has been initialized, i.e. assigned a custom value.
		/// </summary>
		protected bool IsInitialized(string name)
		{
			// Throws KeyNotFoundException for a name that is not in the map.
			return Properties[name].Initialized;
		}

		/// <summary>
		/// Reads the value of the property or calls OnGetUninitializedProperty to compute or obtain it from the hierarchy.
		/// The method takes the name of the calling property by default. 
		/// </summary>
		/// <param name="name">The property name. This is an optional parameter, default is the name of the calling property.</param>
		/// <returns>The value of the data property.</returns>
		public object GetProperty([CallerMemberName] string name = "")
		{
			// With CallerMemberName, a property getter that calls GetProperty() looks up its own
			// name. An unknown name throws KeyNotFoundException.
			return GetProperty(Properties[name]);
		}

		// internal couterpart that takes the prop directly in order to avoid unnecessary lookups
		internal object GetProperty(StyledProperty prop)
		{
			// Resolution order is: own initialized value, then the Parent chain, then
			// OnGetUninitializedProperty. A value explicitly set to null counts as initialized and
			// is returned as null.
			if (prop.Initialized)
				return prop.Value;

			var name = prop.PropertyInfo.Name; // prop.Value is null

			// try getting a base value from the hierarchy
			var parent = Parent;
			if (parent != null)
			{
				// The parent returns false when it lacks the property or when no collection up its
				// chain has an initialized value.
				if (parent.TryGetProperty(out object value, name))
					return value;
			}

			// suppress notifications
			_update++;
			try
			{
				// no value initialized at any level
				return OnGetUninitializedProperty(name);
			}
			finally
			{
				// restore notifications
				_update--;
			}
		}

		/// <summary>
		/// Attempts to read the value of the property by obtaining it from the hierarchy of property collections.
		/// The method takes the name of the calling property by default.
		/// </summary>
		/// <param name="value">Returns the value of the property or null.</param>
		/// <param name="name">The name of the property. This 
		/// is an optional parameter, default is the name of the 
		/// calling property.</param>
		/// <returns>True if the value has been found in the hierarchy of styles, otherwise false.</returns>
		public bool TryGetProperty(out object value, [CallerMemberName] string name = "")
		{
			// value stays null on every path that returns false.
			value = null;

			// the property is not defined in this collection
			if (!HasProperty(name))
				return false;

			var prop = Properties[name];

			if (prop.Initialized)
			{
				value = prop.Value;
				return true;
			}

			// try getting a base value from the hierarchy
			var parent = Parent;
			// Recurses up the chain; each level checks its own initialized value before asking its
			// own Parent.
			return parent != null && parent.TryGetProperty(out value, name);
		}

		/// <summary>
		/// Returns a dictionary of properties whose values are of the specified type.
		/// </summary>
		/// <typeparam name="T">Type of the values to filter.</typeparam>
		/// <returns>A dictionary of filtered values where key is the name of the property and value is the property value.</returns>
		protected internal Dictionary<string, T> GetPropertiesByType<T>()
		{
			// Reads stored values only, with no inheritance. Uninitialized properties hold null
			// and are left out, because null never matches `is T`.
			return Properties
				.Where(x => x.Value.Value is T)
				.ToDictionary(x => x.Key, x => (T)x.Value.Value);
		}

		/// <summary>
		/// Writes the value of the property. The method takes the name of the
		/// calling property by default.
		/// </summary>
		/// <param name="name">The name of the property. This is an optional parameter,
		/// default is the name of the calling property.</param>
		/// <param name="value">The value to write.</param>
		protected internal bool SetProperty(object value, [CallerMemberName] string name = "")
		{
			// After disposal, writes are ignored and report no change.
			if (IsDisposed) return false;
			return SetProperty(value, Properties[name]);
		}

		// internal counterpart that takes the prop directly in order to avoid unnecessary lookups
		internal bool SetProperty(object value, StyledProperty prop)
		{
			// interface compatibility check to help in debugging
			if (value != null && !prop.PropertyInfo.PropertyType.IsAssignableFrom(value.GetType()))
				throw new ArgumentOutOfRangeException(nameof(value));

			// no change
			if (prop.Initialized && object.Equals(prop.Value, value))
				return false;

			// remember new value
			prop.Value = value;

			// get property name
			var name = prop.PropertyInfo.Name;

			// set owner on the propcol
			if (value is StyledPropertyCollection props)
			{
				// Name and Owner are assigned before OnOwnerChanged, so overrides of that hook can
				// read both.
				props.Name = name;
				props.Owner = this;
				props.OnOwnerChanged();
			}

			// notify
			OnPropertyChanged(name);
			return true;
		}

		/// <summary>
		/// Gets the parent element, used for style inheritance.
		/// </summary>
		[Browsable(false), ExcludeFromStyledProperty]
		protected virtual StyledPropertyCollection Parent { get { return null; } }

		/// <summary>
		/// Resets the property value.
		/// </summary>
		/// <param name="name">The name of the property to reset.</param>
		protected virtual void ResetProperty(string name)
		{
			// Returns the property to the uninitialized state, so the next read falls back to
			// Parent or the default. The notification is raised even if it was already
			// uninitialized.
			if (IsDisposed) return;
			Properties[name].Reset();
			OnPropertyChanged(name);
		}

		/// <summary>
		/// Retrieves the current value of the property. Override to return an uninitialized value.
		/// </summary>
		/// <param name="name">Property name.</param>
		/// <returns>A risk-free default value for this property.</returns>
		protected virtual object OnGetUninitializedProperty(string name)
		{
			// Derived classes must override this for every property that can be read with no value
			// set anywhere in the hierarchy; otherwise the read throws.
			throw new UninitializedPropertyException(name);
		}

		#endregion properties methods

		#region ** inheritance, update notifications, Undo support

		/// <summary>
		/// Called when the owner of this collection changed
		/// </summary>
		protected virtual void OnOwnerChanged() { }

		/// <summary>
		/// Occurs when the value of the property changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises the <see cref="E:PropertyChanged"/> event.
		/// </summary>
		/// <param name="sender">The source of the notification.</param>
		/// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
		protected virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Notifications raised during an update are dropped, not queued; EndUpdate raises one
			// aggregate event in their place.
			if (!IsDisposed && _update == 0)
				PropertyChanged?.Invoke(this, e);
		}

		private void OnPropertyChanged(string name)
		{
			OnPropertyChanged(this, new PropertyChangedEventArgs(name));
		}

		#endregion inheritance, update notifications, Undo support

		#region ** object model

		/// <summary>
		/// Indicates whether the collection is disposed.
		/// </summary>
		[Browsable(false), ExcludeFromStyledProperty]
		public bool IsDisposed { get; private set; }

		/// <summary>
		/// Sets the collection to disposed.
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Set first so that anything raised during teardown is suppressed.
				IsDisposed = true;

				// remove event listeners
				foreach (var p in Properties)
				{
					// Unhooks and disposes each StyledProperty, which also stops it listening to
					// its value. The values themselves are not disposed. A second Dispose repeats
					// the unhook with no further effect.
					var sp = p.Value;
					sp.PropertyChanged -= OnPropertyChanged;
					sp.Dispose();
				}
			}
		}

		#endregion object model

		#region ** IDisposable

		/// <summary/>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion IDisposable

		#region ** obsolete implementation

#pragma warning disable

		private ImageWorkerService _iws;

		/// <summary>
		/// Created on first use only.
		/// </summary>
		private ImageWorkerService ImageWorker => _iws ?? (_iws = new ImageWorkerService());

		/// <summary>
		/// Indicates whether the Name property should be serialized.
		/// </summary>
		protected virtual bool ShouldSerializeName() { return false; }

		/// <summary>
		/// Returns styled image.
		/// </summary>
		[Obsolete]
		protected internal Image GetStyledImage(string name, Color color)
		{
			// The resolved value, which may be inherited, is cast to Image. Any other type throws
			// InvalidCastException.
			return ImageWorker.GetColoredImage((Image)GetProperty(name), color);
		}

		/// <summary>
		/// Stores the value of the image in styles collection.
		/// </summary>
		[Obsolete]
		protected internal void SetStyledImage(string name, Image value)
		{
			SetProperty(value, name);
		}
		/// <summary>
		/// Stores the value in styles collection.
		/// </summary>
		[Obsolete]
		protected internal bool SetProperty(string name, object value)
		{
			// Forwards with the arguments swapped into the (value, name) order.
			return SetProperty(value, name);
		}
#pragma warning restore

		#endregion obsolete implementation

		#region ** nested classes

		/// <summary>
		/// The exception to throw when the property value can't be obtained from the parent element, assigned
		/// a custom value in the child element and initialized in the style library.
		/// </summary>
		public class UninitializedPropertyException : System.Exception
		{
			/// <summary>
			/// Creates an instance of the exception with the given name of the property.
			/// </summary>
			/// <param name="propertyName">The name of the scoped data property.</param>
			public UninitializedPropertyException(string propertyName)
			{
				PropertyName = propertyName;
			}

			/// <summary>
			/// The name of the property that was not initialized.
			/// </summary>
			public string PropertyName { get; private set; }
		}

		/// <summary>
		/// A special attribute that is used to exclude a public property from being treated as a style property.
		/// </summary>
		public class ExcludeFromStyledPropertyAttribute : Attribute { }

		internal interface IStyledProperty
		{
			StyledPropertyInfo PropertyInfo { get; }
			object Value { get; set; }
			bool Initialized { get; }
			void Reset();
			event PropertyChangedEventHandler PropertyChanged;
		}

		// property manager
		internal class StyledProperty : IStyledProperty, INotifyPropertyChanged, IDisposable
		{
			private object _value;
			private bool _disposed;

			public StyledProperty(StyledPropertyInfo info)
			{
				PropertyInfo = info;
			}

			/// <summary>
			/// Indicates whether this property has been initialized.
			/// </summary>
			public bool Initialized { get; private set; }

			/// <summary>
			/// Returns information about this property.
			/// </summary>
			public StyledPropertyInfo PropertyInfo { get; private set; }

			/// <summary>
			/// The current value of the property.
			/// </summary>
			public object Value
			{
				get
				{
					return _value;
				}
				set
				{
					// Assignment marks the property initialized even when the value is unchanged.
					// An equal value keeps the existing subscription.
					Initialized = true;
					if (!object.Equals(value, _value))
					{
						// Detaches from the old value before replacing it, so only the current
						// value's events are forwarded.
						Unsubscribe();
						_value = value;
						Subscribe();
					}
				}
			}

			public void Reset()
			{
				// The setter marks the property initialized, so Initialized must be cleared after
				// it; reversing these lines would leave the property initialized.
				Value = null;
				Initialized = false;
			}

			public event PropertyChangedEventHandler PropertyChanged;

			protected virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
			{
				// Forwards the inner value's event with this property as sender and the original
				// args.
				PropertyChanged?.Invoke(this, e);
			}

			private void Subscribe()
			{
				// Once disposed, newly assigned values are not subscribed to.
				if (!_disposed && _value is INotifyPropertyChanged source) source.PropertyChanged += OnPropertyChanged;
			}

			private void Unsubscribe()
			{
				if (_value is INotifyPropertyChanged source) source.PropertyChanged -= OnPropertyChanged;
			}

			protected virtual void Dispose(bool disposing)
			{
				if (disposing)
				{
					// Set before Unsubscribe so that later Value assignments cannot resubscribe.
					_disposed = true;
					Unsubscribe();
				}
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}
		}

		#endregion nested classes
	}
}
