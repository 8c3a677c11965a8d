/*
 * Holds the navigator's item list and display settings. It raises PropertyChanged for Orientation,
 * ImageList and ConfirmDelete, and under the name "Items" for any change to the item list. The
 * constructor fills the list with the default layout by calling Populate.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using C1.Win.Input.DbNavigator.Items;
using C1.Win.Input.DbNavigator.Localization;

namespace C1.Win.Input.DbNavigator.Model
{
    internal class NavModel : INavModel
    {
        #region fields

        private NavItemsCollection _items;
        private Orientation _orientation;
        private ImageList _imageList;
        /// <summary>
        /// Starts as true, while the other settings start at their type defaults.
        /// </summary>
        private bool _confirmDelete = true;

        #endregion

        #region ctor

        public NavModel()
        {
            _items = new NavItemsCollection(this);
            // Hooked before Populate, so the initial fill already passes through this handler,
            // though no PropertyChanged subscriber can exist yet.
            _items.ListChanged += OnItemsListChanged;
            Populate();
        }

        #endregion

        #region public

        public NavItemsCollection Items { get { return _items; } }

        public Orientation Orientation
        {
            get { return _orientation; }
            set { SetProperty(ref _orientation, value); }
        }

        public ImageList ImageList
        {
            get { return _imageList; }
            set { SetProperty(ref _imageList, value); }
        }

        public bool ConfirmDelete
        {
            get { return _confirmDelete; }
            set { SetProperty(ref _confirmDelete, value); }
        }

        public void Populate()
        {
            // Replaces any current items with the default fifteen-item layout. It has
            // first/previous buttons, editor and label, next/last, add/delete, then
            // apply/cancel/refresh, with separators between the groups.
            Items.Clear();
            Items.Add(new NavFirstButton());
            Items.Add(new NavPrevButton());
            Items.Add(new NavSeparator());
            Items.Add(new NavEditor());
            Items.Add(new NavLabel());
            Items.Add(new NavSeparator());
            Items.Add(new NavNextButton());
            Items.Add(new NavLastButton());
            Items.Add(new NavSeparator());
            Items.Add(new NavAddButton());
            Items.Add(new NavDeleteButton());
            Items.Add(new NavSeparator());
            Items.Add(new NavApplyButton());
            Items.Add(new NavCancelButton());
            Items.Add(new NavRefreshButton());
        }

        #endregion

        #region private

        private void OnItemsListChanged(Object sender, ListChangedEventArgs e)
        {            
            OnPropertyChanged(new PropertyChangedEventArgs("Items"));
        }

        #endregion

        #region events

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }

        protected void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // CallerMemberName supplies the calling property's name, so this throws only when an
            // empty or null name is passed explicitly.
            if (string.IsNullOrEmpty(propertyName))
                throw new ArgumentException(Strings.Errors.EmptyPropertyName, "propertyName");

            // Object.Equals compares boxed values, so assigning the current Orientation or
            // ConfirmDelete value raises nothing. Two nulls are also treated as equal.
            if (!Object.Equals(field, value)) {
                field = value;
                OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaches only the list handler; the items are neither cleared nor disposed here.
                _items.ListChanged -= OnItemsListChanged;
            }
        }

        #endregion
    }
}
