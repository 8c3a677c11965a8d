/*
 * Edits Color properties at design time: it paints a swatch of the value and hosts an instance of
 * FormType as a drop-down. EditValue writes the value into the form's Color property and blocks in
 * DropDownControl until the drop-down closes. It reads the color back only when DialogResult is
 * OK. The stored editor service lets the form's FormClosed handler close the drop-down.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Design
{
	/// <summary>
	/// Editor that shows a color picker form as a drop-down.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class ColorPickerUITypeEditor : UITypeEditor
	{
		private IWindowsFormsEditorService edSvc;
		private Type _formType = typeof(ColorPickerOfficeForm);

		/// <summary>
		/// The constructor.
		/// </summary>
		public ColorPickerUITypeEditor():base()
		{
		}
		public Type FormType
		{
			get { return _formType; }
			set { _formType = value; }
		}
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context == null || context.Instance == null)
			{
				return base.GetEditStyle(context);
			}
			return UITypeEditorEditStyle.DropDown;
		}
		
		public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context)
		{
			return true;
		}
		
		/// <summary>
		/// Overridden.  Fills the value's area with its color.
		/// </summary>
		public override void PaintValue(System.Drawing.Design.PaintValueEventArgs e)
		{
			Brush brush=new SolidBrush((Color) e.Value);
			e.Graphics.FillRectangle(brush, e.Bounds);
			brush.Dispose();
		}


		/// <summary>
		/// Tells the dropdown the value to be displayed
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (provider == null)
			{
				return value;
			}
			edSvc = (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));
			if (edSvc == null)
			{
				return value;
			}
			// FormType needs a public parameterless constructor; a type that is not a Form gives
			// null, and the value comes back unchanged.
			Form frm=Activator.CreateInstance(_formType) as Form;
			if(frm==null)
			{
				return value;
			}
			// A drop-down can only host a non-top-level control, so the form must be made a child
			// first.
			frm.TopLevel = false;
			frm.FormClosed+=new FormClosedEventHandler(frm_FormClosed);
			PropertyDescriptor pd=TypeDescriptor.GetProperties(frm)["Color"];
			if(pd!=null)
			{
				pd.SetValue(frm, value);
			}
			edSvc.DropDownControl(frm);
			// Without a Color property nothing was written or can be read, so the incoming value
			// is returned.
			if(frm.DialogResult==DialogResult.OK && pd!=null)
			{
				value=pd.GetValue(frm);
			}
			return value;
		}

		private void frm_FormClosed(object sender, FormClosedEventArgs e)
		{
			edSvc.CloseDropDown();
		}
	}
}
