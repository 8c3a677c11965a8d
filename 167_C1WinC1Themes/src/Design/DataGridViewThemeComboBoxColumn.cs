using System.Windows.Forms;

namespace C1.Win.C1Themes.Design
{
	// adaptation of DataGridViewComboBoxColumn to be able to use ThemeComboBox as column editor
	//
	class DataGridViewThemeComboBoxColumn : DataGridViewTextBoxColumn
	{
		/// <summary>
		/// Every cell in this column is created from this template, so each one edits its value
		/// with a theme combo box.
		/// </summary>
		public DataGridViewThemeComboBoxColumn()
		{
			CellTemplate = new DataGridViewThemeComboBoxCell();
		}
	}
}
