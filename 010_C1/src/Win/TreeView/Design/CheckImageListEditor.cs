using System;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.TreeView.Localization;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;

#if DESIGN

using C1.Win.TreeView.Design.MV;
using C1.Win.TreeView.Design.ActionLists;
using C1.Win.GaldaZo;
using System.Drawing.Drawing2D;


namespace C1.Win.TreeView.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	public class CheckImageListEditor : UITypeEditor
	{
		public CheckImageListEditor()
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
			
			C1TreeView tree = ctx.Instance as C1TreeView;
			if (tree == null)
				return value;

			IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (edSvc == null)
				return value;

			IDesignerHost host = (IDesignerHost)ctx.GetService(typeof(IDesignerHost));
			if (host != null)
			{
				this.EditValue(tree, host, edSvc, "Edit CheckImageListEditor", tree);
			}

			return value;
		}

		protected void EditValue(C1TreeView tree, IDesignerHost host, IWindowsFormsEditorService edSvc, string transactionName, Control owner)
		{
			IComponentChangeService changeService =
				(IComponentChangeService)host.GetService(typeof(IComponentChangeService));

			using (DesignerTransaction transaction = host.CreateTransaction(transactionName))
			{
				using (CheckImageListForm dlg = new CheckImageListForm(tree, changeService, owner))
				{
					if (edSvc.ShowDialog(dlg) == DialogResult.OK)
						transaction.Commit();
					else
						transaction.Cancel();
				}
			}
		}
	}
}
#endif
