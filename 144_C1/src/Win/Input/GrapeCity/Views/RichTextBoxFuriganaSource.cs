/*
 * Feeds a RichTextBox to the base furigana source through cached copies of its text and selection,
 * so the base class reads snapshot values instead of the live control.
 */
using System;
using System.Windows.Forms;

using C1.Win.Input.GrapeCity.Core;

namespace C1.Win.Input.GrapeCity.Views
{
    internal class RichTextBoxFuriganaSource : BaseFuriganaSource
    {
        private RichTextBox _textbox;
        private string _text;
        private int _selectionStart;
        private int _selectionLength;

        public RichTextBoxFuriganaSource(RichTextBox hostControl) : base(hostControl)
        {
            _textbox = hostControl;
            // Subscribes before taking the first snapshot. After that, the selection is refreshed
            // only by SelectionChanged and the text only by the text-changed override.
            _textbox.SelectionChanged += new EventHandler(_textbox_SelectionChanged);

			_text = _textbox.Text;
			_selectionStart = _textbox.SelectionStart;
			_selectionLength = _textbox.SelectionLength;
		}

        private RichTextBox RichTextBox
        {
            get
            {
                if (_textbox == null)
                    _textbox = Target as RichTextBox;
                return _textbox; 
            }
        }

        protected override string Text
        {
            get { return _text; }
        }

        protected override int SelectionStart
        {
            get { return _selectionStart; }
        }

        protected override int SelectionLength
        {
            get { return _selectionLength; }
        }

        protected override void _hostControl_TextChanged(object sender, EventArgs e)
        {
            // The text is cached before the base handler runs so that the base sees the new value
            // through Text.
            _text = Target.Text;
            base._hostControl_TextChanged(sender, e);
        }

        void _textbox_SelectionChanged(object sender, EventArgs e)
        {
            _selectionStart = RichTextBox.SelectionStart;
            _selectionLength = RichTextBox.SelectionLength;
        }
    }
}
