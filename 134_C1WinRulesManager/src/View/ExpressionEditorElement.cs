/*
 * Hosts a C1ExpressionEditor in a row panel as a one-line expression text box with a picker button
 * beside it. The constructor wires the editor's inner RichTextBox for focus and hover, and the
 * model supplies the engine, the lexer and the picker dialog. While the text box has focus, a
 * timer raises EndEdit every second, and leaving the text box raises it once more. ApplyStyle
 * sizes the row from the font and keeps the invalid style on top of the theme.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.ExpressionEditor;
using C1.Win.RulesManager.Accessibility;
using C1.Win.RulesManager.Localization;
using C1.Win.RulesManager.Model;
using C1.Win.RulesManager.Styles;
using C1.Util.Licensing;
using C1.Win.RulesManager.Util;

namespace C1.Win.RulesManager.View
{
	internal class ExpressionEditorElement : BaseRowPanel, ITextEditorElement, IStyledElement, IAccessibleElement, IDisposable
	{
		#region private fields

		private AccessibleObject _accObject;
		private string _name;
		private IExpressionsModel _model;
		private ControlHostElement _host;
		private RichTextBox _textBox;
		private C1ExpressionEditor _expressions;
		private IStyledButtonElement _button;

		/// <summary>
		/// Fires EndEdit every c_timerInterval milliseconds (one second) while the text box has
		/// focus. It is started in OnTextBoxEnter and stopped in OnTextBoxLeave.
		/// </summary>
		private Timer _timer;
		/// <summary>
		/// True while the picker dialog from OnButtonClick is open; the Text setter drops writes
		/// during that time.
		/// </summary>
		private bool _isDroppedDown;
		private const int c_timerInterval = 1000;

		/// <summary>
		/// Extra pixels, before DPI scaling, added to the measured text height in ApplyStyle.
		/// </summary>
		private const int c_heightIndent = 2;
		#endregion

		public event EventHandler EndEdit;

		public ExpressionEditorElement(IExpressionsModel model)
		{
			_model = model;

			_timer = new Timer();
			_timer.Interval = c_timerInterval;
			_timer.Tick += new EventHandler(OnTimerTick);
			IsStretchToWidth = true;
			_expressions = new C1ExpressionEditor(RuntimeKey.Key);
			// Theme, error box and engine settings are set between BeginInit and EndInit, the
			// ISupportInitialize bracket, before the editor is hosted.
			_expressions.BeginInit();
			_expressions.Theme.Editor.Margins = 0;
			_expressions.Theme.Editor.Padding = 0;
			_expressions.Theme.Editor.Border = 0;
			_expressions.ShowErrorBox = false;
			// Needs _model assigned above, because it hands the model's engine and lexer to the
			// editor.
			UpdateData();

			// Reaches the editor's inner RichTextBox through its first control, an XView, whose
			// element's first child is a ControlHostElement. Any other layout makes this line
			// throw.
			_textBox = (RichTextBox)((ControlHostElement)((C1.Framework.XView)_expressions.Controls[0]).Element.Children[0]).Control;
			// Single-line look: no wrapping and no scroll bars. The row height set in ApplyStyle
			// fits one line.
			_textBox.WordWrap = false;
			_textBox.ScrollBars = RichTextBoxScrollBars.None;
			_textBox.Enter += new EventHandler(OnTextBoxEnter);
			_textBox.Leave += new EventHandler(OnTextBoxLeave);
			_textBox.MouseEnter += new EventHandler(OnTextBoxMouseEnter);
			_textBox.MouseLeave += new EventHandler(OnTextBoxMouseLeave);
			_expressions.EndInit();

			// The whole editor, not just its text box, becomes the hosted control.
			_host = new ControlHostElement();
			_host.Control = _expressions;
			Children.Add(_host);

			// Assigning through the Button property adds the glyph to Children after the host.
			// Click is attached to that same instance, so Dispose can detach it.
			Button = new TextBoxGlyphElement(ImageExt.ToC1Icon(ImageHolder.Instance.Expression, 18)) { Name = "Expression Picker", ToolTipText = Strings.ToolTip.ExpressionButton };
			Button.Click += new EventHandler(OnButtonClick);

			// Separate Style objects per state give SetInvalid distinct targets for the normal,
			// hot, pressed and hot-pressed looks.
			Style = new C1.Framework.Style();
			Style.Hot = new C1.Framework.Style();
			Style.Pressed = new C1.Framework.Style();
			Style.HotPressed = new C1.Framework.Style();
			Style.Disabled = new C1.Framework.Style();

		}

		#region public members

        public bool IsValid
        {
            get
            {
                return _expressions.IsValid;
            }
			// The style follows the editor's own IsValid: a valid expression gets the theme's text
			// box style, and an invalid one gets the invalid style.
			set
			{
				if (IsValid)
					SetValid();
				else
					SetInvalid();
			}
        }

		public string Text
		{
			get
			{
				return _expressions.Expression;
			}
			set
			{
				// Null is stored as an empty expression. While the picker is open, the write is
				// ignored.
				if (value == null)
				{
					value = string.Empty;
				}

				if (!_isDroppedDown)
				{
					_expressions.Expression = value;
				}
			}
		}

		public IStyledButtonElement Button
		{
			get
			{
				return _button;
			}
			set
			{
				if (_button != value)
				{
					if (_button != null)
					{
						Children.Remove(_button);
					}

					_button = value;

					Children.Add(_button);
				}
			}
		}

		public TextBoxBase TextBox
		{
			get { return _textBox; }
		}
		#endregion

		#region ** internal
		/// <summary>
		/// Call again after the model's Engine or Lexer change. RangeElement.UpdateData forwards
		/// here for both of its editors.
		/// </summary>
		public void UpdateData()
		{
			_expressions.SetCustomEngine(_model.Engine, _model.Lexer);
		}

		#endregion
		
		#region ** event handlers

		/// <summary>
		/// Marks the dialog as open so Text writes are blocked meanwhile. The flag is cleared when
		/// the dialog closes; the picked value is written back only when it returns OK.
		/// </summary>
		private void OnButtonClick(object sender, EventArgs e)
		{
			_isDroppedDown = true;

			string val = Text;
			DialogResult result = _model.ShowDialog(ref val);
			// Cleared before the assignment below, because the Text setter ignores writes while
			// the flag is set.
			_isDroppedDown = false;
			if (result == DialogResult.OK)
			{
				Text = val;
			}
		}

		#endregion
		
		#region private members
		
		/// <summary>
		/// Does nothing without a Theme. Otherwise it applies the invalid text box style to four
		/// state styles and marks the element dirty.
		/// </summary>
		private void SetInvalid()
		{
			if (Theme != null)
			{
				StateElementStyle invalidTextbox = Theme.TextBoxes.Invalid;

				invalidTextbox.ApplyToStyle(Style);
				invalidTextbox.ApplyToStyle(Style.Hot);
				invalidTextbox.ApplyToStyle(Style.Pressed);
				invalidTextbox.ApplyToStyle(Style.HotPressed);

				if (!IsDirty)
					SetDirty(true);
			}
		}

		/// <summary>
		/// Does nothing without a Theme. Otherwise it reapplies the base text box style from
		/// GetBaseStyle to the normal state only and marks the element dirty.
		/// </summary>
		private void SetValid()
		{
			if (Theme != null)
			{
				BaseC1FrameworkStyle theme = GetBaseStyle(Theme);
				if (theme != null)
					theme.ApplyToStyle(Style);
				if (!IsDirty)
					SetDirty(true);
			}
		}

		/// <summary>
		/// Focus starts the EndEdit timer and shows the pressed look.
		/// </summary>
		private void OnTextBoxEnter(object sender, EventArgs e)
		{
			_timer.Start();
			IsPressed = true;
		}

		/// <summary>
		/// Stops the timer before raising a final EndEdit for the edit that is ending.
		/// </summary>
		private void OnTextBoxLeave(object sender, EventArgs e)
		{
			_timer.Stop();
			OnEndEdit();
			IsPressed = false;
		}

		private void OnTimerTick(object sender, EventArgs e)
		{
			OnEndEdit();
		}

		private void OnEndEdit()
		{
			if(EndEdit != null)
            {
				EndEdit(this, EventArgs.Empty);
			}
		}

		private void OnTextBoxMouseEnter(object sender, EventArgs e)
		{
			IsHot = true;
		}

		private void OnTextBoxMouseLeave(object sender, EventArgs e)
		{
			IsHot = false;
		}
		
		#endregion

		#region BaseRowPanel implementation

		public override void ApplyStyle(RulesManagerStyles theme)
		{
			base.ApplyStyle(theme);

			// The base call applies the theme first. SetInvalid then overwrites it when the
			// expression is invalid, so a theme change keeps the error look.
			if (!IsValid)
				SetInvalid();

			if (theme != null)
			{
				_expressions.Font = Style.Font;
				_expressions.BackColor = Style.BackColor;
				_expressions.Theme.Editor.BackColor = Style.BackColor;
				_expressions.Theme.Editor.Font = Style.Font;
				_expressions.Theme.Editor.ForeColor = Style.ForeColor;
			}

			//size adjusting to TextBox
			var height = Util.HighDpi.Scale(TextRenderer.MeasureText("TestText", Style.Font).Height + c_heightIndent);
			_expressions.Height = height;
			Height = height + Style.Margins.Height + Style.Padding.Height + Style.Border.Height;

		}

		protected override void OnRightToLeftChanged()
		{
			base.OnRightToLeftChanged();

			// Keeps the model's RightToLeft in step with this element's.
			_model.RightToLeft = RightToLeft;
		}

		#endregion

		#region Element overrides

		public override void OnMouseUp(MouseEventArgs e)
		{
			// nop. do not process. overrides the base implementation.
			// The implementation assumes that all the edits occur in the element. In this case, this element is never in edit mode.
		}

		public override void OnMouseLostCapture(MouseEventArgs e)
		{
			// nop. do not process. overrides the base implementation.
			// The implementation assumes that all the edits occur in the element. In this case, this element is never in edit mode.
		}

		protected override BaseC1FrameworkStyle GetBaseStyle(RulesManagerStyles theme)
		{
			// Text box styles from the theme. A null theme yields null, which SetValid checks.
			if (theme != null)
				return theme.TextBoxes;
			return null;
		}

		protected override bool IsWidthStretchableElement(Element child)
		{
			// Only the picker button keeps its own width; the hosted editor stretches.
			return (child != Button);
		}
		#endregion
		
		#region IAccessibleElement implementation

		Element IAccessibleElement.Element
		{
			get { return this; }
		}

		string IAccessibleElement.DefaultAction
		{
			get { return string.Empty; }
		}

		void IAccessibleElement.Focus()
		{
			// Ignored when the element is disabled or hidden. Otherwise it focuses the inner text
			// box if needed and selects all of its text.
			if (IsEnabled && IsVisible)
			{
				if (!TextBox.Focused)
					TextBox.Focus();
				TextBox.SelectAll();
			}
		}

		AccessibleRole IAccessibleElement.Role
		{
			get { return AccessibleRole.Text; }
		}

		ArrayList IAccessibleElement.Children
		{
			get { return null; }
		}

		AccessibleObject IAccessibleElement.AccessibleObject
		{
			get
			{
				if (_accObject == null)
				{
					_accObject = new ElementAccessibleObject(this);
				}
				return _accObject;
			}
		}

		public string Name
		{
			get
			{
				// Returns "Expression Editor" until a name is set; RangeElement assigns its own
				// names.
				if (_name != null)
				{
					return _name;
				}
				return "Expression Editor";
			}
			set
			{
				_name = value;
			}
		}

		string IAccessibleElement.Value
		{
			get
			{
				return Text;
			}
			set
			{
				// Accessibility writes apply only when the element is visible and enabled, and
				// they are still dropped while the picker is open.
				if (IsVisible && IsEnabled)
				{
					Text = value;
				}
			}
		}

		AccessibleStates IAccessibleElement.State
		{
			get
			{
				AccessibleStates state = AccessibleStates.None;

				// Disabled or hidden both report Unavailable.
				if (!IsEnabled || !IsVisible)
					state |= AccessibleStates.Unavailable;

				return state;
			}
		}

		void IAccessibleElement.DoDefaultAction()
		{
			// Do Nothing.
		}
		#endregion

		#region IDisposable implementation

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Detaches with newly created delegates. This works because delegate equality compares
			// target and method. It then disposes the editor and the timer.
			if (disposing)
			{
				if (Button != null)
				{
					Button.Click -= new EventHandler(OnButtonClick);
				}
				if (_textBox != null)
				{
					_textBox.Enter -= new EventHandler(OnTextBoxEnter);
					_textBox.Leave -= new EventHandler(OnTextBoxLeave);
					_textBox.MouseEnter -= new EventHandler(OnTextBoxMouseEnter);
					_textBox.MouseLeave -= new EventHandler(OnTextBoxMouseLeave);
				}
				if (_expressions != null)
				{
					_expressions.Dispose();
				}
				if (_timer != null)
				{
					_timer.Tick -= new EventHandler(OnTimerTick);
					_timer.Dispose();
				}
			}
		}

		#endregion

		Style IStyledElement.Style
		{
			get { return this.Style; }
		}

		bool IStyledElement.Enabled
		{
			get { return this.Enabled; }
			set { this.Enabled = value; }
		}

		bool IStyledElement.Visible
		{
			get { return this.Visible; }
			set { this.Visible = value; }
		}
	}
}
