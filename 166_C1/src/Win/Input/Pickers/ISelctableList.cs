using System;

namespace C1.Win.Input.Pickers {
  /// <summary>
  /// Interface to control list of selectable items.
  /// </summary>
  internal interface ISelctableList {
    /// <summary>
    /// Raised when SelectedIndex changes.
    /// </summary>
    event EventHandler SelectionChanged;
    int SelectedIndex { get; set; }
  }

  /// <summary>
  /// Generic version of <see cref="ISelctableList"/> interface.
  /// </summary>
  internal interface ISelctableList<T> : ISelctableList where T : ButtonBaseElement {
    /// <summary>
    /// Typed access to the selected element and to item insertion.
    /// </summary>
    T SelectedElement { get; set; }
    void AddItemElement(T item);

    /// <summary>
    /// Scrolls so the selected item is visible.
    /// </summary>
    void ScrollToSelectedItem();
  }
}
