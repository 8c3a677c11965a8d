using System;
using System.Linq.Expressions;
using C1.LiveLinq.Expressions;

namespace C1.LiveLinq.LiveViews.Transformation
{
	// we need one tran per pair of arguments (outer-inner and inner-outer)
	// so we need reversed function in case
	// if BinaryTransformation is used in the way "inner" is the source for Target function,
	// then its reversed version should be used for "outer".
	internal class ReversedBinaryTransformation<TOuter, TInner, TResult> : IBinaryTransformation<TOuter, TInner, TResult>
	{
		/// <summary>
		/// Every member forwards to this base with the inner and outer roles swapped.
		/// </summary>
		private readonly IBinaryTransformation<TInner, TOuter, TResult> _baseTransformation;

		public ReversedBinaryTransformation(IBinaryTransformation<TInner, TOuter, TResult> baseTransformation)
		{
			_baseTransformation = baseTransformation;
		}

		public ViewImpl<TResult> Owner
		{
			get
			{
				return _baseTransformation.Owner;
			}
			set
			{
				_baseTransformation.Owner = value;
			}
		}

		public TResult Transform(TOuter outer, TInner inner)
		{
			// Arguments are swapped back, so the result equals that of the base transformation for
			// the same pair.
			return _baseTransformation.Transform(inner, outer);
		}

		public bool UpdateRowAfterInnerEdit(ViewRow<TResult> row, int ordinal, bool isModification)
		{
			// An inner edit here is an outer edit from the point of view of the base
			// transformation.
			return _baseTransformation.UpdateRowAfterOuterEdit(row, ordinal, isModification);
		}

		public bool UpdateRowAfterOuterEdit(ViewRow<TResult> row, int ordinal, bool isModification)
		{
			return _baseTransformation.UpdateRowAfterInnerEdit(row, ordinal, isModification);
		}

		public bool PreservesRefToInnerArg
		{
			get { return _baseTransformation.PreservesRefToOuterArg; }
		}

		public bool PreservesRefToOuterArg
		{
			get { return _baseTransformation.PreservesRefToInnerArg; }
		}

		public Func<TResult, TOuter> InversedOuterFunc
		{
			get { return _baseTransformation.InversedInnerFunc; }
		}

		public Func<TResult, TInner> InversedInnerFunc
		{
			get { return _baseTransformation.InversedOuterFunc; }
		}

		public Function<TOuter, TInner, TResult> Function
		{
			// The reversed function is rebuilt on every access; it is not cached.
			get { return _baseTransformation.Function.AsReversed(); }
		}
	}
}
