/*
 * Lets a UI type editor run from a plain form outside the designer. GetService answers only
 * IWindowsFormsEditorService, returning this object, and ShowDialog opens editor dialogs modally
 * with the wrapped form as owner. Drop-down requests are ignored. The type-descriptor members
 * return null or allow every change, so editors get no instance or property context.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.C1Chart.Designer
{

	internal class FormServiceProvider : IServiceProvider, IWindowsFormsEditorService, ITypeDescriptorContext
	{
		// infrastructure
		private	System.Windows.Forms.Form	_frm;

		public	FormServiceProvider( System.Windows.Forms.Form frm )
		{
			_frm = frm;
		}

		public	object	GetService( Type serviceType )
		{
			// IWindowsFormsEditorService
			if ( serviceType == typeof( IWindowsFormsEditorService ) )
			{
				return this as IWindowsFormsEditorService;
			}
			else
			{
				return null;
			}
		}

		#region IWindowsFormsEditorService Members

		public DialogResult ShowDialog( Form dlg )
		{
			// The stored form is passed as owner, so the dialog stays modal over it.
			return dlg.ShowDialog( _frm );
		}

		/// <summary>
		/// Editors that rely on a drop-down get no host here: DropDownControl never shows the
		/// control, and closing does nothing.
		/// </summary>
		public void CloseDropDown()
		{}

		public void DropDownControl(Control control)
		{}

		#endregion

		#region ITypeDescriptorContext Members

		public IContainer Container
		{	get { return null; }}
		
		public object Instance
		{	get { return null; }}
		
		public PropertyDescriptor PropertyDescriptor
		{	get { return null; }}
		
		public void OnComponentChanged()
		{}
		
		public bool OnComponentChanging()
		{	return true; }

		#endregion
	}
}
