/*
 * Extends the default code generation for a tree node so that designer code also restores the
 * node's value. The base serializer writes its statements first. Then, when the node has a
 * non-null value, a call to SetValue with that value as a literal is added to the same statements.
 */
namespace C1.Win.TreeView.Design
{
    using System.ComponentModel.Design.Serialization;
    using System.Reflection;
    using System.CodeDom;
    
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class C1TreeNodeSerializer : CodeDomSerializer
    {

        public override object Serialize(IDesignerSerializationManager manager, object value)
        {
            object baseValue = base.Serialize(manager, value);
            if (baseValue != null)
            {
                CodeStatementCollection statements = baseValue as CodeStatementCollection;
                // The expression that names the node, such as tree1.Nodes[0], is the target of the
                // added SetValue call; when there is none, no call is added.
                CodeExpression left = base.SerializeToExpression(manager, value);
                if (left != null)
                {
                    // serialize "tree1.Nodes[0].SetValue("value")"
                    C1TreeNode node = value as C1TreeNode;
                    if (node != null && node.GetValue() != null)
                    {
                        CodeMethodInvokeExpression statement = new CodeMethodInvokeExpression(
                            new CodeMethodReferenceExpression(left, "SetValue"), 
                            new CodeExpression[] { new CodePrimitiveExpression(node.GetValue()) });
                        statements.Add(statement);
                    }
                }
            }
            return baseValue;
        }
    }
}
