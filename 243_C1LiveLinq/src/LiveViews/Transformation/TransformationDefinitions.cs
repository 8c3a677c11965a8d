/*
 * Declares transformation contracts for live views. They cover which parts of a result keep
 * references to the arguments, and how binary transformations build a result from an outer and an
 * inner item and update rows after edits on either side. They also cover how unary transformations
 * map target properties back to source properties.
 */
using System.ComponentModel;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.LiveViews.Aggregation;
using C1.LiveLinq.LiveViews.Ordering;
using C1.LiveLinq.LiveViews.Grouping;
using System.Linq.Expressions;
using C1.LiveLinq.Listeners;
using System;
using C1.LiveLinq.Helpers;

namespace C1.LiveLinq.LiveViews.Transformation
{
	internal interface IArgRefPreservation
	{
		bool DoesResultPreserveArgRef(PropertyPath property);
		bool DoesResultPreserveArgRef(int argOrdinal);
		bool IsResultPreservesArgRef { get; }
	}

	internal interface IBinaryTransformation<T>
	{
		bool PreservesRefToOuterArg { get; }
		bool PreservesRefToInnerArg { get; }

		/// <summary>
		/// Both update methods take the ordinal of the edited property and whether the edit is a
		/// modification, and return a bool.
		/// </summary>
		bool UpdateRowAfterOuterEdit(ViewRow<T> row, int ordinal, bool isModification);
		bool UpdateRowAfterInnerEdit(ViewRow<T> row, int ordinal, bool isModification);
	}

	internal interface IBinaryTransformation<TOuter, TInner, TResult> : IBinaryTransformation<TResult>
	{
		ViewImpl<TResult> Owner { get; set; }
		Function<TOuter, TInner, TResult> Function { get; }
		TResult Transform(TOuter outer, TInner inner);

		/// <summary>
		/// These inverse functions recover the outer and inner items from a result.
		/// </summary>
		Func<TResult, TOuter> InversedOuterFunc { get; }
		Func<TResult, TInner> InversedInnerFunc { get; }
	}

	internal interface IPropertyProvider
	{
		PropertyDescriptorCollection GetPropertiesOf(MemberBinding binding);
	}

	internal interface IUnaryTransformation
	{
		UpdaterProperty[] CreateSourceProperties(UpdaterProperty[] targetProperties);
		Type ResultType { get; }
	}

	internal interface IViewResultInfo : IArgRefPreservation
	{
		PropertyDescriptorCollection CreateItemPropertiesOf(PropertyPath path);
		ExpressionBinding GetBindingOf(PropertyPath property);
	}
}
