using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.ComponentModel;
using C1.Win.Schedule.Localization;
using C1.Schedule;
using System.Drawing.Design;

namespace C1.Win.Schedule
{
    /// <summary>
    /// Represents single group item.
    /// </summary>
    public class ScheduleGroupItem
    {
        private C1Schedule _scheduler;
        private BaseObject _owner;
        private bool _isSelected;
        private bool _isChecked = true;

        private bool _isDefaultPalette = true;
        private Color _palette = Color.Empty;

        internal ScheduleGroupItem(C1Schedule scheduler, BaseObject owner)
        {
            _scheduler = scheduler;
            _owner = owner;
            if (_owner != null)
            {
                Name = _owner.Text;
                DisplayName = _owner.MenuCaption;
            }
            else
            {
                Name = DisplayName = _scheduler.EmptyGroupName;
            }
            // Falls back to Name when the owner has no menu caption, so ToString never returns an
            // empty caption while Name has text.
            if (string.IsNullOrEmpty(DisplayName))
            {
                DisplayName = Name;
            }
            // _isChecked already starts as true, so this assignment takes no action and never
            // calls UpdateVisibleGroups during construction.
            IsChecked = true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ScheduleGroupItem"/> is selected.
        /// </summary>
        /// <value>
        /// <c>true</c> if selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            internal set
            {
                // Only the true transition clears the previous selection; setting false just
                // clears this flag and leaves Scheduler.SelectedGroupItem pointing at this item.
                if (_isSelected != value)
                {
                    _isSelected = value;
                    if (_isSelected)
                    {
                        // Deselecting the old item first keeps at most one group item selected
                        // across the scheduler.
                        if (Scheduler.SelectedGroupItem != null)
                        {
                            Scheduler.SelectedGroupItem.IsSelected = false;
                        }
                        Scheduler.SelectedGroupItem = this;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the scheduler.
        /// </summary>
        /// <value>
        /// The scheduler.
        /// </value>
        public C1Schedule Scheduler
        {
            get
            {
                return _scheduler;
            }
        }

        /// <summary>
        /// Gets the owner of the group item.
        /// </summary>
        /// <value>
        /// The owner of the group item.
        /// </value>
        public BaseObject Owner
        {
            get
            {
                return _owner;
            }
        }

        /// <summary>
        /// Gets the name of the group item.
        /// </summary>
        /// <value>
        /// The name of the group item.
        /// </value>
        public string Name
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets/sets the display name of the group item.
        /// </summary>
        /// <value>
        /// The display name of the group item.
        /// </value>
        public string DisplayName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/sets the color of the group item.
        /// </summary>
        /// <value>
        /// The color of the group item.
        /// </value>
        public Color PaletteColor
        {
            get
            {
                // The palette is recomputed on every read, so a theme change or a change to the
                // owner's colour shows up without any notification.
                InvalidatePalette();
                return _palette;
            }
            set
            {
                if (_palette != value)
                {
                    _palette = value;
                    // An explicit colour survives recomputation only while it is one of the
                    // current theme's palette key colours; otherwise InvalidatePalette replaces
                    // it.
                    _isDefaultPalette = false;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="ScheduleGroupItem"/> is checked.
        /// </summary>
        /// <value>
        /// <c>true</c> if checked; otherwise, <c>false</c>.
        /// </value>
        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                if (_isChecked != value)
                {
                    _isChecked = value;
                    // Visible groups are a page of checked group items, at most GroupPageSize
                    // long.
                    ScheduleGroupItemCollection vgi = _scheduler.VisibleGroupItems;
                    if (_isChecked)
                    {
                        ScheduleGroupItemCollection gi = _scheduler.GroupItems;
                        int index = gi.IndexOf(this);
                        // Checking an item forces a visible-page rebuild when the page has room or
                        // the item's index falls inside the visible range. When vgi is empty,
                        // vgi[0] is null, IndexOf returns -1, and the second test is always true.
                        if (vgi.Count < _scheduler.GroupPageSize
                            || index >= gi.IndexOf(vgi[0])
                            || index < gi.IndexOf(vgi[vgi.Count - 1]))
                        {
                            _scheduler.UpdateVisibleGroups(0, null);
                        }
                    }
                    else
                    {
                        // An unchecked item that is not on the current page does not change what
                        // is shown, so no rebuild is needed.
                        if (vgi.Contains(this))
                        {
                            _scheduler.UpdateVisibleGroups(0, null);
                        }
                    }
                    // Runs after every change in check state, because the number of checked items
                    // affects whether paging is possible.
                    _scheduler.UpdateCanNavigate();
                }
            }
        }

        /// <summary>
        /// Allows to associate an object with the group item.
        /// </summary>
        public object Tag
        {
            get;
            set;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            return DisplayName;
        }

        internal void Dispose()
        {
            if (_owner != null)
            {
                _owner = null;
            }
            _scheduler = null;
        }

        private void InvalidatePalette()
        {
            // Recomputes only when no colour is set or the stored colour is not in the current
            // theme's palettes.
            if (_palette.IsEmpty || !Scheduler.Theme.Palettes.Contains(_palette))
            {
                if (_owner != null)
                {
                    Color color = _owner.Color;
                    // An owner colour that is empty or transparent gives no hue to match, so the
                    // default index-based palette is used.
                    if (!PlatformIndependenceHelper.IsEmptyColor(color) && color != Color.Transparent) 
                    {
                        int r = color.R;
                        int g = color.G;
                        int b = color.B;
                        // A negative resMin marks "no candidate yet", so the first palette always
                        // wins the first comparison.
                        long resMin = -1000;
                        Color resColor = Color.Empty;
                        foreach (UI.Palette p in Scheduler.Theme.Palettes)
                        {
                            Color keyColor = p.KeyColor;
                            // Squared RGB distance, with no square root needed for ordering.
                            // Example: owner (200,0,0) against key (180,10,0) gives 400+100+0 =
                            // 500. On a tie, the earlier palette is kept.
                            long res = ((r - keyColor.R) * (r - keyColor.R) + (g - keyColor.G) * (g - keyColor.G) + (b - keyColor.B) * (b - keyColor.B));
                            if (resMin < 0 || res < resMin)
                            {
                                resMin = res;
                                resColor = keyColor;
                            }
                        }
                        // With an empty palette list, resColor stays Color.Empty and the next read
                        // repeats the search.
                        _palette = resColor;
                        _isDefaultPalette = false;
                        return;
                    }
                }
                _isDefaultPalette = true;
            }
            if (_isDefaultPalette)
            {
                // Default colours cycle through the theme palettes by position in GroupItems.
                int index = Scheduler.GroupItems.IndexOf(this);
                // When the empty group item is hidden, positions are shifted down by one so the
                // first visible group gets palette 0. This assumes the empty item sits at index 0.
                if (index > 0 && !Scheduler.ShowEmptyGroupItem)
                {
                    index--;
                }
                // Example: 7 palettes and an index of 9 give palette 2. Zero palettes would throw
                // here.
                index %= Scheduler.Theme.Palettes.Count;
                _palette = Scheduler.Theme.Palettes[index].KeyColor;
            }
        }
    }

    /// <summary>
    /// Represents a collection of <see cref="ScheduleGroupItem"/> objects.
    /// </summary>
    public class ScheduleGroupItemCollection : C1ObservableCollection<ScheduleGroupItem>
    {
        /// <summary>
        /// Gets the group item with the specified index, or <c>null</c> if an index is outside collection's bounds.
        /// </summary>
        /// <value>
        /// The <see cref="ScheduleGroupItem"/>, or <c>null</c> if <paramref name="index"/> is less than zero or  greater than <see cref="Collection{T}.Count"/>.
        /// </value>
        /// <param name="index">The index.</param>
        public new ScheduleGroupItem this[int index]
        {
            get
            {
                // Out-of-range indexes return null instead of throwing, which IsChecked relies on
                // when the visible collection is empty.
                if (index >= 0 && index < Count)
                {
                    return base[index];
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the <see cref="ScheduleGroupItem"/> object with the specified owner object.
        /// </summary>
        /// <value>
        /// The <see cref="ScheduleGroupItem"/>, of <c>null</c> if such an item does not exist in this collection.
        /// </value>
        /// <param name="owner">The owner of the item.</param>
        public ScheduleGroupItem this[object owner]
        {
            get
            {
                // This is a linear search by reference equality on Owner, and the first match
                // wins. Passing null finds the empty group item.
                foreach (ScheduleGroupItem gi in Items)
                {
                    if (gi.Owner == owner)
                    {
                        return gi;
                    }
                }
                return null;
            }
        }
    }
}
