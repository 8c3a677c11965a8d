using System;

using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.TrueDBGrid {
	/// <summary>
	/// Wraps any Control as a grid editor. Each hook is an optional public method found on the
	/// control or on its IC1EmbeddedEditor interface; when it is absent or throws, a fallback on
	/// Text and Bounds is used instead.
	/// </summary>
	internal class C1EmbeddedEditor 
	{
		private static System.Type[] _argsNull = new System.Type[0];
		/// <summary>
		/// These argument lists must match the hook signatures exactly, because GetMethod looks up
		/// the exact parameter types.
		/// </summary>
		private static System.Type[] _argsInit = new System.Type[]{typeof(object),typeof(IDictionary)};
		private static System.Type[] _argsUpdate = new System.Type[]{typeof(Rectangle)};
		private static System.Type[] _argsKeyDown = new System.Type[]{typeof(KeyEventArgs)};
		private static System.Type[] _argsFormat = new System.Type[]{typeof(object), typeof(string)};
		private static System.Type[] _argsSet = new System.Type[]{typeof(object)};
		private Control _editor;
		private bool _isFloating;
		private MethodInfo _InitializeEditor;
		private MethodInfo _GetEditorValue;
		private MethodInfo _SetEditorValue;
		private MethodInfo _GetEditorStyle;
		private MethodInfo _EditorValueIsValid;
		private MethodInfo _UpdateEditorBounds;
		private MethodInfo _KeyDownFinishEdit;
		private MethodInfo _Format;

		internal C1EmbeddedEditor(Control editor) {
			_editor = editor;
			_InitializeEditor = GetMethodInfo("C1EditorInitialize", typeof(void), _argsInit);
			_GetEditorValue = GetMethodInfo("C1EditorGetValue", typeof(object), _argsNull);
			_SetEditorValue = GetMethodInfo("C1EditorSetValue", typeof(void), _argsSet);
			_GetEditorStyle = GetMethodInfo("C1EditorGetStyle", typeof(UITypeEditorEditStyle), _argsNull);
			_EditorValueIsValid = GetMethodInfo("C1EditorValueIsValid", typeof(bool), _argsNull);
			_UpdateEditorBounds = GetMethodInfo("C1EditorUpdateBounds", typeof(void), _argsUpdate);
			_KeyDownFinishEdit = GetMethodInfo("C1EditorKeyDownFinishEdit", typeof(bool), _argsKeyDown);
			_Format = GetMethodInfo("C1EditorFormat", typeof(string), _argsFormat);
		}

		public void C1EditorInitialize(object value, IDictionary attributes) {
			// The attributes dictionary must not be null. When ArrowProcessing is absent, it
			// defaults to false, and this flag later controls how a TextBox finishes editing on
			// arrow keys.
			_isFloating = (bool)GetAttribute(attributes,"ArrowProcessing", false);
			if (_InitializeEditor != null) {
				try {
					object[] args = new object[]{value, attributes};
					_InitializeEditor.Invoke(_editor, args);
					// This runs only after a successful initialize hook, so editors without the
					// hook only get their Text set.
					_C1TextBoxSetValues(value);
					return;
				}
				catch {
					//Nothing here
				}
			}
			_editor.Text = (value != null ? value.ToString() : string.Empty);
		}

		private void _C1TextBoxSetValues(object value) {
			PropertyInfo pi = (_editor.GetType()).GetProperty("TextDetached");
			if (pi != null) {
				// TextDetached is set true around the value reset, Text assignment and Value write,
				// then set false. This lets Text and Value be set separately.
				pi.SetValue(_editor, true, null);
				C1EditorSetValue(null);
                _editor.Text = (value != null ? value.ToString() : string.Empty);

				PropertyInfo pi2 = (_editor.GetType()).GetProperty("Value");
				if (pi2 != null) {
					pi2.SetValue(_editor, value, null);
				}
				pi.SetValue(_editor, false, null);
			}
		}

		public object C1EditorGetValue() {
			if (_GetEditorValue != null) {
				try {
					return _GetEditorValue.Invoke(_editor, null);
				}
				catch {
					//Nothing here
				}
			}
			return _editor.Text;
		}

		public void C1EditorSetValue(object value) {
			if (_SetEditorValue != null) {
				try {
					object[] args = new object[]{value};
					_SetEditorValue.Invoke(_editor, args);
					return;
				}
				catch {
					//Nothing here
				}
			}
			// If there is no usable hook and value is null, this line throws.
			_editor.Text = value.ToString();
		}

		public UITypeEditorEditStyle GetEditorStyle() {
			if (_GetEditorStyle != null) {
				try {
					return (UITypeEditorEditStyle)_GetEditorStyle.Invoke(_editor, null);
				}
				catch {
					//Nothing here
				}
			}
			// With no style hook, the built-in combo, date and up-down controls report DropDown,
			// and every other control reports None.
			if (!(_editor is ComboBox || _editor is DateTimePicker || _editor is UpDownBase))
				return UITypeEditorEditStyle.None;
			else
				return UITypeEditorEditStyle.DropDown;
		}

		public bool C1EditorValueIsValid() {
			if (_EditorValueIsValid != null) {
				try {
					return (bool)_EditorValueIsValid.Invoke(_editor, null);
				}
				catch {
					//Nothing here
				}
			}
			// An editor without a validation hook always counts its value as valid.
			return true;
		}

		public void C1EditorUpdateBounds(Rectangle rc) {
			if (_UpdateEditorBounds != null) {
				try {
					object[] args = new object[]{rc};
					_UpdateEditorBounds.Invoke(_editor, args);
					return;
				}
				catch {
					//Nothing here
				}
			}
			_editor.Bounds = rc;
		}

		public bool C1EditorKeyDownFinishEdit(KeyEventArgs e) {
			if (_KeyDownFinishEdit != null) {
				try {
					object[] args = new object[]{e};
					return (bool)_KeyDownFinishEdit.Invoke(_editor, args);
				}
				catch {
					//Nothing here
				}
			}
			// Without a hook, the standard controls defer to GridEditor. Any other control
			// finishes on Escape, where the key is also marked handled, and on Return, Tab, PageUp
			// and PageDown.
			if (_editor is System.Windows.Forms.TextBox)
				return GridEditor.C1EditorKeyDownFinishEdit(_editor as System.Windows.Forms.TextBox, e, _isFloating);
			if (_editor is System.Windows.Forms.ComboBox)
				return GridEditor.C1EditorKeyDownFinishEdit(_editor as System.Windows.Forms.ComboBox, e);
			if (_editor is System.Windows.Forms.DateTimePicker)
				return GridEditor.C1EditorKeyDownFinishEdit(_editor as System.Windows.Forms.DateTimePicker, e);
			switch (e.KeyCode)
			{
				case Keys.Escape:
					e.Handled = true;
					return true;
				case Keys.Return:
				case Keys.Tab:
				case Keys.PageUp:
				case Keys.PageDown:
					return true;
			}
			return false;
		}

		public string C1EditorFormat(object value, string mask) {
			if (_Format != null) {
				try {
					object[] args = new object[]{value, mask};
					return (string)_Format.Invoke(_editor, args);
				}
				catch {
					//Nothing here
				}
			}
			// If there is no usable hook and value is null, this line throws.
			return value.ToString();
		}

		/// <summary>
		/// Unlike GetEditorStyle, this version has no built-in control fallback and returns None
		/// when there is no hook.
		/// </summary>
		public UITypeEditorEditStyle C1EditorGetStyle() {
			if (_GetEditorStyle != null) {
				try {
					return (UITypeEditorEditStyle)_GetEditorStyle.Invoke(_editor, null);
				}
				catch {
					//Nothing here
				}
			}
			return UITypeEditorEditStyle.None;
		}

		// Base methods and properies

		/// <summary>
		/// Gets or sets the selected text in the editor.
		/// </summary>
		public string SelectedText {
			get {
				try {
					if (_editor is TextBoxBase)
						return ((TextBoxBase)_editor).SelectedText;
					if (_editor is ComboBox)
						return ((ComboBox)_editor).SelectedText;
				}
				catch {
					//Nothing here
				}
				return string.Empty;
			}
			set {
				if (_editor is TextBoxBase)
					((TextBoxBase)_editor).SelectedText = value;
				if (_editor is ComboBox)
					((ComboBox)_editor).SelectedText = value;
			}
		}
		/// <summary>
		/// Selects all text in the editor.
		/// </summary>
		public void SelectAll() {
			if (_editor is TextBoxBase) {
				((TextBoxBase)_editor).SelectAll();
				return;
			}
			if (_editor is ComboBox) {
				((ComboBox)_editor).SelectAll();
				return;
			}
			MethodInfo mi = _editor.GetType().GetMethod("SelectAll");
			if (mi != null && mi.IsPublic && mi.GetParameters().Length == 0) {
				mi.Invoke(_editor, null);
			}
		}
		/// <summary>
		/// Gets or sets the length of the editor text selection.
		/// </summary>
		public int SelectionLength {
			get {
				if (_editor is TextBoxBase)
					return ((TextBoxBase)_editor).SelectionLength;
				if (_editor is ComboBox)
					return ((ComboBox)_editor).SelectionLength;
				return 0;
			}
			set {
				if (_editor is TextBoxBase)
					((TextBoxBase)_editor).SelectionLength = value;
				if (_editor is ComboBox)
					((ComboBox)_editor).SelectionLength = value;
			}
		}
		/// <summary>
		/// Gets or sets the position from which the text selection extends.
		/// </summary>
		public int SelectionStart {
			get {
				if (_editor is TextBoxBase)
					return ((TextBoxBase)_editor).SelectionStart;
				if (_editor is ComboBox)
					return ((ComboBox)_editor).SelectionStart;
				return 0;
			}
			set {
				if (_editor is TextBoxBase)
					((TextBoxBase)_editor).SelectionStart = value;
				if (_editor is ComboBox)
					((ComboBox)_editor).SelectionStart = value;
			}
		}

		/// <summary>
		/// Gets or sets text associated with this control.
		/// </summary>
		public string Text {
			get { return _editor.Text; }
			set { _editor.Text = value; }
		}
		/// <summary>
		/// Makes the editor control visible.
		/// </summary>
		public void Show() {
			_editor.Show();
		}
		/// <summary>
		/// Conceals the editor control from user.
		/// </summary>
		public void Hide() {
			_editor.Hide();
		}
		/// <summary>
		/// Sets input focus to the editor control.
		/// </summary>
		public void Focus() {
			_editor.Focus();
		}
		/// <summary>
		/// Gets a value indicating whether the control has input focus.
		/// </summary>
		public bool Focused {
			get { return _editor.Focused; }
		}
		/// <summary>
		/// Gets a value indicating whether the control is displayed.
		/// </summary>
		public bool Visible {
			get { return _editor.Visible; }
		}

		/// <summary>
		/// Gets the wrapped editor control.
		/// </summary>
		public Control control {
			get { return _editor; }
		}

		/// <summary>
		/// Picks a window to receive synthesized keys. This is a focused, visible child showing the
		/// same text as the editor, which lets composite editors get keystrokes in their inner box.
		/// </summary>
		private bool FindProperHandle(Control editor, out IntPtr handle) {
			bool sended = false;
			handle = IntPtr.Zero;
			try {
				foreach (Control c in editor.Controls) {
					if (c.IsHandleCreated && c.Visible && c.Focused && 
						(c.Text == editor.Text)) {
						sended = true;
						handle = c.Handle;
					}
				}
			}
			catch {
				//Nothing here
			}
			finally {
				// If no child qualifies, or the scan threw, the editor's own handle is used, but
				// only once it exists, so no handle gets created here.
				if (!sended && editor.IsHandleCreated) {
					sended = true;
					handle = editor.Handle;
				}
			}
			return sended;
		}

		/// <summary>
		/// Imitates keypress in editor.
		/// </summary>
		/// <param name="key"></param>
		public void KeyPress(char key) {
			IntPtr hwnd;
			if (this.FindProperHandle(_editor, out hwnd))
				Win32.SendMessage(hwnd, (int) C1.Util.Win.WindowMessages.WM_CHAR, (IntPtr) key, IntPtr.Zero);
		}
		/// <summary>
		/// Sends IME character code message to the editor.
		/// </summary>
		/// <param name="wParam"></param>
		/// <param name="lParam"></param>
		public void SendImeChar(IntPtr wParam, IntPtr lParam) {
			IntPtr hwnd;
			if (this.FindProperHandle(_editor, out hwnd))
				Win32.SendMessage(hwnd, (int) C1.Util.Win.WindowMessages.WM_IME_CHAR, wParam, lParam);
		}
		/// <summary>
		/// Sends Win32 message to the editor.
		/// </summary>
		/// <param name="wMsg"></param>
		/// <param name="wParam"></param>
		/// <param name="lParam"></param>
		/// <returns></returns>
		public IntPtr SendMessage(Int32 wMsg, IntPtr wParam, IntPtr lParam) {
			return Win32.SendMessage(_editor.Handle, wMsg, wParam, lParam);
		}

		/// <summary>
		/// Posts Win32 message to the editor.
		/// </summary>
		/// <param name="wMsg"></param>
		/// <param name="wParam"></param>
		/// <param name="lParam"></param>
		/// <returns></returns>
		public IntPtr PostMessage(Int32 wMsg, IntPtr wParam, IntPtr lParam) {
			return Win32.PostMessage(_editor.Handle, wMsg, wParam, lParam) ? new IntPtr(1) : IntPtr.Zero;
		}

		private MethodInfo GetMethodInfo(string name, Type returnType, Type[] args) {
			MethodInfo res = null;
			// The method is looked up on the control type first; the interface is searched only
			// when that lookup fails.
			res = _editor.GetType().GetMethod(name, args);
			if (res == null) {
				Type type_if = _editor.GetType().GetInterface("IC1EmbeddedEditor");
				if (type_if == null)
					return null;
				res = type_if.GetMethod(name, args);
				if (res == null)
					return null;
			}
			// A non-void return type must match exactly, or the hook is ignored. A void expected
			// type accepts any return type.
			if (returnType != typeof(void) && res.ReturnType != returnType)
				return null;
			return res;
		}

		internal static object GetAttribute(IDictionary atts, string name, object defaultValue) {
			object res = atts[name];
			if (res == null)
				return defaultValue;
			return res;
		}
	}
}
