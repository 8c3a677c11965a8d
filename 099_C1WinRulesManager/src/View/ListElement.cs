/*
 * Keeps a column of child elements, tracks the current one by index and exposes that child's value
 * as the list's Value. Items added through Add are subscribed, so their ValueChanged selects them.
 * Selecting a different item changes CurrentIndex, which raises the list's ValueChanged with the
 * new current item as sender. Clear and Dispose unsubscribe every item and reset the selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Win.RulesManager.View
{
    internal class ListElement<T> : BaseColumnPanel, IListElement<T>, IValuableElement<T>, IStyledElement, IDisposable
    {
        /// <summary>
        /// -1 means no current item; any out-of-range index is stored as -1.
        /// </summary>
        private int _currentIndex = -1;

        public event EventHandler ValueChanged;

        public ListElement()
        {
            Style = new C1.Framework.Style();
        }

        public IValuableElement<T> CurrentElement
        {
            get
            {
                if (CurrentIndex >= 0 && CurrentIndex < Children.Count)
                {
                    // A current child that isn't an IValuableElement<T> reads as null.
                    return Children[CurrentIndex] as IValuableElement<T>;
                }

                return null;
            }
            set
            {
                // A value that isn't among Children gives IndexOf -1, which clears the selection.
                CurrentIndex = Children.IndexOf(value);
            }
        }

        public int CurrentIndex
        {
            get { return _currentIndex; }
            set
            {
                // Example: with 3 children, setting 5 or -2 both store -1; setting the index
                // already held raises nothing.
                if (value < 0 || value >= Children.Count)
                {
                    value = -1;
                }

                if (_currentIndex != value)
                {
                    _currentIndex = value;

                    OnValueChanged(CurrentElement);
                }
            }
        }

        public T Value
        {
            get
            {
                var current = CurrentElement;

                return current != null ? current.Value : default(T);
            }
            set
            {
                var current = CurrentElement;

                // Nothing changes when the current item already holds an equal value or when no
                // child matches. The loop doesn't stop at a match, so with duplicate values the
                // last matching child becomes current.
                if (current == null || !object.Equals(current.Value, value))
                {
                    for (int i = 0; i < Children.Count; i++)
                    {
                        if (Children[i] is IValuableElement<T> item && object.Equals(item.Value, value))
                        {
                            CurrentIndex = i;
                        }
                    }
                }
            }
        }

        public void Add(IStyledElement element)
        {
            Children.Add(element);

            if (element is IValuableElement<T> item)
            {
                AttachToItem(item);
            }
        }

        public void AddRange(IEnumerable<IStyledElement> elements)
        {
            foreach (var item in elements)
            {
                Add(item);
            }
        }

        public void Clear()
        {
            foreach (var child in Children)
            {
                if (child is IValuableElement<T> item)
                {
                    DetachFromItem(item);
                }
            }

            Children.Clear();
            // The field is reset directly, so clearing raises no ValueChanged.
            _currentIndex = -1;
        }

        public override void ApplyStyle(C1.Win.RulesManager.Styles.RulesManagerStyles theme)
        {
            base.ApplyStyle(theme);

            if (theme != null)
            {
                Style.ChildSpacing = new System.Drawing.Size(0, 0);
            }
        }

        protected override C1.Win.Themes.BaseC1FrameworkStyle GetBaseStyle(Styles.RulesManagerStyles theme)
        {
            return theme?.DropDowns.List;
        }

        private void OnItemSelected(object s, EventArgs e)
        {
            var current = CurrentElement;
            var selected = s as IValuableElement<T>;

            // Clicking the item that is already current still raises ValueChanged. Clicking
            // another item goes through CurrentElement and CurrentIndex, which raise it once.
            if (current == s)
            {
                OnValueChanged(selected);
            }
            else
            {
                CurrentElement = selected;
            }
        }

        private void OnValueChanged(IValuableElement<T> item)
        {
            // The sender is the item, not this list, and it is null when the selection was
            // cleared.
            ValueChanged?.Invoke(item, EventArgs.Empty);
        }

        private void AttachToItem(IValuableElement<T> item)
        {
            item.ValueChanged += OnItemSelected;
        }

        private void DetachFromItem(IValuableElement<T> item)
        {
            item.ValueChanged -= OnItemSelected;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Clear();
            }
        }

        #region IStyledElement interface implementation
        C1.Framework.Style IStyledElement.Style => Style;
        bool IStyledElement.Enabled { get => Enabled; set => Enabled = value; }
        bool IStyledElement.Visible { get => Visible; set => Visible = value; }
        #endregion IStyledElement interface implementation
    }
}
