using System.Collections;

namespace C1.Win.Layout
{
    /// <summary>
    /// Represents a DashboardItem of the C1DashboardLayout control, and serves as 
    /// a placeholder for the content of an <see cref="ItemContainer"/> instance.
    /// </summary>
    public class DashboardItem
    {
        #region Private members
        /// <summary>
        /// Read and written on its own only while no Layout is attached.
        /// </summary>
        private string _id;
        #endregion

        #region Ctors
        /// <summary>
        /// Creates a new DashboardItem.
        /// </summary>
        /// <param name="layout"></param>
        /// <param name="itemContainer">Contains a reference to the <see cref="ItemContainer"/> instance linked to this item.</param>
        /// <param name="id">Identifies this item, and the <see cref="ItemContainer"/> instance. Can be null.</param>
        /// <param name="items">Contains content cells if this item contains an <see cref="ItemContainer"/>.</param>
        public DashboardItem(ILayout layout, object itemContainer, string id, IList items)
        {
            // Layout and ItemContainer must be set before Id, because the Id setter passes the
            // value to Layout.SetId for this ItemContainer.
            Layout = layout;
            ItemContainer = itemContainer;
            Id = id;
            Items = items;
        }

        /// <summary>
        /// This constructor leaves Layout null, so Id reads and writes only the local field.
        /// </summary>
        internal DashboardItem()
        {
        }
        #endregion

        #region Internal properties
        internal ILayout Layout { get; private set; }
        #endregion

        #region Public properties
        /// <summary>
        /// Identifies this item, and the <see cref="ItemContainer"/> instance linked to this item.
        /// </summary>
        public string Id
        {
            // With a Layout, every read asks the layout, so the result can differ from _id.
            get
            {
                return Layout == null ? _id : Layout.GetId(ItemContainer);
            }
            set
            {
                // The local copy is kept even when a layout also receives the value.
                _id = value;
                Layout?.SetId(ItemContainer, value);
            }
        }
        
        /// <summary>
        /// Contains a reference to the <see cref="ItemContainer"/> instance linked to this item.
        /// </summary>
        public virtual object ItemContainer { get; private set; }

        /// <summary>
        /// Not used. Provided so as to DashboardItem can be implicitly used as the parent of 
        /// a <see cref="BaseLayout"/> when defined as a LayoutCollection in an ItemContainer instance.
        /// </summary>
        public virtual IList Items { get; internal set; }

        /// <summary>
        /// The value of the header caption of an ItemContainer instance.
        /// </summary>
        public virtual string Caption { get; set; }

        /// <summary>
        /// Indicates whether the linked ItemContainer instance is currently maximized in the DashboardLayout control.
        /// </summary>
        public virtual bool IsMaximized { get; private set; }

        /// <summary>
        /// Indicates whether the linked ItemContainer instance is currently hidden in the DashboardLayout control.
        /// </summary>
        public virtual bool IsHidden { get; private set; }
        #endregion
    }
}
