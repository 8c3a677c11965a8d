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

namespace C1.Win.TreeView.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	class ButtonImageListEditor : UITypeEditor
	{
		public ButtonImageListEditor()
		{
		}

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
			if (host != null)
			{
				IComponentChangeService changeService =
					(IComponentChangeService)host.GetService(typeof(IComponentChangeService));
				using (DesignerTransaction transaction = host.CreateTransaction("Edit ButtonImageListEditor"))
				{
                    using (ButtonImageListForm dlg = new ButtonImageListForm(tree, changeService))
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
