/*
 * Raises PropertyChanged for those properties of T whose type descriptor supports change events,
 * handing them to a weak per-property subscriber and turning each of its callbacks into an event
 * named after the property. StartListening, StopListening and Clear only forward to that
 * subscriber, and names in the exclusion set are left out.
 */
using System.Linq;
using System.ComponentModel;
using System.Collections.Generic;
using C1.LiveLinq.Listeners.Weak;
using C1.LiveLinq.DataStructures;

namespace C1.LiveLinq.Listeners
{
	internal class PropertyDescriptorListener<T> : PropertyChangeListener<T>
	{
		readonly IListener<T> _listener;
		readonly PropertyDescriptor[] _props;

		public PropertyDescriptorListener() : this((HashSet<string>)null)
		{
		}

		/// <summary>
		/// A null or empty exclusion list becomes null, so the main constructor applies no name
		/// filter at all.
		/// </summary>
		public PropertyDescriptorListener(params string[] exclusions) : this(exclusions == null || exclusions.Length == 0 ? null : new HashSet<string>(exclusions))
		{
		}

		public PropertyDescriptorListener(HashSet<string> exclusions)
		{
			var props = TypeDescriptor.GetProperties(typeof(T)).Cast<PropertyDescriptor>().Where(p => p.SupportsChangeEvents);

			if (exclusions != null)
			{
				props = props.Where(p => !exclusions.Contains(p.Name));
			}

			_props = props.ToArray();

			// With no qualifying property, an empty listener is used and no weak subscriber is
			// built.
			if (_props.Length == 0)
			{
				_listener = EmptyListener<T>.Instance;
				return;
			}

			_listener = new PropertyDescriptorWeakListener<T>(Handle, _props);
		}

		public override void StartListening(T item)
		{
			_listener.StartListening(item);
		}

		public override void StopListening(T item)
		{
			_listener.StopListening(item);
		}

		public override void Clear()
		{
			_listener.Clear();
		}

		private void Handle(T sender, PropertyDescriptor property)
		{
			OnPropertyChanged(sender, new PropertyChangedEventArgs(property.Name));
		}

		/// <summary>
		/// Yields exactly the descriptors kept at construction, so excluded names never appear.
		/// </summary>
		public override IEnumerable<string> GetListeningProperties()
		{
			foreach (PropertyDescriptor p in _props)
			{
				yield return p.Name;
			}
		}
	}
}
