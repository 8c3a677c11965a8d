/*
 * Merges several transactions into one whose Scope opens every inner scope and returns a
 * disposable that closes them all. Wrap makes an action run inside a transaction scope.
 */
using System.Collections.Generic;
using C1.LiveLinq.Utils;

namespace C1.LiveLinq
{
	internal static class TransactionUtil
	{
		internal static ITransaction CombineScope(this IEnumerable<ITransaction> transactions)
		{
			return new CombinedTransactionScope(transactions);
		}

		/// <summary>
		/// A null action gives null, not a wrapper. The scope opens anew on every call of the
		/// returned delegate and, by the using block, closes even if the action throws.
		/// </summary>
		internal static System.Action Wrap(System.Action action, ITransaction scope)
		{
			if (action == null)
				return null;

			return () =>
				{
					using (scope.Scope())
						action();
				};
		}

		private class CombinedTransactionScope:ITransaction
		{
			private readonly IEnumerable<ITransaction> _transactions;

			public CombinedTransactionScope(IEnumerable<ITransaction> transactions)
			{
				_transactions = transactions;
			}

			#region ITransactionScope Members

			/// <summary>
			/// Transactions whose Scope returns null are skipped; the rest are disposed in the
			/// order they were opened.
			/// </summary>
			public System.IDisposable Scope()
			{
				var scopes = new List<System.IDisposable>();

				foreach (var source in _transactions)
				{
					var w = source.Scope();
					if ( w != null )
						scopes.Add(w);
				}

				return Disposable.Create(() => { foreach (var w in scopes) w.Dispose(); });
			}

		    public TransactionState State { get { throw new System.NotImplementedException(); } }

			public void Commit()
			{
				throw new System.NotImplementedException();
			}

			public void Rollback()
			{
				throw new System.NotImplementedException();
			}

            public void Dispose()
            {
                throw new System.NotImplementedException();
            }

            public bool HasChanges { get { throw new System.NotImplementedException(); } }

			#endregion
		}
	}
}
