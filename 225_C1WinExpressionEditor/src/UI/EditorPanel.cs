/*
 * Docks a hosted editor control to fill the panel, with an error text bar along the bottom.
 * Setting Editor swaps the hosted control and moves a RightToLeftChanged subscription from the old
 * control to the new one, which keeps the error bar's reading direction in step with the editor.
 * Dispose sets Editor to null, which drops that subscription. SetTooltipStyle needs the hosted
 * control to implement IExpressionTextEditor.
 */
using System;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.ExpressionEditor.UI
{
    internal class EditorPanel : DockPanel, IDisposable
    {
        RichEditElement _editorHost;
        TextElement _textErrorElement;

        public EditorPanel()
        {
            _editorHost = new RichEditElement();
            _textErrorElement = new TextElement();
            this.AddChild(_editorHost, DockStyle.Fill);
            this.AddChild(_textErrorElement, DockStyle.Bottom);
        }

        public void Dispose()
        {
            Editor = null;
        }

        public bool ShowErrorBox
        {
            get
            {
                return this._textErrorElement.Visible;
            }
            set
            {
                _textErrorElement.Visible = value;
            }
        }
            
        public Control Editor
        {
            get
            {
                return _editorHost.Control;
            }
            set
            {
                // Assigning the control already hosted does nothing, so the handler is never
                // subscribed twice.
                if (_editorHost.Control != value)
                {
                    if (_editorHost.Control != null)
                    {
                        // Unhooked before replacement so the old control no longer drives this
                        // panel.
                        _editorHost.Control.RightToLeftChanged -= Control_RightToLeftChanged;
                    }
                    _editorHost.Control = value;
                    if (_editorHost.Control != null)
                    {
                        _editorHost.Control.RightToLeftChanged += Control_RightToLeftChanged;
                    }
                }
            }
        }
            
        public void SetTextError(string text)
        {
            _textErrorElement.Text = text;
        }

        public void SetEditorStyle(Style style)
        {
            _editorHost.ApplyStyle(style);
        }

        public void SetErrorBarStyle(Style style)
        {
            _textErrorElement.Style = style;
        }

        public void SetTooltipStyle(Style style)
        {
            // Editor must be set to a control implementing IExpressionTextEditor before this is
            // called; otherwise the cast fails.
            var editor = (IExpressionTextEditor)this.Editor;
            editor.ToolTipError.ApplyStyle(style);
            editor.ToolTipDescription.ApplyStyle(style);
        }            


        void Control_RightToLeftChanged(object sender, EventArgs e)
        {
            // Only RightToLeft.Yes makes the error bar right-to-left; any other value leaves it
            // left-to-right.
            _textErrorElement.RightToLeft = Editor.RightToLeft == System.Windows.Forms.RightToLeft.Yes ? true : false;
        }            
    }
}
