/*
 * Carries a column's name, index and editor type to event handlers; only Control stays writable
 * after construction, so a handler can assign it.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.TrueDBGrid
{
	public class CustomizeFilterEditorEventArgs : EventArgs
	{
		/// <summary>
		/// Left null until a handler sets it.
		/// </summary>
		public Control Control { get; set; }
		public string ColumnName { get; private set;  }
		public int ColumnIndex{ get; private set; }
		public Type EditorType { get; private set; }

		public CustomizeFilterEditorEventArgs(string columnName, int columnIndex, Type editorType)
		{
			ColumnName = columnName;
			ColumnIndex = columnIndex;
			EditorType = editorType;
		}
	}
}
