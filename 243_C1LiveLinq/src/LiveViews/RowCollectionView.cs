/*
 * Presents a live view's rows as a collection view, routing add, cancel, commit, remove and clear
 * through the rows and the root operation. ViewRowCollection<T> creates its RowCollectionView<T>
 * on first use and rebuilds it after a change if data-member properties were requested. During
 * AddNew, the view takes the first Add change as the pending new item, and a Remove of that item
 * clears it. Sorting may use a supplied comparer factory, and currency moves match rows first by
 * instance, then by underlying value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using C1.LiveLinq.Utils.DataBinding;
using SmartAssembly.Attributes;

namespace C1.LiveLinq.LiveViews
{
	[DoNotObfuscate]
	internal class ViewRowCollection<T> : ViewRowCollection
	{
		internal readonly ViewFrontEnd<T> FrontEnd;

		internal ViewImpl<T> RootOp
		{
			get { return FrontEnd.RootOp; }
		}

		internal ViewRowCollection( ViewFrontEnd<T> frontEnd )
			: base( frontEnd.RootOp )
		{
			FrontEnd = frontEnd;
			((INotifyCollectionChanged) SortDescriptions).CollectionChanged += ( s, e ) => _sortWasApplied = true;
			// Runs after FrontEnd is assigned, because building the collection view reads the
			// front end and its root operation.
			Construct();
		}

		public override C1.LiveLinq.Indexing.IndexCollection<ViewRow> Indexes
		{
			get { return FrontEnd.RowIndexes; }
		}

		private RowCollectionView<T> _collectionView;
		private RowCollectionView<T> CollectionView
		{
			// Created once, on first access, so an override of CreateCollectionView runs at most
			// once per instance.
			get { return _collectionView ?? (_collectionView = CreateCollectionView()); }
		}

		private void Construct()
		{
			CollectionView.Changed += ( s, e ) =>
			{
				if ( _dataMemberPropertiesRequested )
				{
					// The flag is cleared before Rebuild, so a Changed event raised by the rebuild
					// itself does not trigger a second rebuild.
					_dataMemberPropertiesRequested = false;
					Rebuild();
				}
			};
		}

		[DoNotObfuscate]
		internal virtual RowCollectionView<T> CreateCollectionView()
		{
			return new RowCollectionView<T>( this );
		}

		internal override C1CollectionView<ViewRow> _rows
		{
			get { return CollectionView; }
		}

		internal override void Rebuild()
		{
			CollectionView.Rebuild( false );
		}
	}

	public class ViewRowAddingEventArgs : EventArgs
	{
		public ViewRow Row { get; private set; }

		internal ViewRowAddingEventArgs( ViewRow row )
		{
			Argument.NotNull( row, "row" );
			Row = row;
		}
	}

	[DoNotObfuscate]
	internal class RowCollectionView<T> : C1CollectionView<ViewRow>
	{
		internal override System.Type ItemType { get { return typeof(T); } }

		private ViewRowCollection<T> _rows;

		public RowCollectionView( ViewRowCollection<T> rows )
			: base( rows.FrontEnd.UntypedObservableRootOp, rows )
		{
			_rows = rows;

			// When the wrapper asks for it, a new view starts with the first row current.
			if ( rows.RootOp.Wrapper.MoveToFirstOnReset )
			{
				MoveCurrentToFirst();
			}
		}

		private bool _isAddingNew;
		private bool _addedListener;

		/// <summary>
		/// While a refresh is deferred, source changes are not applied one by one.
		/// </summary>
		protected override bool ShouldProcessSourceChanges { get { return !IsRefreshDeferred; } }

		internal override SourceChangeEventArgs<ViewRow> CreateModificationEventArgs( ViewRow item, int ordinal, SourceChangeEventArgs<ViewRow> sourceArgs )
		{
			if ( sourceArgs == null )
				return base.CreateModificationEventArgs( item, ordinal, sourceArgs );

			// A non-null sourceArgs must be a RowChangeEventArgs, or this cast throws; the new
			// args carry over OriginalChange so listeners still see the triggering change.
			var source = (RowChange<T>.RowChangeEventArgs<ViewRow>)sourceArgs;
			return new RowChange<T>.RowChangeEventArgs<ViewRow>( item, SourceChangeType.Modify, ordinal, source.OriginalChange );
		}

		internal override void OnSourceChanged( object sender, SourceChangeEventArgs<ViewRow> e )
		{
			// Handle this change after AddingNew, not before
			if ( e.ChangeType == SourceChangeType.Add && _isAddingNew && CurrentAddItem == null )
			{
				// Only the first Add during AddNewCore becomes the add item; it is appended to
				// _items directly and the base handler is skipped, so the row stays at the end
				// instead of being placed by sort or filter.
				CurrentAddItem = e.Item;
				_items.Add( e.Item );
				return;
			}

			// When CancelNew turns in a Remove change, make sure we forget about it
			if ( e.ChangeType == SourceChangeType.Remove && CurrentAddItem == e.Item )
			{
				CurrentAddItem = null;
			}

			base.OnSourceChanged( sender, e );
		}

		protected override object GetPropertyValue( object item, string propertyName )
		{
			// Brings the rows up to date before any property value is read.
			_rows.Maintain();

			var viewRow = item as ViewRow;
			if ( viewRow != null )
			{
				var pd = viewRow.PublicProperties[ propertyName ];
				// An unknown property name yields null instead of throwing.
				if ( pd == null ) return null;
				return viewRow[ pd ];
			}
			return base.GetPropertyValue( item, propertyName );
		}

		public Func<SortDescription, IComparer<ViewRow>> ComparerFactory { get; set; }

		protected override IComparer<ViewRow> CreateComparer( SortDescription sortDescription )
		{
			if ( ComparerFactory != null )
			{
				var comparer = ComparerFactory( sortDescription );
				// A null from the factory falls back to the base comparer.
				if ( comparer != null )
					return comparer;
			}
			return base.CreateComparer( sortDescription );
		}

		public override bool CanAddNew
		{
			get { return _rows.AllowNew; }
		}

		public override object AddNew()
		{
			return (ViewRow) base.AddNew();
		}

		protected override void AddNewCore()
		{
			_isAddingNew = true;
			// The flag covers only the CreateRow call; finally clears it even if CreateRow throws.
			try
			{
				CurrentAddItem = null;
				_rows.CreateRow();
			}
			finally
			{
				_isAddingNew = false;
			}
		}

		public override void CancelNew()
		{
			ViewRow row = (ViewRow) CurrentAddItem;
			// Detached rows are not deleted again; the Remove change from Delete reaches
			// OnSourceChanged, which also clears the add item.
			if ( row != null && row.RowStateInternal != ViewRowState.Detached )
			{
				row.Delete();
			}
			CurrentAddItem = null;
		}

		public override void CommitNew()
		{
			ViewRow row = (ViewRow) CurrentAddItem;
			if ( row != null )
			{
				row.EndEdit();
			}
			CurrentAddItem = null;
		}	
		
		public override bool CanRemove
		{
			get { return _rows.AllowRemove; }
		}

		public override void RemoveAt( int index )
		{
			VerifyRefreshNotDeferred();
			// The row is deleted rather than removed from _items here; the list changes when the
			// resulting source change is processed.
			_items[ index ].Delete();
		}

		private class RowCurrencyManager : CurrencyManager<ViewRow>
		{
			public RowCurrencyManager( IList<ViewRow> list )
				: base( list )
			{
			}

			public override bool MoveCurrentTo( object item )
			{
				var row = item as ViewRow;
				if ( row == null )
					return MoveCurrentToPosition( -1 );
				var newPos = _list.IndexOf( row );
				if ( newPos < 0 )
				{
					// Fallback for a different instance over the same value; when nothing matches,
					// the negative index goes to MoveCurrentToPosition.
					newPos = _list.IndexOf( r => Equals( r.ValueInternal, row.ValueInternal ) );
				}
				return MoveCurrentToPosition( newPos );
			}
		}
		protected override CurrencyManager<ViewRow> CreateCurrencyManager()
		{
			return new RowCurrencyManager( _items );
		}

		public override ReadOnlyObservableCollection<object> Groups
		{
			get
			{
				if ( ! _addedListener )
				{
					// Registered only once per view, the first time Groups is read.
					_rows.RootOp.Listeners.Add( "ICollectionView.Groups" );
					_addedListener = true;
				}
				return base.Groups;
			}
		}

		public override void Clear()
		{
			VerifyRefreshNotDeferred();
			// Clearing is refused while an add or an edit is pending.
			if ( IsAddingNew || IsEditingItem )
				throw new InvalidOperationException();

			_rows.RootOp.Clear();
		}
	}

	internal class PropertyDescriptorGroupDescription : GroupDescription
	{
		public PropertyDescriptor Property { get; private set; }
		public PropertyDescriptorGroupDescription( PropertyDescriptor property )
		{
			Argument.NotNull( property, "property" );
			Property = property;
		}

		public override object GroupNameFromItem( object item, int level, System.Globalization.CultureInfo culture )
		{
			// A null item gets a null group name.
			if ( item == null ) return null;
			return Property.GetValue( item );
		}
	}
}
