using System.Reflection;
using System.ComponentModel.Design;

#if DESIGN

using System.ComponentModel.Design.Serialization;
using System.CodeDom;
using System.Design;

namespace C1.Win.TreeView.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	class C1TreeNodeSerializer : CodeDomSerializer
	{
		public override object Serialize(IDesignerSerializationManager manager, object value)
		{
			object res = base.Serialize(manager, value);
			if (res != null)
			{
				CodeStatementCollection colls = res as CodeStatementCollection;

				CodeExpression node = SerializeToExpression(manager, value);
				if (node != null)
				{
					C1TreeNode n = value as C1TreeNode;
					if (colls != null && n != null && n.GetValue() != null)
					{
						CodeMethodInvokeExpression invoke = new CodeMethodInvokeExpression(
							new CodeMethodReferenceExpression(node, "SetValue"),
							new CodePrimitiveExpression(n.GetValue()));
						colls.Add(invoke);
					}
				}
			}
			return res;
		}
	}
}
#endif
