namespace BELVIVAN.Report
{
    /// <summary>
    /// Base class for all DataHandler classes based on the DataSource class.
    /// </summary>
    internal abstract class DataSourceBasedDataHandler : DataHandler
    {
        /// <summary>
        /// The data source is the only owner reference kept; Report requires it to be non-null.
        /// </summary>
        public DataSourceBasedDataHandler(DataSource dataSource)
        {
            _dataSource = dataSource;
        }

        #region Owner references

        /// <summary>
        /// Gets a reference to the owning <see cref="DataSource"/>.
        /// </summary>
        public DataSource DataSource
        {
            get { return _dataSource; }
        }

        /// <summary>
        /// Gets a reference to the owning <see cref="FlexReport"/>.
        /// </summary>
        public FlexReport Report
        {
            // Read through the data source on every access, so it always follows the data source's
            // current ParentReport.
            get { return _dataSource.ParentReport; }
        }

        #endregion

        #region Private data

        private DataSource _dataSource;

        #endregion // Private data
    }
}
