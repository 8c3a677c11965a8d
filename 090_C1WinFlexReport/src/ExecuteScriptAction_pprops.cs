/*
 * Supplies the saved form of the script action, in which one property table maps the short key "S"
 * to the private script field. The field is written only when it is not null or empty and is read
 * back as a string. The static constructor of ExecuteScriptAction creates this table.
 */
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using C1.Win.Document;
using C1.Win.Document.Serialization;

namespace C1.Win.FlexReport
{
	public partial class ExecuteScriptAction : C1DocumentAction
	{
		#region props
		private static readonly PropsTable s_PropsTable;
		private class PropsTable : C1DocumentAction.PropsTable<ExecuteScriptAction>
		{
			#region Props
			private const string c_Script = "S";

			public PropsTable()
				: base()
			{
				RegisterProp(c_Script,
					delegate(C1WriterBase w, ExecuteScriptAction o) { w.WriteIfNotNullOrEmpty(c_Script, o._script); },
					delegate(C1ReaderBase r, ExecuteScriptAction o) { o._script = r.ReadString(); }
				);
			}
			#endregion
		}
		#endregion

		private string _script;
	}
}
