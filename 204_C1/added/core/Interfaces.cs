// Interfaces the grid's files implement and no part of the tree holds; members are the ones the
// implementations (View.9/View.10, C1DisplayColumn, ValueFilter, the filter editors) write out.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.TrueDBGrid
{
	/// <summary>What the filter editors see of the grid view that opened them.</summary>
	internal interface IGridBase
	{
		void RaiseCustomizeFilterEditor(CustomizeFilterEditorEventArgs e);
		int ColCount { get; }
		IColumn ColByName(string name);
		IColumn ColByIndex(int index);
		RightToLeft RightToLeft { get; }
		Font FilterEditorFont { get; }
		Color FilterEditorBackColor { get; }
		Rectangle GetControlBounds();
		Control Window { get; }
		void ApplyFilters();
		bool ApplyThemeToControl(Control control);
		void Invalidate();
		System.Globalization.CultureInfo GetCulture();
		string SetNullString(Predicate<string> predicate);
		int FixedCols { get; }
		Rectangle GetCellRectDisplay(int row, int column);
		Rectangle RectangleToScreen(Rectangle value);
		ValueSet GetUniqueValues(int columnIndex);
	}

	/// <summary>A grid column as the filter editors see it.</summary>
	internal interface IColumn
	{
		AllowFiltering AllowFiltering { get; set; }
		IC1ColumnFilter Filter { get; set; }
		IC1ColumnFilter ActiveFilter { get; }
		bool HasActiveFilter { get; }
		ValueItems DataMap { get; }
		Type DataType { get; }
		int Index { get; }
		string Name { get; }
		string Format { get; }
		bool CanFilterHeader { get; }
		void ResetFilterText();
	}

	/// <summary>A column filter: value list and/or conditions.</summary>
	internal interface IC1ColumnFilter
	{
		bool IsActive { get; }
		void Reset();
		bool Apply(object value);
		IC1ColumnFilterEditor GetEditor();
		void GetValues(List<object> list);
		bool ValuesFilterActive { get; }
		bool ConditionFilterActive { get; }
		string GetCondition(string fieldName, Type dataType);
	}

	/// <summary>The editor control a column filter shows in the filter form.</summary>
	internal interface IC1ColumnFilterEditor
	{
		void Initialize(IGridBase grid, int columnIndex, IC1ColumnFilter filter);
		void ApplyChanges();
		bool KeepFormOpen { get; }
	}

	/// <summary>The view an open drop-down (C1TrueDBDropdown) reports to.</summary>
	internal interface IDropDownConsumer
	{
		bool EditorModified();
		void OnDropDownChanged();
		void OnValueChanged();
	}
}
