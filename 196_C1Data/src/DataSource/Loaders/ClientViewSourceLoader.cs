/*
 * Defines the base loader contract. Parameters is a snapshot of paging, filter, sort and include
 * settings, and LoadedDataBase is the base for the object handed to the onLoaded callback. The
 * non-generic Load dispatches to the generic LoadCore for the base view's item type.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using C1.LiveLinq.LiveViews;
using System.ComponentModel;
using C1.Data.ClientDb;
using System.Collections.Generic;
using System.Globalization;
using SmartAssembly.Attributes;
using C1.LiveLinq;

namespace C1.Data.DataSource.Loaders
{
	abstract class ClientViewSourceLoader
	{
		/// <summary>
		/// The constructor copies every sequence into a read-only list and clones each filter
		/// descriptor, so later edits to the caller's collections or descriptors do not reach these
		/// parameters. The constructor leaves IgnoreCache false; it is set afterwards.
		/// </summary>
		internal class Parameters
		{
			public bool IgnoreCache;
			public readonly View BaseView;
			public readonly int PageSize, PageIndex, InitialPosition, LoadSize;
            public bool MoveToFirstOnLoad;
            public readonly ReadOnlyCollection<string> Include;
            public readonly ReadOnlyCollection<FilterDescriptor> FilterDescriptors;
			public readonly FilterDescriptorLogicalOperator FilterOperator;
            public readonly ReadOnlyCollection<SortDescription> SortDescriptions;

			public CultureInfo Culture { get; private set; }

			/// <summary>
			/// Null when BaseView is not an IClientView; otherwise the table behind that view.
			/// </summary>
			public ClientTable Cache
			{
				get
				{
					var table = BaseView as IClientView;
					if (table == null)
                    {
                        return null;
                    }
                    return table.Table;
				}
			}

			internal static FilterDescriptor Clone(FilterDescriptor descriptor)
			{
				return new FilterDescriptor() 
				{ 
					PropertyPath = descriptor.PropertyPath, 
					Operator = descriptor.Operator, 
					IsCaseSensitive = descriptor.IsCaseSensitive, 
					Value = descriptor.Value,
					IgnoredValue = descriptor.IgnoredValue 
				};
			}

			public Parameters(View baseView, int pageSize, int pageIndex, int loadSize, int initialPos, 
				IEnumerable<string> include, IEnumerable<FilterDescriptor> filters, 
                FilterDescriptorLogicalOperator filterOp, 
                IEnumerable<SortDescription> sorts, 
				bool moveToFirstOnLoad, CultureInfo culture)
			{
				BaseView = baseView;
                PageIndex = pageIndex;
				PageSize = pageSize;
				LoadSize = loadSize;
				InitialPosition = initialPos;
				Culture = culture;
				Include = include.ToList().AsReadOnly();
				// Clone copies the five descriptor properties, but the Value object itself is
				// shared, not copied.
				FilterDescriptors = filters.Select(f => Clone(f)).ToList().AsReadOnly();
				FilterOperator = filterOp;
				SortDescriptions = sorts.ToList().AsReadOnly();
				MoveToFirstOnLoad = moveToFirstOnLoad;
			}
		}

		/// <summary>
		/// Holds the parameters and items of a load. SetMoveToFirstOnLoad does nothing unless a
		/// subclass overrides it.
		/// </summary>
		protected abstract class LoadedDataBase : IClientViewSourceData
		{
			private ICollectionView _items;
			private Parameters _parameters;

			public ICollectionView Items 
			{
				get { return _items; }
			}

			public Parameters LoaderParameters
			{
				get { return _parameters; }
			}

			public LoadedDataBase(Parameters parameters, ICollectionView items)
			{
				_parameters = parameters;
				_items = items;
			}

			public virtual void SetMoveToFirstOnLoad(bool value)
			{
			}

			public abstract void SetLoadSize(int value);
		}

		[DoNotObfuscate]
		public abstract IDisposable LoadCore<T>(ClientView<T> view, Parameters parameters, 
			Action<IClientViewSourceData> onLoaded, Action<ClientViewLoadedEventArgs> onLoadedCompletely, 
			out ClientView<T> clientView, out ClientViewSourceException error);

        public IDisposable Load(Parameters parameters, Action<IClientViewSourceData> onLoaded, Action<ClientViewLoadedEventArgs> onLoadedCompletely, 
            out View clientView, out ClientViewSourceException error) 
		{

            // LoadCore is found by name and closed over BaseView.ItemType, so renaming it breaks
            // this lookup.
            var method = GetType().GetMethod("LoadCore").MakeGenericMethod(parameters
				.BaseView.ItemType);

			object[] args = new object[] 
				{
					parameters.BaseView, parameters, onLoaded, onLoadedCompletely, null, null 
				};

			// Invoke writes out arguments back into the array, so slots 4 and 5 hold the view and
			// the error after the call.
			var result = (IDisposable)method.Invoke(this, args);
			clientView = (View)args[4];
			error = (ClientViewSourceException)args[5];
			return result;
        }
	}
}
