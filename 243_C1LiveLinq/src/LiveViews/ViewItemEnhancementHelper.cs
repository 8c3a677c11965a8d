using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using C1.LiveLinq.Metadata;

namespace C1.LiveLinq.LiveViews
{
	/// <summary>
	/// Allows mapping properties of an IEnhancedObject to attributes that are exposed to the data-source (grid)
	/// </summary>
	[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
	[CLSCompliant(false)]
	public class EnhancedObjectAttribute : Attribute
	{
		/// <summary>
		/// Names of properties to be mapped
		/// </summary>
		public string[] PropertyNames { get; private set; }

		/// <summary>
		/// Data Type of Column display
		/// </summary>
		public Type[] PropertyTypes { get; private set; }

		/// <summary>
		/// Allows mapping properties of an IEnhancedObject to attributes that are exposed to the data-source (grid)
		/// </summary>
		/// <param name="propertyNames">String array containing the names of the properties to map</param>
		/// <param name="propertyTypes">Type array containing the type of display column</param>
		public EnhancedObjectAttribute( String[] propertyNames, Type[] propertyTypes )
		{
			PropertyNames = propertyNames;
			PropertyTypes = propertyTypes;
		}
	}

	/// <summary>
	/// classes derived from IEnhancedObject will typically delegate the ICustomTypeDescriptor
	/// returned by GetDescriptor(bool) to an instance of ViewItemEnhancementHelper created with
	/// the enhanced object
	/// </summary>
	[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
	public class ViewItemEnhancementHelper : ICustomTypeDescriptor
	{
		private IViewRowItem _item;
		private ViewRow _row;

		/// <summary>
		/// The ViewRow associated with an IEnhancedObject typically bebind this enhancement helper
		/// </summary>
		public ViewRow Row
		{
			get
			{
				return _row;
			}
			set
			{
				// Assigning the same row again returns early, so the listener count is not raised
				// twice.
				if ( Object.ReferenceEquals( _row, value ) )
					return; // nothing to do, the ViewRow is already in place.
				
				if ( _row != null )
				{
					// The listener count moves from the old owner to the new one, so every owner
					// holds exactly the handlers subscribed while its row was attached.
					_row.Owner.DecreaseListenerCount( _propertyChanged );
				}
				_row = value;
				if ( _row != null )
				{
					_row.Owner.IncreaseListenerCount( _propertyChanged );
				}
			}
		}

		private Type ItemType
		{
			get
			{
				// The base type is used, so the descriptors expose the type the enhanced item
				// derives from rather than the enhanced type itself.
				return _item.GetType().BaseType;
			}
		}

		/// <summary>
		/// Creates a helper to enhance objects with custom type descriptors
		/// </summary>
		/// <param name="item"></param>
		public ViewItemEnhancementHelper( IViewRowItem item )
		{
			_item = item;
		}

		/// <summary>
		/// Get value of view row dynamic property
		/// </summary>
		/// <typeparam name="T">Type of value for view row dynamic property</typeparam>
		/// <param name="propName">Name of the property</param>
		/// <param name="defaultValue">Default value of the property</param>
		/// <returns>Value of the view row dynamic property</returns>
		public T Get<T>( string propName, T defaultValue )
		{
			ViewRow row = _item.GetRow();
			if ( row != null )
			{
				object obj = row[ propName ];
				// A missing value or one of another type returns defaultValue rather than
				// throwing.
				if ( obj is T )
				{
					return (T) obj;
				}
			}
			return defaultValue;
		}

		/// <summary>
		/// Set value of view row dynamic property
		/// </summary>
		/// <typeparam name="T">Type of value for view row dynamic property</typeparam>
		/// <param name="propName">Name of the property</param>
		/// <param name="value">Value of the property</param>
		/// <returns>boolean to indicate success of operation</returns>
		public bool Set<T>( string propName, T value )
		{
			ViewRow row = _item.GetRow();
			if ( row == null )
			{
				// Without a row nothing is written and false is returned.
				return false;
			}
			row[ propName ] = value;
			return true;
		}

		public string RowToString()
		{
			ViewRow row = _item.GetRow();
			if ( row == null )
			{
				// Without a row the name of the item's base type is returned.
				return this.ItemType.Name;
			}
			return row.ToString();
		}

		#region ICustomTypeDescriptor Members

		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			return TypeDescriptor.GetAttributes ( ItemType );
		}

		string ICustomTypeDescriptor.GetClassName()
		{
			return ItemType.Name;
		}

		string ICustomTypeDescriptor.GetComponentName()
		{
			return null;
		}

		TypeConverter ICustomTypeDescriptor.GetConverter()
		{
			return null;
		}

		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{
			return null;
		}

		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			return null;
		} 

		object ICustomTypeDescriptor.GetEditor( Type editorBaseType )
		{
			return null;
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return EventDescriptorCollection.Empty;
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents( Attribute[] attributes )
		{
			return EventDescriptorCollection.Empty;
		}

		public PropertyDescriptorCollection GetProperties()
		{
			var properties = new List<PropertyDescriptor> ();

			// see if conversion requirement defined for propnames
			EnhancedObjectAttribute att = (EnhancedObjectAttribute)Attribute.GetCustomAttribute( _item.GetType(), typeof( EnhancedObjectAttribute ) );
			
			if ( att != null )
			{
				// PropertyTypes is indexed in step with PropertyNames, so it must be at least as
				// long, or this throws IndexOutOfRangeException.
				for ( int i = 0; i < att.PropertyNames.Length; i++ )
				{
					PropertyInfo pi = _item.GetType().GetProperty( att.PropertyNames[ i ] );
					// Names that match no public property are skipped.
					if ( pi != null )
					{
						PropertyDescriptor prop = new ClrProperty( pi );

						// A declared type equal to the property's own type keeps the plain
						// descriptor; only a different type is wrapped for conversion.
						if ( prop.PropertyType != att.PropertyTypes[ i ] )
						{
							// wrap and convert to provided datatype
							prop = new ConvertPropertyDescriptor( prop, att.PropertyTypes[ i ] );
						}

						properties.Add( prop );
					}
				}
			}
			
			return new PropertyDescriptorCollection( properties.ToArray() );
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties( Attribute[] attributes )
		{
			return GetProperties();
		}

		object ICustomTypeDescriptor.GetPropertyOwner( PropertyDescriptor pd )
		{			
			// The item is returned as owner, so descriptors receive the item itself rather than
			// the helper.
			return _item;
		}

		PropertyChangedEventHandler _propertyChanged;

		/// <summary>
		/// Any client using the ICustomTypeDescriptor gets to monitor INotifyPropertyChanged
		/// of this enhanced object. The supplied property changed event is bound to the Row's Owner
		/// to signal when value of a view row dynamic property has changed
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				// A handler added while no row is attached raises no listener count; later
				// assigning Row counts the whole combined delegate.
				_propertyChanged += value;
				ViewRow row = _item.GetRow();
				if (row != null)
				{
					row.Owner.IncreaseListenerCount( value );
				}
			}
			remove
			{
				// Removal decreases the count on the current row's owner, which may not be the
				// owner that was increased on add.
				_propertyChanged -= value;
				ViewRow row = _item.GetRow();
				if (row != null)
				{
					row.Owner.DecreaseListenerCount( value );
				}
			}
		}

		/// <summary>
		/// called from within the enhanced object to forward notifications to any monitoring client
		/// </summary>
		/// <param name="propertyName"></param>
		public void OnPropertyChanged(string propertyName)
		{
			if ( _propertyChanged != null )
			{
				// The item, not the helper, is passed as sender, so clients see the enhanced
				// object.
				_propertyChanged( _item, new PropertyChangedEventArgs( propertyName ) );
			}
		}
		#endregion
	}
}
