using System;
using BELVIVAN.Document;
using BELVIVAN.Document.Serialization;

namespace BELVIVAN.Report
{
    /// <summary>
    /// Represents collection of report parameters.
    /// </summary>
    public class ReportParameterCollection : ParameterCollection
    {
        /// <summary>
        /// Notifications are suppressed while the counter is nonzero; BeginUpdate and EndUpdate
        /// calls must be balanced.
        /// </summary>
        private int _updateCounter;
        private bool Updating { get { return _updateCounter != 0; } }

        internal void OnCollectionChanged()
        {
            if (Updating)
                return;
            var tmp = Report;
            // Nothing is raised when the collection has no owning report.
            if (Report != null)
                Report.OnReportDefinitionChanged();
        }

        internal void BeginUpdate()
        {
            _updateCounter++;
        }

        internal void EndUpdate()
        {
            _updateCounter--;
        }

        // simple clear without notification
        internal void ClearInt()
        {
            // Clear runs ClearItems, whose notification is muted by the counter.
            BeginUpdate();
            Clear();
            EndUpdate();
        }

        #region overrides
        /// <summary>
        /// See <see cref="System.Collections.ObjectModel.Collection{T}.ClearItems"/>.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            OnCollectionChanged();
        }

        /// <summary>
        /// See <see cref="System.Collections.ObjectModel.Collection{T}.InsertItem"/>.
        /// </summary>
        protected override void InsertItem(int index, Parameter item)
        {
            base.InsertItem(index, item);
            OnCollectionChanged();
        }

        /// <summary>
        /// See <see cref="System.Collections.ObjectModel.Collection{T}.RemoveItem"/>.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            OnCollectionChanged();
        }

        /// <summary>
        /// See <see cref="System.Collections.ObjectModel.Collection{T}.SetItem"/>.
        /// </summary>
        protected override void SetItem(int index, Parameter item)
        {
            base.SetItem(index, item);
            OnCollectionChanged();
        }
        #endregion

        #region Object model
        /// <summary>
        /// Gets report object which contains this collection.
        /// </summary>
        public FlexReport Report { get { return this.Owner as FlexReport; } }

        /// <summary>
        /// Gets the element at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        new public ReportParameter this[int index]
        {
            get 
            { 
                return (ReportParameter)base[index]; 
            }
            set
            {
                base[index] = value;
            }
        }
        /// <summary>
        /// Gets the named parameter from this collection.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        new public ReportParameter this[string name]
        { 
            get 
            { 
                return (ReportParameter)base[name]; 
            } 
        }
        #endregion
    }
}
