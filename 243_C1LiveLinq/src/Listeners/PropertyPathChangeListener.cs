/*
 * Watches a multi-step property path on each item and raises one PropertyChanged for that item
 * when the value at the end of the path changes, or optionally when that value's contents change.
 * One listener is built per path step: level 0 listens on the item, and level i+1 listens on the
 * object reached after step i; an extra listener may watch the final value's contents. For each
 * started item, the values along the path are cached in a weak dictionary, so a change raised by
 * an intermediate object can be traced back to every item whose path runs through it. On a change,
 * the path is evaluated again from that level and listeners move from the old objects to the new
 * ones.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using C1.LiveLinq.Metadata;
using C1.LiveLinq.DataStructures;

namespace C1.LiveLinq.Listeners
{
	internal class PropertyPathChangeListener : PropertyChangeListener<object>
	{
		readonly IPropertyChangeListener<object>[] _listeners;
		readonly WeakDictionary<object, PropertyValues> _propertyValues = new WeakDictionary<object, PropertyValues>();
		readonly PropertyPath _path;
		readonly int _skipFirstPropChanges;
		readonly bool _listenContentsChanges;

		class PropertyValues
		{
			/// <summary>
			/// _values[i] holds the value after step i; index -1 returns the item, so step 0 reads
			/// its parent like any other step.
			/// </summary>
			readonly object[] _values;
			readonly object _item;

			public object this[int level]
			{
				get
				{
					if (level == -1)
					{
						return _item;
					}

					return _values[level];
				}
				set
				{
					_values[level] = value;
				}
			}

			public PropertyValues(object item, int count)
			{
				_item = item;
				_values = new object[count];
			}
		}

		public PropertyPathChangeListener(PropertyPath path) : this(path, 0, false)
		{
		}

		public PropertyPathChangeListener(PropertyPath path, int skipFirstPropChanges, bool listenContentsChanges = false)
		{
			_skipFirstPropChanges = skipFirstPropChanges;
			_listenContentsChanges = listenContentsChanges;
			_path = path;
			var listeners = path.Select(p => p.CreateListener()).ToList();

			if (listenContentsChanges)
			{
				listeners.Add(PropertyChangeListener.CreateDefault(path.PropertyType));
			}

			_listeners = listeners.ToArray();

			for (int i = 0; i < _listeners.Length; i++)
			{
				// A per-iteration copy makes each handler keep its own level instead of the shared
				// loop variable.
				int currentLevel = i;

				_listeners[i].PropertyChanged += (s, e) =>
				{
					string propName = e == null ? null : e.PropertyName;

					// Events for other property names on a path object are ignored; a null or
					// empty name, or any event from the contents listener (level equal to path
					// length), passes.
					if (currentLevel < _path.Length && !string.IsNullOrEmpty(propName) && _path[currentLevel].Name != propName)
					{
						return;
					}

					if (currentLevel == 0)
					{
						OnItemPropertyChanged(s, currentLevel, e.PropertyName);
					}
					else
					{
						// The entries are copied first, and ContainsKey skips any entry removed
						// while the loop runs.
						foreach (var item in _propertyValues.ToList())
						{
							// Every item whose cached value one level up equals the sender is
							// updated, so a single intermediate object can fan out to several
							// items.
							if (_propertyValues.ContainsKey(item.Key) && Equals(item.Value[currentLevel - 1], s))
							{
								OnItemPropertyChanged(item.Key, currentLevel, e.PropertyName);
							}
						}
					}
				};
			}
		}

		public override void StartListening(object item)
		{
			// The same item cannot be started twice; a second start throws.
			if (_propertyValues.ContainsKey(item))
				throw new InvalidOperationException();

			var values = _propertyValues[item] = new PropertyValues(item, _path.Length);

			_listeners[0].StartListening(item);

			for (int i = 0; i < _path.Length; i++)
			{
				// Example for path A.B: values[0] = item.A and listener 1 starts on it; values[1]
				// = item.A.B, and listener 2 exists only when contents are watched.
				object newValue = values[i] = _path[i].GetValue(values[i - 1]);

				// A null or DBNull step ends the walk, leaving deeper cached values null and their
				// listeners unstarted.
				if (newValue == null || newValue is DBNull)
				{
					break;
				}

				if (i + 1 < _listeners.Length)
				{
					_listeners[i + 1].StartListening(newValue);
				}
			}
		}

		private void OnItemPropertyChanged(object item, int level, string propertyName)
		{
			PropertyValues values = _propertyValues[item];

			bool stoppedPropChange = false;

			for (int iProp = level; iProp < _listeners.Length; iProp++)
			{
				if (iProp < _path.Length)
				{
					object cur = values[iProp];
					// A null parent gives null without calling the step's getter.
					object newValue = (values[iProp - 1] == null) ? null : _path[iProp].GetValue(values[iProp - 1]);

					// Once any level is found unchanged the flag stays set, so no event is raised,
					// although deeper levels are still evaluated again.
					if (Equals(cur, newValue))
					{
						stoppedPropChange = true;
					}
					else
					{
						values[iProp] = newValue;

						// The listener at iProp+1 watches the object cached at iProp, so it is
						// moved from the old value to the new one; past the last listener this is
						// null.
						var listener = _listeners.ElementAtOrDefault(iProp + 1);

						if (listener != null)
						{
							if (cur != null && !(cur is DBNull))
							{
								listener.StopListening(cur);
							}

							if (newValue != null && !(newValue is DBNull))
							{
								listener.StartListening(newValue);
							}
						}
					}
				}

				// stoppedPropChange == true prevents the PropertyChanged event from being fired on
				// all listeners, which prevents all the children from firing a PropertyChanged event
				// When filtering on an item and then changing a child property, level will be last listener so it will be still fired
				if (iProp == _listeners.Length - 1 && !stoppedPropChange && level >= _skipFirstPropChanges)
				{
					// Reached once, at the last level, and only if the change level is at least
					// _skipFirstPropChanges; for example, with a skip of 1, changes on the item
					// itself stay silent.
					string propChangedName = _path.AsProperty().Name;

					// A named change raised by the contents listener becomes the path name, a dot
					// and that name; a null name, or a change from an earlier level, reports null
					// as a general contents change.
					if (_listenContentsChanges)
					{
						if (propertyName == null || level != iProp)
						{
							// it's something in the last step of the path and we are listening for item contents, so tell we changed the contents for this item
							propChangedName = null;
						}
						else
						{
							propChangedName = $"{propChangedName}.{propertyName}";
						}
					}

					OnPropertyChanged(item, new PropertyChangedEventArgs(propChangedName));
				}
			}
		}

		public override void StopListening(object item)
		{
			// Items that were never started are ignored.
			if (!_propertyValues.TryGetValue(item, out PropertyValues values))
				return;

			// Each cached path value is released by the listener above it before the root listener
			// stops and the cache entry goes.
			for (int i = 0; i < _path.Length; i++)
			{
				var listener = _listeners.ElementAtOrDefault(i + 1);

				if (values[i] != null && !(values[i] is DBNull) && listener != null)
				{
					listener.StopListening(values[i]);
				}
			}

			_listeners[0].StopListening(item);
			_propertyValues.Remove(item);
		}

		public override void Clear()
		{
			foreach (var l in _listeners)
			{
				l.Clear();
			}

			_propertyValues.Clear();
		}

		public override IEnumerable<string> GetListeningProperties()
		{
			// Reports a single name: the whole path treated as one property.
			return _path.AsProperty().Name.Once();
		}
	}
}
