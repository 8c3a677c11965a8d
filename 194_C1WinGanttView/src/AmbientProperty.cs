/*
 * Provides an inherited ("ambient") value for a WinForms control. Unless set explicitly, the value
 * is looked up through reflection on the nearest ancestor that has a public property of the same
 * name, falling back to the default. Setting the value, or a change of the owner's parent, walks
 * down the control tree. Each descendant that has the property and reports through
 * ShouldSerialize<Name> that it has no local value gets its OnAmbientChanged<Name> method invoked.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.GanttView
{
	internal class AmbientProperty<T>
	{
		/// <summary>
		/// Used both to find the property on ancestors and to build the ShouldSerialize and
		/// OnAmbientChanged method names on descendants.
		/// </summary>
		private string _propertyName;

		private T _value;
		private T _defaultValue;
		private Control _owner;
		/// <summary>
		/// True from SetValue until ResetValue; decides whether GetValue returns _value or searches
		/// the ancestors again.
		/// </summary>
		private bool _setByUser;

		/// <summary>
		/// Non-public is included so hooks declared private or protected on a control are still
		/// found.
		/// </summary>
		private const BindingFlags _bindingFlags = 
			BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public AmbientProperty(Control owner, string propertyName, T defaultValue)
		{
			_propertyName = propertyName;
			_value = _defaultValue = defaultValue;
			_owner = owner;
			// The subscription ties this object to the owner's lifetime; nothing here
			// unsubscribes.
			_owner.ParentChanged += new EventHandler(owner_ParentChanged);
		}

		public void SetValue(T value)
		{
			_setByUser = true;
			_value = value;
			// Only the owner's children are visited, not the owner itself.
			NotifyChildrenOfAmbientChange(_owner, _propertyName);
		}

		public T GetValue()
		{
			// The ambient value is recomputed on every call while not set by the user; nothing is
			// cached.
			if (!_setByUser)
				return GetAmbientValue(_owner, _propertyName, _defaultValue);
			else
				return _value;
		}

		public bool ShouldSerializeValue()
		{
			return _setByUser;
		}

		public void ResetValue()
		{
			_setByUser = false;
			// _value is refreshed here, but GetValue ignores it while _setByUser is false.
			_value = GetAmbientValue(_owner, _propertyName, _defaultValue);
		}

		private void owner_ParentChanged(object sender, EventArgs e)
		{
			// Starts at the owner itself, so the owner's own hook can run before its children are
			// visited.
			NotifyControlOfAmbientChange(_owner, _propertyName);
		}

		internal static void NotifyChildrenOfAmbientChange(Control ctl, string propertyName)
		{
			foreach (Control c in ctl.Controls)
				NotifyControlOfAmbientChange(c, propertyName);
		}

		private static void NotifyControlOfAmbientChange(Control ctl, string propertyName)
		{
            Type t = ctl.GetType();
			// A control without the property is passed through, so the notification still reaches
			// controls nested inside plain containers.
			if (t.GetProperty(propertyName) == null) // does ctl have such a property?
			{
				NotifyChildrenOfAmbientChange(ctl, propertyName);
				return;
			}

			MethodInfo m = t.GetMethod("ShouldSerialize" + propertyName, _bindingFlags);
            // Only a parameterless, bool-returning ShouldSerialize method counts; without one this
            // control gets no call, but its children are still visited.
            if (m != null && m.ReturnType == typeof(bool))
            {
                // method found
                if (!(bool)m.Invoke(ctl, null)) // is this property is not set locally?
                {
                    m = t.GetMethod("OnAmbientChanged" + propertyName, _bindingFlags);
                    if (m != null)
                    {
                        // method found
                        m.Invoke(ctl, null); // call the notification method
                    }
                }
            }
            // Recursion continues even below a control that has a local value.
            NotifyChildrenOfAmbientChange(ctl, propertyName);
		}

        internal static T GetAmbientValue(Control ctl, string propertyName, T defaultValue)
		{
			// The owner itself is skipped, so its own property never supplies its ambient value.
			ctl = ctl.Parent; //skip myself
            while (ctl != null)
			{
				Type t = ctl.GetType();
                PropertyInfo pi = t.GetProperty(propertyName);
                if (pi != null)
                {
                    T tValue;
                    // An ancestor whose value cannot be converted does not end the search; the
                    // loop moves on to its parent.
                    if (TryCastFrom(pi.GetValue(ctl, null), defaultValue, out tValue))
                    {
                        return tValue;
                    }
                }
                ctl = ctl.Parent;
            }
            return defaultValue;
		}

        private static bool TryCastFrom(object value, T defaultValue, out T tValue)
        {
            tValue = defaultValue;
            // Enums are matched by member name, not by number: a source value Center maps to
            // T.Center if T defines Center; otherwise the result is false.
            if ((value != null) && value.GetType().IsEnum && typeof(T).IsEnum)
            {
                // enum value must be TryCasted by name. for example: Align.LeftCenter
                string valName = value.ToString();
                foreach (string tvalName in Enum.GetNames(typeof(T)))
                {
                    if (valName == tvalName)
                    {
                        tValue = (T)Enum.Parse(typeof(T), valName);
                        return true;
                    }
                }
                return false;
            }
            try
            {
                // An unboxing cast needs the exact type (a boxed int does not cast to long), and
                // null into a value type throws; both cases are caught. Null into a reference type
                // succeeds, so a null ancestor value ends the search with null.
                tValue = (T)value;
                return true;
            }
            catch
            {
                return false;
            }
        }
	}
}
