// Written for the build: the WPF text-input context the grid control keeps for typed text (the WinUI edition keeps a
// CoreText edit context; the reading step in BELVIVAN.Grid.csproj names that type as this one). While its element
// has focus, each text composition the element receives is raised as TextUpdating.
using System;
using System.Windows;
using System.Windows.Input;

namespace BELVIVAN.Grid
{
    internal class TextInputContext
    {
        readonly UIElement _element;
        bool _focused;

        public TextInputContext(UIElement element)
        {
            _element = element ?? throw new ArgumentNullException(nameof(element));
        }

        /// <summary>
        /// Raised with each piece of text typed into the element while the context has focus.
        /// </summary>
        public event Action<TextInputContext, TextCompositionEventArgs> TextUpdating;

        public void NotifyFocusEnter()
        {
            if (_focused)
                return;
            _focused = true;
            _element.TextInput += OnTextInput;
        }

        public void NotifyFocusLeave()
        {
            if (!_focused)
                return;
            _focused = false;
            _element.TextInput -= OnTextInput;
        }

        void OnTextInput(object sender, TextCompositionEventArgs e)
        {
            TextUpdating?.Invoke(this, e);
        }
    }
}
