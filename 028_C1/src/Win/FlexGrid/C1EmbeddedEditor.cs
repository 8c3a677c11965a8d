/*
 * Lets any WinForms control act as a grid cell editor through one set of calls. When the control
 * implements IEmbeddedEditor, all operations except formatting forward to it. Otherwise the
 * constructor uses reflection to find public methods with fixed names and exact signatures, either
 * on the control or on an interface named IC1EmbeddedEditor that it implements. Each operation
 * invokes its method when one was found. When no method was found, or the call throws, the
 * operation falls back to a default based on the control's Text, Bounds or type. The
 * IEmbeddedEditor members only route to the C1Editor* members, so both entry points follow one
 * path.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;

namespace C1.Win.FlexGrid
{
	#region C1EmbeddedEditor (internal class)

	internal class C1EmbeddedEditor : IEmbeddedEditor
	{
		/// <summary>
		/// Parameter-type lists passed to GetMethodInfo so that only exact signatures match; the
		/// empty array selects parameterless overloads.
		/// </summary>
		private static Type[] _argsNull = new Type[0];
		private static Type[] _argsInit = new Type[] { typeof(object), typeof(IDictionary) };
		private static Type[] _argsUpdate = new Type[] { typeof(Rectangle) };
		private static Type[] _argsKeyDown = new Type[] { typeof(KeyEventArgs) };
		private static Type[] _argsFormat = new Type[] { typeof(object), typeof(string) };

		private readonly Control _editor;
		private readonly IEmbeddedEditor _embeddedEditor;
		/// <summary>
		/// Each field stays null when the control implements IEmbeddedEditor or when no matching
		/// method exists, and null sends the operation to its fallback.
		/// </summary>
		private MethodInfo _InitializeEditor;
		private MethodInfo _GetEditorValue;
		private MethodInfo _GetEditorStyle;
		private MethodInfo _EditorValueIsValid;
		private MethodInfo _UpdateEditorBounds;
		private MethodInfo _KeyDownFinishEdit;
		private MethodInfo _Format;

		internal C1EmbeddedEditor(Control editor)
		{
			_editor = editor;
			var ed = _editor as IEmbeddedEditor;
			if(ed != null) {
				_embeddedEditor = ed;
				// Returning here skips every reflection lookup, so all MethodInfo fields stay
				// null.
				return;
			}
			_InitializeEditor = GetMethodInfo("C1EditorInitialize", typeof(void), _argsInit);
			_GetEditorValue = GetMethodInfo("C1EditorGetValue", typeof(object), _argsNull);
			_GetEditorStyle = GetMethodInfo("C1EditorGetStyle", typeof(UITypeEditorEditStyle), _argsNull);
			_EditorValueIsValid = GetMethodInfo("C1EditorValueIsValid", typeof(bool), _argsNull);
			_UpdateEditorBounds = GetMethodInfo("C1EditorUpdateBounds", typeof(void), _argsUpdate);
			_KeyDownFinishEdit = GetMethodInfo("C1EditorKeyDownFinishEdit", typeof(bool), _argsKeyDown);
			_Format = GetMethodInfo("C1EditorFormat", typeof(string), _argsFormat);
		}

#region IC1EmbeddedEditor interface

		public void C1EditorInitialize(object value, IDictionary attributes)
		{
			if(_embeddedEditor != null) {
				_embeddedEditor.Initialize(value, attributes);
				return;
			}
			if(_InitializeEditor != null) {
				try {
					object[] p = new object[] { value, attributes };
					_InitializeEditor.Invoke(_editor, p);
				} catch { // in case of exception try to set editor's text to value
					try {
						// A null value becomes an empty string rather than a null Text.
						_editor.Text = value != null ? value.ToString() : string.Empty;
					} catch {}
				}
			} else {
				try {
					_editor.Text = value != null ? value.ToString() : string.Empty;
				} catch {}
			}
		}

		public object C1EditorGetValue()
		{
			if(_embeddedEditor != null) {
				return _embeddedEditor.GetValue();
			}
			// A missing method and a throwing method both end at the control's Text.
			if(_GetEditorValue != null) {
				try {
					return _GetEditorValue.Invoke(_editor, null);
				} catch {
				}
			}
			return _editor.Text; // in case of exception return editor's text
		}

		public UITypeEditorEditStyle C1EditorGetStyle()
		{
			if(_embeddedEditor != null) {
				return _embeddedEditor.GetEditStyle();
			}
			if(_GetEditorStyle != null) {
				try {
					return (UITypeEditorEditStyle)_GetEditorStyle.Invoke(_editor, null);
				} catch {
				}
			}
			// For example, a ComboBox reports DropDown, while a plain TextBox reports None.
			return _editor is ComboBox || // in case of exception return default edit style
				_editor is DateTimePicker ||
				_editor is UpDownBase
				? UITypeEditorEditStyle.DropDown
				: UITypeEditorEditStyle.None;
		}

		public bool C1EditorValueIsValid()
		{
			if(_embeddedEditor != null) {
				return _embeddedEditor.IsValueValid();
			}
			if(_EditorValueIsValid != null) {
				try {
					return (bool)_EditorValueIsValid.Invoke(_editor, null);
				} catch {
				}
			}
			return true; // in case of exception return true
		}

		public void C1EditorUpdateBounds(Rectangle rc)
		{
			// A control implementing the interface positions itself; otherwise the bounds
			// fallback below may set _editor.Bounds to rc.
			if(_embeddedEditor != null) {
				_embeddedEditor.UpdateBounds(rc);
				return;
			}
			if(_UpdateEditorBounds != null) {
				try {
					object[] p = new object[] { rc };
					_UpdateEditorBounds.Invoke(_editor, p);
				} catch { // in case of exception set editor bounds directly (no custom positioning)
					_editor.Bounds = rc;
				}
			} else {
				_editor.Bounds = rc;
			}
		}

		public bool C1EditorKeyDownFinishEdit(KeyEventArgs e)
		{
			if(_embeddedEditor != null) {
				return _embeddedEditor.HandleFinishEdit(e);
			}
			if(_KeyDownFinishEdit != null) {
				try {
					object[] p = new object[] { e };
					return (bool)_KeyDownFinishEdit.Invoke(_editor, p);
				} catch {
				}
			}
			// Type-specific handlers take priority, and the generic key switch below runs only for
			// other control types.
			if(_editor is TextBoxBase) return GridEditorTextBox.KeyDownFinishEdit((TextBoxBase)_editor, e);
			if(_editor is ComboBox) return GridEditorComboBox.KeyDownFinishEdit((ComboBox)_editor, e);
			if(_editor is DateTimePicker) return GridEditorDatePicker.KeyDownFinishEdit((DateTimePicker)_editor, e);

			// default handler for all the rest editors:
			switch(e.KeyCode) {
			case Keys.Enter:
			case Keys.Tab:
			case Keys.PageUp:
			case Keys.PageDown:
				return true;
			// Escape also finishes the edit, but it additionally sets Handled on the key event.
			case Keys.Escape:
				e.Handled = true;
				return true;
			}
			// Any other key returns false.
			return false;
		}

		public string C1EditorFormat(object value, string mask)
		{
			// This method never checks _embeddedEditor; for a control that implements
			// IEmbeddedEditor, _Format is null and the default below is used.
			if(_Format != null) {
				try {
					return (string)_Format.Invoke(_editor, new object[] { value, mask });
				} catch {
					// invoked method or property throws an exception, proceed to default formatting
				}
			}
			// default:
			return value.ToString();
		}

#endregion

#region IEmbeddedEditor interface

		public void Initialize(object value, IDictionary attrs)
		{
			C1EditorInitialize(value, attrs);
		}

		public object GetValue()
		{
			return C1EditorGetValue();
		}

		public bool IsValueValid()
		{
			return C1EditorValueIsValid();
		}

		public void UpdateBounds(Rectangle rc)
		{
			C1EditorUpdateBounds(rc);
		}

		public bool HandleFinishEdit(KeyEventArgs e)
		{
			return C1EditorKeyDownFinishEdit(e);
		}

		public void SetFormat(string format)
		{
		}

		public UITypeEditorEditStyle GetEditStyle()
		{
			return C1EditorGetStyle();
		}

#endregion

		#region misc helper methods
		/// <summary>
		/// Searches the control's type first, then an interface named IC1EmbeddedEditor if the type
		/// implements one. The return type must match exactly unless void is requested, in which
		/// case any return type is accepted. For example, a C1EditorGetValue that returns string is
		/// rejected because object is required.
		/// </summary>
		private MethodInfo GetMethodInfo(string name, Type returnType, Type[] args)
		{
			MethodInfo mi = _editor.GetType().GetMethod(name, args);
			if(mi == null) {
				Type intf = _editor.GetType().GetInterface("IC1EmbeddedEditor");
				if(intf != null) {
					mi = intf.GetMethod(name, args);
					if(mi == null)
						return null;
				} else {
					return null;
				}
			}
			if(returnType != typeof(void) && mi.ReturnType != returnType) {
				return null;
			}
			return mi;
		}

		internal static object GetAttribute(IDictionary atts, string name, object defaultValue)
		{
			// When atts[name] yields null, defaultValue is returned instead.
			object val = atts[name];
			return val != null ? val : defaultValue;
		}
		#endregion
	}

	#endregion
}
