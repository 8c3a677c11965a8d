using System;
using System.ComponentModel;
using System.Linq;
using C1.Framework;
using System.Windows.Forms;
	
namespace C1.Win.InputPanel
{
	/// <summary>
	/// The <see cref="XInputMaskedTextBox"/> element to display the editable text of the <see cref="InputMaskedTextBox"/>.
	/// </summary>
	internal class XInputMaskedTextBox : XInputElement
	{
		#region Fields

		InputMaskedTextBoxElement _textBoxElement;
		System.Windows.Forms.HorizontalAlignment _textAlign;
		string _previousText;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="XInputMaskedTextBox"/> class.
		/// </summary>
		/// <param name="inputMaskedTextBox">The <see cref="InputMaskedTextBox"/> that the instance belongs to.</param>
		internal XInputMaskedTextBox(InputMaskedTextBox inputMaskedTextBox)
			: base(inputMaskedTextBox)			
		{
		}

		/// <summary>
		/// The method is used to initialize the instance. When overriding this method, be sure to call the base implementation.
		/// Raises the <see cref="XElement.Initialized"/> event if successful.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			// The child element is created here rather than in the constructor, so every member
			// that reads _textBoxElement assumes Initialize has already run.
			_textBoxElement = new InputMaskedTextBoxElement(this);
			Children.Add(_textBoxElement);

			// All handlers are attached once and never detached; the masked text box lives exactly
			// as long as this element owns it.
			var mtb = _textBoxElement.MaskedTextBox;
			mtb.MaskChanged += MaskedTextBox_MaskChanged;
			mtb.IsOverwriteModeChanged += MaskedTextBox_IsOverwriteModeChanged;
			mtb.MaskInputRejected += MaskedTextBox_MaskInputRejected;
			mtb.TypeValidationCompleted += MaskedTextBox_TypeValidationCompleted;

			mtb.Click += MaskedTextBox_Click;
			mtb.DoubleClick += MaskedTextBox_DoubleClick;
			mtb.TextChanged += MaskedTextBox_TextChanged;
			mtb.GotFocus += MaskedTextBox_GotFocus;
			mtb.LostFocus += MaskedTextBox_LostFocus;
			mtb.KeyDown += MaskedTextBox_KeyDown;
			mtb.KeyUp += MaskedTextBox_KeyUp;
			mtb.KeyPress += MaskedTextBox_KeyPress;
			mtb.MouseDown += MaskedTextBox_MouseDown;
			mtb.MouseMove += MaskedTextBox_MouseMove;
			mtb.MouseUp += MaskedTextBox_MouseUp;
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets the primary element that should receive focus when the <see cref="XInputElement"/> receives the focus.
		/// </summary>
		protected override Control HostedControl
		{
			get { return _textBoxElement.MaskedTextBox; }
		}

		/// <summary>
		/// Gets or sets the text alignment of the <see cref="XElement"/>.
		/// </summary>
		internal HorizontalAlignment TextAlign
		{
			get { return _textAlign; }
			set
			{
				if (_textAlign != value)
				{
					_textAlign = value;
					ReapplyTheme();
				}
			}
		}

		/// <summary>
		/// Gets the MaskedTextBox control.
		/// </summary>
		internal MaskedTextBox MaskedTextBoxControl
		{
			get { return _textBoxElement.MaskedTextBox; }
		}

		/// <summary>
		/// Gets or sets a value that determines whether the content of the <see cref="XElement"/> is read only.
		/// </summary>
		internal bool ReadOnly
		{
			get { return _textBoxElement.ReadOnly; }
			set { _textBoxElement.ReadOnly = value; }
		}

		/// <summary>
		/// Gets or sets the height of the <see cref="XElement"/>.
		/// </summary>
		internal override int ElementHeight
		{
			// -1 reports auto sizing to the layout instead of a fixed height.
			get { return _textBoxElement.AutoHeight ? -1 : _textBoxElement.Height; }
			set { _textBoxElement.Height = value; }
		}

		/// <summary>
		/// Gets or sets the width of the <see cref="XElement"/>.
		/// </summary>
		internal override int ElementWidth
		{
			// -1 reports auto sizing to the layout instead of a fixed width.
			get { return _textBoxElement.AutoWidth ? -1 : _textBoxElement.Width; }
			set { _textBoxElement.Width = value; }
		}

		/// <summary>
		/// Gets the required <see cref="Element"/> inside the <see cref="XElement"/> which will display the content itself.
		/// </summary>
		internal override Element ContentElement
		{
			get { return _textBoxElement; }
		}

		#endregion Properties

		#region	Methods

		/// <summary>
		/// Updates the specified DynamicStyle element as per the current properties of the element.
		/// </summary>
		/// <param name="ds">The DynamicStyle to update.</param>
		/// <param name="te">The target element.</param>
		/// <returns>true if the element was updated successfully.</returns>
		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			StyleColorSet cs = ((XStyleSet)ds.Owner).InputStyle.ColorSet;
			if (ds.Name == "TextBoxElement")
			{
				// The one-pixel border is drawn by the element, because the hosted control is set
				// to BorderStyle.None.
				ds.Border = new Thickness(1, 1, 1, 1);

				if (!IsEnabled)
				{
					ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxDisabledBackground);
					ds.ForeColor = cs[StyleColor.BoxDisabledText];
					ds.BorderBrush = cs.GetBrush(StyleColor.BoxDisabledBorder);
				}
				else
				{
					ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxBackground);
					ds.ForeColor = InputComponent.Style.GetForeColor(cs[StyleColor.BoxText]);
					// The border gets the focus colour while the box is focused or under the
					// mouse, so a state change has to repaint it.
					ds.BorderBrush = cs.GetBrush((HasFocus || IsHot) ? StyleColor.BoxHotBorder : StyleColor.BoxBorder);
				}

				return true;
			}

			return false;
		}

		internal override void ApplyStyleSet(XStyleSet xss)
		{
			// UpdateHW runs before the styles are fetched, so any size change it makes is in place
			// when the new style is applied.
			UpdateHW();

			InputStyle xiss = xss.InputStyle;
			CustomStyle cs = InputComponent.Style;

			Style = cs.GetElementStyle(this, xss[XCoreStyles.TopAlignedContents]);

			Style style = cs.GetTextStyle(xss[XElementStyles.TextBoxElement], true);
			switch(_textAlign)
			{
				case HorizontalAlignment.Center:
					style.HorizontalAlignment = Alignment.Center;
					break;
				case HorizontalAlignment.Right:
					style.HorizontalAlignment = Alignment.Far;
					break;
				default:
					style.HorizontalAlignment = Alignment.Near;
					break;
			}
			_textBoxElement.Style = style;
		}

		internal override void OnHotChanged()
		{
			Invalidate();
		}

		protected override void OnStateChanged(ElementFlags oldFlags)
		{
			// _textBoxElement is null until Initialize runs; before that, a state change only has
			// to repaint when the enabled state flips.
			if (_textBoxElement != null && Enabled != ((oldFlags & ElementFlags.Enabled) == ElementFlags.Enabled))
				Invalidate();
		}

		public override void OnValidating(CancelEventArgs e)
		{
			// Validated is set first and cleared only if a handler cancels. Validation runs again
			// after a failure even when the text has not changed since.
			Validated = true;
			if (TextChanged || ValidationFailed)
			{
				ValidationFailed = false;
				base.OnValidating(e);
				// A cancelled validation keeps the edit pending and sets ValidationFailed, so the
				// next attempt or Escape validates again.
				if (e.Cancel)
				{
					ValidationFailed = true;
					Validated = false;
				}
				else if (TextChanged)
					OnCommitChanges();
			}
		}

		public override bool IsInputKey(Keys keyData)
		{
			if (TextChanged)
			{
				// Enter and Escape count as input keys only while an edit is pending, so the key
				// handler can commit or cancel it; otherwise they keep their usual dialog role.
				if (keyData == Keys.Enter || keyData == Keys.Escape)
					return true;
			}
			return base.IsInputKey(keyData);
		}

		public override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);

			// RaiseGotFocus will select the textbox when it gets the focus, so call
			// RaiseGotFocus only if there's no pending focus on another element.
			var ip = (HostControl as GaldaZoPanel);
			// RaiseGotFocus selects the text box, so it is skipped while another element is
			// waiting for focus.
			if (ip == null || !ip.PendingFocus)
				InputComponent.RaiseGotFocus();

			_textBoxElement.MaskedTextBox.Focus();
		}

		public override void OnLostFocus(EventArgs e)
		{
			InputComponent.RaiseLostFocus();
		}

		InputMaskedTextBox InputMaskedTextBox
		{
			get { return (InputMaskedTextBox)InputComponent; }
		}

		void OnCommitChanges()
		{
			// The pending flag is cleared before the event is raised, so a handler sees the text
			// as committed.
			TextChanged = false;
			_previousText = MaskedTextBoxControl.Text;
			InputComponent.RaiseChangeCommitted();
		}

		void OnCancelChanges()
		{
			// The text is written back only when it differs from the last commit.
			if (MaskedTextBoxControl.Text != _previousText)
				InputComponent.Text = _previousText;
			TextChanged = false;
			InputComponent.RaiseChangeCanceled();
			_textBoxElement.SelectAll();
		}

		void RaiseValidation(bool commit)
		{
			// Unlike OnValidating, this path commits only when commit is true; Escape passes false
			// to clear a failed state without committing.
			Validated = true;
			CancelEventArgs e = new CancelEventArgs(false);
			InputComponent.RaiseValidating(e);
			if (e.Cancel)
			{
				Validated = false;
				return;
			}

			if (commit)
			{
				OnCommitChanges();
				_textBoxElement.SelectAll();
			}

			InputComponent.RaiseValidated(EventArgs.Empty);
		}

		internal void SetTextInternal(string text)
		{
			// The baseline and pending flag are reset before the text changes, and
			// InternalTextChange keeps the resulting TextChanged event from marking the value as
			// edited.
			_previousText = text;
			TextChanged = false;
			InternalTextChange = true;
			MaskedTextBoxControl.Text = text;
			InternalTextChange = false;
		}

		#region Control event handlers

		void MaskedTextBox_MaskChanged(object sender, EventArgs e)
		{
			InputMaskedTextBox.RaiseMaskChanged(e);
		}

		void MaskedTextBox_IsOverwriteModeChanged(object sender, EventArgs e)
		{
			InputMaskedTextBox.RaiseIsOverwriteModeChanged(e);
		}

		void MaskedTextBox_MaskInputRejected(object sender, MaskInputRejectedEventArgs e)
		{
			InputMaskedTextBox.RaiseMaskInputRejected(e);
		}

		void MaskedTextBox_TypeValidationCompleted(object sender, TypeValidationEventArgs e)
		{
			InputMaskedTextBox.RaiseTypeValidationCompleted(e);
		}

		void MaskedTextBox_Click(object sender, EventArgs e)
		{
			InputComponent.RaiseClick(true);
		}

		void MaskedTextBox_DoubleClick(object sender, EventArgs e)
		{
			InputComponent.RaiseDoubleClick(true);
		}

		void MaskedTextBox_TextChanged(object sender, EventArgs e)
		{
			// Only edits made by the user set the pending flag, but the owner is told of every
			// change.
			if (!InternalTextChange)
				TextChanged = true;
			InputComponent.RaiseTextChanged();
		}

		void MaskedTextBox_KeyDown(object sender, KeyEventArgs e)
		{
			// The owner sees the key first; if it sets Handled, Enter and Escape skip the commit
			// and cancel logic.
			InputComponent.RaiseKeyDown(e);
			if (!e.Handled)
			{
				if (e.KeyData == Keys.Enter)
				{
					e.Handled = true;
					// Enter with no pending edit is swallowed and raises no validation.
					if (TextChanged)
						RaiseValidation(true);
				}
				else if (e.KeyData == Keys.Escape)
				{
					e.Handled = true;
					if (TextChanged)
					{
						OnCancelChanges();
						// After a failed validation the restored text is validated again without
						// committing, so the failure state can clear.
						if (ValidationFailed)
							RaiseValidation(false);
					}
				}
			}
		}

		void MaskedTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			InputComponent.RaiseKeyPress(e);
			if (!e.Handled)
			{
				var ch = (int)e.KeyChar;
				// 13 and 27 are the Enter and Escape characters; they are swallowed so the control
				// does not act on them itself.
				if (ch == 13 || ch == 27)
					e.Handled = true;
			}
		}

		void MaskedTextBox_KeyUp(object sender, KeyEventArgs e)
		{
			InputComponent.RaiseKeyUp(e);
		}

		void MaskedTextBox_GotFocus(object sender, EventArgs e)
		{
			// Leaves early if focus is already being handled, or if it was passed on to an element
			// that has not yet passed validation.
			if (InGotFocus || FocusNotValidatedElementIfNecessary())
				return;

			if (!HasFocus)
			{
				HasFocus = true;
				// The baseline for Escape is taken on focus only when no edit is pending, so an
				// edit that has not been committed survives a focus round trip.
				if (!TextChanged)
					_previousText = MaskedTextBoxControl.Text;
				OnHotChanged();
			}

			// A mouse click would reset the selection at once, so select-all is put off until the
			// mouse button is released.
			if (!InputUtil.IsMouseDownInControl(_textBoxElement.MaskedTextBox))
				_textBoxElement.MaskedTextBox.SelectAll();
			else
				JustFocused = true;
		}

		void MaskedTextBox_LostFocus(object sender, EventArgs e)
		{
			// The selection is collapsed so that no highlighted text is left behind in a box
			// without focus.
			_textBoxElement.MaskedTextBox.Select(0, 0);
			if (HasFocus)
			{
				HasFocus = false;
				OnHotChanged();
			}
		}

		void MaskedTextBox_MouseDown(object sender, MouseEventArgs e)
		{
			RaisePanelMouseDown(e, MaskedTextBoxControl);
		}

		void MaskedTextBox_MouseMove(object sender, MouseEventArgs e)
		{
			RaisePanelMouseMove(e, MaskedTextBoxControl);
		}

		void MaskedTextBox_MouseUp(object sender, MouseEventArgs e)
		{
			RaisePanelMouseUp(e, MaskedTextBoxControl);
			// JustFocused is cleared on every mouse up, so the deferred select-all happens at most
			// once after a focus.
			if (e.Button == MouseButtons.Left && JustFocused)
				_textBoxElement.MaskedTextBox.SelectAll();
			JustFocused = false;
		}

		#endregion Control event handlers

		#endregion Methods
	}
}
