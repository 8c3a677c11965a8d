using System;
using System.Collections.ObjectModel;
using C1.Win.Document;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Provides an indexed collection of their report specific 
    /// properties with members accessible by a string name or zero-based integer index.
    /// </summary>
    public class ReportParameterCollection : ParameterCollection
    {
        #region Properties

        /// <summary>
        /// Nesting counter: notifications are suppressed while any BeginUpdate is unmatched. Calls
        /// must be paired, or notifications stay off, or a negative count turns them off too.
        /// </summary>
        private int _updateCounter = 0;

        private bool Updating
        {
            get { return _updateCounter != 0; }
        }
        #endregion
        #region Implementation
        internal void OnCollectionChanged()
        {
            if (Updating)
            {
                return;
            }

            var rpt = Report;
            if (rpt != null)
            {
                rpt.OnReportDefinitionChanged();
            }
        }

        internal void BeginUpdate()
        {
            _updateCounter++;
        }

        internal void EndUpdate()
        {
            _updateCounter--;
        }

        /// <summary>
        /// Clears without notifying the report; the update bracket swallows the ClearItems
        /// notification.
        /// </summary>
        internal void ClearInt()
        {
            BeginUpdate();
            Clear();
            EndUpdate();
        }
        #endregion
        #region Collection overrides

        /// <summary>
        /// Removes all the parameters from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            // Every mutation notifies the report after the base change has been applied, so
            // handlers see the new contents.
            base.ClearItems();
            OnCollectionChanged();
        }

        /// <summary>
        /// Inserts a parameter to the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted. </param>
        /// <param name="item">The parameter to insert. </param>
        protected override void InsertItem(int index, Parameter item)
        {
            base.InsertItem(index, item);
            OnCollectionChanged();
        }

        /// <summary>
        /// Removes the parameter at the specified index of the collection.               
        /// </summary>        
        /// <param name="index">The zero-based index of the parameter to remove. </param>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            OnCollectionChanged();
        }
        /// <summary>
        /// Replaces the parameter at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the parameter item to replace.</param>
        /// <param name="item">The new value for the parameter item at the specified index. </param>
        protected override void SetItem(int index, Parameter item)
        {
            base.SetItem(index, item);
            OnCollectionChanged();
        }
        #endregion
        #region Object model

        /// <summary>
        /// Gets the report that owns this parameters collection.
        /// </summary>
        public C1FlexReport Report
        {
            get
            {
                return Owner as C1FlexReport;
            }
        }
        /// <summary>
        /// Gets a report parameter at the specified index.
        /// </summary>
        public new ReportParameter this[int index]
        {
            // Throws InvalidCastException if an item is a plain Parameter rather than a
            // ReportParameter.
            get { return (ReportParameter)((Collection<Parameter>)this)[index]; }
            set { ((Collection<Parameter>)this)[index] = value; }
        }

        /// <summary>
        /// Gets a report parameter by its name.
        /// </summary>
        public new ReportParameter this[string name]
        {
            get { return (ReportParameter)base[name]; }
        }

        #endregion
    }
}
