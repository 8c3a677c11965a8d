/*
 * Serializes and deserializes chart components at design time by handing the work to the
 * serializer the manager has registered for Control. For baseChart values it then normalizes the
 * result. A lone CodeExpression or CodeStatement is wrapped into a CodeStatementCollection, while
 * a collection or any other result passes through unchanged.
 */
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using CodeDomSerializer = System.ComponentModel.Design.Serialization.CodeDomSerializer;
using System.CodeDom;
using System.Drawing.Design;
using System.Windows.Forms;

namespace C1.Win.C1ChartBase
{
	internal class baseChartCodeDomSerializer : CodeDomSerializer
	{
		public override object Deserialize(IDesignerSerializationManager manager, object codeObject)
		{
			CodeDomSerializer serializer = this.GetBaseSerializer(manager);
			return serializer.Deserialize(manager, codeObject);
		}
		//---
		private  CodeDomSerializer GetBaseSerializer(IDesignerSerializationManager manager)
		{
			// Looks up the serializer the manager uses for Control, so both directions reuse the
			// standard control code generation.
			return (CodeDomSerializer) manager.GetSerializer(typeof( Control) , typeof(CodeDomSerializer));
		}

		public override object Serialize(IDesignerSerializationManager manager, object value)
		{
			baseChart chart = null;
			if ( value is baseChart )
				chart = (baseChart)value;

			CodeDomSerializer serializer = this.GetBaseSerializer(manager);
			object codeRef =  serializer.Serialize(manager, value);

			if ( chart != null  )
			{
				CodeStatementCollection stmts = null;
				if ( codeRef is CodeStatementCollection )
					stmts = (CodeStatementCollection)codeRef;
				if ( stmts == null )
				{
					// Example: if the base serializer returns a CodeExpression e, e is wrapped in
					// a CodeExpressionStatement and returned as a one-item collection; a
					// CodeStatement is added as is. Other result types, including null, fall
					// through untouched.
					if ( codeRef is CodeExpression || codeRef is CodeStatement )
					{
						stmts = new CodeStatementCollection();
						CodeStatement stmt = null;
						if ( codeRef is CodeStatement )
							stmt = (CodeStatement)codeRef;
						if ( stmt == null )
							stmt = new CodeExpressionStatement( (CodeExpression)codeRef );
						stmts.Add( stmt );
						codeRef = stmts;
					}
				}
			}
			
			return codeRef;

		}
		//----
	}
	//--------------------------------------------------------------
}
