using System;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Framework;
using C1.Win.C1Ribbon.Design;
using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Represents a collection of <see cref="RibbonItem"/> objects.
    /// </summary>
	[Editor("C1.Win.C1Ribbon.Design.RibbonItemCollectionEditor, C1.Win.C1Ribbon", typeof(UITypeEditor))]
	[ListBindable(false)]
	public class RibbonItemCollection : RibbonItemCollectionBase
	{
		internal RibbonItemCollection(IRibbonItem owner, ItemListType listType)
            : base(owner, listType)
		{
		}

        /// <summary>
        /// Gets or sets a <see cref="RibbonItem"/> item from the <see cref="RibbonItemCollection"/> by its index.
        /// </summary>
		public new RibbonItem this[int index]
		{
			get
			{
				return (RibbonItem)this.InnerList[index];
			}
			set
			{
				this.List[index] = value;
			}
		}

        /// <summary>
        /// Gets a <see cref="RibbonItem"/> by its name.
        /// </summary>
        public new RibbonItem this[string name]
        {
            get
            {
                // Searches nested containers as well, so the item returned may not be a direct
                // child of this collection.
                RibbonItem item = this.GetItemByName(name);
                if (item == null)
                {
                    throw new ArgumentOutOfRangeException(string.Format(Strings.MiscStrings.RibbonItemNotFound, name));
                }

                return item;
            }
        }

        /// <summary>
        /// Retrieves the index in the collection of the object that matches the specified text.
        /// </summary>
        /// <param name="text"><see cref="T:System.String"/> that represent the text of the element to retrieve.</param>
        /// <returns>The zero-based index of the element. This is a value between zero and the number of elements in the collection minus 1.
        /// <para>If the element does not occur in the collection, the value -1 is returned.</para></returns>
        public int IndexOf(string text)
        {
            for (int i = 0; i < this.InnerList.Count; i++)
            {
                // Only RibbonButton entries are matched by Text; other item kinds are never found
                // here.
                RibbonButton item = this.InnerList[i] as RibbonButton;
                if (item != null && item.Text == text)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Adds a <see cref="RibbonButton"/> element to the collection.
        /// </summary>
        /// <param name="text">String that is the value of the <see cref="RibbonButton.Text"/> property.</param>
        /// <returns>An <see cref="RibbonItem"/> object.</returns>
        public RibbonItem Add(string text)
        {
            // Add(string) always creates a RibbonButton, which is why the text lookups match
            // buttons only.
            var item = new RibbonButton(text);
            this.List.Add(item);
            return item;
        }

        /// <summary>
        /// Removes a <see cref="RibbonItem"/> element from the collection.
        /// </summary>
        /// <param name="text">Represents the text of the item that you want to remove.</param>
        public void Remove(string text)
        {
            int index = this.IndexOf(text);
            if (index >= 0)
            {
                // Removes only the first button with matching text; when there is no match,
                // nothing happens.
                this.RemoveAt(index);
            }
        }
	}
}
