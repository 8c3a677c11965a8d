/*
 * Base for views that combine two operand views of the same item type. Before construction, an
 * inner operand that already contains the outer operand's rows is replaced by a clone or by an
 * identity projection. The schema is the intersection of both operands' properties. Editing is
 * routed to the operands: new items and updater setup go to the outer view, deletions go to
 * whichever operand owns the row, and clearing applies to both.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.LiveLinq.Optimization.LogicalOperators;

namespace C1.LiveLinq.LiveViews.Union
{
	internal abstract class UnionBaseView<T> : BinaryView<T, T, T>
	{
		protected ViewImpl<T> _first;
		protected ViewImpl<T> _second;

		#region Ctor.

		private static BinaryViewArgs<T, T> PrepareArgs(BinaryViewArgs<T, T> args)
		{
			// If the operands have circularly dependent merged updaters, it may cause infinite recursion.
			// To fix this problem, detach the row generator from one of the operands so the only one path
			// of ones leading to merged updaters remains.
			var inner = args.Inner.View;
			// Nothing needs detaching unless the inner view already holds rows of the outer view.
			if (!inner.HasRowsOf(args.Outer.View))
				return args;
			// A relation is cloned; any other inner view is wrapped in an identity projection of
			// the same kind (set, or list keeping the inner view's order), and its update-target
			// flag is kept.
			if (inner.OpType == OperatorType.Relation)
				args.Inner = inner.Clone().ToArg();
			else
			{
				var innerArgs = new UnaryViewArguments<T>
				{
					Source = inner.ToArg(),
					IsUpdateTarget = args.Inner.IsUpdateTarget
				};
				ViewImpl<T> indyView = inner.Type == ViewType.Set
					? (ViewImpl<T>) new Projection.ProjectionSetView<T, T>(innerArgs,
						LiveViews.Transformation.IdentityUnaryTransformation<T>.Instance)
					: new Projection.ProjectionListView<T, T>(innerArgs,
						LiveViews.Transformation.IdentityUnaryTransformation<T>.Instance,
						inner.Order);
				args.Inner = indyView.ToArg();
			}
			return args;
		}

		protected UnionBaseView(BinaryViewArgs<T, T> args)
			: base(PrepareArgs(args))
		{
			_first = args.Outer.View;
			_second = args.Inner.View;
		}
		#endregion

		public override bool IsDeletedStateAvailable
		{
			get { return Outer.View.IsDeletedStateAvailable && Inner.View.IsDeletedStateAvailable; }
		}

		internal override bool ProducesNewRows
		{
			get { return false; }
		}

		protected override bool HasRowsOfCore(ViewImpl<T> view)
		{
			return Outer.View.HasRowsOf(view) || Inner.View.HasRowsOf(view);
		}

		internal override bool MayHaveTwoUpdateTargets
		{
			get { return true; }
		}

		private IEnumerable<TProperty> GetPropertiesIntersection<TProperty, TKey>(PropertyDescriptorCollection outer,
			PropertyDescriptorCollection inner, Func<TProperty, TKey> keySelector,
			Func<TProperty, TProperty, TProperty> selector)
		{
			// Join pairs each outer property with every inner property that has an equal key, so
			// properties found on only one side are dropped.
			return outer.Cast<TProperty>().Join(inner.Cast<TProperty>(),
				keySelector, keySelector,
				selector);
		}

		protected override ViewRowPropertyDescriptorCollection CreateRowPropertyCollection()
		{
			var properties =
				GetPropertiesIntersection<IViewRowProperty, PropertyDescriptor>(Outer.View.Properties, Inner.View.Properties,
					p => p.ItemProperty,
					(op, ip) => (IViewRowProperty) op.Clone(op.IsReadOnly || ip.IsReadOnly)).Cast<ViewRowPropertyDescriptor>()
					.ToArray();
			return new ViewRowPropertyDescriptorCollection(properties);
		}

		protected override PropertyDescriptorCollection CreateItemPropertyCollection()
		{
			var properties = GetPropertiesIntersection<PropertyDescriptor, string>(Outer.View.ItemProperties, Inner.View.ItemProperties,
				p => p.Name, (op, ip) => op).ToArray();
			return new PropertyDescriptorCollection(properties);
		}

		public override bool ItemsAreEnhanced
		{
			get { return Outer.View.ItemsAreEnhanced && Inner.View.ItemsAreEnhanced; }
		}

		public override void InitUpdaterProperties(UpdaterProperty[] properties)
		{
			// Pick any one to avoid complication: Outer has higher chances to be the update target.
			Outer.View.InitUpdaterProperties(properties);
		}

		public override Func<T> CreateNewItem
		{
			// Uses the outer view's item factory, and falls back to the inner view's factory when
			// the outer one is null.
			get { return Outer.View.CreateNewItem ?? Inner.View.CreateNewItem; }
		}

		internal override ViewImpl UpdateTarget
		{
			get { return Outer.View; }
		}

		public override bool CanDelete
		{
			get { return Outer.View.CanDelete && Inner.View.CanDelete; }
		}

		public override void Delete(ViewRow row)
		{
			// The row is deleted through whichever operand owns its owner view, with the outer
			// view checked first; a row owned by neither is ignored.
			if (((ViewImpl) Outer.View).HasRowsOf(row.Owner))
				Outer.View.Delete(row);
			else if (((ViewImpl) Inner.View).HasRowsOf(row.Owner))
				Inner.View.Delete(row);
		}

		public override bool CanClear
		{
			get { return Outer.View.CanClear && Inner.View.CanClear; }
		}

		public override void Clear()
		{
			// Both operands are cleared, outer first, which is why CanClear requires both of them
			// to allow it.
			Outer.View.Clear();
			Inner.View.Clear();
		}
	}
}
