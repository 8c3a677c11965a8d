/*
 * A scrollable panel of button items that keeps at most one selected item. Selection is shown by
 * setting IsPressed on the selected item. Each added item's Pressed event routes through
 * OnItemSelected to the SelectedElement setter, and that setter raises SelectionChanged.
 * FinalizeUI runs once: it unsubscribes every item and disposes the styles.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using C1.Framework;
using C1.Win.Input.Styles;
using C1.Win.Themes;
using SmartAssembly.Attributes;

namespace C1.Win.Input.Pickers
{
    [ObfuscateControlFlow]
    [ExcludeFromCodeCoverage]
    internal abstract class SelectableListElement<T> : ScrollBarPanel, ISelctableList<T>, IStyledElement, IFinalized where T: ButtonBaseElement
    {
        #region Fields
        private T _selected;
        #endregion

        #region Public methods
        /// <summary>
        /// Reselecting the same reference does nothing and raises no event. Otherwise the old item
        /// is unpressed and the new one pressed; null clears the selection.
        /// </summary>
        protected void SelectItem(T element, bool riseEvent)
        {
            if (ReferenceEquals(_selected, element))
            {
                return;
            }
            if (_selected != null)
            {
                _selected.IsPressed = false;
            }
            _selected = element;
            if (_selected != null)
            {
                _selected.IsPressed = true;
            }
            if (riseEvent)
            {
                OnSelectionChanged(this, EventArgs.Empty);
            }
        }

        protected virtual void Subscribe(T item)
        {
            item.Pressed += OnItemSelected;
        }

        protected virtual void Unsubscribe(T item)
        {
            item.Pressed -= OnItemSelected;
        }

        protected void OnSelectionChanged(object sender, EventArgs e)
        {
            // The sender is always this list, not the sender that was passed in.
            SelectionChanged?.Invoke(this, e);
        }

        protected void OnItemSelected(object sender, EventArgs e)
        {
            // The sender must be a T, which holds for items subscribed through Subscribe.
            SelectedElement = (T)sender;
        }
        #endregion

        #region Public members
        #region ISelctableList
        public event EventHandler SelectionChanged;

        /// <summary>
        /// The getter gives -1 when nothing is selected. The setter ignores out-of-range values, so
        /// assigning -1 does not clear the selection.
        /// </summary>
        public int SelectedIndex
        {
            get => Items.IndexOf(SelectedElement);
            set
            {
                if (value >= 0 && value < Items.Count)
                {
                    SelectedElement = Items[value];
                }
            }
        }

        public T SelectedElement
        {
            get
            {
                return _selected;
            }
            set
            {
                SelectItem(value, true);
            }
        }

        /// <summary>
        /// Duplicate items are ignored. A new item is added to Items, to the content children and
        /// to the Pressed subscription, in that order.
        /// </summary>
        public void AddItemElement(T item)
        {
            if (!Items.Contains(item))
            {
                Items.Add(item);
                ContentElement.Children.Add(item);
                Subscribe(item);
            }
        }

        public void ScrollToSelectedItem()
        {
            ScrollablePanel.ScrollIntoView(SelectedElement);
        }

        #endregion
        #endregion

        #region Overridden members
        protected IList<T> Items { get; private set; } = new List<T>();
        protected virtual ButtonStyles GetItemStyle(BaseStyle style)
        {
            return style as ButtonStyles;
        }

        #region IStyledElement       
        public virtual void ApplyStyle(BaseStyle style, int dpi)
        {
            ButtonStyles itemStyle = GetItemStyle(style);
            // The same item style is applied to every item.
            Items.ForEach(e => e.ApplyStyle(itemStyle, dpi));
        }
        Style IStyledElement.Style { get => base.Style; set => base.Style = value; }
        #endregion

        #region IFinalized
        public bool IsFinalized { get; private set; }
        /// <summary>
        /// The IsFinalized guard makes repeat calls no-ops. The base finalization runs before items
        /// are unsubscribed and styles are disposed.
        /// </summary>
        protected override void FinalizeUI()
        {
            if (!IsFinalized)
            {
                IsFinalized = true;
                base.FinalizeUI();
                Items.ForEach(Unsubscribe);
                this.DisposeStyles();
            }
        }
        #endregion
        #endregion
    }
}
