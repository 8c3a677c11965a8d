/*
 * Reports expression errors from the model in two places. The panel shows the first error's full
 * message, refreshed each time the model's Expression property changes. A tooltip shows the error
 * whose span contains the character under the mouse. The last error shown is remembered, so moving
 * within one error does not reopen its tooltip; moving off every error, or having none, hides it.
 */
using System.Linq;
using System.Windows.Forms;
using C1.ExpressionEditor.Model;
using C1.ExpressionEditor.Engine;
using System.ComponentModel;

namespace C1.Win.ExpressionEditor.UI
{
    /// <summary>
    /// Intellisense with errors description.
    /// </summary>
    /// <remarks>
    /// Shows errors under cursor and in panel.
    /// </remarks>
    class IntelliErrors : BaseIntelliModule
    {
        private EditorPanel _panel;
        private ExpressionEditorModel _model;
        /// <summary>
        /// Error currently shown in the tooltip, or null; it is cleared whenever the tooltip is
        /// hidden by a mouse move.
        /// </summary>
        private ErrorInfo _lastShowedError;
        
        public IntelliErrors(IExpressionTextEditor editor, EditorPanel panel, ExpressionEditorModel model)
            : base(editor)
        {
            _model = model;
            _panel = panel;
            AttachEvents();
        }

        /// <summary>
        /// Only the first error reaches the panel; with no errors, null is passed.
        /// </summary>
        public void UpdateErrorText()
        { 
            var error = _model.GetErrors().FirstOrDefault();
            _panel.SetTextError(error != null ? error.FullMessage : null);
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Expression")
            {
                UpdateErrorText();
            }
        }

        /// <summary>
        /// The editor returns -1 for points off the text, and index 0 is skipped as well, so both
        /// end in the hide branch.
        /// </summary>
        private void Editor_MouseMove(object sender, MouseEventArgs e)
        {
            if (_model.GetErrors().Count > 0)
            {
                int index = Editor.GetCharIndexFromPosition(e.Location);
                if (index > 0)
                {
                    foreach (ErrorInfo error in _model.GetErrors())
                    {
                        // The span test includes both ends. For example, an error at position 5
                        // with length 3 matches indexes 5 through 8.
                        if (error.Position <= index && index <= error.Position + error.Length)
                        {
                            if (_lastShowedError != null)
                            {
                                // An error already showing is not shown again; it is reshown only
                                // if its tooltip was closed in the meantime, such as by a
                                // description tooltip.
                                if (Editor.ToolTipError.Active && _lastShowedError.Equals(error))
                                {
                                    return;
                                }
                            }
                            Editor.ShowErrorToolTip(error, index);
                            _lastShowedError = error;
                            return;
                        }
                    }
                }
            }

            // Reached when no error is under the pointer, so the tooltip and the remembered error
            // are cleared.
            _lastShowedError = null;
            Editor.ToolTipError.Hide();
        }

        protected override void AttachEvents()
        {
            _model.PropertyChanged += Model_PropertyChanged;
            Editor.MouseMove += Editor_MouseMove;
        }

        protected override void DetachEvents()
        {
            _model.PropertyChanged -= Model_PropertyChanged;
            Editor.MouseMove -= Editor_MouseMove;
        }

        /// <summary>
        /// Disabling or enabling hides the error tooltip and empties the panel text before the base
        /// handles the change.
        /// </summary>
        protected override void EnabledChanged()
        {
            Editor.ToolTipError.Hide();
            _panel.SetTextError(string.Empty);
            base.EnabledChanged();
        }
    }
}
