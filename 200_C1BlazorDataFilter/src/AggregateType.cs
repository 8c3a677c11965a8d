using System;

namespace C1.Blazor.DataFilter
{
	/// <summary>
	/// Specifies the type of aggregate to calculate over a group of data items.
	/// </summary>
	public enum AggregateType
	{
		/// <summary>
		/// The aggregate will not be applied to values.
		/// </summary>
		None = 0,
		/// <summary>
		/// Minimum value will be calculated.
		/// </summary>
		Min = 1,
		/// <summary>
		/// Maximum value will be calculated.
		/// </summary>
		Max = 2,
		/// <summary>
		/// Sum value will be calculated.
		/// </summary>
		Sum = 3,
		/// <summary>
		/// Count value of items will be calculated.
		/// </summary>
		Count = 4
	}

	/// <summary>
	/// Decides how a filter with no conditions treats items.
	/// </summary>
	public enum EmptyFilterBehavior
	{
		/// <summary>
		/// Declared first, so this is the zero value an unset field of this type holds.
		/// </summary>
		Default,
		/// <summary>
		/// If filter is empty it will be treated like condition applicable to all items. all = true
		/// </summary>
		All,
		/// <summary>
		/// If filter is empty it will be treated like condition applicable to none items. all = false
		/// </summary>
		None
	}

	/// <summary>
	/// Presenters implement this so their UI can be finalized on request.
	/// </summary>
	internal interface IFilterPresenter
	{
		void FinalizeUI();
	}

	/// <summary>
	/// Creates the presenter for a filter and the presenter for a conditional filter's item. The
	/// extra args are passed through to the implementation unchecked.
	/// </summary>
	internal interface IFilterPresenterFactory<TFilterPresenter, TConditionalFilterItemPresenter>
	{
		TFilterPresenter CreateFilterPresenter(Filter filter, params object[] args);
		TConditionalFilterItemPresenter CreateConditionalFilterItemPresenter(ConditionalFilter filter, params object[] args);
	}


	/// <summary>
	/// Defines attached filter states
	/// </summary>
	public enum AttachedFilterState : byte
	{
		/// <summary>
		/// Unknowm state of the filter 
		/// </summary>
		None,
		/// <summary>
		/// Filter is able to connect to the collection view
		/// </summary>
		Attached,
		/// <summary>
		/// Filter can not connect to the collection view
		/// </summary>
		Detached
	}
	/// <summary>
	/// Specifies how an filter resizes in a automatically manner.
	/// </summary>
	public enum AutoWidthMode
	{
		/// <summary>
		/// The autosizing behavior is not available.
		/// </summary>
		None,
		/// <summary>
		/// The filter changes the size only in the presence of the content.
		/// </summary>
		Grow,
	}
	/// <summary>
	/// Presenters implement this to refill their texts from the localized resources. The presenters
	/// shown call it from their constructors.
	/// </summary>
	internal interface ILocalizable
	{
		void ImplementLocalization();
	}

	/// <summary>
	/// Specifies the selection mode of the filter.
	/// </summary>
	public enum SelectionMode
	{
		/// <summary>
		/// Multiple values can be selected in the data filter.
		/// </summary>
		Multiple,
		/// <summary>
		/// Only one value can be selected in the data filter.
		/// </summary>
		Single,
		/// <summary>
		/// Several values can be selected, a range at once with Shift.
		/// </summary>
		Extended
	}
	/// <summary>
	/// Represents type of editors that uses to configure filter by it type.
	/// </summary>
	public enum EditorsType
	{
		/// <summary>
		/// Uses when filter can be configurate by TextBoxes.
		/// </summary>
		TextBox = 0,
		/// <summary>
		/// Uses when filter can be configurate by SpinEditors.
		/// </summary>
		SpinEditor
	}
}
