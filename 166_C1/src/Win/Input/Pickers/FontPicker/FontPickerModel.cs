/*
 * Holds the font picker's selected family and steps it through the helper's name list, which it
 * shares rather than copies, with wrap-around at both ends. The selection only ever takes a name
 * from that list, and each accepted change raises PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace C1.Win.Input.Pickers.FontPicker
{
    internal class FontPickerModel : IFontPickerModel, INotifyPropertyChanged
    {
        private List<string> _installedFonts;
        /// <summary>
        /// Count taken at construction; the stepping methods use it for wrap-around.
        /// </summary>
        private int _fontsCount;

        private string _SelectedFontFamily = "";

        public FontPickerModel(FontHelper fontHelper)
        {
            _installedFonts = fontHelper.InstalledFonts;
            _fontsCount = _installedFonts.Count;
        }

        public string SelectedFontFamily
        {
            get
            {
                return _SelectedFontFamily;
            }
            set
            {
                // Unknown names are ignored with no event. The lookup ignores case and stores the
                // list's spelling, so setting "arial" while "Arial" is selected stores "Arial"
                // again and still raises the event.
                if (_SelectedFontFamily != value)
                {
                    int index = IndexOfFontFamilyName(value);
                    if (index > -1)
                    {
                        _SelectedFontFamily = _installedFonts[index];
                        OnPropertyChanged(nameof(SelectedFontFamily));
                    }
                }
            }
        }

        public void SelectNextFont()
        {
            int index = _installedFonts.IndexOf(SelectedFontFamily);
            // Wraps from the last entry to the first: with entries empty, Arial and Consolas,
            // stepping on from Consolas selects the empty entry.
            if (index < _fontsCount - 1)
            {
                SelectedFontFamily = _installedFonts[index + 1];
            }
            else
            {
                SelectedFontFamily = _installedFonts[0];
            }
        }

        public void SelectPrevFont()
        {
            int index = _installedFonts.IndexOf(SelectedFontFamily);
            // Wraps from the first entry to the last.
            if (index == 0)
            {
                SelectedFontFamily = _installedFonts[_fontsCount - 1];
            }
            else
            {
                SelectedFontFamily = _installedFonts[index - 1];
            }
        }

        public int IndexOfFontFamilyName(string value)
        {
            // Case-insensitive invariant match; returns -1 when nothing matches.
            return _installedFonts.FindIndex(s => s.Equals(value, StringComparison.InvariantCultureIgnoreCase));
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
