/*
 * Base for client view operators that wrap one source operator: table, scope and generated query
 * come from the source, and the source's QueryChanged stream is forwarded to OnQueryChanged until
 * disposal.
 */
using System;
using C1.Data.ClientDb;
using C1.LiveLinq;
using C1.LiveLinq.LiveViews;
using C1.LiveLinq.Utils;

namespace C1.Data.ClientViews
{
	internal abstract class UnaryClientViewOp<T> : ClientViewOperator<T>
	{
		public ClientViewOperator<T> Source { get; private set; }

		private IDisposable _sourceCacheQueryChangedSubscription;

		public virtual bool ReducesQueryOutput { get { return true; } }

		public UnaryClientViewOp(ClientViewOperator<T> source, ViewImpl<T> baseOp)
			: base(baseOp)
		{
			Argument.NotNull(source, "source");
			// Rejects sources that cannot serve as the argument of a client view operator.
			Argument.ThrowIf(!source.CanBeArgumentForClientView, "source");
			source.CheckIfCanApplyClientOp();
			Source = source;
		    _sourceCacheQueryChangedSubscription = Source.QueryChanged.Subscribe(OnQueryChanged);
			FinalizeConstruction();
		}

		protected override void Dispose(bool disposing)
        {
		    base.Dispose(disposing);
            // Stops forwarding the source's query changes.
            _sourceCacheQueryChangedSubscription.Dispose();
		}

		internal override ClientTable<T> Table
		{
			get { return Source.Table; }
		}

		public override ClientScope Scope
		{
			get { return Source.Scope; }
		}

		internal override ClientQuery<T> GenerateQuery()
		{
			return Source.GenerateQuery();
		}
	}
}
