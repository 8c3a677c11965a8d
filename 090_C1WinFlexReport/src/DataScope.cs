/*
 * Defines the scopes that aggregate functions evaluate against. An abstract base holds a parent
 * link and a per-scope cache of computed values, and four concrete scopes differ only in where
 * their source, name and data handler come from. The data-source scope forwards all three to its
 * handler and that handler's data source. The report scope uses the report and its main handler.
 * The group scope picks a handler type by whether its node has subgroups. The handler scope
 * returns exactly what its constructor was given. Parent can only be assigned inside the assembly,
 * which lets scopes be linked into a chain.
 */
using System.Collections.Generic;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Data scope of an expression.
    /// </summary>
    /// <remarks>
    /// Data scope can be supplied to the functions supporting 
    /// aggregations like <see cref="Functions.Sum"/>.
    /// </remarks>
    public abstract class DataScope
    {
        private DataScope _parent;
        /// <summary>
        /// Values are keyed by arbitrary objects and kept for the lifetime of the scope; nothing
        /// here ever removes an entry.
        /// </summary>
        private Dictionary<object, object> _cachedValues = new Dictionary<object, object>();

        internal bool TryGetCachedValue(object key, out object value)
        {
            return _cachedValues.TryGetValue(key, out value);
        }

        internal void AddCachedValue(object key, object value)
        {
            // Dictionary.Add throws on a key already present and on a null key, so each key can be
            // stored only once per scope; TryGetCachedValue lets a caller check first.
            _cachedValues.Add(key, value);
        }

        /// <summary>
        /// Gets the source object that holds the data.
        /// </summary>
        public abstract object Source { get; }
        /// <summary>
        /// Gets the name of this data scope.
        /// </summary>
        public abstract string Name { get; }
        /// <summary>
        /// Gets the data handler that can be used to get the
        /// aggregated data.
        /// </summary>
        public abstract DataHandler DataHandler { get; }
        /// <summary>
        /// Gets the parent data scope.
        /// </summary>
        public DataScope Parent 
        { 
            get
            {
                return _parent;
            }
            
            internal set 
            {
                _parent = value;
            }
        }
    }

    internal class DataSourceDataScope : DataScope
    {
        private DataSourceBasedDataHandler _dataHandler;

        public DataSourceDataScope(DataSourceBasedDataHandler dataHandler)
        {
            _dataHandler = dataHandler;
        }

        public override object Source 
        { 
            get 
            { 
                return _dataHandler.DataSource; 
            } 
        }

        public override string Name 
        { 
            get 
            { 
                // Read from the data source on every access rather than stored, so a renamed
                // source is reflected here.
                return _dataHandler.DataSource.Name; 
            } 
        }

        public override DataHandler DataHandler 
        { 
            get 
            { 
                return _dataHandler; 
            } 
        }
    }

    internal class ReportDataScope : DataScope
    {
        /// <summary>
        /// Every report scope reports this same fixed name, unlike the other scopes whose names
        /// come from their source or caller.
        /// </summary>
        public const string c_Name = "Report";
        private C1FlexReport _report;

        public ReportDataScope(C1FlexReport report)
        {
            _report = report;
        }

        public override object Source
        { 
            get 
            { 
                return _report; 
            } 
        }

        public override string Name 
        { 
            get 
            { 
                return c_Name; 
            } 
        }

        public override DataHandler DataHandler 
        { 
            get 
            { 
                // Fetched on every access, so it returns the report's current main handler rather
                // than one captured at construction.
                return _report.MainDataHandler; 
            } 
        }
    }

    internal class GroupDataScope : DataScope
    {
        private object _source;
        private string _name;
        private GroupNode _groupNode;
        private DataHandler _dataHandler;

        /// <summary>
        /// The handler is built once here and never replaced, so later changes to the node's list
        /// type are not picked up.
        /// </summary>
        public GroupDataScope(object source, string name, GroupNode groupNode, DataHandler baseDataHandler)
        {
            _source = source;
            _name = name;
            _groupNode = groupNode;
            // A node with subgroups must expose a GroupNodeList, and one without must expose a
            // BookmarkList; a list of the other type makes the cast throw. Either handler wraps
            // baseDataHandler.
            if (groupNode.HasSubGroups)
            {
                _dataHandler = new GroupNodeListDataHandler((GroupNodeList)groupNode.List,
                    baseDataHandler);
            }
            else
            {
                _dataHandler = new BookmarkListDataHandler((BookmarkList)groupNode.List,
                    baseDataHandler);
            }
        }

        public override object Source 
        { 
            get 
            { 
                return _source; 
            } 
        }

        public override string Name 
        { 
            get 
            { 
                return _name; 
            } 
        }

        public override DataHandler DataHandler 
        { 
            get 
            { 
                return _dataHandler; 
            } 
        }

        public GroupNode GroupNode 
        { 
            get 
            { 
                return _groupNode; 
            } 
        }
    }

    internal class DataHandlerDataScope : DataScope
    {
        private DataHandler _dataHandler;
        private string _name;
        private object _source;

        public DataHandlerDataScope(DataHandler dataHandler, object source, string name)
        {
            _dataHandler = dataHandler;
            _source = source;
            _name = name;
        }

        public override object Source
        { 
            get 
            { 
                return _source; 
            } 
        }

        public override string Name 
        { 
            get 
            { 
                return _name; 
            } 
        }

        public override DataHandler DataHandler 
        { 
            get 
            { 
                return _dataHandler; 
            } 
        }
    }
}
