using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.TouchToolKit
{
	/// <summary>
	/// Editor to show the control picker.
	/// </summary>
	/// <remarks>
	/// This editor ia a custom editor to permit to show an additional control in the popup.
	/// </remarks>
    internal class DropDownEditor : UITypeEditor
    {
		/// <summary>
		/// Kept across calls so a subclass returning false from ShouldCreateEditor reuses one
		/// control and its size.
		/// </summary>
		private DropDownControlBase _control;
		/// <summary>
		/// Instance of the context being edited.
		/// </summary>
		protected object contextInstance;

		/// <summary>
		/// Edits the specified object's value using the editor style indicated by the System.Drawing.Design.UITypeEditor.GetEditStyle method.
		/// </summary>
		/// <param name="context">An System.ComponentModel.ITypeDescriptorContext that can be used to gain additional context information.</param>
		/// <param name="provider">An System.IServiceProvider that this editor can use to obtain services.</param>
		/// <param name="value">The object to edit.</param>
		/// <returns>The new value of the object. If the value of the object has not changed, this should return the same object it was passed.</returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Stored before the drop-down opens so the editor control can read it through
			// GetContextInstance while it is shown.
			contextInstance = context.Instance;
			if (provider != null)
			{
				IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (editorService != null)
				{
					// With the default true a new control is made on every edit; the control type
					// must have a constructor taking this editor.
					if ((!ShouldCreateEditor()) || (_control == null))
					{
						_control = (DropDownControlBase)Activator.CreateInstance(this.GetEditorType(), new object[] { this });
					}
					DropDownControlBase control = _control;
					if (control != null)
					{
						control.Initialize(editorService, context, value);
						// Blocks until the drop-down closes, so GetValue reads the value chosen by
						// the user.
						editorService.DropDownControl(control);
						value = control.GetValue();
						// Clears the editor service and value so a reused control holds no
						// reference between edits.
						control.Reset();
					}
				}
			}
			// When no provider or editor service is available the original value is returned
			// unchanged.
			return value;
		}

		/// <summary>
		/// Gets the edit style used by the EditValue method.
		/// </summary>
		/// <param name="context">An System.ComponentModel.ITypeDescriptorContext that can be used to gain additional context information.</param>
		/// <returns>A System.Drawing.Design.UITypeEditorEditStyle value that indicates the style of editor used by the System.Drawing.Design.UITypeEditor.EditValue method.
		/// If the System.Drawing.Design.UITypeEditor does not support this method, then System.Drawing.Design.UITypeEditor.GetEditStyle returns System.Drawing.Design.UITypeEditorEditStyle.None.</returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		/// <summary>
		/// Gets the type of the control shown in the drop-down.
		/// </summary>
		public virtual Type GetEditorType()
		{
			return typeof(object);
		}

		/// <summary>
		/// Gets whether to allow only one instance of the editor control witch will be initilize at first edit value call.
		/// </summary>
		/// <remarks>
		/// This property allow to keep the last instance state including the size. if the size became bigger after initial call.
		/// </remarks>
		public virtual bool ShouldCreateEditor()
		{
			return true;
		}

		/// <summary>
		/// Gets the instance of the context being edited.
		/// </summary>
		public virtual object GetContextInstance()
		{
			return contextInstance;
		}
    }
}
