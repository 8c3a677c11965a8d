using System;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// An ambient property is one whose value may be derived from the its nearest ancestor.
	/// </summary>
	internal class AmbientProperty<T>
	{
		#region Fields

		private string _propertyName;
		private T _value;
		private T _defaultValue;
		private Control _owner;
		private bool _setByUser;

		private const BindingFlags _bindingFlags =
			BindingFlags.Instance |
			BindingFlags.Public |
			BindingFlags.NonPublic;

		#endregion

		#region Ctors & Disposer

		/// <summary>
		/// Constructs an AmbientProperty object.
		/// </summary>
		/// <param name="owner">
		/// The parent control (or form) to which this property belongs. 
		/// Property accessors and notations derive from this control.
		/// </param>
		/// <param name="propertyName">The proeprty name.</param>
		public AmbientProperty(Control owner, string propertyName, T defaultValue)
		{
			_propertyName = propertyName;
			_defaultValue = _value = defaultValue;

			// local copy of the owner (parent).
			_owner = owner;

			// register with the parent changed event.
			// when the owner is re-parented, we need to do the cross checking in reverse.
			_owner.ParentChanged += owner_ParentChanged;
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Marks the value as explicitly set, so later GetValue calls stop walking up to ancestors,
		/// and pushes the change down to descendants that still inherit it.
		/// </summary>
		public void SetValue(T value)
		{
			_setByUser = true;
			_value = value;
			NotifyChildrenOfAmbientChange(_owner, _propertyName);
		}

		public T GetValue()
		{
			// An unset value is looked up from the ancestors on every call rather than cached, so
			// it follows later changes made higher in the tree.
			if (!_setByUser)
				return GetAmbientValue(_owner, _propertyName, _defaultValue);
			return _value;
		}

		public bool ShouldSerializeValue()
		{
			return _setByUser;
		}

		public void ResetValue()
		{
			_setByUser = false;
			// The fallback stored here is not read by GetValue while the value is unset; GetValue
			// walks the ancestors again.
			_value = GetAmbientValue(_owner, _propertyName, _defaultValue);
		}
		#endregion

		#region Private static methods

		/// <summary>
		/// After re-parenting the inherited value may come from a different ancestor, so this
		/// control and its descendants are re-notified.
		/// </summary>
		private void owner_ParentChanged(object sender, EventArgs e)
		{
			NotifyControlOfAmbientChange(_owner, _propertyName);
		}

		private static void NotifyChildrenOfAmbientChange(Control ctl, string propertyName)
		{
			foreach (Control childcontrol in ctl.Controls)
				NotifyControlOfAmbientChange(childcontrol, propertyName);
		}

		/// <summary>
		/// A control that lacks the property is skipped but its children are still visited, so the
		/// change passes through intermediate containers that don't expose it.
		/// </summary>
		private static void NotifyControlOfAmbientChange(Control ctl, string propertyName)
		{
			// get the prototype
			Type controlType = ctl.GetType();

			// return quickly if the control does not implement the property.
			if (controlType.GetProperty(propertyName) == null)
			{
				NotifyChildrenOfAmbientChange(ctl, propertyName);
				return;
			}

			// call the control's ShouldSerialize...() method
			MethodInfo shouldSerializeMethod = controlType.GetMethod("ShouldSerialize" + propertyName, _bindingFlags);
			// Only controls whose ShouldSerialize method returns false, meaning they inherit
			// rather than hold their own value, get OnAmbientChanged called; the lookup also
			// matches non-public methods.
			if (shouldSerializeMethod != null &&
				shouldSerializeMethod.ReturnType == typeof(bool) &&
				!(bool)shouldSerializeMethod.Invoke(ctl, null))
			{
				MethodInfo OnAmbientChangedMethod = controlType.GetMethod("OnAmbientChanged" + propertyName, _bindingFlags);
				if (OnAmbientChangedMethod != null)
				{
					OnAmbientChangedMethod.Invoke(ctl, null);
				}
			}

			// carry to all the rest descendents.
			NotifyChildrenOfAmbientChange(ctl, propertyName);
		}

		/// <summary>
		/// Get the ambient settings from the nearest (real) parent. 
		/// </summary>
		/// <param name="ctl">The owner control.</param>
		/// <param name="propertyName">The property name.</param>
		/// <param name="defaultValue">The inherited property value.</param>
		private static T GetAmbientValue(Control ctl, string propertyName, T defaultValue)
		{
			// The search starts at the parent, never at the owner itself, and stops at the first
			// ancestor whose value converts to T.
			ctl = ctl.Parent;
			while (ctl != null)
			{
				PropertyInfo propInfo = ctl.GetType().GetProperty(propertyName);
				if (propInfo != null)
				{
					T parentValue;
					if (TryCastFrom(propInfo.GetValue(ctl, null), defaultValue, out parentValue))
						return parentValue;
				}
				ctl = ctl.Parent;
			}
			return defaultValue;
		}

		/// <summary>
		/// Try casting the <paramref name="value"/> into the type of this instance.
		/// </summary>
		/// <param name="value">The value to convert from.</param>
		/// <param name="defaultValue">Default value if the casting failed.</param>
		/// <param name="tValue">The (typed) value on success of casting. Defaults to <i>defaultValue</i> value.</param>
		/// <returns>True if the casting is successful.</returns>
		private static bool TryCastFrom(object value, T defaultValue, out T tValue)
		{
			// On every failed path the out value remains the default passed in.
			tValue = defaultValue;

			// for enum, we need special casting from different enums.
			if (value != null && value.GetType().IsEnum && typeof(T).IsEnum)
			{
				// this could still lead to unwanted behavior where
				// similar properties coming from different enums
				// are indistinguishable.
				string sValue = value.ToString();
				foreach (string str in Enum.GetNames(typeof(T)))
				{
					if (sValue == str)
					{
						tValue = (T)Enum.Parse(typeof(T), sValue);
						return true;
					}
				}
				return false;
			}

			// for non-enum, just straight convertion.
			try
			{
				// This is an unboxing cast, so a boxed value of another numeric type (for example
				// an int when T is long) fails and is caught, rather than being converted.
				tValue = (T)value;
				return true;
			}
			catch
			{
				return false;
			}
		}

		#endregion
	}
}
