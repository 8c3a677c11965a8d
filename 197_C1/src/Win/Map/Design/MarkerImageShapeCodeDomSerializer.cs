/*
 * Adds an explicit assignment of the PinPoint property as a new System.Drawing.PointF, built from
 * its X and Y, after the statements the base serializer emits.
 */
using System.CodeDom;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using C1.Win.Interop;

#nullable enable

namespace C1.Win.Map.Design
{
	///<exclude/>
	public class MarkerImageShapeCodeDomSerializer : CodeDomSerializer
	{
		public override object? Serialize(IDesignerSerializationManager manager, object? value)
		{
			var result = base.Serialize(manager, value);

			if (result is CodeStatementCollection statements)
			{
				var pinPoint = TypeDescriptor.GetProperties(value!)["PinPoint"];
				// When PinPoint holds a value it need not save, ShouldSerializeValue is false and
				// no assignment is added.
				if (pinPoint != null && pinPoint.ShouldSerializeValue(value!))
				{
					var p = (System.Drawing.PointF)pinPoint.GetValue(value!)!;
					var prop = new CodePropertyReferenceExpression(GetExpression(manager, value!), "PinPoint");
					var x = new CodePrimitiveExpression(p.X);
					var y = new CodePrimitiveExpression(p.Y);
					var crExp = new CodeObjectCreateExpression(typeof(System.Drawing.PointF), new[] { x, y });
					var assign = new CodeAssignStatement(prop, crExp);
					statements.Add(assign);
				}
			}
			return result;
		}
	}
}
