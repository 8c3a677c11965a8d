using System;
using System.ComponentModel;

namespace C1.WinUI.Core
{
	/// <summary>
	/// Contains information about a <see cref="PropertyChanged"/> event.
	/// </summary>
	/// <typeparam name="T">The value type of the property for which to raise the change event.</typeparam>
	public class PropertyChangedEventArgs<T> : EventArgs
	{
		/// <summary>
		/// Gets or sets the new value of the property.
		/// </summary>
		public T NewValue { get; set; }

		/// <summary>
		/// Gets or sets the old value of the property.
		/// </summary>
		public T OldValue { get; set; }
	}

	/// <summary>
	/// Contains information about a <see cref="PropertyChanged"/> event.
	/// </summary>
	/// <typeparam name="T">The value type of the property for which to raise the change event.</typeparam>
	public class PropertyChangingEventArgs<T> : PropertyChangedEventArgs<T>
	{
		/// <summary>
		/// Gets or sets a value indicating whether the operation can be canceled.
		/// </summary>
		public bool Cancel { get; set; }
	}
}
