/*
 * Wraps one item of a live view and exposes that item's properties by ordinal, by name or by
 * descriptor, delegating every read and write to a swappable state object (unmodified, pending
 * primary new, editing, new, detached) that Transition installs. Public reads first call
 * Owner.Maintain(false) so they see a view that is up to date, while the internal accessors skip
 * that step. An editing state writes each property either straight to its source item or into a
 * buffer that is applied on EndEdit, forwards the edit calls to source items that implement
 * IEditableObject, and pins the row until the edit ends. Pinning is a per-row counter that spreads
 * to the rows returned by SourcesToPin, and when a row stops being pinned it notifies its owner
 * and then maintains the view. Property change notifications run through the trampoline and are
 * passed on to an item that implements IViewRowItem.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using C1.LiveLinq.Collections;
using C1.LiveLinq.LiveViews.In;
using C1.LiveLinq.Listeners;
using C1.LiveLinq.Threading;
using C1.LiveLinq.Utils;
using SmartAssembly.Attributes;

namespace C1.LiveLinq.LiveViews
{
	#region ViewRow
	public abstract class ViewRow : IndexableObject, ICustomTypeDescriptor, IEditableObject, IWithDeferredMode, ISourceProvider, IDataErrorInfo
	{
		#region low level unsafe operations

		/// <summary>
		/// The unmodified state is entered before SetValueCore runs, so _state is never null once
		/// the row has an item.
		/// </summary>
		internal ViewRow(ViewImpl owner, object value)
		{
			this.Owner = owner;
			_unmodifiedState = new UnmodifiedState(this)
			{
				ShouldBeDisposed = false
			};
			this.Transition(_unmodifiedState);
			this.SetValueCore(value);
		}

		/// <summary>
		/// Reused every time an edit finishes; because ShouldBeDisposed is false, Transition never
		/// disposes it on exit.
		/// </summary>
		private readonly State _unmodifiedState;

		internal readonly ViewImpl Owner;

		private object _value;
		internal byte _isUpdating;
		/// <summary>
		/// Nesting counter: while it is above zero, adding or removing PropertyChanged handlers
		/// leaves the owner's listener count unchanged.
		/// </summary>
		private int _dontChangeListeners;
		/// <summary>
		/// Set while a notification is passed on to the item, so that an echo from the item back
		/// into OnPropertyChanged is dropped.
		/// </summary>
		internal bool _skipOnPropertyChanged;

		internal abstract ViewRow GetUpdateTarget();

		internal ViewRowPropertyDescriptorCollection PublicProperties
		{
			get { return this.Owner.Properties; }
		}

		public View View
		{
			get { return this.Owner.Wrapper; }
		}

		/// <summary>
		/// The old item is detached only if it points at this row, and the new item is attached
		/// only if it has no row yet, so an item already claimed by another row keeps that row.
		/// </summary>
		internal virtual void SetValueCore(object value)
		{
			var rowItem = _value as IViewRowItem;
			if (rowItem != null && ReferenceEquals(rowItem.GetRow(), this))
				rowItem.SetRow(null);
			_value = value;
			rowItem = _value as IViewRowItem;
			if (rowItem != null && rowItem.GetRow() == null)
				rowItem.SetRow(this);
		}

		public object Value
		{
			get
			{
				this.Owner.Maintain(false);
				return this.ValueInternal;
			}
		}

		[DoNotObfuscate]
		[DoNotPrune]
		internal virtual object ValueInternal
		{
			get { return _value; }
			set
			{
				// object.Equals lets boxed values that compare equal count as unchanged, so no
				// "Value" notification is raised for them.
				if (object.Equals(_value, value))
					return;
				this.SetValueCore(value);
				this.OnPropertyChanged("Value");
			}
		}

		internal object GetValueWithoutMaintenance()
		{
			return _value;
		}

		public object Tag { get; set; }

		/// <summary>
		/// Maintains once and then reads through the descriptor indexer, which does not maintain
		/// again; with three properties the result is their values in the order of
		/// Owner.Properties.
		/// </summary>
		internal object[] GetValueArray()
		{
			this.Owner.Maintain(false);
			var values = new object[this.Owner.Properties.Count];
			for (int i = 0; i < values.Length; i++)
				values[i] = this[this.Owner.Properties[i]];
			return values;
		}

		public ViewRowState RowState
		{
			get
			{
				this.Owner.Maintain(false);
				return this.RowStateInternal;
			}
		}

		internal ViewRowState RowStateInternal
		{
			get { return _state.StateType; }
		}

		/// <summary>
		/// Only descriptors implementing IViewRowProperty are accepted; when the owner's descriptor
		/// at the same ordinal is a different instance, the owner's property is found by name
		/// instead, matching case.
		/// </summary>
		private IViewRowProperty ToViewRowProp(PropertyDescriptor property)
		{
			var itemProp = property as IViewRowProperty;
			if (itemProp == null)
				throw new ArgumentException(EMLiveViews.Meta_ForeignPropertyDescriptor.InvariantFormat(property));
			var ownerProp = this.Owner.Properties[itemProp.Ordinal];
			if (!ReferenceEquals(ownerProp, property)) // not ViewItemProperty<OwnerT>[n]
				itemProp = (IViewRowProperty)this.Owner.Properties.Find(property.Name, false);

			return itemProp;
		}

		internal object GetValue(PropertyDescriptor property)
		{
			return _state[this.ToViewRowProp(property)];
		}

		internal void SetValue(PropertyDescriptor property, object value)
		{
			var itemProp = this.ToViewRowProp(property);
			// The read-only check comes before the state is reached, so a read-only property
			// throws here in every state.
			if (itemProp.IsReadOnly)
				throw new InvalidOperationException(EMCommon.Property_IsReadOnly.InvariantFormat(property.Name));
			_state[itemProp] = value;
		}

		/// <summary>
		/// The getter maintains the view first; the setter does not.
		/// </summary>
		public object this[int propertyOrdinal]
		{
			get
			{
				this.Owner.Maintain(false);
				return this.GetValue(this.PublicProperties[propertyOrdinal]);
			}
			set
			{
				this.SetValue(this.PublicProperties[propertyOrdinal], value);
			}
		}

		private PropertyDescriptor FindProperty(string name)
		{
			var property = this.PublicProperties[name];
			if (property == null)
				throw new ArgumentException(EMLiveViews.Meta_PropertyNotFound.InvariantFormat(name, this.Owner.ItemType));
			return property;
		}

		public object this[string propertyName]
		{
			get
			{
				this.Owner.Maintain(false);
				return this.GetValue(this.FindProperty(propertyName));
			}
			set
			{
				this.SetValue(this.FindProperty(propertyName), value);
			}
		}

		/// <summary>
		/// Skips the write when the value read through the current state already equals the new
		/// one, so in the unmodified state no edit is opened for a value that is unchanged.
		/// </summary>
		internal object this[PropertyDescriptor propertyDescriptor]
		{
			get { return this.GetValue(propertyDescriptor); }
			set
			{
				if (object.Equals(this[propertyDescriptor], value))
					return;
				this.SetValue(propertyDescriptor, value);
			}
		}

		/// <summary>
		/// Returns true when allowed; otherwise it either throws or returns false, depending on
		/// throwException.
		/// </summary>
		private bool UpdateAttempt(bool canUpdate, bool throwException)
		{
			if (canUpdate)
				return true;
			if (throwException)
				throw new InvalidOperationException(EMLiveViews.Row_IsNotUpdatable);
			return false;
		}

		public void BeginEdit()
		{
			this.BeginEdit(true);
		}

		/// <summary>
		/// The public BeginEdit passes true and throws when the view cannot edit;
		/// IEditableObject.BeginEdit passes false and then simply does nothing.
		/// </summary>
		private void BeginEdit(bool allowExceptions)
		{
			if (this.UpdateAttempt(this.Owner.CanEdit, allowExceptions))
				_state.BeginEdit(allowExceptions);
		}

		public virtual void EndEdit()
		{
			_state.EndEdit();
		}

		public virtual void CancelEdit()
		{
			_state.CancelEdit();
		}

		public virtual void Delete()
		{
			// The return value is ignored because with true it throws instead of returning false.
			this.UpdateAttempt(this.Owner.CanDelete, true);
			_state.Delete();
		}

		/// <summary>
		/// A state of the same runtime type as the current one is ignored, so a second edit does
		/// not stack a new EditingState. The new state is stored before the old one exits, so
		/// OnExited and Dispose already see Row._state pointing at the new state.
		/// </summary>
		internal virtual void Transition(State state)
		{
			var oldState = this._state;
			if (oldState != null && oldState.StateEquals(state))
				return;

			this._state = state;
			if (oldState != null)
			{
				oldState.OnExited();
				if (oldState.ShouldBeDisposed)
					oldState.Dispose();
			}

			if (this._state != null)
				this._state.OnEntered();

			if (StateChanged != null)
				StateChanged(this, EventArgs.Empty);
		}

		internal event EventHandler StateChanged;

		internal State _state { get; private set; }

		internal void TransitionToDetachedState()
		{
			this.Transition(new DetachedState(this));
		}
		/// <summary>
		/// Detached states report CanBeChanged as false, so once a row is detached, finishing an
		/// edit cannot bring it back to unmodified.
		/// </summary>
		internal void TransitionToUnmodifiedStateIfPossible()
		{
			if (_state == null || _state.CanBeChanged)
				this.Transition(_unmodifiedState);
		}

		internal virtual object ArgItem1
		{
			get { return null; }
		}

		internal virtual object ArgItem2
		{
			get { return null; }
		}

		/// <summary>
		/// By default two rows share a source when their items are equal by object.Equals.
		/// </summary>
		internal virtual bool HasSameSourceAs(ViewRow other)
		{
			return object.Equals(this.ValueInternal, other.ValueInternal);
		}

		bool ISourceProvider.HasSameSourceAs(object other)
		{
			var otherRow = other as ViewRow;
			return otherRow != null && this.HasSameSourceAs(otherRow);
		}

		/// <summary>
		/// Reads fall back to the unmodified state, that is, the item's current property values;
		/// writes and a second Delete throw, and BeginEdit throws only when exceptions are allowed.
		/// </summary>
		internal class DetachedState : State
		{
			public DetachedState(ViewRow row)
				: base(row)
			{ }

			public override ViewRowState StateType { get { return ViewRowState.Detached; } }

			public override void BeginEdit(bool allowExceptions)
			{
				if (allowExceptions)
					throw new InvalidOperationException(EMLiveViews.Row_IsDetached);
			}
			public override void EndEdit()
			{
			}
			public override void CancelEdit()
			{
			}
			public override void Delete()
			{
				throw new InvalidOperationException(EMLiveViews.Row_IsAlreadyDetached);
			}

			public override object this[IViewRowProperty property]
			{
				get { return Row._unmodifiedState[property]; }
				set
				{
					throw new InvalidOperationException(EMLiveViews.Row_IsDetached);
				}
			}

			public override State Clone(ViewRow row)
			{
				return new DetachedState(row);
			}

			internal override bool CanBeChanged
			{
				get { return false; }
			}
		}

		/// <summary>
		/// Reads go straight to the view property on the current item.
		/// </summary>
		private class UnmodifiedState : State
		{
			public UnmodifiedState(ViewRow row)
				: base(row)
			{ }

			public override ViewRowState StateType { get { return ViewRowState.Unmodified; } }

			public override object this[IViewRowProperty property]
			{
				get
				{
					return property.ItemProperty.GetValue(Row.ValueInternal);
				}
				set
				{
					// A single write becomes a whole edit: BeginEdit moves the row into an editing
					// state, the indexer write goes through that state, and EndEdit runs even if
					// the write throws, so the row does not stay in editing.
					Row.BeginEdit();
					try
					{
						Row[(PropertyDescriptor)property] = value;
					}
					finally
					{
						Row.EndEdit();
					}
					return;
				}
			}

			public override void BeginEdit(bool allowExceptions)
			{
				if (!View.CanEdit)
				{
					if (allowExceptions)
						throw new InvalidOperationException(EMLiveViews.Row_IsNotUpdatable);
					return;
				}
				this.Transition(new EditingState(Row));
			}
			public override void EndEdit()
			{
			}
			public override void CancelEdit()
			{
			}

			public override State Clone(ViewRow row)
			{
				return new UnmodifiedState(row);
			}
		}

		/// <summary>
		/// Behaves like the unmodified state, but its own type lets IsPendingPrimaryNew recognise
		/// it and makes Transition treat it as a different state; Clone still yields a plain
		/// UnmodifiedState.
		/// </summary>
		private class PendingPrimaryNewState : UnmodifiedState
		{
			public PendingPrimaryNewState(ViewRow row) : base(row)
			{
			}
		}

		internal class EditingState : State, IDisposable
		{
			public override ViewRowState StateType { get { return ViewRowState.Modified; } }

			private Dictionary<IViewRowProperty, PropertyValue> _values;
			private HashSet<IEditableObject> _editableSourceItems;
			private ITransaction _transaction;
			private bool _finishEditingRecursion;

			/// <summary>
			/// Builds one PropertyValue per public property, chosen by ImmediateUpdate, and
			/// collects the editable source items into a set, so an item shared by several
			/// properties is notified only once.
			/// </summary>
			public EditingState(ViewRow row)
				: base(row)
			{
				this._values = this.View.PublicProperties
					.Cast<IViewRowProperty>()
					.ToDictionary(p => p, p => p.ImmediateUpdate
						? (PropertyValue)new ImmediateUpdatePropertyValue(row, p)
						: new DeferredUpdatePropertyValue(row, p));
				this._editableSourceItems = new HashSet<IEditableObject>(
					_values.Values.Select(v => v.SourceItem).OfType<IEditableObject>());
				this._transaction = row.Owner.CreateOpTreeTransaction();
			}

			#region changes

			public override object this[IViewRowProperty property]
			{
				get { return _values[property].Value; }
				set
				{
					// Writing needs an item; each write runs inside the owner's op-tree
					// transaction scope.
					if (Row.ValueInternal == null)
						throw new NullReferenceException();
					using (_transaction.Scope())
						_values[property].Value = value;
				}
			}

			private abstract class PropertyValue
			{
				private ViewRow _row;
				private IViewRowProperty _property;

				internal readonly object SourceItem;
				internal readonly PropertyDescriptor SourceProperty;

				/// <summary>
				/// For a writable property the updater chain is followed: each step that has a
				/// SourceProperty moves one row further through GetUpdateTarget. A chain two levels
				/// deep therefore writes to the update target of the update target. Read-only
				/// properties leave SourceItem and SourceProperty null.
				/// </summary>
				public PropertyValue(ViewRow row, IViewRowProperty property)
				{
					this._row = row;
					this._property = property;

					if (IsUpdatable)
					{
						var sourceRow = row;
						var sourceProp = property.UpdaterProperty;
						for (;
							sourceProp.SourceProperty != null;
							sourceProp = sourceProp.SourceProperty)
						{
							sourceRow = sourceRow.GetUpdateTarget();
						}
						SourceItem = sourceRow.ValueInternal;
						SourceProperty = sourceProp.Descriptor;
					}
				}

				public bool IsUpdatable { get { return !this._property.IsReadOnly; } }

				protected object SourceValue
				{
					get { return SourceProperty.GetValue(SourceItem); }
					set { SourceProperty.SetValue(SourceItem, value); }
				}

				public virtual object Value
				{
					// Reads through the view property on the row's item, not through the source
					// property; the base setter ignores writes.
					get { return this._property.ItemProperty.GetValue(this._row.ValueInternal); }
					set { }
				}

				public abstract void Finish(bool rollback);
			}

			/// <summary>
			/// Writes go straight to the source; the value at the start of the edit is restored on
			/// rollback, but only if it differs.
			/// </summary>
			private class ImmediateUpdatePropertyValue : PropertyValue
			{
				private object _origValue;
				public ImmediateUpdatePropertyValue(ViewRow row, IViewRowProperty property)
					: base(row, property)
				{
					if (IsUpdatable)
						_origValue = SourceValue;
				}

				public override object Value
				{
					get
					{
						return base.Value;
					}
					set
					{
						SourceValue = value;
					}
				}

				public override void Finish(bool rollback)
				{
					if (rollback && !object.Equals(SourceValue, _origValue))
						SourceValue = _origValue;
				}
			}

			/// <summary>
			/// Holds the written value until Finish, which writes it once on commit and drops it on
			/// rollback; until something is written, reads show the item's current value.
			/// </summary>
			private class DeferredUpdatePropertyValue : PropertyValue
			{
				private object _value;
				private bool _hasValue;
				public DeferredUpdatePropertyValue(ViewRow row, IViewRowProperty property)
					: base(row, property)
				{ }

				public override object Value
				{
					get
					{
						if (!_hasValue)
							return base.Value;
						return _value;
					}
					set
					{
						_value = value;
						_hasValue = true;
					}
				}

				public override void Finish(bool rollback)
				{
					if (!rollback && _hasValue)
						SourceValue = _value;
				}
			}

			#endregion changes

			#region completion

			/// <summary>
			/// A BeginEdit while already editing has no effect.
			/// </summary>
			public override void BeginEdit(bool allowExceptions)
			{
				// nested call is invalid
			}
			public override void EndEdit()
			{
				this.FinishEditing(false);
			}
			public override void CancelEdit()
			{
				this.FinishEditing(rollback: true);
			}

			/// <summary>
			/// Property values are finished first (deferred writes, or rollback of immediate ones),
			/// then the source items get EndEdit or CancelEdit. The flag stops those calls from
			/// re-entering this method. Last comes a notification with a null name, meaning all
			/// properties, and a return to unmodified unless the row is detached.
			/// </summary>
			private void FinishEditing(bool rollback)
			{
				if (_finishEditingRecursion)
					return;

				// commit (or rollback) the changes for properties which write changes directly to the underlying object
				foreach (var value in _values.Values)
					value.Finish(rollback);

				// edit the members
				_finishEditingRecursion = true;
				try
				{
					foreach (var editable in _editableSourceItems)
					{
						if (rollback)
							editable.CancelEdit();
						else
							editable.EndEdit();
					}
				}
				finally
				{
					_finishEditingRecursion = false;
				}

				Row.OnPropertyChangedInternal(null);
				Row.TransitionToUnmodifiedStateIfPossible();
			}
			#endregion

			/// <summary>
			/// Source items are put into edit mode and the row is pinned for the whole edit;
			/// OnExited releases the pin when Transition moves the row out of this state.
			/// </summary>
			internal override void OnEntered()
			{
				// notify the members that the object is being edited
				foreach (var editable in _editableSourceItems)
					editable.BeginEdit();

				_pinning = Row.Pin();
			}

			internal override void OnExited()
			{
				// restore the state of the members - it may also happen in the nested call of EndEdit, but it is OK
				_pinning.Dispose();
			}

			public override State Clone(ViewRow row)
			{
				return new EditingState(row);
			}
			internal IDisposable _pinning;
		}

		/// <summary>
		/// An edit of a row that is being added, with commit and cancel callbacks supplied by the
		/// owner.
		/// </summary>
		internal class NewState : EditingState
		{
			private Action _commit;
			private Action _cancel;

			public NewState(ViewRow row, Action commit, Action cancel)
				: base(row)
			{
				this._commit = commit;
				this._cancel = cancel;
			}

			public override ViewRowState StateType { get { return ViewRowState.New; } }

			/// <summary>
			/// The commit callback runs first; the normal finish runs only if the row is still in
			/// this state afterwards.
			/// </summary>
			public override void EndEdit()
			{
				if (_commit != null)
					_commit();
				if (ReferenceEquals(Row._state, this))
					base.EndEdit();
			}
			/// <summary>
			/// Rolls back the values, runs the cancel callback at most once, and deletes the row
			/// only if it is still in this state afterwards.
			/// </summary>
			public override void CancelEdit()
			{
				base.CancelEdit();
				CancelNewInCollection();
				if (ReferenceEquals(Row._state, this))
					Delete();
			}
			/// <summary>
			/// Before the base removal detaches the row, the cancel callback runs and the edit's
			/// pin is released.
			/// </summary>
			public override void Delete()
			{
				CancelNewInCollection();
				_pinning.Dispose();
				base.Delete();
			}

			private void CancelNewInCollection()
			{
				if (_cancel != null)
				{
					_cancel();
					// Clearing the callback means a later CancelEdit or Delete does not run it
					// again.
					_cancel = null;
				}
			}
		}

		internal abstract class State : IDisposable
		{
			public State(ViewRow row)
			{ this.Row = row; }

			public readonly ViewRow Row;

			public abstract ViewRowState StateType { get; }

			internal virtual bool CanBeChanged
			{
				get { return true; }
			}

			protected ViewImpl View { get { return Row.Owner; } }

			protected PropertyDescriptorCollection AllProperties
			{ get { return this.View.Properties; } }

			public abstract object this[IViewRowProperty property] { get; set; }

			public abstract void BeginEdit(bool allowExceptions);
			public abstract void EndEdit();
			public abstract void CancelEdit();

			public abstract State Clone(ViewRow row);

			/// <summary>
			/// Transition disposes an outgoing state only while this is true.
			/// </summary>
			public bool ShouldBeDisposed = true;

			protected void Transition(State newState)
			{
				Row.Transition(newState);
			}

			internal virtual void OnEntered()
			{
			}

			internal virtual void OnExited()
			{
			}

			/// <summary>
			/// Two states count as equal when their runtime types match, whatever rows or values
			/// they hold.
			/// </summary>
			public virtual bool StateEquals(State state)
			{
				return state.GetType() == this.GetType();
			}

			#region IDisposable Members

			public virtual void Dispose()
			{
			}
			#endregion

			/// <summary>
			/// Removes the row from the view and maintains the view before the row becomes
			/// detached.
			/// </summary>
			public virtual void Delete()
			{
				View.Delete(Row);
				View.Maintain();
				Row.TransitionToDetachedState();
			}
		}

		#endregion

		#region IWithDeferredMode

		void IWithDeferredMode.SuspendListenerTracking()
		{
			_dontChangeListeners++;
		}

		void IWithDeferredMode.ResumeListenerTracking()
		{
			_dontChangeListeners--;
		}

		/// <summary>
		/// While tracking is suspended, handler changes are not counted, so counts change only for
		/// subscriptions made outside a suspension.
		/// </summary>
		private void OnListenersChanged(Delegate handler, bool addNotRemove)
		{
			if (_dontChangeListeners > 0)
				return;
			if (addNotRemove)
				this.Owner.IncreaseListenerCount(handler);
			else
				this.Owner.DecreaseListenerCount(handler);
		}
		#endregion

		/// <summary>
		/// Builds "ViewRow" plus the 1-based position of the item in the owner's list; the third
		/// item gives "ViewRow3", and an item that is not found gives -1 + 1, so "ViewRow0". The
		/// flag is raised for the lookup and lowered again in finally.
		/// </summary>
		public override string ToString()
		{
			LiveViews.View._allowAnonymousType++;
			try
			{
				var name = "ViewRow";
				var index = ((IList)this.Owner.Wrapper).IndexOf(this.Value) + 1;
				return name + index.ToString();
			}
			finally
			{
				LiveViews.View._allowAnonymousType--;
			}
		}

		#region IEditableObject
		void IEditableObject.BeginEdit()
		{
			this.BeginEdit(false);
		}

		void IEditableObject.CancelEdit()
		{
			this.EditableObjectCancelEdit();
		}

		/// <summary>
		/// The IEditableObject calls reach CancelEdit and EndEdit through these virtual hooks.
		/// </summary>
		internal virtual void EditableObjectCancelEdit()
		{
			this.CancelEdit();
		}

		void IEditableObject.EndEdit()
		{
			this.EditableObjectEndEdit();
		}

		internal virtual void EditableObjectEndEdit()
		{
			this.EndEdit();
		}
		#endregion

		#region ErrorInfo serving
		/// <summary>
		/// Errors come from the item when it implements IDataErrorInfo; otherwise null is returned.
		/// </summary>
		string IDataErrorInfo.Error
		{
			get
			{
				var errorInfo = this.ValueInternal as IDataErrorInfo;
				if (errorInfo == null)
					return null;
				return errorInfo.Error;
			}
		}
		string IDataErrorInfo.this[string columnName]
		{
			get
			{
				var errorInfo = this.ValueInternal as IDataErrorInfo;
				if (errorInfo == null)
					return null;
				return errorInfo[columnName];
			}
		}
		#endregion

		#region ICustomTypeDescriptor
		/// <summary>
		/// Attributes and class name come from the owner's item type, both GetProperties overloads
		/// return the view's public properties whatever the filter, and the row is given as the
		/// owner of every property.
		/// </summary>
		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this.Owner.ItemType);
		}

		string ICustomTypeDescriptor.GetClassName()
		{
			return this.Owner.ItemType.Name;
		}

		string ICustomTypeDescriptor.GetComponentName()
		{
			return null;
		}

		TypeConverter ICustomTypeDescriptor.GetConverter()
		{
			return null;
		}

		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{
			return null;
		}

		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			return this.Owner.DefaultPublicProperty;
		}

		object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return null;
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return EventDescriptorCollection.Empty;
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return EventDescriptorCollection.Empty;
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			return this.PublicProperties;
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			return this.PublicProperties;
		}

		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}
		#endregion

		#region PropertyChanged
		/// <summary>
		/// Subscribing and unsubscribing also adjust the owner's listener count, unless tracking is
		/// suspended.
		/// </summary>
		public override event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				base.PropertyChanged += value;
				this.OnListenersChanged(value, true);
			}
			remove
			{
				base.PropertyChanged -= value;
				this.OnListenersChanged(value, false);
			}
		}

		/// <summary>
		/// The row's own event is raised first; then, if the item is an IViewRowItem attached to
		/// this row, the same name is passed to the item with the skip flag set, so a notification
		/// coming back does not loop.
		/// </summary>
		protected override void OnPropertyChanged(string propertyName)
		{
			if (_skipOnPropertyChanged)
				return;
			Trampoline.Current.EnsureRunning(() =>
			{
				base.OnPropertyChanged(propertyName);
				var rowItem = this.ValueInternal as IViewRowItem;
				if (rowItem != null && ReferenceEquals(rowItem.GetRow(), this))
				{
					_skipOnPropertyChanged = true;
					try
					{
						rowItem.OnPropertyChanged(propertyName);
					}
					finally
					{
						_skipOnPropertyChanged = false;
					}
				}
			});
		}

		/// <summary>
		/// Subscribes without touching the owner's listener count.
		/// </summary>
		internal void StartListeningInternal(PropertyChangedEventHandler changed)
		{
			base.PropertyChanged += changed;
		}

		internal void StopListeningInternal(PropertyChangedEventHandler changed)
		{
			base.PropertyChanged -= changed;
		}
		#endregion

		#region Pinning
		internal readonly RowPinningState Pinning = new RowPinningState();

		/// <summary>
		/// A type test on the current state, true only after MarkAsPendingPrimaryRow and before the
		/// next transition.
		/// </summary>
		internal bool IsPendingPrimaryNew { get { return _state is PendingPrimaryNewState; } }

		internal void MarkAsPendingPrimaryRow()
		{
			Transition(new PendingPrimaryNewState(this));
		}

		internal bool IsPinned
		{
			get { return this.Pinning.IsPinned; }
		}

		internal bool IsUnpinning
		{
			get { return this.Pinning.IsUnpinning; }
		}

		/// <summary>
		/// By default the only source to pin is the update target, when it is a different row.
		/// </summary>
		internal virtual IEnumerable<ViewRow> SourcesToPin()
		{
			var target = this.GetUpdateTarget();
			if (target != null && !ReferenceEquals(target, this))
				yield return target;
		}

		/// <summary>
		/// When pinned, this snapshots the current targets; disposing the result pins the targets
		/// that were added and unpins those that were dropped, so pin counts follow the new
		/// targets. When not pinned it returns an empty disposable.
		/// </summary>
		internal IDisposable BeginChangingSourcesToPin()
		{
			if (!this.IsPinned)
				return Disposable.Empty;
			var oldTargets = this.SourcesToPin().ToList();
			return Disposable.Create(() =>
			{
				var newTargets = this.SourcesToPin().ToList();
				foreach (var row in oldTargets.Except(newTargets))
					row.ChangePinning(false);
				foreach (var row in newTargets.Except(oldTargets))
					row.ChangePinning(true);
			});
		}

		/// <summary>
		/// Only a change between pinned and not pinned spreads further: a level going from 1 to 2
		/// just counts. Going from 1 to 0, the level is held at -1 (IsUnpinning) while sources are
		/// unpinned, OnUnpinning runs and the view is maintained, and finally it is reset to 0.
		/// </summary>
		private void ChangePinning(bool started)
		{
			var wasPinned = this.IsPinned;
			if (started)
				this.Pinning._level++;
			else
				this.Pinning._level--;
			if (this.IsPinned == wasPinned)
				return;

			var unpinning = !this.IsPinned;
			if (unpinning)
				this.Pinning._level = -1;
			try
			{
				foreach (var source in this.SourcesToPin())
					source.ChangePinning(started);
				if (unpinning)
				{
					this.OnUnpinning();
					this.Owner.Maintain(false);
				}
				else
					this.OnPinning();
			}
			finally
			{
				if (unpinning)
					this.Pinning._level = 0;
			}
		}

		/// <summary>
		/// The returned disposable undoes exactly one pin.
		/// </summary>
		internal IDisposable Pin()
		{
			this.ChangePinning(true);
			return Disposable.Create(() => this.ChangePinning(false));
		}

		internal virtual void OnPinning()
		{
		}

		/// <summary>
		/// The owner is told before the Unpinning handlers run.
		/// </summary>
		internal virtual void OnUnpinning()
		{
			this.Owner.OnRowUnpinning(this);
			var handler = this.Unpinning;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		internal event EventHandler Unpinning;
		#endregion
	}
	#endregion

	[DebuggerDisplay("{Item}", Type = "ViewRow")]
	internal abstract class ViewRow<T> : ViewRow
	{
		internal ViewImpl<T> Owner
		{ get { return (ViewImpl<T>)base.Owner; } }

		[DoNotObfuscate]
		public T Item
		{
			get { return (T)ValueInternal; }
			set { ValueInternal = value; }
		}

		internal bool ItemIs(T item)
		{
			// Compares items with the default equality comparer for T.
			return EqualityComparer<T>.Default.Equals(this.Item, item);
		}

		internal ViewRow(T item, ViewImpl<T> owner)
			: base(owner, item)
		{ }

		internal static System.Reflection.PropertyInfo ItemPropertyInfo = typeof(ViewRow<T>).GetProperty("Item", typeof(T));
		/// <summary>
		/// A parameter named "row" of type ViewRow&lt;T&gt; and the access to its Item, for
		/// building expression trees over rows.
		/// </summary>
		internal static readonly System.Linq.Expressions.ParameterExpression Parameter = System.Linq.Expressions.Expression.Parameter(typeof(ViewRow<T>), "row");
		internal static readonly System.Linq.Expressions.Expression ItemProperty = System.Linq.Expressions.Expression.Property(Parameter, ItemPropertyInfo);

#region OnPropertyChanged
		private static string GetPropertyName(RowChange<T> change)
		{
			// Gives a null name, meaning all properties, when the change does not carry a property
			// descriptor.
			var prop = change.AdditonalInfo as PropertyDescriptor;
			if (prop == null)
				return null;
			return prop.Name;
		}

		internal void OnPropertyChanged(RowChange<T> change)
		{
			OnPropertyChanged(GetPropertyName(change));
		}
#endregion
	}

	internal class RowPinningState
	{
		/// <summary>
		/// Above zero means pinned, below zero means an unpin is in progress, and zero means idle.
		/// </summary>
		internal int _level;

		internal bool IsPinned { get { return _level > 0; } }

		internal bool IsUnpinning { get { return _level < 0; } }

		public RowPinningState Clone()
		{
			return new RowPinningState { _level = this._level };
		}

		public static RowPinningState Default = new RowPinningState();
	}
}
