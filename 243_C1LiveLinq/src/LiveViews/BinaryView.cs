using System;
using System.Linq.Expressions;
using C1.LiveLinq.Optimization.LogicalOperators;

namespace C1.LiveLinq.LiveViews
{
	/// <summary>
	/// Is a <see cref="ViewImpl{TResult}"/> that operates on two sources (<see cref="Outer"/> and <see cref="Inner"/>).
	/// </summary>
	/// <typeparam name="TOuter">
	/// The type of the items of <see cref="ViewArgument{T}.View"/>s of the <see cref="Outer"/>.
	/// </typeparam>
	/// <typeparam name="TInner">
	/// The type of the items of <see cref="ViewArgument{T}.View"/>s of the <see cref="Inner"/>.
	/// </typeparam>
	/// <typeparam name="TResult">
	/// The type of rows this view and the <see cref="IViewArgument{T}.View"/> of the <see cref="Outer"/> and the <see cref="Inner"/> itself provides.
	/// </typeparam>
	internal abstract class BinaryView<TOuter, TInner, TResult> : ViewImpl<TResult>, IBinaryOperator
	{
		#region Factory Methods

		/// <summary>
		/// Creates a clone of this instance on different sources and a different update target.
		/// </summary>
		/// <param name="args">The construcion argument containing the new <see cref="Outer"/>, the new <see cref="Inner"/> and the information which source will be the update target is, stored within <see cref="ViewArgs"/>.</param>
		/// <returns>The new <see cref="BinaryView{TOuter,TInner,TResult}"/> that operates on the <paramref name="args"/> as sources.</returns>
		protected abstract BinaryView<TOuter, TInner, TResult> Clone(BinaryViewArgs<TOuter, TInner> args);

		#endregion
		#region Maintenance

		/// <summary>
		/// Maintains the view given the changes by the <see cref="Outer"/> and <see cref="Inner"/> argument.
		/// </summary>
		/// <param name="outerChanges">The changes the <see cref="Outer"/> argument applied.</param>
		/// <param name="innerChanges">The changes the <see cref="Inner"/> argument applied.</param>
		protected abstract void ProcessLogs(ChangeMap<TOuter> outerChanges, ChangeMap<TInner> innerChanges);

		#endregion

		#region View Arguments

		/// <summary>
		/// Gets the <see cref="IViewArgument"/> that provides the outer argument of the operation this view represents.
		/// </summary>
		public ViewArgument<TOuter> Outer { get; private set; }

		/// <summary>
		/// Gets the <see cref="IViewArgument"/> that provides the inner argument of the operation this view represents.
		/// </summary>
		public ViewArgument<TInner> Inner { get; private set; }

		/// <summary>
		/// Returns the <see cref="Outer"/> part argument.
		/// </summary>
		/// <returns>The <see cref="Outer"/> part argument.</returns>
		public override IViewArgument ArgView1 { get { return Outer; } }

		/// <summary>
		/// Returns the <see cref="Inner"/> part argument.
		/// </summary>
		/// <returns>The <see cref="Inner"/> part argument.</returns>
		public override IViewArgument ArgView2 { get { return Inner; } }

		#endregion

		/// <summary>
		/// Tests if this view can maintain the given <paramref name="view"/> filling the view in.
		/// </summary>
		/// <param name="view">The view that is supposed to be filled by this view.</param>
		/// <param name="attachedOwner">Is the view that owns that <paramref name="view"/>.</param>
		/// <returns>True iff this view can maintain the given <see cref="view"/>.</returns>
		internal override bool CanMaintainView(ViewImpl view, ViewImpl attachedOwner)
		{
			// Both sources have to be able to maintain the view; the inner one is asked first, and
			// a false from it skips the outer check.
			if (!Inner.View.CanMaintainView(view, attachedOwner)) return false;
			return Outer.View.CanMaintainView(view, attachedOwner);
		}

		#region Update Overrides

		/// <summary>
		/// Gets the side that may be updated in this view via the updater.
		/// </summary>
		public UpdateSide UpdateSide { get; protected set; }

		#endregion

		#region Argument Management

		/// <summary>
		/// Creates the <see cref="BinaryViewArgs{TOuter,TInner}"/> filled with the <see cref="Inner"/> and <see cref="Outer"/> views.
		/// </summary>
		/// <returns>The instance.</returns>
		internal BinaryViewArgs<TOuter, TInner> ViewArgs
		{
			// A fresh argument object is built on every read, so a caller can change the copy
			// without touching this view.
			get { return new BinaryViewArgs<TOuter, TInner> { Outer = Outer, Inner = Inner, IsUpdateTarget = IsUpdateTarget }; }
		}

		/// <summary>
		/// Creates a clone of this instance on different sources..
		/// </summary>
		/// <param name="outer">The new outer argument.</param>
		/// <param name="inner">The new inner argument.</param>
		/// <returns>The new <see cref="IBinaryOperator"/> that operates on the <paramref name="outer"/> and <paramref name="inner"/> sources.</returns>
		IBinaryOperator IBinaryOperator.Clone(IOperator outer, IOperator inner)
		{
			// The casts throw InvalidCastException when the new operators do not produce TOuter
			// and TInner items.
			var args = ViewArgs.Clone((ViewImpl<TOuter>)outer, (ViewImpl<TInner>)inner);
			return Clone(args);
		}

		IOperator IBinaryOperator.Inner { get { return Inner.View; } }
		IOperator IBinaryOperator.Outer { get { return Outer.View; } }

		#endregion

		#region Cloning 

		/// <summary>
		/// Creates a clone of this instance with the <see cref="UpdateTarget"/> changed only.
		/// </summary>
		/// <param name="isUpdateTarget">True iff the new <see cref="IViewArgument"/> is the update target.</param>
		/// <returns>The created and connected clone of this.</returns>
		internal override ViewImpl<TResult> Clone(bool isUpdateTarget)
		{
			// The arguments are cloned before IsUpdateTarget is overwritten, so the arguments of
			// this view keep their own flag.
			var args = ViewArgs.Clone();
			args.IsUpdateTarget = isUpdateTarget;
			return Clone(args);
		}

		/// <summary>
		/// Clones this view with a new transformation with a different result type.
		/// </summary>
		/// <typeparam name="TResult2">The result tpye of the transformation.</typeparam>
		/// <param name="transformation">The new transformation to use.</param>
		/// <returns>The clone clone with another result type.</returns>
		protected virtual BinaryView<TOuter, TInner, TResult2> Clone<TResult2>(Transformation.BinaryTransformation<TOuter, TInner, TResult2> transformation)
		{
			// Derived views that can swap their result selector override this; the base version
			// always throws.
			throw new NotSupportedException(EMLiveViews.View_NoResultSelector);
		}

		internal override ViewImpl<T2> Clone<T2>(LambdaExpression resultSelector)
		{
			var function = new Function<TOuter, TInner, T2>(resultSelector);
			// The cast assumes the transformation of every binary view is a BinaryTransformation
			// over the same outer, inner and result types.
			var transformation = ((Transformation.BinaryTransformation<TOuter, TInner, TResult>)Transformation).Clone(function);
			return Clone(transformation);
		}

		#endregion

		/// <summary>
		/// Gets if this binary is allowed to have two update targets.
		/// </summary>
		internal virtual bool MayHaveTwoUpdateTargets { get { return false; } }

		/// <summary>
		/// Initializes a new <see cref="BinaryView{TOuter,TInner,TResult}"/> instance.
		/// </summary>
		/// <param name="args">The construction argument.</param>
		protected BinaryView(BinaryViewArgs<TOuter, TInner> args) : base(args.IsUpdateTarget)
		{
			Outer = args.Outer;
			Inner = args.Inner;

			// Only one side may be an update target unless a derived view allows two; when both
			// are allowed, Outer wins the UpdateSide choice below.
			bool isOuterTarget = Outer.IsUpdateTarget, isInnerTarget = Inner.IsUpdateTarget;
			if (isOuterTarget && isInnerTarget && !MayHaveTwoUpdateTargets) throw new InvalidOperationException(EMLiveViews.BinaryView_BothArgumentsAreUpdateTargets);
			UpdateSide = isOuterTarget ? UpdateSide.Outer : (isInnerTarget ? UpdateSide.Inner : UpdateSide.None);

			// The sources are initialised last, after UpdateSide is set, so they see a view that
			// is already fully configured.
			Outer.Init(this);
			Inner.Init(this);
		}

		/// <summary>
		/// Gets if this operator may create new rows (that will be added to the output logs).
		/// </summary>
		internal override bool ProducesNewRows { get { return true; } }

		/// <summary>
		/// Queries if the deleted state of a view row is available.
		/// </summary>
		/// <returns>Returns true iff that state is available.</returns>
		public override bool IsDeletedStateAvailable
		{
			get
			{
				// Deleted state is only needed from a source whose item references survive into
				// the result; a source that is not referenced does not matter here.
				var bt = (Transformation as Transformation.IBinaryTransformation<TResult>);
				return (!bt.PreservesRefToOuterArg || Outer.View.IsDeletedStateAvailable)
					&& (!bt.PreservesRefToInnerArg || Inner.View.IsDeletedStateAvailable);
			}
		}

		/// <summary>
		/// Maintains the view, returns true iff the maintenance has failed.
		/// </summary>
		/// <returns>Has true iff the view has to be rebuild after that method returns.</returns>
		internal override bool MaintainFromLogs()
		{
			// A null change set means that side had no changes since the last maintenance.
			var outerChanges = Outer.GetChanges(false);
			var innerChanges = Inner.GetChanges(false);

			// With no changes on either side there is nothing to do, and no rebuild is asked for.
			if (outerChanges == null && innerChanges == null) return false;
			// A reset on either side cannot be processed row by row, so the whole view is rebuilt
			// and true reports the rebuild.
			if ((outerChanges != null && outerChanges.IsReset)
				|| (innerChanges != null && innerChanges.IsReset))
			{
				Rebuild();
				return true;
			}

			ChangeMap<TOuter> aRemovals = null;
			ChangeMap<TInner> bRemovals = null;
			// Non-reset changes are assumed to always be SetChanges; another kind would make the
			// cast null and throw on _changes.
			if (outerChanges != null) aRemovals = (outerChanges as SourceChanges<TOuter>.SetChanges)._changes;
			if (innerChanges != null) bRemovals = (innerChanges as SourceChanges<TInner>.SetChanges)._changes;

			// Either map may be null when only one side changed; ProcessLogs must accept that.
			ProcessLogs(aRemovals, bRemovals);

			return false;
		}

		#region Recursion

		/// <summary>
		/// Calls <see cref="Rebuild"/> on this and all sources.
		/// </summary>
		public override void RebuildRecursive()
		{
			// Maintenance is deferred while the sources rebuild, so this view does not maintain
			// itself once per source rebuild.
			using (DeferMaintenance())
			{
				Outer.View.RebuildRecursive();
				Inner.View.RebuildRecursive();
			}
			// The view is rebuilt only if maintenance was asked for during the deferral.
			if (DeferredMaintenance) Rebuild();
		}

		internal override void ValidateAnyway(bool suppressItemValidation)
		{
			// The sources are validated before this view, so a source fault shows up at its own
			// level first.
			Outer.View.ValidateAnyway(suppressItemValidation);
			Inner.View.ValidateAnyway(suppressItemValidation);
			base.ValidateAnyway(suppressItemValidation);
		}

		internal override void TraceSources()
		{
			base.TraceSources();

			Trace.WriteAll("Outer", Outer.View);
			Trace.WriteAll("Inner", Inner.View);
		}

		#endregion 

		#region Update Methods

		/// <summary>
		/// Initializes the <see cref="UpdaterProperty">properties</see> given.
		/// </summary>
		/// <param name="properties">The updater properties to initialize/attach to the source update property.</param>
		public override void InitUpdaterProperties(UpdaterProperty[] properties)
		{
			// With no update side, every updater property is made non-updatable instead of being
			// linked to a source.
			if (UpdateSide == UpdateSide.None) MakeNonUpdatable(properties);
			else (Transformation as Transformation.BinaryTransformation<TOuter, TInner, TResult>).InitUpdaterProperties(UpdateTarget, UpdateSide, properties);
		}

		internal override ViewImpl UpdateTarget
		{
			get
			{
				var varg = UpdateSideViewArg;
				return varg == null ? null : varg.View;
			}
		}

		/// <summary>
		/// Gets the <see cref="IViewArgument"/> that provides the given <see cref="UpdateSide"/>.
		/// </summary>
		protected IViewArgument UpdateSideViewArg
		{
			get
			{
				switch (UpdateSide)
				{
					case UpdateSide.None: return null;
					case UpdateSide.Outer: return Outer;
					case UpdateSide.Inner: return Inner;
					// Reached only if UpdateSide holds a value outside the enumeration.
					default: throw new ArgumentOutOfRangeException();
				}
			}
		}

		#endregion

		/// <summary>
		/// Gets called when the <see cref="Dependency"/> view is needed (e.g. because an enumerator has been taken out on the <see cref="IDependencyProvider{T}.Dependency"/> itself).
		/// </summary>
		public override void OnExpectedToBeLoaded()
		{
			// Both sources are loaded before this view, which reads from them.
			Outer.View.OnExpectedToBeLoaded();
			Inner.View.OnExpectedToBeLoaded();
			base.OnExpectedToBeLoaded();
		}
	}
}
