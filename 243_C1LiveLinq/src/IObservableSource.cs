using System;
using System.Collections.Generic;
using SmartAssembly.Attributes;
using System.Linq;
using System.Collections.Concurrent;
using C1.LiveLinq.Indexing;
using C1.LiveLinq.Collections;
using C1.LiveLinq.Properties;
using C1.LiveLinq.Utils;

namespace C1.LiveLinq
{
    /// <summary>
    /// This class holds the information about source changed event arguments.
    /// </summary>
    /// <typeparam name="T">Type of items in the container.</typeparam>
    [DoNotObfuscateType]
    public class SourceChangeEventArgs<T> : EventArgs, IEquatable<SourceChangeEventArgs<T>>
    {
        /// <summary>
        /// Additional details whether the change was result of transaction.
        /// </summary>
        [DoNotObfuscate, DoNotPrune]
        internal virtual object Details { get; set; }

        /// <summary>
        /// Shared reset instance with a default item and ordinal -1; equality treats any two reset
        /// args as equal, so this can be compared against other reset args.
        /// </summary>
        [DoNotObfuscate, DoNotPrune]
        internal static readonly SourceChangeEventArgs<T> Reset = new SourceChangeEventArgs<T>(default(T), SourceChangeType.Reset, -1);

        /// <summary>
        /// Item that was changed in the container.
        /// </summary>
        public T Item { get; private set; }

        /// <summary>
        /// Type of change that had happened with the container.
        /// </summary>
        public SourceChangeType ChangeType { get; private set; }

        /// <summary>
        /// New ordinal index of the item.
        /// </summary>
        public int Ordinal { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="item">Changed item.</param>
        /// <param name="changeType">Type of change.</param>
        /// <param name="ordinal">Change ordinal.</param>
        public SourceChangeEventArgs(T item, SourceChangeType changeType, int ordinal)
        {
            Item = item;
            ChangeType = changeType;
            Ordinal = ordinal;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">Object to test.</param>
        public override bool Equals(object obj)
        {
            var other = obj as SourceChangeEventArgs<T>;

            return other != null && Equals(other);
        }

        /// <summary>
        /// Gets the hash code of the object.
        /// </summary>
        public override int GetHashCode()
        {
            // All reset args hash to 0, matching Equals, which ignores the item for resets.
            if (ChangeType == SourceChangeType.Reset)
                return 0;

            var hash = ChangeType.GetHashCode();

            if (Item != null)
                hash ^= Item.GetHashCode();

            return hash;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="args">Change arguments to compare to.</param>
        public bool Equals(SourceChangeEventArgs<T> args)
        {
            if (args == null) return false; // Required b/c args may be null.
            // Reset args are equal regardless of item, and the ordinal is never compared for any
            // change type.
            if (args.ChangeType == SourceChangeType.Reset && ChangeType == SourceChangeType.Reset) return true;

            return args.ChangeType == ChangeType && EqualityComparer<T>.Default.Equals(args.Item, Item);
        }

        /// <summary>
        /// Gets a string representing a current object.
        /// </summary>
        public override string ToString()
        {
            // Braces are passed as format arguments because literal braces in the format string
            // would need escaping.
            return string.Format("{0} Item = {1}, ChangeType = {2}, Ordinal = {3} {4}", '{', Item, ChangeType, Ordinal, '}');
        }
    }

	/// <summary>
	/// For internal use only.
	/// </summary>
	internal class ObservableSourceStub<T> : IObservableSource<T>
	{
		/// <summary>
		/// Enumerates the given sequence but never raises Changed, so consumers see a static
		/// source.
		/// </summary>
		readonly IEnumerable<T> _source;

	    public ObservableSourceStub(IEnumerable<T> source)
	    {
		    _source = source;
	    }

		public ObservableSourceStub()
			: this(Enumerable.Empty<T>())
		{ }

		public IEnumerator<T> GetEnumerator()
		{
			return _source.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Handlers are discarded on subscribe; no change events are ever delivered.
		/// </summary>
		public event EventHandler<SourceChangeEventArgs<T>> Changed { add {} remove {} }

        public void EnableItemOrdinals()
        {}

        /// <summary>
        /// Reports ordinal support even though enabling ordinals does nothing.
        /// </summary>
        public bool SupportsItemOrdinals { get { return true; } }

	    bool IObservableSource<T>.IsDeletedStateAvailable
	    {
		    get { return DeletedStateOf<T>.IsAvailable(); }
	    }

	    Func<T> IObservableSource<T>.CreateNew
	    {
		    // A null factory means this source cannot create new items.
		    get { return null; }
	    }
	}
}
