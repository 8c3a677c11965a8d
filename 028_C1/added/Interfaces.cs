// Interfaces the grid implements or calls and no part holds; members are the ones its files
// implement and call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace C1.Win
{
	/// <summary>A control that can be hosted as a cell editor in a grid.</summary>
	public interface IEmbeddedEditor
	{
		void Initialize(object value, IDictionary attrs);
		object GetValue();
		bool IsValueValid();
		void UpdateBounds(Rectangle rc);
		bool HandleFinishEdit(KeyEventArgs e);
		void SetFormat(string format);
		UITypeEditorEditStyle GetEditStyle();
	}
}

namespace C1.Win.FlexGrid.MultiRow
{
	/// <summary>Where a field stands in a multi-row record.</summary>
	public interface IMultiRowFieldInfo
	{
		string Name { get; }
		string Caption { get; }
		int FirstRow { get; }
		int FirstCol { get; }
		int LastRow { get; }
		int LastCol { get; }
	}

	/// <summary>A grid that shows each record on several rows.</summary>
	public interface IFlexGridMultiRow
	{
		IEnumerable<IMultiRowFieldInfo> Headers { get; set; }
		IEnumerable<IMultiRowFieldInfo> DataFields { get; set; }
	}

	internal interface IMultiRowHelper : IFlexGridMultiRow
	{
		int RecordRowSpan { get; }
		int HeaderRowCount { get; }
		bool RefreshingData { get; }
		bool Enabled { get; }
		bool MultiRowEnabled { get; }
		bool IsMergingAllowed(int row, int col);
		bool IsInRange(int row, int col);
		void UpdateMultiRowColumns();
		string GetFieldNameByPos(int row, int col);
		int GetDataColumnIndex(int row, int col);
		string GetFieldCaption(string name);
		CellRange GetFieldCellRange(int row, int col);
		int GetFieldRowIndex(int row, int supposedDataIndex);
		void BeginUpdate();
		void EndUpdate();
	}
}
