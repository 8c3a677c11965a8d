/*
 * Holds a factory delegate and caches its result on the first Value read, calling it again after
 * Invalidate or whenever the factory returned null.
 */
using System;

namespace C1.WinUI.Core
{
	internal struct CachedValue<T> where T : class
	{
		Func<T> _getValue { get; }

		T _value;

		public CachedValue(Func<T> getValue)
		{
			_value = default(T);
			_getValue = getValue;
		}

		public T Value
		{
			get
			{
				if (_value == null)
				{
					_value = _getValue();
				}

				return _value;
			}
		}

		public void Invalidate()
		{
			_value = default(T);
		}
	}
}
