/*
 * Runs MDX text against the engine's ADOMD connection. The three public entry points differ only
 * in the delegate they pass to Execute, which checks the query, builds a command on the provider's
 * connection and runs the delegate while holding the provider's SyncRoot, so calls on one engine
 * run one at a time.
 */
using Microsoft.AnalysisServices.AdomdClient;
using System.Data;
using System;
using C1.Olap;

namespace C1.Olap.SSAS
{
    static class MdxCommand
    {
        public static IDataReader ExecuteReader(C1OlapEngine provider, string query)
        {
            return (IDataReader) Execute(provider, query, command => command.ExecuteReader());
        }
        public static CellSet ExecuteCellSet(C1OlapEngine provider, string query)
        {
            return (CellSet) Execute(provider, query, command => command.ExecuteCellSet());
        }
        public static void ExecuteStatement(C1OlapEngine provider, string query)
        {
            Execute(provider, query, command =>
                                         {
                                             // A statement has no result, so the delegate returns
                                             // null.
                                             command.Execute();
                                             return null;
                                         });
        }
        private static object Execute(C1OlapEngine provider, string query, ExecuteDelegate execute)
        {
            // An empty query string is rejected here just like a null one.
            if (string.IsNullOrEmpty(query))
            {
                throw new ArgumentNullException("query");
            }

            var command = new AdomdCommand();
            command.CommandText = query;
            command.Connection = provider._connection;
            lock (provider.SyncRoot)
            {
                return execute(command);
            }
        }

        private delegate object ExecuteDelegate(AdomdCommand command);
    }
}
