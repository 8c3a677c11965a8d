using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Design;
using System.Drawing.Text;

#if DESIGN
namespace C1.Win.TreeView.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
    class TreeNodesCollectionEditor : UITypeEditor
	{
		#region ** ctor

		public TreeNodesCollectionEditor()
		{
		}

		#endregion

		#region ** interface overrides

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
		{
			if (ctx == null || ctx.Instance == null)
			{
				return base.GetEditStyle(ctx);
			}
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
		{
			if (ctx == null || ctx.Instance == null || provider == null)
			{
				return value;
			}
			C1TreeView tree = ctx.Instance as C1TreeView;
			if (tree == null)
			{
				return value;
			}

			IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (edSvc == null)
			{
				return value;
			}

			IDesignerHost host = (IDesignerHost)ctx.GetService(typeof(IDesignerHost));
			if (host == null)
			{
				return value;
			}
			
			IComponentChangeService changeService = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
			using (DesignerTransaction transaction = host.CreateTransaction("Edit Nodes"))
			{
				using (TreeNodesForm dlg = new TreeNodesForm(tree, changeService))
				{
					if (edSvc.ShowDialog(dlg) == DialogResult.OK)
					{
						transaction.Commit();
					}
					else
					{
						transaction.Cancel();
					}
				}
			}
			return value;
		}


		#endregion
	}
}
#endif
