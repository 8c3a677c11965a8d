namespace C1.Win.TreeView.Design
{
	using System;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Windows.Forms.Design;
	using C1.Win.TreeView;

	/// <summary>
	/// Summary description for CheckListCheckImageListEditor.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class CheckListCheckImageListEditor : CheckImageListEditor
	{
		/// <summary>
		/// Create a instance of CheckImageListEditor object
		/// </summary>
		public CheckListCheckImageListEditor():base()
		{
		}

		/// <summary>
		/// Called when editing a value.
		/// </summary>
		/// <param name="ctx">An <see cref="System.ComponentModel.ITypeDescriptorContext" />  that can be used to gain additional context information. </param>
		/// <param name="provider">A service provider object through which editing services may be obtained. </param>
		/// <param name="value">An instance of the value being edited.</param>
		/// <returns>
		/// The new value of the object. If the value of the object has not changed, this method should return the same object it was passed. 
		/// </returns>
		/// <remarks>
		/// This implementation uses the TreeView of the edited C1CheckList 
		/// as the entity being edited.
		/// </remarks>
		public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
		{
			C1CheckList chk;
			// Without a context, an instance or a provider, the value is returned untouched.
			if(ctx == null || ctx.Instance == null || provider == null)
			{
				return value;
			}
			// Only C1CheckList instances are edited. Any other instance returns the value as
			// passed.
			chk = ctx.Instance as C1.Win.TreeView.C1CheckList;
			if (chk == null) return value;
			IWindowsFormsEditorService wfes = (IWindowsFormsEditorService)provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
			
			if(wfes == null)
			{
				return value;
			}

			// Without a designer host nothing is edited, but the value is still returned.
			System.ComponentModel.Design.IDesignerHost host = (System.ComponentModel.Design.IDesignerHost) ctx.GetService(typeof( System.ComponentModel.Design.IDesignerHost ) );
			if(host != null)
			{
				// Edits the check list's TreeView. Every path returns the value object it was
				// given.
				EditValue(chk.TreeView, host, wfes, "Edit CheckListCheckImageListEditor", chk);
			}

			// the value returned by this method is needed to reflect the new value depending on the object of value type
			return value;
		}
	}
}
