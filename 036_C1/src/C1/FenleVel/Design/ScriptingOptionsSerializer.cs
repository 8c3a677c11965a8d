/*
 * Produces CodeDOM statements for a ScriptingOptions value at design time. The serializer
 * registered for ScriptingOptions' base type generates the main statements. Then, when
 * ShouldSerializeNamespaces or ShouldSerializeExternalAssemblies returns true, a Clear() call on
 * that collection is placed at the front, so the generated code empties the collection before the
 * base statements run. Both calls are inserted at index 0, so when both apply,
 * ExternalAssemblies.Clear() ends up ahead of Namespaces.Clear().
 */
using System.CodeDom;
using System.ComponentModel.Design.Serialization;
using C1.FenleVel.Scripting;

namespace C1.FenleVel.Design
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class ScriptingOptionsSerializer : System.ComponentModel.Design.Serialization.CodeDomSerializer
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override object Serialize(IDesignerSerializationManager manager, object value)
        {
            var scrOptions = value as ScriptingOptions;

            // The serializer is looked up for the base type and not for ScriptingOptions itself,
            // so the base type's statement generation does the main work.
            var baseSerializer = (CodeDomSerializer)manager.GetSerializer(typeof(ScriptingOptions).BaseType, typeof(CodeDomSerializer));
            var codeStatementCollection = baseSerializer.Serialize(manager, value) as CodeStatementCollection;
            if (codeStatementCollection != null)
            {
                // The ExpressionContext holds the code expression for the object being serialized.
                // Without it there is nothing to call Clear() on, so the base statements are
                // returned unchanged.
                var currentCtx = manager.Context[typeof(ExpressionContext)] as ExpressionContext;
                if (currentCtx != null)
                {
                    CodeExpression expression = currentCtx.Expression;

                    if (scrOptions.ShouldSerializeNamespaces())
                    {
                        codeStatementCollection.Insert(0, new CodeExpressionStatement(
                                                            new CodeMethodInvokeExpression(
                                                                    new CodeMethodReferenceExpression(
                                                                        new CodePropertyReferenceExpression(expression, nameof(ScriptingOptions.Namespaces)),
                                                                        "Clear"))));
                    }
                    if (scrOptions.ShouldSerializeExternalAssemblies())
                    {
                        codeStatementCollection.Insert(0, new CodeExpressionStatement(
                                                             new CodeMethodInvokeExpression(
                                                                     new CodeMethodReferenceExpression(
                                                                         new CodePropertyReferenceExpression(expression, nameof(ScriptingOptions.ExternalAssemblies)),
                                                                         "Clear"))));
                    }
                }
            }
            // Returns null when the base serializer produced something other than a statement
            // collection.
            return codeStatementCollection;
        }
    }
}
