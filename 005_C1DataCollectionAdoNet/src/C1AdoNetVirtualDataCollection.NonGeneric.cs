using System;
using System.Collections.Generic;
using System.Data.Common;

namespace C1.DataCollection.AdoNet
{
    /// <summary>
    /// Type less (dynamic object) external data based C1VirtualDataCollection
    /// </summary>
    public class C1AdoNetVirtualDataCollection : C1AdoNetVirtualDataCollection<object>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1AdoNetVirtualDataCollection"/>.
        /// </summary>
        public C1AdoNetVirtualDataCollection(DbConnection connection,
            string tableName,
            IEnumerable<string> fields = null,
            int maxParallelRequests = 4,
            int maxActiveRequests = 4,
            TimeSpan? requestDelay = null) :
            base(connection, tableName, fields, maxParallelRequests, maxActiveRequests, requestDelay)
        {
        }

        private Type ItemType { get; set; }

        /// <summary>
        /// Gets ItemType.
        /// </summary>
        public override Type GetItemType()
        {
            return ItemType ?? typeof(object);
        }

        /// <summary>
        /// Sets ItemType, if not already set.
        /// </summary>
        protected override void DetermineItemType(DbDataReader dataReader)
        {
            if (ItemType == null)
                ItemType = Helper.CreateItemType(dataReader);
        }
    }
}
