/*
 * Adds an explicit assignment of the component's Center property to its generated designer code.
 * The assignment builds a new C1.Win.Interop.Point from the current X and Y and is added only when
 * the property reports that it should be serialized.
 */
using System.CodeDom;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using C1.Win.Interop;

#nullable enable

namespace C1.Win.Map.Design
{
	///<exclude/>
	public class MapViewportCodeDomSerializer : CodeDomSerializer
	{
		public override object? Serialize(IDesignerSerializationManager manager, object? value)
		{
			var result = base.Serialize(manager, value);

			// Only a statement collection can take the extra assignment; any other result from the
			// base serializer is returned unchanged.
			if (result is CodeStatementCollection statements)
			{
				var center = TypeDescriptor.GetProperties(value!)["Center"];
				if (center != null && center.ShouldSerializeValue(value!))
				{
					var p = (Point)center.GetValue(value!)!;
					var prop = new CodePropertyReferenceExpression(GetExpression(manager, value!), "Center");
					var x = new CodePrimitiveExpression(p.X);
					var y = new CodePrimitiveExpression(p.Y);
					var crExp = new CodeObjectCreateExpression(typeof(C1.Win.Interop.Point), new[] { x, y });
					var assign = new CodeAssignStatement(prop, crExp);
					statements.Add(assign);
				}
			}
			return result;
		}
	}
}
