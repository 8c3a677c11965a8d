using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Represents a collection of calculated custom <see cref="CalculatedField"/>s.
    /// </summary>
    public class CalculatedFieldCollection : ReportNamedCollection<CalculatedField>
    {
        #region ** ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="CalculatedFieldCollection"/> class.
        /// </summary>
        /// <param name="owner">Owner object.</param>
        internal CalculatedFieldCollection(DataSource owner)
        {
            // Assigned through base.Owner because the Owner shown here is a read-only property
            // that hides it.
            base.Owner = owner;
        }

        #endregion

        #region ** events
        /// <summary>
        /// Inserts the specified item.
        /// </summary>
        /// <param name="index">The index to insert the item at.</param>
        /// <param name="item">The item to be inserted into the collection.</param>
        protected override void InsertItem(int index, CalculatedField item)
        {
            // Every insert, removal and replacement changes the set of calculated fields, so the
            // owner's cached data is discarded after the base collection has changed. This relies
            // on Owner being non-null.
            base.InsertItem(index, item);
            Owner.ResetCachedData();
        }

        /// <summary>
        /// Removes the item at the specified index.
        /// </summary>
        /// <param name="index">The index of the item to be removed.</param>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            Owner.ResetCachedData();
        }

        /// <summary>
        /// Sets the item at the specified index.
        /// </summary>
        /// <param name="index">The index of the item to be set.</param>
        /// <param name="item">The item to be set.</param>
        protected override void SetItem(int index, CalculatedField item)
        {
            base.SetItem(index, item);
            Owner.ResetCachedData();
        }
        #endregion

        #region ** properties

        /// <summary>
        /// Gets the owner <see cref="DataSource"/> object.
        /// </summary>
        [Browsable(false)]
        public new DataSource Owner
        {
            get
            {
                return (DataSource)base.Owner;
            }
        }

        /// <summary>
        /// Gets the parent <see cref="C1FlexReport"/> instance.
        /// </summary>
        [Browsable(false)]
        public override C1FlexReport Report
        {
            get
            {
                // Without an owning data source there is no report.
                if (Owner != null)
                {
                    return Owner.ParentReport;
                }
                return null;
            }
        }
        #endregion
    }
}
