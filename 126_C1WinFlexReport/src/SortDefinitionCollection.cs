namespace C1.Win.FlexReport
{
    /// <summary>
    /// Represents the collection of <see cref="SortDefinition"/> objects in the <see cref="DataSource"/> object.
    /// </summary>
    public class SortDefinitionCollection : ReportOwnedCollection<SortDefinition>
    {
        internal SortDefinitionCollection(DataSource owner)
        {
            ((C1.Win.C1Document.IOwnedObject)this).Owner = owner;
        }

        /// <summary>
        /// Entries whose expression is null or empty do not count, so a collection holding only
        /// such entries is treated as unsorted.
        /// </summary>
        internal bool IsSortingSpecified()
        {
            foreach (SortDefinition item in this)
            {
                if (!string.IsNullOrEmpty(item.Expression))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the owner <see cref="DataSource"/>.
        /// </summary>
        public DataSource Owner
        {
            get { return (DataSource)base.Owner; }
        }

        /// <summary>
        /// Gets the owner <see cref="C1FlexReport"/>.
        /// </summary>
        public override C1FlexReport Report
        {
            get
            {
                // Null when there is no owning data source or it has no report, and
                // SortDefinition.ParentReport passes this on.
                return Owner != null ? Owner.ParentReport : null;
            }
        }
    }
}
