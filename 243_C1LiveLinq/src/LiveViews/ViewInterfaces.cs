using System;
using System.ComponentModel;
using SmartAssembly.Attributes;

namespace C1.LiveLinq.LiveViews
{
	/// <summary>
	/// Event handler shape that carries a typed change payload instead of EventArgs.
	/// </summary>
	internal delegate void ChangeHandler<TEventData>(object sender, TEventData change);

	/// <summary>
	/// A view's input; View is the argument's own view and Owner the view that consumes it.
	/// </summary>
	[DoNotObfuscateType]
	[DoNotPruneType]
	internal interface IViewArgument : IDisposable
	{
		/// <summary>
		/// Resets the position in the change log, after which LogHasChanges reflects only later
		/// changes.
		/// </summary>
		void ResetChangePointer();
		bool LogHasChanges { get; }
		ViewImpl View { get; }
		void StartListening();
		ViewImpl Owner { get; }
		/// <summary>
		/// Asks for change notifications on one property path instead of whole items.
		/// </summary>
		void RequestChangeNotificationsFor(PropertyPath path);
	}

	/// <summary>
	/// Connects an item to the view row that holds it.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IViewRowItem
	{
		/// <summary>
		/// Gets the row holding the item.
		/// </summary>
		ViewRow GetRow();

		/// <summary>
		/// Sets the row holding the item.
		/// </summary>
		void SetRow(ViewRow row);

		/// <summary>
		/// Raises a notification that a property value has changed.
		/// </summary>
		void OnPropertyChanged(string propertyName);
	}

	/// <summary>
	/// Skip marks a change that the receiving view does not apply.
	/// </summary>
	internal enum RowChangeType
	{
		Add,
		Modify,
		Replace,
		Remove,
		Reset,
		Skip
	}

	/// <summary>
	/// Which input of a binary view caused an update; None means neither side.
	/// </summary>
	internal enum UpdateSide
	{
		None,
		Outer,
		Inner
	}

	/// <summary>
	/// Describes whether a view preserves the order of its source.
	/// </summary>
	public enum ViewOrder
	{
		/// <summary>
		/// The explicit values rank preservation, so a larger value means more of the source order
		/// is kept.
		/// </summary>
		Preserved = 2,
		PartiallyPreserved = 1,
		NotPreserved = 0
	}
}
