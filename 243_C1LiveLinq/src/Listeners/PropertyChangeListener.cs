using C1.LiveLinq.DataStructures;
using C1.LiveLinq.Listeners;
using C1.LiveLinq.Listeners.Collections;
using C1.LiveLinq.Listeners.Weak;
using C1.LiveLinq.Metadata;
using SmartAssembly.Attributes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

#if NETFX_CORE
using Windows.UI.Xaml;
#elif !NETFX_40
using System.Windows;
#endif

namespace C1.LiveLinq.Listeners
{
	/// <summary>
	/// Enables event receiving for the change of a specific object's property value.
	/// </summary>
	/// <typeparam name="T">Specify the type of the object to receive events of.</typeparam>
	public abstract class PropertyChangeListener<T> : IPropertyChangeListener<T>
	{
		/// <inheritdoc/>
		public abstract void StartListening(T item);

		/// <inheritdoc/>
		public abstract void StopListening(T item);

		/// <inheritdoc/>
		public abstract void Clear();

		/// <inheritdoc/>
		public abstract IEnumerable<string> GetListeningProperties();

		/// <inheritdoc/>
		public virtual event PropertyChangedEventHandler PropertyChanged;

		internal virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var tmp = PropertyChanged;

			if (tmp != null)
			{
				tmp(sender, e);
			}
		}

		internal static readonly PropertyChangeListener<T> Null = new NullSpecialCase();

		private class NullSpecialCase : PropertyChangeListener<T>
		{
			public override void StartListening(T item)
			{
				// Do Nothing
			}

			public override void StopListening(T item)
			{
				// Do Nothing
			}

			public override void Clear()
			{
				// Do Nothing
			}

			public override string ToString()
			{
				return string.Format("PropertyChangeListener<{0}>.Null", typeof(T).Name);
			}

			static readonly string[] _emptyStringArray = new string[0];
			public override IEnumerable<string> GetListeningProperties()
			{
				return _emptyStringArray;
			}

			public override event PropertyChangedEventHandler PropertyChanged
			{
				add
				{
					// Do Nothing
				}
				remove
				{
					// Do Nothing
				}
			}
		}

		private static readonly Func<PropertyChangeListener<T>> _defaultListenerFactory = CreateDefaultListenerFactory();

		private static Func<PropertyChangeListener<T>> CreateDefaultListenerFactory()
		{
			var type = typeof(T);

			if (type.IsValueType)
			{
				return () => Null;
			}

			var listTypes = new List<Type>();

			// Note: these types need to be first because the base types (IEnumerable, ICollection...) would return "true" to IsAssignableFrom tests but the result would be incorrect.
			if (typeof(DataRow).IsAssignableFrom(type))
			{
				listTypes.Add(typeof(DataRowListener<>));
			}
			else if (typeof(DataRowView).IsAssignableFrom(type))
			{
				listTypes.Add(typeof(DataRowViewListener<>));
			}
			else if (type.ImplementsInterface(typeof(IObservableSource<>)))
			{
				listTypes.Add(typeof(ObservableSourceContentListener<,>).MakeGenericType(type, type.GetSequenceElementType()));
			}
			else if (type.ImplementsInterface(typeof(INotifyCollectionChanged)))
			{
				listTypes.Add(typeof(NotifyCollectionChangedContentListener<,>));
			}
			else if (type.ImplementsInterface(typeof(IBindingList)))
			{
				listTypes.Add(typeof(BindingListContentListener<,>));
			}
			else if (typeof(XContainer).IsAssignableFrom(type))
			{
				listTypes.Add(typeof(XContainerListener<>));
			}
			else if (typeof(INotifyPropertyChanged).IsAssignableFrom(type))
			{
				listTypes.Add(typeof(NotifyPropertyChangeListener<>));
			}

			if (!listTypes.Any())
			{
				return () => null;
			}

			var factories = listTypes.Select(listenerType =>
			{
				if (listenerType.IsGenericTypeDefinition)
				{
					var typeArgs = listenerType.GetGenericArguments().Length == 1
						? new[] { typeof(T) }
						: new[] { typeof(T), type.GetSequenceElementType() ?? typeof(object) };

					listenerType = listenerType.MakeGenericType(typeArgs);
				}

				return typeof(PropertyChangeListener<T>)
					.GetMethod(nameof(CreateInstance), BindingFlags.NonPublic | BindingFlags.Static)
					.MakeGenericMethod(listenerType)
					.CreateDelegate<Func<PropertyChangeListener<T>>>();
			}).ToArray();

			if (factories.Length == 1)
			{
				return factories.Single();
			}

			return () => new CompositePropertyChangeListener<T>(factories.Select(f => f()).ToArray());
		}

		[DoNotObfuscate, DoNotPrune]
		internal static T2 CreateInstance<T2>() where T2 : new()
		{
			return new T2();
		}

		[DoNotObfuscate, DoNotPrune]
		internal static PropertyChangeListener<T2> CreateFallbackListener<T2>()
		{
			NamedPropertyChangeEventsListener<T2> eventsListener = new NamedPropertyChangeEventsListener<T2>();

			HashSet<string> listeningProps = new HashSet<string>(eventsListener.GetListeningProperties());

			if (listeningProps.Count == 0)
			{
				return new PropertyDescriptorListener<T2>();
			}

			PropertyDescriptorListener<T2> propDescriptorListener = new PropertyDescriptorListener<T2>(listeningProps);

			return new CompositePropertyChangeListener<T2>(
				eventsListener,
				propDescriptorListener);
		}
		/// <summary>
		/// Factory method for creating the default <see cref="PropertyChangeListener{T}"/>.
		/// </summary>
		public static PropertyChangeListener<T> CreateDefault()
		{
			return CreateDefault(true);
		}

		internal static PropertyChangeListener<T> CreateDefault(bool allowDynamic)
		{
			PropertyChangeListener<T> l = _defaultListenerFactory();
			if (l == null)
			{
				if (allowDynamic)
				{
					return new DynamicPropertyChangeListener<T>();
				}
				else
				{
					l = CreateFallbackListener<T>();
				}
			}

			return new SafePropertyChangeListener<T>(l);
		}
	}

	[DoNotObfuscateType, DoNotPruneType]
	internal static class PropertyChangeListener
	{
		[DoNotObfuscate, DoNotPrune]
		internal static PropertyChangeListener<object> CreateDefaultLateBound<T>(bool allowDynamic)
		{
			return new CastPropertyChangeListener<T, object>(PropertyChangeListener<T>.CreateDefault(allowDynamic));
		}

		internal static PropertyChangeListener<object> CreateDefault(Type type, bool allowDynamic)
		{
			return (PropertyChangeListener<object>)_createDefault.MakeGenericMethod(type).Invoke(null, new object[] { allowDynamic });
		}

		/// <summary>
		/// Factory method for creating the default <see cref="PropertyChangeListener{T}"/> with late-bound type (an object that listens to the changes of the specified dynamic <paramref name="type"/>).
		/// </summary>
		public static PropertyChangeListener<object> CreateDefault(Type type)
		{
			return CreateDefault(type, true);
		}

		static MethodInfo _createDefault = typeof(PropertyChangeListener).GetMethod(nameof(CreateDefaultLateBound), BindingFlags.NonPublic | BindingFlags.Static);
	}
}
