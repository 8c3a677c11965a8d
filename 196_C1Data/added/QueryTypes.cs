// Core query types of C1.Data that no part holds, written from their callers (QueryResult, RemoteQuery,
// EntityRemoteQuery, ClientQuery, the client table's fetchers and the client views).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using C1.Data.ClientDb;
using C1.LiveLinq;

namespace C1.Data
{
    /// <summary>
    /// State of a query result. Pending, Loading and Running name the one state of a result that has not finished.
    /// </summary>
    internal enum QueryResultState
    {
        Pending,
        Success,
        Failed,
        Canceled,
        Loading = Pending,
        Running = Pending,
    }

    /// <summary>Receives the finished result of a remote query.</summary>
    internal delegate void QueryCallback<T>(IQueryResult<T> result);

    /// <summary>The result of a query that may finish later.</summary>
    internal interface IQueryResult<T>
    {
        QueryResultState State { get; }
        ReadOnlyCollection<T> Items { get; }
        int TotalItemCount { get; }
        Exception Error { get; }
        IEnumerable<ValidationResult> ValidationErrors { get; }
        /// <summary>Runs at once when the result has already finished.</summary>
        event Action Finished;
        void Cancel();
    }

    /// <summary>A query against the server; every operator returns a new query.</summary>
    internal interface IRemoteQuery<T>
    {
        bool IncludeTotalCount { get; set; }
        void Execute(QueryCallback<T> callback, out Action cancel);
        IRemoteQuery<T> Where(Expression<Func<T, bool>> predicate);
        IRemoteQuery<T> Include(string path);
        IRemoteQuery<T> OrderBy<TKey>(Expression<Func<T, TKey>> keySelector, bool ascending, bool useThenBy);
        IRemoteQuery<T> Skip(int count);
        IRemoteQuery<T> Take(int count);
    }

    /// <summary>A sort key that orders both a server query and items in memory.</summary>
    internal interface IRemoteQueryOrderKey<T> : IKeyComponent<T>
    {
        IRemoteQuery<T> OrderBy(IRemoteQuery<T> query, bool useThenBy);
    }

    internal static class RemoteQueryOrderKeyExtensions
    {
        /// <summary>Compares items by the key in its direction (an order key is a LiveLinq OrderKey).</summary>
        public static IComparer<T> CreateComparer<T>(this IRemoteQueryOrderKey<T> key, CultureInfo locale)
        {
            return ((OrderKey<T>)key).CreateComparer(locale);
        }
    }

    /// <summary>A filter in two forms: an expression for the server and a test for items in memory.</summary>
    internal interface IItemFilter<T>
    {
        Expression<Func<T, bool>> Expression { get; }
        bool PassesFilter(T item);
    }

    /// <summary>The kind of a client view operator.</summary>
    internal enum ClientViewOperatorType
    {
        Root,
        Predicate,
        Filter,
        Include,
        Paging,
        ProgressiveLoading,
    }

    /// <summary>Untyped access to a client view.</summary>
    internal interface IClientView
    {
        ClientTable Table { get; }
        bool IsLoaded { get; }
        event EventHandler<ClientViewLoadedEventArgs> Loaded;
        void Load();
        IClientView Include(string path);
        IDisposable Bind(Action<SourceChangeEventArgs<object>> handler);
        ICollectionView CreateCollectionView();
    }

    /// <summary>A view that loads its items in portions of LoadSize.</summary>
    internal interface IProgressiveView
    {
        int LoadSize { get; set; }
    }
}
