/*
 * Windows Forms controls that paint themselves through a painter chosen by a forms style, and that
 * rescale using a zoom factor passed to SetBounds. ScalableParentControl is the base for composite
 * controls. It keeps an update-lock counter, rebuilds its layout when the style, the bounds or the
 * system preferences change, and re-raises the mouse events of registered child controls as its
 * own. ScalableTextControl hosts an InnerTextBox, forwards text, read-only state and colours to
 * it, and raises ValueChanged on text edits made outside an update lock; ScalableTextBox adds
 * repaints on focus and hover. ScalableRadioButton paints itself, checks itself only on click
 * unless read-only, and reports Checked as its value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace C1.FenleVel
{
	#region ScalableParentControl

	[ToolboxItem(false)]
	internal class ScalableParentControl : Control
	{
		#region fields

		internal const FormsStyleEnum c_DefFormsStyle = FormsStyleEnum.Acrobat;

		/// <summary>
		/// Nesting depth of BeginUpdate/EndUpdate pairs; UpdateLocked is true whenever it is
		/// non-zero, so the calls must stay balanced.
		/// </summary>
		private int _updateLockCount;
		private FormsStyleEnum _formsStyle;
		/// <summary>
		/// Lets one MouseEnter through while the pointer moves among the control and its children;
		/// it is reset only once the pointer has left the whole control.
		/// </summary>
		private bool _fireMouseEnter = true;
		private double _zoomFactor = 1.0;
		#endregion

		public ScalableParentControl() : base()
		{
			// SystemEvents is static and keeps a reference to this handler, so Dispose must remove
			// it again or the control stays reachable.
			SystemEvents.UserPreferenceChanged += new UserPreferenceChangedEventHandler(OnUserPreferenceChanged);
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			SystemEvents.UserPreferenceChanged -= new UserPreferenceChangedEventHandler(OnUserPreferenceChanged);
		}

		protected virtual void OnUserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
		{
			// Layout is skipped before the window handle exists, because there is nothing on
			// screen to rearrange yet.
			if(IsHandleCreated)
				UpdateLayout();
		}

		#region protected

		protected void BeginUpdate()
		{
			_updateLockCount++;
		}
		protected void EndUpdate()
		{
			_updateLockCount--;
		}

		/// <summary>
		/// After registration, the child's mouse and click events are raised as this control's own;
		/// UnregisterControl must remove exactly the same five handlers.
		/// </summary>
		protected void RegisterControl(Control control)
		{
			control.MouseDown += new MouseEventHandler(OnChildControlMouseDown);
			control.MouseUp += new MouseEventHandler(OnChildControlMouseUp);
			control.Click += new EventHandler(OnChildControlClick);
			control.MouseEnter += new EventHandler(OnChildControlMouseEnter);
			control.MouseLeave += new EventHandler(OnChildControlMouseLeave);
		}
		protected void UnregisterControl(Control control)
		{
			control.MouseDown -= new MouseEventHandler(OnChildControlMouseDown);
			control.MouseUp -= new MouseEventHandler(OnChildControlMouseUp);
			control.Click -= new EventHandler(OnChildControlClick);
			control.MouseEnter -= new EventHandler(OnChildControlMouseEnter);
			control.MouseLeave -= new EventHandler(OnChildControlMouseLeave);
		}

		protected virtual void OnChildControlMouseDown(object sender, MouseEventArgs e)
		{
			Control ctrl = sender as Control;
			// Child coordinates are shifted into this control's space: a press at (5,3) in a child
			// at Left=10, Top=4 is raised as (15,7).
			if(ctrl != null)
				OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, e.X + ctrl.Left, e.Y + ctrl.Top, e.Delta));
		}
		protected virtual void OnChildControlMouseUp(object sender, MouseEventArgs e)
		{
			Control ctrl = sender as Control;
			if(ctrl != null)
				OnMouseUp(new MouseEventArgs(e.Button, e.Clicks, e.X + ctrl.Left, e.Y + ctrl.Top, e.Delta));
		}
		protected virtual void OnChildControlClick(object sender, EventArgs e)
		{
			OnClick(e);
		}
		/// <summary>
		/// Entering a child raises this control's MouseEnter only if the pointer was not already
		/// inside, so moving between children gives no repeated enter events.
		/// </summary>
		protected void OnChildControlMouseEnter(object sender, EventArgs e)
		{
			if(_fireMouseEnter)
			{
				OnMouseEnter(e);
				_fireMouseEnter = false;
			}
		}
		protected void OnChildControlMouseLeave(object sender, EventArgs e)
		{
			// Leaving a child onto this control or a sibling is not a leave; the event is raised
			// only when the pointer is outside this control entirely.
			if(!ScalableControlsUtils.IsControlUnderMouse(this))
			{
				_fireMouseEnter = true;
				OnMouseLeave(e);
			}
		}

		/// <summary>
		/// Hook for subclasses; OnKeyDown calls it after the base handler has run.
		/// </summary>
		protected virtual void ProcessKeyDown(KeyEventArgs e)
		{
		}

		protected virtual void UpdateLayout()
		{
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			if(_fireMouseEnter)
			{
				_fireMouseEnter = false;
				base.OnMouseEnter (e);
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			if(!ScalableControlsUtils.IsControlUnderMouse(this))
			{
				_fireMouseEnter = true;
				base.OnMouseLeave (e);
			}
		}

		protected override void OnEnter(EventArgs e)
		{
			// Repaints immediately because State includes Focused, which changes the painted look.
			Refresh();
			base.OnEnter (e);
		}

		protected override void OnLeave(EventArgs e)
		{
			Refresh();
			base.OnLeave (e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown (e);
			ProcessKeyDown(e);
		}

		#endregion

		#region properties

		protected bool UpdateLocked
		{
			// Text and font change handlers in subclasses test this to ignore changes made during
			// initialisation.
			get { return _updateLockCount != 0; }
		}

		protected PainterBase Painter
		{
			// Looked up on every access, so a change to _formsStyle takes effect at the next paint
			// with no cached painter to reset.
			get {	return PainterBase.GetPainter(_formsStyle); }
		}

		protected virtual ControlStateEnum State
		{
			get
			{
				// Flags are combined, so a focused control under the pointer reports Normal |
				// Focused | Hot.
				ControlStateEnum state = ControlStateEnum.Normal;
				if(Focused)
					state |= ControlStateEnum.Focused;
				if(!Enabled)
					state |= ControlStateEnum.Disabled;
				if(ScalableControlsUtils.IsControlUnderMouse(this))
					state |= ControlStateEnum.Hot;
				return state;
			}
		}

		#endregion

		#region public
		
		public virtual void SetBounds(int x, int y, int width, int height, double zoomFactor)
		{
			Rectangle bounds = this.Bounds;
			// The call is a no-op when position, size and zoom are all unchanged; zoom values
			// closer than 0.000001 count as equal, so 1.0 against 1.0000000001 neither moves nor
			// re-lays out the control.
			if(x == bounds.X && y == bounds.Y &&
				width == bounds.Width && height == bounds.Height &&
				Math.Abs(zoomFactor - ZoomFactor) < 0.000001)
				return;
			// The zoom is stored before base.SetBounds so that any layout run during resizing
			// already sees the new factor.
			_zoomFactor = zoomFactor;
			base.SetBounds (x, y, width, height);
			UpdateLayout();
		}

		public double ZoomFactor
		{
			get { return _zoomFactor; }
		}

		public FormsStyleEnum FormsStyle
		{
			get { return _formsStyle; }
			set
			{
				if(_formsStyle == value)
					return;
				_formsStyle = value;
				// Layout depends on the style because the painter decides edit-area bounds.
				UpdateLayout();
			}
		}
		#endregion
	}

	#endregion

	#region ScalableRadioButton

	[ToolboxItem(false)]
	internal class ScalableRadioButton : RadioButton, IValueProvider, IScalableControl
	{
		#region fields

		private int _updateLockCount;
		private bool _pushed;
		private FormsStyleEnum _formsStyle;
		private bool _readOnly;
		private EventHandler _valueChanged;

		private double _zoomFactor = 1.0;
		private int _groupIndex = -1;

		#endregion

		public ScalableRadioButton() : base()
		{
			SetStyle(ControlStyles.UserPaint, true);
			// With AutoCheck turned off here and the AutoCheck property pinned to false, the
			// button changes state only through OnClick, which honours ReadOnly.
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			TabStop = true;
			base.AutoCheck = false;
		}

		#region protected

		protected void BeginUpdate()
		{
			_updateLockCount++;
		}
		protected void EndUpdate()
		{
			_updateLockCount--;
		}

		/// <summary>
		/// Called from OnCheckedChanged, so ValueChanged fires on every change of Checked, whether
		/// from a click or from IValueProvider.Value.
		/// </summary>
		protected virtual void OnValueChanged()
		{
			if(_valueChanged != null)
				_valueChanged(this, EventArgs.Empty);
		}
		protected override void OnCheckedChanged(EventArgs e)
		{
			base.OnCheckedChanged (e);
			OnValueChanged();
		}

		protected override void OnKeyDown(KeyEventArgs kevent)
		{
			// Space without modifiers shows the pressed look until the key is released, the same
			// as a held mouse button.
			if(kevent.KeyData == Keys.Space && kevent.Modifiers == Keys.None)
			{
				_pushed = true;
				Invalidate();
			}
			base.OnKeyDown (kevent);
		}

		protected override void OnKeyUp(KeyEventArgs kevent)
		{
			if(kevent.KeyData == Keys.Space && kevent.Modifiers == Keys.None)
			{
				_pushed = false;
				Invalidate();
			}
			base.OnKeyUp (kevent);
		}

		protected override void OnMouseDown(MouseEventArgs mevent)
		{
			_pushed = true;
			Invalidate();
			base.OnMouseDown (mevent);
		}

		protected override void OnMouseUp(MouseEventArgs mevent)
		{
			_pushed = false;
			Invalidate();
			base.OnMouseUp (mevent);
		}

		protected override void OnClick(EventArgs e)
		{
			if(!ReadOnly)
				this.Checked = true;
			base.OnClick (e);
		}

		protected override void OnPaint(PaintEventArgs pevent)
		{
			// Colours equal to the control defaults are passed as Color.Empty, so the painter gets
			// Empty rather than the default colour; the parent's BackColor is passed too, so
			// Parent must be set before painting.
			Painter.DrawRadioButton(Handle, pevent.Graphics, ClientRectangle,
				State, BackColor==Control.DefaultBackColor ? Color.Empty : BackColor,
				ForeColor == Control.DefaultForeColor ? Color.Empty : ForeColor,
				Text, Font, Parent.BackColor, TextAlign, CheckAlign, ZoomFactor);
		}

		protected void SetFormsStyle(FormsStyleEnum value)
		{
			_formsStyle = value;
			Invalidate();
			Update();
		}

		#endregion

		#region properties

		protected PainterBase Painter
		{
			get { return PainterBase.GetPainter(_formsStyle); }
		}

		protected ControlStateEnum State
		{
			get
			{
				ControlStateEnum state = ControlStateEnum.Normal;
				if(!Enabled)
					state |= ControlStateEnum.Disabled;
				if(Focused)
					state |= ControlStateEnum.Focused;
				if(ScalableControlsUtils.IsControlUnderMouse(this))
					state |= ControlStateEnum.Hot;
				// Pushed is set between a mouse or Space press and its release; exactly one of
				// Checked or Unchecked is always added.
				if(_pushed)
					state |= ControlStateEnum.Pushed;
				if(IsDefault)
					state |= ControlStateEnum.Default;
				if(Checked)
					state |= ControlStateEnum.Checked;
				else
					state |= ControlStateEnum.Unchecked;
				return state;
			}
		}

		#endregion

		#region public
		
		public virtual void SetBounds(int x, int y, int width, int height, double zoomFactor)
		{
			Rectangle bounds = this.Bounds;
			if(x == bounds.X && y == bounds.Y &&
				width == bounds.Width && height == bounds.Height &&
				Math.Abs(zoomFactor - ZoomFactor) < 0.000001)
				return;
			_zoomFactor = zoomFactor;
			// Unlike the parent control, there is no layout step here; only the zoom and bounds
			// are updated.
			base.SetBounds (x, y, width, height);
		}

		public static Size GetAutoSize(string text, Font font, ContentAlignment textAlign, ContentAlignment checkAlign)
		{
			// A temporary stock RadioButton with the same text, font and alignments measures the
			// size, and it is disposed when the using block ends.
			using(RadioButton button = new RadioButton())
			{
				button.Text = text;
				button.Font = font;
				button.TextAlign = textAlign;
				button.CheckAlign = checkAlign;
				return button.PreferredSize;
			}
		}

		public bool ReadOnly
		{
			get { return _readOnly; }
			set { _readOnly = value; }
		}

		public double ZoomFactor
		{
			get { return _zoomFactor; }
		}

		public FormsStyleEnum FormsStyle
		{
			get { return _formsStyle; }
			set
			{
				if(_formsStyle == value)
					return;
				SetFormsStyle(value);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new bool AutoCheck
		{
			// Always reports false and ignores writes, keeping the built-in automatic checking
			// off.
			get { return false; }
			set {}
		}

		public int GroupIndex
		{
			// Starts at -1; setting a different value repaints the button.
			get { return _groupIndex; }
			set
			{
				if(_groupIndex != value)
				{
					_groupIndex = value;
					Invalidate();
				}
			}
		}
		#endregion

		#region IValueProvider Members

		public event EventHandler ValueChanged
		{
			add
			{
				_valueChanged += value;
			}
			remove
			{
				_valueChanged -= value;
			}
		}

		object IValueProvider.Value
		{
			get { return Checked; }
			// Throws if the value is not a boolean.
			set { Checked = (bool)value; }
		}

		event EventHandler IValueProvider.ValueChanged
		{
			add { _valueChanged += value; }
			remove { _valueChanged -= value; }
		}
		#endregion
	}

	#endregion

	#region ScalableTextBox

	[ToolboxItem(false)]
	internal class ScalableTextBox : ScalableTextControl
	{
		public ScalableTextBox() : base()
		{
		}

		#region protected

		protected override void OnEnter(EventArgs e)
		{
			Invalidate(true);
			base.OnEnter (e);
		}

		protected override void OnLeave(EventArgs e)
		{
			Invalidate(true);
			base.OnLeave (e);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			Invalidate(true);
			base.OnMouseEnter (e);
		}
		protected override void OnMouseLeave(EventArgs e)
		{
			Invalidate(true);
			base.OnMouseLeave (e);
		}

		#endregion

		#region public
		
		public static Size GetAutoSize(string text, Font font, bool  borderVisible)
		{
            // Measured on a temporary TextBox with the same font, text and border, which is
            // disposed afterwards.
            Size result = new Size();

				using(TextBox textBox = new TextBox())
				{
					textBox.Font = font;
					textBox.Text = text;
					if(borderVisible)
						textBox.BorderStyle = BorderStyle.Fixed3D;
					else
						textBox.BorderStyle = BorderStyle.None;
					result = textBox.PreferredSize;
					//typical minimal TextBox size
					if(text==null || text.Length<=0)
                            result.Width = 24;
					return result;
				}          
		}		

		#endregion
	}

	#endregion

	#region ScalableTextControl

	[ToolboxItem(false)]
	internal class ScalableTextControl : ScalableParentControl, IValueProvider, IScalableControl
	{
		#region fields

		private InnerTextBox _textBox;
		private bool _acceptsReturn;
		private bool _borderVisible;
		private EventHandler _valueChanged;

		#endregion

		public ScalableTextControl() : base()
		{
			// Init creates _textBox, which UpdateLayout then uses, so this order is required.
			Init();
			UpdateLayout();
		}

		protected virtual void Init()
		{
			BeginUpdate();
			try
			{
				_textBox = new InnerTextBox();
				_textBox.Parent = this;

				_textBox.KeyDown += new KeyEventHandler(OnTextBoxKeyDown);
				_textBox.TextChanged += new EventHandler(OnTextBoxTextChanged);

				// The inner box takes this control's colours before BackColor below is changed to
				// the window colour; later background changes are not passed on.
				_textBox.BackColor = this.BackColor;
				_textBox.ForeColor = this.ForeColor;


				RegisterControl(_textBox);

				BackColor = SystemColors.Window;
				TabStop = true;
				// Not selectable itself; OnEnter hands focus on to the inner text box.
				SetStyle(ControlStyles.Selectable, false);

				SetStyle(ControlStyles.UserPaint, true);
				SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			}
			finally
			{
				EndUpdate();
			}
		}

		#region protected

		protected virtual void OnValueChanged()
		{
			if(_valueChanged != null)
				_valueChanged(this, EventArgs.Empty);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown (e);
			ProcessKeyDown(e);
		}

		protected void OnTextBoxKeyDown(object sender, KeyEventArgs e)
		{
			ProcessKeyDown(e);
		}

		protected void OnTextBoxTextChanged(object sender, EventArgs e)
		{
			// Text set while an update lock is held raises no ValueChanged.
			if(UpdateLocked)
				return;
			OnValueChanged();
		}

		protected virtual string GetValue()
		{
			return Text;
		}
		protected virtual void SetValue(object value)
		{
			// A value that is not a string sets the text to null.
			Text = value as string;
		}

		protected override void OnEnter(EventArgs e)
		{
			_textBox.Focus();
			base.OnEnter (e);
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if(_textBox != null)
			{
				UnregisterControl(_textBox);
				_textBox.KeyDown -= new KeyEventHandler(OnTextBoxKeyDown);
				_textBox.KeyUp -= new KeyEventHandler(OnTextBoxTextChanged);
				_textBox.Dispose();
				_textBox = null;
			}
		}

		protected override void OnFontChanged(EventArgs e)
		{
			// While locked, the font is neither copied to the inner box nor reported through the
			// base handler.
			if(UpdateLocked)
				return;
			_textBox.Font = this.Font;
			base.OnFontChanged (e);
		}

		protected override void OnForeColorChanged(EventArgs e)
		{
			if(UpdateLocked)
				return;
			_textBox.ForeColor = this.ForeColor;
			base.OnForeColorChanged (e);
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged (e);
			// A disabled control shows gray text; re-enabling restores the control's ForeColor.
			if(this.Enabled)
				_textBox.ForeColor = this.ForeColor;
			else
				_textBox.ForeColor = SystemColors.GrayText;
		}

		protected override void OnCursorChanged(EventArgs e)
		{
			_textBox.Cursor = Cursor;
			base.OnCursorChanged (e);
		}

		protected override void OnPaint(PaintEventArgs e) 
		{
			Painter.DrawTextBox(Handle, e.Graphics, ClientRectangle,
				State, BackColor==Control.DefaultBackColor ? Color.Empty : BackColor,
				ForeColor == Control.DefaultForeColor ? Color.Empty : ForeColor, ZoomFactor,
				BorderVisible);
		}

		protected override void UpdateLayout()
		{
			Rectangle rect;
			// With a border, the painter decides the inner edit area for the current zoom; without
			// one, the text box fills the whole client area.
			if(_borderVisible)
				rect = Painter.GetTextBoxEditAreaBounds(ClientRectangle, ZoomFactor);
			else
				rect = ClientRectangle;
			_textBox.SetBounds(rect, ZoomFactor);
			Refresh();
		}

		#endregion

		#region properties

		protected override ControlStateEnum State
		{
			get
			{
				ControlStateEnum state = base.State;
				if(ReadOnly)
					state |= ControlStateEnum.ReadOnly;
				return state;
			}
		}

		protected InnerTextBox TextBox
		{
			get { return _textBox; }
		}

		/// <summary>
		/// True while either this control or its inner box has focus, so State shows the focused
		/// look while the user types.
		/// </summary>
		public override bool Focused
		{
			get
			{
				if(base.Focused)
					return true;
				if(_textBox != null && _textBox.Focused)
					return true;
				return false;
			}
		}

		/// <summary>
		/// Reads and writes the inner box's text, not this control's own Text.
		/// </summary>
		public string Text
		{
			get { return _textBox.Text; }
			set { _textBox.Text = value; }
		}

		public bool ReadOnly
		{
			get { return _textBox.ReadOnly; }
			set
			{
				if(_textBox.ReadOnly == value)
					return;
				_textBox.ReadOnly = value;
				// Repaints because ReadOnly is one of the State flags the painter draws.
				Refresh();
			}
		}

		public char PasswordChar
		{
			get { return _textBox.PasswordChar; }
			set { _textBox.PasswordChar = value; }
		}

		public bool AcceptsReturn
		{
			get { return _acceptsReturn; }
			set { _acceptsReturn = value; }
		}

		public bool BorderVisible
		{
			get { return _borderVisible; }
			// Only stores the flag; UpdateLayout and OnPaint read it the next time they run.
			set { _borderVisible = value; }
		}

		#endregion

		#region IValueProvider

		public event EventHandler ValueChanged
		{
			add
			{
				_valueChanged += value;
			}
			remove
			{
				_valueChanged -= value;
			}
		}

		object IValueProvider.Value
		{
			get { return GetValue(); }
			set { SetValue(value); }
		}

		event EventHandler IValueProvider.ValueChanged
		{
			// Routed through the public event, so both views share one handler list.
			add { ValueChanged += value; }
			remove { ValueChanged -= value; }
		}

		#endregion
	}

	#endregion
}
