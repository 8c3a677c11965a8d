using System.Collections.Generic;

namespace BELVIVAN.Report.Rendering {
	/// <summary>
	/// Provides a common functionality for collection of bricks
	/// </summary>
	internal class BrickCollection<TItem> : List<TItem>, IList<BrickBase> where TItem : BrickBase {
		/// <summary>
		/// Clones collection
		/// </summary>
		/// <param name="parent">Parent of ne collection</param>
		public BrickCollection<TItem> Clone(BrickBase parent) {
			// The new collection starts empty and AssignFrom fills it, so the clone holds deep
			// copies whose Parent is the given brick, not this collection's owner.
			var clonedCollection = new BrickCollection<TItem>();
			clonedCollection.AssignFrom(this, parent);
			return clonedCollection;
		}

		/// <summary>
		/// Assigns properties
		/// </summary>
		public void AssignFrom(BrickCollection<TItem> source, BrickBase parent) {
			Clear();
			foreach(TItem item in source) {
				// Each item is rebuilt through CreateSame plus AssignFrom, so subclasses decide
				// which state is copied; the cast assumes CreateSame returns the same brick type.
				var cloned = (TItem)item.CreateSame();
				cloned.AssignFrom(item);
				cloned.Parent = parent;
				Add(cloned);
			}
		}

		int IList<BrickBase>.IndexOf(BrickBase item) {
			return IndexOf((TItem)item);
		}

		void IList<BrickBase>.Insert(int index, BrickBase item) {
			Insert(index, (TItem)item);
		}

		void IList<BrickBase>.RemoveAt(int index) {
			RemoveAt(index);
		}

		BrickBase IList<BrickBase>.this[int index] {
			get { return this[index]; }
			set { this[index] = (TItem)value; }
		}

		void ICollection<BrickBase>.Add(BrickBase item) {
			Add((TItem)item);
		}

		void ICollection<BrickBase>.Clear() {
			Clear();
		}

		bool ICollection<BrickBase>.Contains(BrickBase item) {
			return Contains((TItem)item);
		}

		void ICollection<BrickBase>.CopyTo(BrickBase[] array, int arrayIndex) {
			// The non-generic copy accepts any array whose element type can hold the items,
			// including a plain BrickBase[].
			((System.Collections.ICollection)this).CopyTo(array, arrayIndex);
		}

		int ICollection<BrickBase>.Count {
			get { return Count; }
		}

		bool ICollection<BrickBase>.IsReadOnly {
			get { return false; }
		}

		bool ICollection<BrickBase>.Remove(BrickBase item) {
			return Remove((TItem) item);
		}

		IEnumerator<BrickBase> IEnumerable<BrickBase>.GetEnumerator() {
			return GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}
	}
}
