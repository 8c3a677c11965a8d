using System.Collections;
using System.ComponentModel;

namespace C1.Win.C1Chart3D
{
	/// <summary>
	/// Abstract class that contains a reference to an INotifyChanges owner.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class Notifier : INotifyChanges
	{
		/// <summary>
		/// INotifyChanges owner of collection.
		/// </summary>
		protected internal INotifyChanges m_owner = null;

		/// <summary>
		/// Leaves the owner null, so NotifyChanges does nothing until SetOwner is called, as the
		/// collection does on insert or set.
		/// </summary>
		internal Notifier()
		{}

		/// <summary>
		/// Creates a new instance of Notifier owned by the specified object.
		/// </summary>
		internal Notifier(INotifyChanges owner)
		{
			SetOwner(owner);
		}

		/// <summary>
		/// Sets the INotifyChanges owner of collection.
		/// </summary>
		protected internal virtual void SetOwner(INotifyChanges owner)
		{
			this.m_owner = owner;
		}

		/// <summary>
		/// Notify that this object changes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void NotifyChanges()
		{
			// A notifier with no owner drops the change silently; with an owner the call passes up
			// the chain to the chart so it redraws.
			if (m_owner != null) m_owner.NotifyChanges();
		}
	}

	/// <summary>
	/// Abstract class that defines a collection of Notifier objects.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class NotifiersCollection : System.Collections.CollectionBase, INotifyChanges
	{
		/// <summary>
		/// Handed to every item on insert or set, so items notify the same owner as the collection
		/// rather than the collection itself.
		/// </summary>
		internal INotifyChanges m_owner;

		/// <summary>
		/// Protected constructor. NotifiersCollection should not be created directly.
		/// </summary> 
		/// <param name="owner">owner of collection, must be Component or NotifiersCollection.</param>
		internal NotifiersCollection(INotifyChanges owner)
		{
			this.m_owner = owner;
		}

		/// <summary>
		/// Determines component that owns the collection.
		/// </summary>
		internal INotifyChanges Owner
		{
			get
			{
				return m_owner;
			}
			set
			{
				m_owner = value;
			}
		}

		/// <summary>
		/// Notify that this collection changes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void NotifyChanges()
		{
			// Also raised after every insert and replace; removals and Clear raise nothing here.
			if (m_owner != null) m_owner.NotifyChanges();
		}

		protected override void OnInsert(int index, object value)
		{
			// Set the owner of the Notifier:
			if (value != null)
			{
				// Any non-null item that is not a Notifier throws InvalidCastException here,
				// before the item is stored. Null items skip owner assignment.
				Notifier notifier = (Notifier)value;
				// Runs before the item is stored, so a label edited right after Add already
				// reports to the chart.
				notifier.SetOwner(m_owner);
			}

			// Insert:
			base.OnInsert (index, value);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			// Insert complete:
			base.OnInsertComplete (index, value);

			// Notify changes:
			this.NotifyChanges();
		}

		/// <summary>
		/// The new value is owned before the old one is released. Setting a slot to the item
		/// already in it therefore ends with that item's owner null.
		/// </summary>
		protected override void OnSet(int index, object oldValue, object newValue)
		{
			// Set new owner to new value:
			if (newValue != null)
			{
				Notifier notifier = (Notifier)newValue;
				notifier.SetOwner(m_owner);
			}

			// Set old owner to null:
			if (oldValue != null)
			{
				Notifier notifier = (Notifier)oldValue;
				notifier.SetOwner(null);
			}

			// On set:
			base.OnSet (index, oldValue, newValue);

			// Notify changes:
			this.NotifyChanges();
		}
	}
}
