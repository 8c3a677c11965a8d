/*
 * Members shared by pickers: text alignment with its change event, and spinning up or down.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.Input.Pickers {
  internal interface IPickerBase {
    event EventHandler TextAlignChanged;
    HorizontalAlignment TextAlign { get; set; }
    void SpinUp();
    void SpinDown();
  }
}
