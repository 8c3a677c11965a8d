/*
 * Holds the color picker's state and keeps Color within the AllowTransparent and AllowEmpty rules.
 * It raises PropertyChanged only when a value actually changes. Changing either flag re-runs the
 * color setter, so the stored color is coerced again under the new rules. Text is converted both
 * ways: TextToColor parses text through ColorHelper and the caption, and ColorToText formats by
 * Format. SelectPrevColor and SelectNextColor step through ColorHelper's web and system lists as
 * one loop.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace C1.Win.Input.Pickers.ColorPicker
{
    internal class ColorPickerModel : IColorPickerModel, INotifyPropertyChanged
    {
        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Private fields

        private bool _allowTransparent = true;
        private bool _allowEmpty = false;
        /// <summary>
        /// The initial Transparent value is valid under the initial flags, where transparent is
        /// allowed and empty is not.
        /// </summary>
        private Color _color = Color.Transparent;
        private string _emptyColorCaption = String.Empty;
        private ColorFormatType _format = ColorFormatType.Default;

        #endregion

        #region IColorPickerModel members

        public bool AllowTransparent
        {
            get
            {
                return _allowTransparent;
            }
            set
            {
                if (_allowTransparent != value)
                {
                    _allowTransparent = value;
                    // Re-validation runs before the flag's own notification, so a coerced color
                    // raises "Color" before "AllowTransparent".
                    UpdateColor();
                    OnPropertyChanged("AllowTransparent");
                }
            }
        }

        public bool AllowEmpty
        {
            get
            {
                return _allowEmpty;
            }
            set
            {
                if (_allowEmpty != value)
                {
                    _allowEmpty = value;
                    UpdateColor();
                    OnPropertyChanged("AllowEmpty");
                }
            }
        }

        public Color Color
        {
            get
            {
                return _color;
            }
            set
            {
                // Every incoming value is coerced first. A change is then detected with
                // Object.Equals, which compares a Color's name state as well as its ARGB value, so
                // the named Red and an unnamed color with the same ARGB value count as different.
                Color currentColor = CheckColor(value);

                if (!Object.Equals(_color, currentColor))
                {
                    _color = currentColor;
                    OnPropertyChanged("Color");
                }
            }
        }

        public string EmptyColorCaption
        {
            get
            {
                return _emptyColorCaption;
            }
            set
            {
                if (_emptyColorCaption != value)
                {
                    _emptyColorCaption = value;
                    OnPropertyChanged("EmptyColorCaption");
                }
            }
        }

        public ColorFormatType Format
        {
            get
            {
                return _format;
            }
            set
            {
                if (_format != value)
                {
                    _format = value;
                    OnPropertyChanged("Format");
                }
            }
        }

        /// <summary>
        /// Returns null for null or empty text, unparseable text, or a result the current flags
        /// forbid. Text equal to EmptyColorCaption skips parsing and stands for Color.Empty.
        /// </summary>
        public Color? TextToColor(string text)
        {
            if (String.IsNullOrEmpty(text))
                return null;

            Color color = Color.Empty;

            if (text != EmptyColorCaption && !ColorHelper.TryParseColor(text, out color))
                return null;

            if (ColorExt.IsTransparent(color) && !AllowTransparent)
                return null;

            if (color.IsEmpty && !AllowEmpty)
                return null;

            return color;
        }

        public string ColorToText(Color color)
        {
            // ToArgb gives a signed int. When alpha is below 0x10 it prints with fewer than eight
            // hex digits, so it is padded. For example, 0x05FF0000 prints as "5FF0000" and becomes
            // "#05FF0000".
            if (Format == ColorFormatType.Hex)
                return "#" + color.ToArgb().ToString("X").PadLeft(8, '0');
            else if (Format == ColorFormatType.ARGB)
                return String.Format("{0}; {1}; {2}; {3}", color.A, color.R, color.G, color.B);
            else if (Format == ColorFormatType.Default || Format == ColorFormatType.Name)
            {
                // An empty color shows the caption set on the model. When that caption is null or
                // empty, the constant caption is shown instead.
                if (color.IsEmpty)
                {
                    if (!String.IsNullOrEmpty(_emptyColorCaption))
                        return _emptyColorCaption;

                    return Consts.EmptyColorCaption;
                }

                if (color.IsNamedColor)
                    return color.Name;
            }

            // Reached by Hex and ARGB only through the branches above returning first, so this
            // applies to unnamed colors in Default or Name format. An opaque color is written as
            // "R; G; B", and any other alpha adds a leading A.
            if (color.A != 255)
                return String.Format("{0}; {1}; {2}; {3}", color.A, color.R, color.G, color.B);
            else
                return String.Format("{0}; {1}; {2}", color.R, color.G, color.B);
        }

        /// <summary>
        /// The web and system lists form one loop. Stepping back from the first web color goes to
        /// the last system color, and stepping back from the first system color goes to the last
        /// web color. A color in neither list, compared with Equals so unnamed ARGB colors never
        /// match, leaves Color unchanged.
        /// </summary>
        public void SelectPrevColor()
        {
            List<Color> webList = ColorHelper.Instance.WebColors;
            List<Color> systemList = ColorHelper.Instance.SystemColors;
            int index = webList.IndexOf(Color);
            if (index == -1)
            {
                index = systemList.IndexOf(Color);
                if (index == 0)
                {
                    Color = webList[webList.Count - 1];
                    return;
                }
                else if (index > 0)
                {
                    Color = systemList[index - 1];
                    return;
                }
            }
            else
            {
                if (index == 0)
                {
                    Color = systemList[systemList.Count - 1];
                    return;
                }
                else if (index > 0)
                {
                    Color = webList[index - 1];
                    return;
                }
            }
        }

        /// <summary>
        /// This is the reverse of SelectPrevColor: the last system color steps to the first web
        /// color, and the last web color to the first system color. The result still passes through
        /// CheckColor, so a forbidden Transparent is replaced.
        /// </summary>
        public void SelectNextColor()
        {
            List<Color> webList = ColorHelper.Instance.WebColors;
            List<Color> systemList = ColorHelper.Instance.SystemColors;
            int index = webList.IndexOf(Color);
            if (index == -1)
            {
                index = systemList.IndexOf(Color);
                if (index != -1 && index < systemList.Count - 1)
                {
                    Color = systemList[index + 1];
                    return;
                }
                else if (index == systemList.Count - 1)
                {
                    Color = webList[0];
                    return;
                }
            }
            else
            {
                if (index < webList.Count - 1)
                {
                    Color = webList[index + 1];
                    return;
                }
                else if (index == webList.Count - 1)
                {
                    Color = systemList[0];
                    return;
                }
            }
        }

        #endregion

        #region private

        private void UpdateColor()
        {
            // Assigning the property to itself is needed so the setter's CheckColor runs against
            // the changed flags.
            Color = Color;    
        }

        /// <summary>
        /// Transparent becomes Empty when only empty is allowed, and White when neither is allowed.
        /// Empty becomes Transparent when empty is not allowed but transparent is, and White
        /// otherwise. For example, with both flags false, both Transparent and Empty come back as
        /// White.
        /// </summary>
        private Color CheckColor(Color color)
        {
            if (color == Color.Transparent)
            {
                if (AllowTransparent)
                    return color;

                if (AllowEmpty)
                    return Color.Empty;

                return Color.White;
            }

            if (color.IsEmpty && !AllowEmpty)
            {
                if (AllowTransparent)
                    return Color.Transparent;

                return Color.White;
            }

            return color;
        }

        #endregion private

        #region INotifyPropertyChanged members

        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        #endregion INotifyPropertyChanged members
    }
}
