using System;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.TreeView.Localization;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Reflection;

#if DESIGN

using C1.Win.GaldaZo;
using System.Drawing.Drawing2D;


namespace C1.Win.TreeView.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class DisplayFieldNameEditor : UITypeEditor
	{
		public DisplayFieldNameEditor()
		{
		}
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
		{
			if (ctx == null || ctx.Instance == null)
				return base.GetEditStyle(ctx);
			return UITypeEditorEditStyle.Modal;
		}
		public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
		{
			if (ctx == null || ctx.Instance == null || provider == null)
				return value;

			IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (edSvc == null)
				return value;

			C1TreeView tree = ctx.Instance as C1TreeView;
			C1TreeColumn column = ctx.Instance as C1TreeColumn;
			if (tree == null)
			{
				// we'll try to get pointer to the C1TreeView that way 
				Control ctrl = edSvc as Control;
				if (ctrl != null)
				{
					Control topLev = ctrl.TopLevelControl;
					if (topLev != null)
					{
						PropertyInfo pi = topLev.GetType().GetProperty("Context", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
						if (pi != null)
						{
							ITypeDescriptorContext td = pi.GetValue(topLev, null) as ITypeDescriptorContext;
							if (td != null && td.Instance != null)
							{
								tree = td.Instance as C1TreeView;
							}
						}
					}
				}
			}
			if (tree == null)
				return value;

			if (column == null)
				return value;

			IDesignerHost host = (IDesignerHost)ctx.GetService(typeof(IDesignerHost));
			if (host != null)
			{
				IComponentChangeService changeService =
					(IComponentChangeService)host.GetService(typeof(IComponentChangeService));
				string transactionName = "Edit DisplayFieldName of " + column.Name;
				using (DesignerTransaction transaction = host.CreateTransaction(transactionName))
				{
					using (DisplayFieldNameForm dlg = new DisplayFieldNameForm(tree, column, changeService))
					{
						if (edSvc.ShowDialog(dlg) == DialogResult.OK)
							transaction.Commit();
						else
							transaction.Cancel();
					}
				}
			}

			return value;
		}
	}
}
#endif
