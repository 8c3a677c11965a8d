/*
 * Carries one typed character to handlers; Char can be replaced and Handled starts false.
 */
using System;

namespace BELVIVAN.DxToolkit
{
  internal class DxKeyCharEventArgs : EventArgs
  {
    char _char;
    bool _handled = false;

    internal DxKeyCharEventArgs(char c)
    {
      _char = c;
    }

    public char Char { get { return _char; } set { _char = value; } }

    public bool Handled { get { return _handled; } set { _handled = value; } }
  }
}
