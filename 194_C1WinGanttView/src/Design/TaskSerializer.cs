/*
 * Serializes gantt tasks into designer code, adding to the standard generated statements. For each
 * entry in the task's FieldValues it adds one SetFieldValue call. When the task has parts, it also
 * adds one SplitTask call that passes those parts as a double array.
 */
using System.CodeDom;
using System.Globalization;
using System.ComponentModel.Design.Serialization;
using System.Linq;
using System.Reflection;
using C1.Win.GanttView.Design;
using SmartAssembly.Attributes;

namespace C1.Win.GanttView.Design
{
  [Obfuscation(ApplyToMembers = true, Exclude = true)]
  [DoNotObfuscateType]
  internal class TaskSerializer : CodeDomSerializer
  {
    public override object Serialize(IDesignerSerializationManager manager, object value)
    {
      // get original statements:
      var col = base.Serialize(manager, value);
      var stats = col as CodeStatementCollection;
      var root = base.SerializeToExpression(manager, value);
      // When there is no expression for the task, only the base statements are returned.
      if (root != null)
      {
        var task = value as BaseTask;
        if (task != null)
        {
          // serialize FieldValues
          var mSetField = new CodeMethodReferenceExpression(root, "SetFieldValue");
          foreach (var kvp in task.FieldValues)
          {
            CodeExpression codeVal;
            if (kvp.Value is decimal)
            {
              var m = new CodeMethodReferenceExpression(new CodeTypeReferenceExpression(typeof(decimal)), "Parse");
              // Decimals are emitted as decimal.Parse with the invariant culture. For example, 1.5
              // becomes decimal.Parse("1.5", CultureInfo.InvariantCulture), so the generated code
              // reads the same value under any culture.
              var p = new CodePrimitiveExpression(((decimal)kvp.Value).ToString(CultureInfo.InvariantCulture));
              var ci = new CodePropertyReferenceExpression(new CodeTypeReferenceExpression(typeof(CultureInfo)), "InvariantCulture");
              codeVal = new CodeMethodInvokeExpression(m, new CodeExpression[] { p, ci });
            }
            else
            {
              codeVal = new CodePrimitiveExpression(kvp.Value);
            }
            var mi = new CodeMethodInvokeExpression(mSetField, new CodePrimitiveExpression(kvp.Key), codeVal);
            stats.Add(mi);
          }

          // serialize Parts
          if (task.Parts != null && task.Parts.Count > 0)
          {
            // The method reference variable is reused for SplitTask. For example, parts 0.5 and 2
            // become one call that passes a new double array holding those two values.
            mSetField = new CodeMethodReferenceExpression(root, "SplitTask");
            var partExs = task.Parts.Select(p => new CodePrimitiveExpression(p)).ToList();
            var ae = new CodeArrayCreateExpression(typeof(double), partExs.ToArray());
            var mi = new CodeMethodInvokeExpression(mSetField, ae);
            stats.Add(mi);
          }
        }
      }
      return col;
    }
  }
}
