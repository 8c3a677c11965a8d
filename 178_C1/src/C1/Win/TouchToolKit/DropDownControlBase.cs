using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.TouchToolKit
{
	/// <summary>
	/// Hidden from the toolbox because it is only shown inside a property drop-down.
	/// </summary>
	[ToolboxItem(false)]
	internal abstract class DropDownControlBase : Control
	{
		private IWindowsFormsEditorService _editorService;
		private Object _editorValue;

		/// <summary>
		/// Gets the actual edited value.
		/// </summary>
		public virtual Object GetValue()
		{
			return this._editorValue;
		}

		/// <summary>
		/// Sets the actual edited value.
		/// </summary>
		public virtual void SetValue(Object value)
		{
			this._editorValue = value;
		}

		/// <summary>
		/// Sets the editor values used by the control.
		/// </summary>
		/// <param name="editorService">The service used to show the editor.</param>
		/// <param name="typeDescriptorContext">The context of the editor.</param>
		/// <param name="editorValue">The current value of the edited object.</param>
		public virtual void Initialize(IWindowsFormsEditorService editorService, ITypeDescriptorContext typeDescriptorContext, Object editorValue)
		{
			this._editorService = editorService;
			this._editorValue = editorValue;
		}

		/// <summary>
		/// Removes all editor values used by the control.
		/// </summary>
		public virtual void Reset()
		{
			// After this, CloseDropDown cannot be used until Initialize is called again.
			this._editorService = null;
			this._editorValue = null;
		}

		/// <summary>
		/// Clse the popup control.
		/// </summary>
		protected virtual void CloseDropDown()
		{
			this._editorService.CloseDropDown();
		}
	}
}
