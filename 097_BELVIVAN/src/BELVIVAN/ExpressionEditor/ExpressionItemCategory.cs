using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using C1.ExpressionEditor.Engine;

namespace BELVIVAN.ExpressionEditor
{
    /// <summary>
    /// Represents the category of expression items.
    /// </summary>
    public class ExpressionItemCategory : INotifyPropertyChanged, IDisposable
    {
        string _text;
        ObservableCollection<ExpressionItem> _items;

        #region ** implementation of interface INotifyPropertyChanged

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="name"> The name of property.</param>
        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        #endregion

        /// <summary>
        /// Leaves Text and Items null and Type at its default.
        /// </summary>
        internal ExpressionItemCategory()
        {
            SubCategories = new ObservableCollection<ExpressionItemCategory>();
            SubCategories.CollectionChanged += SubCategories_CollectionChanged;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExpressionItemCategory"/> class.
        /// </summary>
        /// <param name="text">The category name.</param>
        /// <param name="type">The category type.</param>
        public ExpressionItemCategory(string text, CategoryType type)
        {
            Text = text;
            Type = type;
            SubCategories = new ObservableCollection<ExpressionItemCategory>();
            SubCategories.CollectionChanged += SubCategories_CollectionChanged;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExpressionItemCategory"/> class.
        /// </summary>
        /// <param name="text">The category name.</param>
        /// <param name="type">The category type.</param>
        /// <param name="items">The items.</param>
        public ExpressionItemCategory(string text, CategoryType type, ObservableCollection<ExpressionItem> items)
        {
            Text = text;
            Type = type;
            // Stored by reference, so later changes to this collection are seen through Items.
            Items = items;
            SubCategories = new ObservableCollection<ExpressionItemCategory>();
            SubCategories.CollectionChanged += SubCategories_CollectionChanged;
        }

        /// <summary>
        /// Gets type of current category.
        /// </summary>
        public CategoryType Type { get; private set; }

        /// <summary>
        /// Gets or sets the name of category.
        /// </summary>
        public string Text
        {
            get { return _text; }
            set
            {
                // Compares by string value, so setting the same text raises nothing.
                if (value != _text)
                {
                    _text = value;
                    OnPropertyChanged("Text");
                }
            }
        }

        /// <summary>
        /// Gets the list with subcategories, if presentation.
        /// </summary>
        public ObservableCollection<ExpressionItemCategory> SubCategories { get; private set; }

        /// <summary>
        /// Gets the collection of items that pertain to this category.
        /// </summary>
        public ObservableCollection<ExpressionItem> Items
        {
            get { return _items; }
            internal set
            {
                // Compares by reference: a different collection with the same items still raises
                // "Items".
                if (value != _items)
                {
                    _items = value;
                    OnPropertyChanged("Items");
                }
            }
        }

        /// <summary>
        /// Any add, remove, replace or reset in the child list is reported as a change of the whole
        /// SubCategories property.
        /// </summary>
        void SubCategories_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("SubCategories");
        }

        /// <summary>
        /// Releases the subcategories of this category.
        /// </summary>
        /// <param name="disposing">True when called from <see cref="Dispose()"/>.</param>
        protected virtual void Dispose(bool disposing)
        {
            // SubCategories is null after disposal, and a second call does nothing because of the
            // null check.
            if (disposing && SubCategories != null)
            {
                SubCategories.CollectionChanged -= SubCategories_CollectionChanged;
                SubCategories = null;
            }
        }

        /// <summary>
        /// Releases the resources used by this category.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The class has no finalizer. This call matters only to a derived class that adds one.
            GC.SuppressFinalize(this);
        }
    }


}
