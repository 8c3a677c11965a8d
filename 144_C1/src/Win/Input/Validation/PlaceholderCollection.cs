using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using C1.Win.Input.Localization;

namespace C1.Win.Input.Validation
{
	/// <summary>
	/// Represents a collection of the <see cref="CustomPlaceholder"/> objects.
	/// </summary>
	[
	 ListBindable(false)
    ]
	public class PlaceholderCollection : ObservableCollection<CustomPlaceholder>
	{
		#region Constants
		private readonly string _reservedChars;
		#endregion

		#region Ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="PlaceholderCollection"/> class.
		/// </summary>
		/// <param name="reservedChars">Reserved characters.</param>
		public PlaceholderCollection(string reservedChars)
		{
			_reservedChars = reservedChars;
		}
		#endregion

        /// <summary>
        /// Adds the specified placeholders to the collection.
        /// </summary>
        /// <param name="c">Placeholders to add.</param>
        public void AddRange(CustomPlaceholder[] c)
        {
            // A null or empty array is ignored, so no Add notification is raised for it.
            if (c is not { Length: > 0 }) return;
            // Every item is checked before any is stored, so a rejected item leaves the collection
            // unchanged. Duplicates within the array itself are not caught here, because Contains
            // only looks at items already stored.
            c.ToList().ForEach((x) =>
            {
                CheckItemBeforeAdding(x);
            });
            c.ToList().ForEach((x) =>
            {
                // Writing to Items directly bypasses InsertItem, so items are neither checked
                // twice nor announced one by one.
                Items.Add(x);
            });
            // A single Add notification carries the whole array, instead of one notification per
            // item.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, c));
        }

        #region Methods
        /// <summary>
        /// Checks whether the placeholder can be added to the collection.
        /// </summary>
        /// <param name="placeHolder">Placeholder to check.</param>
        public void CheckItemBeforeAdding(CustomPlaceholder placeHolder)
        {
            // The '\0' char means no placeholder was set and is always rejected.
            if (placeHolder.Placeholder != '\0')
            {
                // The reserved string is given to the constructor. A null value there makes this
                // line throw for any placeholder other than '\0'.
                if (_reservedChars.IndexOf(placeHolder.Placeholder) != -1)
				{
					throw new ArgumentException(
						string.Format(
							CultureInfo.CurrentCulture, 
							Strings.ExceptionMessages.ReservedPlaceholder,
							placeHolder.Placeholder));
				}

                // Placeholders are matched by char only, so two items with the same char but
                // different LookupChars still count as duplicates.
                if (Contains(placeHolder.Placeholder))
                    throw new Exception(
                        Strings.ExceptionMessages.DuplicatePlaceholder);

                // A placeholder with nothing to look up can never match input, so it is refused.
                if (string.IsNullOrEmpty(placeHolder.LookupChars))
				{
					throw new Exception(Strings.ExceptionMessages.LookupCharsWanted);
				}
            }
            else
            {
                throw new ArgumentException(Strings.ExceptionMessages.EmptyPlaceholder);
            }
        }
        /// <summary>
		/// Indicates whether this collection contains the item with specified placeholder.
		/// </summary>
		/// <param name="placeholder">Placeholder char.</param>
		/// <returns>True if the collection contains the item; False otherwise.</returns>
		public bool Contains(char placeholder)
		{
			foreach (CustomPlaceholder c in Items)
			{
				if (c.Placeholder == placeholder)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Indexes of the item with the specified placeholder in this collection.
		/// </summary>
		/// <param name="placeholder">Placeholder char.</param>
		/// <returns>The index.</returns>
		public int IndexOf(char placeholder)
		{
			for (int index = 0; index < Items.Count; index++)
			{
				if (Items[index].Placeholder == placeholder)
				{
					return index;
				}
			}
			return -1;
		}

		/// <summary>
		/// Removes the item with the specified placeholder from the collection.
		/// </summary>
		/// <param name="placeholder">Placeholder char.</param>
		public void Remove(char placeholder)
		{
			for (var i = 0; i < Items.Count; i++)
			{
				if (Items[i].Placeholder == placeholder)
				{
					// Only the first match is removed. Going through RemoveAt raises the usual
					// Remove notification.
					RemoveAt(i);
					break;
				}
			}
		}

		/// <summary>
		/// Retrieves the item with the specified placeholder from the collection.
		/// </summary>
		/// <param name="placeholder">Placeholder char.</param>
		/// <returns>Item.</returns>
		public CustomPlaceholder GetItem(char placeholder)
		{
			foreach (CustomPlaceholder c in Items)
			{
				if (c.Placeholder == placeholder)
				{
					return c;
				}
			}
			// A missing placeholder gives null rather than an exception.
			return null;
		}
        #endregion

        #region ObservableCollection overridden

        /// <summary>
        /// Inserts the CustomPlaceholder to the collection.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="item">Item.</param>
        protected override void InsertItem(int index, CustomPlaceholder item)
        {
			// Add and Insert both pass through here, so every single-item addition gets the same
			// checks as AddRange.
			CheckItemBeforeAdding(item);
            base.InsertItem(index, item);
        }
		#endregion
	}
}
